/*
 * Exports selection box items to semicolon-separated files and imports them back, checking that
 * the items, the shown value and the error reporting come out right. Each line holds an item's
 * text, its source value and its converted value.
 */
using System.IO;
using System.Linq;
using torneTec.Visualization.Automation;
using torneTec.Visualization.PropertyGrid;
using Xunit;

namespace torneTec.Visualization.Instruments.Tests
{
    public class CsvTests
    {
        [Fact]
        public void ExportWritesALineAnItemAndImportReplacesTheItems()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                string path = Path.GetTempFileName();
                // With conversion 2 and offset 1, Park's source 0 exports as converted 1 and
                // Drive's source 1 as 3.
                fixture.Variable.SetLinearConversion(2, 1);
                fixture.Item(0).ValueSource = 0;
                fixture.Item(1).ValueSource = 1;
                IImportExportProvider provider = fixture.OpElt.Export;
                provider.Export(path);
                Assert.Equal(new[] { "Park;0;1", "Drive;1;3" }, File.ReadAllLines(path));

                // Import replaces Park and Drive with four items and skips the lines that are not
                // two or three fields. When a line gives one value, or an empty third field, that
                // value is taken as converted and the source is worked back: "High;3" gives source
                // (3-1)/2 = 1, and "Eco;7;" gives 3.
                File.WriteAllLines(path, new[] { "Low;2;5", "High;3", "Auto;4;NaN", "Eco;7;", "broken line", "a;b;c;d" });
                fixture.OpElt.Import.Import(path);
                File.Delete(path);

                Assert.Equal("Low High Auto Eco", string.Join(" ", fixture.Items.Select(i => i.Text)));
                Assert.Equal(new[] { 2.0, 1.0, 2.0, 3.0 }, fixture.Items.Select(i => i.ValueSource));
                Assert.Equal(new[] { 5.0, 3.0, 5.0, 7.0 }, fixture.Items.Select(i => i.ValueConverted));
            }
        }

        [Fact]
        public void ImportShowsTheNewItemThatHoldsTheShownValue()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                // The variable holds Park's converted value, and the imported Off carries the same
                // pair, so the display must switch to Off once the items are replaced.
                fixture.Variable.Value = fixture.Item(0).ValueConverted;
                string path = Path.GetTempFileName();
                File.WriteAllLines(path, new[] { "Off;" + fixture.Item(0).ValueSource + ";" + fixture.Item(0).ValueConverted, "Eco;7;7" });

                ((IViSelectionBoxInstrument)fixture.Instrument).ImportConfiguration(path);
                File.Delete(path);

                Assert.Equal("Off", fixture.DisplayString);
                Assert.Equal("Off", ((IViSelectionBoxInstrument)fixture.Instrument).ActiveItem.Text);
            }
        }

        [Fact]
        public void ExportOfNoItemsWritesNothing()
        {
            using (InstrumentFixture fixture = new InstrumentFixture())
            {
                string path = Path.Combine(Path.GetTempPath(), "selectionbox-empty.csv");
                // The file is deleted first, so a file left from an earlier run cannot make the
                // assert pass.
                File.Delete(path);

                fixture.Items.Export(path);

                Assert.False(File.Exists(path));
                Assert.False(fixture.OpElt.IsExportPossible);
            }
        }

        [Fact]
        public void MissingImportFileReachesTheErrorManager()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park"))
            {
                // The directory does not exist, so import fails with an IOException that lands in
                // the host's ErrorManager, and the single item stays in place.
                fixture.Items.Import(Path.Combine(Path.GetTempPath(), "no-such-dir", "items.csv"));

                Assert.IsAssignableFrom<IOException>(fixture.Host.ErrorManager.Errors.Single());
                Assert.Equal(1, fixture.Items.Count);
            }
        }
    }
}

/*
 * Checks that a selection box survives two kinds of persistence. Archive writes a legacy binary
 * configuration whose layout depends on the archive and op-elt versions, and
 * LoadLegacyConfiguration replaces the fixture's three items with its Off/On items. The second
 * test round-trips an instrument through BinaryFormatter, attaches it to a new host, and checks
 * that it still maps variable values to items and writes a picked item back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using torneTec.Common.DataTypes;
using Xunit;

namespace torneTec.Visualization.Instruments.Tests
{
    public class LegacyAndSerializationTests
    {
        /// <summary>
        /// Packs the two 16-bit parts as high word and low word, so MakeLong(2, 2) is 0x00020002.
        /// </summary>
        private static int MakeLong(int low, int high)
        {
            return (high << 16) | low;
        }

        /// <summary>An archive in the encoding documented by the host stand-in's MFC readers.</summary>
        private static byte[] Archive(int archiveVersion, int opEltVersion, bool incrementalSearchFlag)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // Each string is one length byte and then its ISO-8859-1 bytes, so a text can hold at
            // most 255 characters.
            Action<string> cstring = text =>
            {
                writer.Write((byte)text.Length);
                writer.Write(Encoding.GetEncoding("iso-8859-1").GetBytes(text));
            };
            Action opElt = () =>
            {
                foreach (int position in new[] { 0, 400, 1000, 600 })
                    writer.Write(position);
                // Only archive versions from MakeLong(2, 2) carry the op-elt's own version and
                // settings. Op-elt versions from MakeLong(3, 2) add the read-only field, and from
                // MakeLong(2, 2) add the three color fields. The display value field is always
                // written.
                if (archiveVersion >= MakeLong(2, 2))
                {
                    writer.Write(opEltVersion);
                    if (opEltVersion >= MakeLong(3, 2))
                        writer.Write(1);                // read only
                    if (opEltVersion >= MakeLong(2, 2))
                    {
                        writer.Write(0);                // transparent
                        writer.Write(0);                // system color
                        writer.Write(0x0000FFFF);       // combo box color: yellow
                    }
                    writer.Write(1);                    // display value
                }
                cstring("Courier New");
                writer.Write(12.0);
                writer.Write((int)FontStyle.Bold);
                writer.Write(0x00FF0000);               // text color: blue
                cstring("Unknown");
                // With the flag set, MakeLong(1, 1) is followed by one extra integer; otherwise
                // MakeLong(0, 1) is written with nothing after it.
                writer.Write(incrementalSearchFlag ? MakeLong(1, 1) : MakeLong(0, 1));
                if (incrementalSearchFlag)
                    writer.Write(1);
                writer.Write(2);
                foreach (Tuple<string, double> item in new[] { Tuple.Create("Off", 0.0), Tuple.Create("On", 1.0) })
                {
                    // Each item record holds a number that depends on its value, MakeLong(1, 1),
                    // the text and then the value as a double.
                    writer.Write(item.Item2 == 0 ? 10 : 11);
                    writer.Write(MakeLong(1, 1));
                    cstring(item.Item1);
                    writer.Write(item.Item2);
                }
            };

            writer.Write((uint)archiveVersion);
            cstring("Switch");
            // Archive versions from MakeLong(2, 2) write a caption count, an op-elt count, the
            // op-elt and then the left skew. MakeLong(1, 2) puts the skew before the bare op-elt,
            // and lower versions write no skew.
            if (archiveVersion >= MakeLong(2, 2))
            {
                writer.Write(0);                        // captions
                writer.Write(1);                        // selection box op-elts
                opElt();
                writer.Write(25.0);                     // left skew
            }
            else
            {
                if (archiveVersion == MakeLong(1, 2))
                    writer.Write(25.0);                 // left skew
                opElt();
            }
            return stream.ToArray();
        }

        /// <summary>
        /// Rows: archive MakeLong(0, 2) with neither skew nor settings; MakeLong(1, 2) with a
        /// leading skew; and MakeLong(2, 2) with op-elt version MakeLong(1, 2) (display value only)
        /// or MakeLong(3, 2) (read-only and colors too).
        /// </summary>
        [Theory]
        [InlineData(0, 2, 0, 0, false)]
        [InlineData(1, 2, 0, 0, true)]
        [InlineData(2, 2, 1, 2, false)]
        [InlineData(2, 2, 3, 2, true)]
        public void LegacyConfigurationLandsOnTheOpElt(int archiveLow, int archiveHigh, int opEltLow, int opEltHigh, bool incrementalSearchFlag)
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive", "Reverse"))
            {
                byte[] archive = Archive(MakeLong(archiveLow, archiveHigh), MakeLong(opEltLow, opEltHigh), incrementalSearchFlag);
                fixture.Host.LoadLegacyConfiguration(fixture.Instrument, Guid.Empty, archive);

                SelectionBoxOpElt opElt = fixture.Instrument.SelectionBoxOpElt;
                Assert.Same(opElt, fixture.Instrument.OpEltCollection.Single());
                Assert.Equal("Unknown", opElt.OffText);
                Assert.Equal(Color.Blue.ToArgb(), opElt.TextColor.ToArgb());
                Assert.Equal(new Font("Courier New", 12).Name, opElt.TextFont.Name);
                Assert.Equal(12f, opElt.TextFont.Size);
                Assert.Equal("Off On", string.Join(" ", opElt.SelectionBoxItems.Select(i => i.Text)));
                Assert.Equal(1.0, ((SelectionBoxItem)opElt.SelectionBoxItems.Item(1)).ValueSource);
                // Display value is true only when the archive is version MakeLong(2, 2). The
                // yellow box color is read only when the op-elt version is MakeLong(3, 2);
                // otherwise the box keeps the system window color.
                bool settingsSerialized = archiveHigh == 2 && archiveLow == 2;
                Assert.Equal(settingsSerialized, opElt.DisplayValue);
                Color expectedBox = settingsSerialized && opEltLow >= 2 ? Color.Yellow : SystemColors.Window;
                Assert.Equal(expectedBox.ToArgb(), opElt.ComboBoxColor.ToArgb());
            }
        }

        [Fact]
        public void SavedInstrumentComesBackAndWorks()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive", "Reverse"))
            using (Form form = new Form { ShowInTaskbar = false })
            {
                SelectionBoxOpElt opElt = fixture.OpElt;
                opElt.OffText = "none";
                opElt.ComboBoxColor = Color.Yellow;
                opElt.TextColor = Color.Blue;
                opElt.TextFont = new Font(FontFamily.GenericSerif, 11);
                opElt.Transparent = true;
                opElt.DisplayValue = true;
                fixture.Variable.Value = 1.0;

                MemoryStream stream = new MemoryStream();
                // The instrument is serialized as a whole and comes back as a new object graph
                // with its op-elt and items.
                new BinaryFormatter().Serialize(stream, fixture.Instrument);
                stream.Position = 0;
                SelectionBoxInstrument restored = (SelectionBoxInstrument)new BinaryFormatter().Deserialize(stream);
                form.Show();
                VisualizationHost host = new VisualizationHost(form);
                host.Attach(restored);
                // Attach makes the restored instrument inactive because the new host starts
                // inactive; switching the host on then connects its variable.
                host.IsActive = true;

                SelectionBoxOpElt copy = restored.SelectionBoxOpElt;
                Assert.Equal("Park Drive Reverse", string.Join(" ", copy.SelectionBoxItems.Select(i => i.Text)));
                Assert.Equal("none", copy.OffText);
                Assert.Equal(Color.Yellow, copy.ComboBoxColor);
                Assert.Equal(Color.Blue, copy.TextColor);
                Assert.Equal(11f, copy.TextFont.Size);
                Assert.True(copy.Transparent && copy.DisplayValue);
                Assert.Equal("Drive", copy.SelectedItem.Text);

                // Value 2.0 selects Reverse. A click on the box opens the list, and committing
                // index 0 writes Park's value 0.0 back to the variable.
                copy.VariableManager.Value = 2.0;
                Assert.Equal("Reverse", copy.SelectedItem.Text);
                InstrumentFixture.Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, copy.SelectionBoxRectangle.X + 5, copy.SelectionBoxRectangle.Y + 5, 0));
                copy.ComboBoxControl.SelectedIndex = 0;
                InstrumentFixture.Raise(copy.ComboBoxControl, "OnSelectionChangeCommitted", EventArgs.Empty);
                Assert.Equal(0.0, copy.VariableManager.Value);
            }
        }
    }
}

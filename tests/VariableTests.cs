/*
 * Tests how the item list follows the variable's conversion. A verbal table supplies the items and
 * blocks editing. An interpolating table yields generated items with the table's values. Switching
 * back to linear conversion allows editing again. It also covers items built when the host becomes
 * active, and keyboard selection. Read-only and disabled variables take the box out of input. Item
 * values are rounded for integer variables and matched within a tolerance for floats.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.DataTypes;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Automation;
using Xunit;

namespace torneTec.Visualization.Instruments.Tests
{
    public class VariableTests
    {
        [Fact]
        public void VerbalTableVariableGivesTheItemsAndBlocksEditingUntilItIsNormalAgain()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                // The verbal table replaces "Park" and "Drive" with its row texts, and the
                // variable then takes and returns strings such as "High".
                fixture.Variable.SetConversion(VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB,
                    new ValuePair(0, "Off"), new ValuePair(1, "Low"), new ValuePair(2, "High"));

                Assert.Equal(new[] { "Off", "Low", "High" }, fixture.Items.Select(i => i.Text));
                Assert.False(fixture.Items.IsAddPossible);
                Assert.False(fixture.Items.IsRemovePossible);
                fixture.Variable.Value = "High";
                Assert.Equal("High", fixture.DisplayString);

                fixture.Mouse("OnMouseDown", fixture.BoxCenter);
                fixture.OpElt.ComboBoxControl.SelectedIndex = 1;
                // Committing index 1 writes the row text "Low", not a number.
                InstrumentFixture.Raise(fixture.OpElt.ComboBoxControl, "OnSelectionChangeCommitted", System.EventArgs.Empty);
                Assert.Equal("Low", fixture.Variable.Value);

                string path = Path.GetTempFileName();
                File.WriteAllText(path, "A;5;5\nB;6;6\n");
                ((IViSelectionBoxInstrument)fixture.Instrument).ImportConfiguration(path);
                File.Delete(path);
                Assert.Equal(3, fixture.Items.Count);

                // A linear conversion with scale 2 allows adding again. The three items get
                // converted values 0, 2 and 4, that is twice their index.
                fixture.Variable.SetLinearConversion(2, 0);
                Assert.True(fixture.Items.IsAddPossible);
                Assert.Equal(new[] { 0.0, 2.0, 4.0 }, fixture.Items.Select(i => i.ValueConverted));
            }
        }

        [Fact]
        public void VerbalTableChangedToAnInterpolatingTableOrToNormalFollowsTheValue()
        {
            using (InstrumentFixture fixture = new InstrumentFixture())
            {
                ValuePair[] verbalTable = { new ValuePair(0, "Off"), new ValuePair(1, "Low"), new ValuePair(2, "High") };
                fixture.Variable.SetConversion(VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB, verbalTable);
                fixture.Variable.Value = "Low";

                // Under an interpolating table the texts are generated names, and the row values
                // 5, 15 and 25 become the converted values. The variable's current row 1, "Low",
                // now shows Text_00001.
                fixture.Variable.SetConversion(VaVariableConversionTypeConstants.VA_CONVERSION_TAB_INTP,
                    new ValuePair(0, 5.0), new ValuePair(1, 15.0), new ValuePair(2, 25.0));
                Assert.Equal(new[] { "Text_00000", "Text_00001", "Text_00002" }, fixture.Items.Select(i => i.Text));
                Assert.Equal(new[] { 5.0, 15.0, 25.0 }, fixture.Items.Select(i => i.ValueConverted));
                Assert.Equal("Text_00001", fixture.DisplayString);

                fixture.Variable.SetConversion(VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB, verbalTable);
                // Returning to the verbal table and then to a linear conversion shows "Low" again.
                fixture.Variable.SetLinearConversion(1, 0);
                Assert.Equal("Low", fixture.DisplayString);
            }
        }

        [Fact]
        public void InstrumentConfiguredOnAVerbalTableListsTheTableWhenTheHostGoesActive()
        {
            using (InstrumentFixture fixture = new InstrumentFixture())
            {
                fixture.Host.IsActive = false;
                fixture.Variable.SetConversion(VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB,
                    new ValuePair(0, "Off"), new ValuePair(1, "Low"), new ValuePair(2, "High"));
                fixture.Variable.Value = "High";

                // The table was set while the host was inactive. The items are expected only after
                // activation.
                fixture.Host.IsActive = true;

                Assert.Equal(new[] { "Off", "Low", "High" }, fixture.Items.Select(i => i.Text));
                Assert.Equal("High", fixture.DisplayString);
                Assert.False(fixture.Items.IsAddPossible);
                // Down, Home, Return must end with the first row, "Off", written to the variable.
                fixture.Host.KeyDown(fixture.Instrument, Keys.Down);
                fixture.Host.KeyDown(fixture.Instrument, Keys.Home);
                fixture.Host.KeyDown(fixture.Instrument, Keys.Return);
                Assert.Equal("Off", fixture.Variable.Value);
            }
        }

        [Fact]
        public void ReadOnlyOrDisabledVariableTakesTheBoxOutOfInput()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                // A read-only variable blocks both hot-tracking and opening the list.
                fixture.Variable.ReadOnly = true;
                fixture.Mouse("OnMouseMove", fixture.BoxCenter);
                fixture.Mouse("OnMouseDown", fixture.BoxCenter);
                Assert.False(fixture.OpElt.SelectionBoxRenderer.IsHottracked);
                Assert.Null(fixture.OpElt.ComboBoxControl);

                fixture.Variable.ReadOnly = false;
                // Disabling draws the box as inactive. Enabling again lets a mouse down open the
                // list.
                fixture.Variable.Enabled = false;
                Assert.True(fixture.OpElt.SelectionBoxRenderer.IsInactive);
                fixture.Variable.Enabled = true;
                fixture.Mouse("OnMouseDown", fixture.BoxCenter);
                Assert.NotNull(fixture.OpElt.ComboBoxControl);
            }
        }

        [Fact]
        public void ItemValuesOfAnIntegerVariableAreQuantized()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park"))
            {
                // 2.6 is stored as 3.0, rounded rather than cut to 2, in both source and converted
                // value.
                fixture.Item(0).ValueSource = 2.6;

                Assert.Equal(3.0, fixture.Item(0).ValueSource);
                Assert.Equal(3.0, fixture.Item(0).ValueConverted);
            }
        }

        [Theory]
        [InlineData(0.1 + 0.2, "Drive")]
        [InlineData(0.3001, null)]
        public void ValueSelectsAnItemWithinTheFloatTolerance(double value, string expected)
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                // The type is set to Float64 before the item value, so that item 1 keeps 0.3
                // rather than the rounding shown in the integer test.
                fixture.Variable.DataType = BaseType.Float64;
                fixture.Item(1).ValueConverted = 0.3;

                fixture.Variable.Value = value;

                Assert.Equal(expected ?? fixture.OpElt.OffText, fixture.DisplayString);
            }
        }
    }
}

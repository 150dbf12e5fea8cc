/*
 * Drives the selection box with simulated mouse input and checks hot-tracking, opening the
 * drop-down list, committing a choice and closing without one. The helpers Open and Choose raise
 * the control's protected handlers by name, so each test follows the same path a real click and
 * selection would. The chosen item's value is read back from the fixture's variable.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using torneTec.Visualization.Automation;
using Xunit;

namespace torneTec.Visualization.Instruments.Tests
{
    public class MouseTests
    {
        [Fact]
        public void ClickOpensTheListAndChoosingAnItemWritesItsValue()
        {
            using (InstrumentFixture fixture = new InstrumentFixture())
            {
                // A scale of 0.5 makes converted and source values differ, so the test can tell
                // which one a choice writes: item 1 has converted value 1 and source value 2.
                fixture.Variable.SetLinearConversion(0.5, 0);
                fixture.AddItems("Park", "Drive", "Reverse");
                IViSelectionBoxItem oldItem = null;
                // The handler keeps the item the event passes, and the test later expects this to
                // be item 0, the item selected before the change.
                fixture.Instrument.SelectedItemChanged += (sender, item) => oldItem = item;
                Application.DoEvents();

                fixture.Mouse("OnMouseMove", fixture.BoxCenter);
                Assert.True(fixture.OpElt.SelectionBoxRenderer.IsHottracked);
                FixtureLeave(fixture);
                Assert.False(fixture.OpElt.SelectionBoxRenderer.IsHottracked);

                ComboBoxControl list = Open(fixture);
                Assert.Equal(new[] { "Park", "Drive", "Reverse" }, list.Items.Cast<string>());
                Assert.Equal(0, list.SelectedIndex);
                // Selecting index 2 alone writes nothing, and only the commit raised inside Choose
                // does, as the second test shows.
                Choose(list, 2);

                Assert.Equal(2.0, fixture.Variable.Value);
                Assert.Null(fixture.OpElt.ComboBoxControl);
                // The old-item check comes only after messages are pumped.
                Application.DoEvents();
                Assert.Same(fixture.Item(0), oldItem);

                // In FromSource mode Value reads the source value. Choosing index 1 then reads
                // 2.0, and switching back to Converted reads 1.0, which is half of it.
                fixture.Variable.ValueConversionMode = ValueConversionMode.FromSource;
                Choose(Open(fixture), 1);
                Assert.Equal(2.0, fixture.Variable.Value);
                fixture.Variable.ValueConversionMode = ValueConversionMode.Converted;
                Assert.Equal(1.0, fixture.Variable.Value);
            }
        }

        [Fact]
        public void ClosingTheListWithoutChoiceChangesNothing()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                fixture.Variable.Value = 1.0;
                ComboBoxControl list = Open(fixture);
                list.SelectedIndex = 0;
                // Closing the list without a commit must discard the changed SelectedIndex: the
                // value stays 1.0 and the box still shows "Drive".
                InstrumentFixture.Raise(list, "OnDropDownClosed", EventArgs.Empty);

                Assert.Null(fixture.OpElt.ComboBoxControl);
                Assert.Equal(1.0, fixture.Variable.Value);
                Assert.Equal("Drive", fixture.DisplayString);
            }
        }

        /// <summary>
        /// Leaving is raised on the hosting form, and the test expects that alone to clear
        /// hot-tracking.
        /// </summary>
        private static void FixtureLeave(InstrumentFixture fixture)
        {
            InstrumentFixture.Raise(fixture.Form, "OnMouseLeave", EventArgs.Empty);
        }

        private static ComboBoxControl Open(InstrumentFixture fixture)
        {
            fixture.Mouse("OnMouseDown", fixture.BoxCenter);
            Assert.NotNull(fixture.OpElt.ComboBoxControl);
            // The list must be a real child window of the instrument, not just an object held by
            // the element.
            Assert.True(fixture.Instrument.IsChild(fixture.OpElt.ComboBoxControl.Handle));
            return fixture.OpElt.ComboBoxControl;
        }

        private static void Choose(ComboBoxControl list, int index)
        {
            list.SelectedIndex = index;
            InstrumentFixture.Raise(list, "OnSelectionChangeCommitted", EventArgs.Empty);
        }
    }
}

/*
 * Checks key handling on an open or closed selection box list. Keys go through the host's KeyDown,
 * which builds a key-down message (a system key-down when Alt is held) and dispatches it like the
 * message filter. The tests cover opening the list, moving the selection, incremental search by
 * typed letters, applying the selection with Return, and a dead key that must type nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace torneTec.Visualization.Instruments.Tests
{
    public class KeyboardTests
    {
        /// <summary>
        /// Switches the keyboard layout, so the dead-key test can press a key that this layout
        /// treats as a dead key.
        /// </summary>
        [DllImport("libuser32standin.so")]
        private static extern IntPtr LoadKeyboardLayoutA(string klid, uint flags);

        [Theory]
        [InlineData(Keys.Down)]
        [InlineData(Keys.F2)]
        [InlineData(Keys.Alt | Keys.Down)]
        public void KeyOpensTheClosedList(Keys key)
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                // Each key in the theory must report the key as handled and leave the list open
                // with its combo box created.
                Assert.True(fixture.Host.KeyDown(fixture.Instrument, key));

                Assert.True(fixture.OpElt.DropDownState);
                Assert.NotNull(fixture.OpElt.ComboBoxControl);
            }
        }

        [Fact]
        public void KeysMoveTheSelectionInTheOpenListAndEscapeClosesIt()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("A0", "A1", "A2", "A3", "A4", "A5", "A6", "A7", "A8", "A9", "B0", "B1"))
            {
                fixture.Host.KeyDown(fixture.Instrument, Keys.Down);
                ComboBoxControl list = fixture.OpElt.ComboBoxControl;

                // With 12 items, End goes to 11 and PageUp goes back nine to 2. Home goes to 0,
                // PageDown forward nine to 9, Left to 8 and Right back to 9.
                fixture.Host.KeyDown(fixture.Instrument, Keys.End);
                Assert.Equal(11, list.SelectedIndex);
                fixture.Host.KeyDown(fixture.Instrument, Keys.PageUp);
                Assert.Equal(2, list.SelectedIndex);
                fixture.Host.KeyDown(fixture.Instrument, Keys.Home);
                Assert.Equal(0, list.SelectedIndex);
                fixture.Host.KeyDown(fixture.Instrument, Keys.PageDown);
                Assert.Equal(9, list.SelectedIndex);
                fixture.Host.KeyDown(fixture.Instrument, Keys.Left);
                Assert.Equal(8, list.SelectedIndex);
                fixture.Host.KeyDown(fixture.Instrument, Keys.Right);
                Assert.Equal(9, list.SelectedIndex);

                fixture.Host.KeyDown(fixture.Instrument, Keys.Escape);
                Assert.False(fixture.OpElt.DropDownState);
                Assert.Null(fixture.OpElt.ComboBoxControl);
            }
        }

        [Fact]
        public void TypedLettersOpenTheListAndSearchIncrementally()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Apple", "Banana", "Berry", "Cherry"))
            {
                Assert.True(fixture.OpElt.IncrementalSearch);

                // Items sorted by text get incremental search. B picks Banana (1), B then E picks
                // Berry (2), and Back drops to "B", returning to Banana.
                fixture.Host.KeyDown(fixture.Instrument, Keys.B);
                ComboBoxControl list = fixture.OpElt.ComboBoxControl;
                Assert.Equal(1, list.SelectedIndex);
                fixture.Host.KeyDown(fixture.Instrument, Keys.E);
                Assert.Equal(2, list.SelectedIndex);
                fixture.Host.KeyDown(fixture.Instrument, Keys.Back);
                Assert.Equal(1, list.SelectedIndex);
            }
        }

        [Fact]
        public void DeadKeyOfTheKeyboardLayoutTypesNothing()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Apple", "Banana"))
            {
                // The finally block loads the other layout again, so later tests see normal keys
                // even when an assert fails.
                LoadKeyboardLayoutA("00020409", 1);
                try
                {
                    Assert.True(fixture.Host.KeyDown(fixture.Instrument, Keys.OemQuotes));
                    Assert.False(fixture.OpElt.DropDownState);
                }
                finally
                {
                    LoadKeyboardLayoutA("00000409", 1);
                }
            }
        }

        [Fact]
        public void ReturnAppliesTheItemFoundByTypedLettersAndClosesTheList()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Apple", "Banana", "Berry", "Cherry"))
            {
                fixture.Host.KeyDown(fixture.Instrument, Keys.B);
                fixture.Host.KeyDown(fixture.Instrument, Keys.E);

                // Return runs the press feature: Berry at index 2 is applied, so the variable
                // holds 2.0, and the list closes.
                Assert.True(fixture.Host.KeyDown(fixture.Instrument, Keys.Return));
                Assert.Equal(2.0, fixture.Variable.Value);
                Assert.False(fixture.OpElt.DropDownState);
                Assert.Null(fixture.OpElt.ComboBoxControl);
            }
        }

        [Fact]
        public void ItemsNotSortedByTextGetNoIncrementalSearch()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Cherry", "Banana", "Berry"))
            {
                // Cherry comes before Banana, so the items are not in text order and incremental
                // search is off; typing still opens the list but does not reach Berry.
                Assert.False(fixture.OpElt.IncrementalSearch);

                fixture.Host.KeyDown(fixture.Instrument, Keys.B);
                fixture.Host.KeyDown(fixture.Instrument, Keys.E);

                Assert.True(fixture.OpElt.DropDownState);
                Assert.NotEqual(2, fixture.OpElt.ComboBoxControl.SelectedIndex);
            }
        }
    }
}

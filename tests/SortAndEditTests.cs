/*
 * Tests reordering of selection box items through the context menu, a command id, a property-grid
 * menu entry and the automation Sort call. It also covers sorting by value with equal values, and
 * list edits through the property-grid interfaces: add, remove, move. A table-conversion variable
 * must refuse to add or remove items. The Texts helper renders the list order as one string for
 * comparison.
 */
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Automation;
using torneTec.Visualization.PropertyGrid;
using torneTec.Visualization.PropertyGrid.ContextMenu;
using Xunit;

namespace torneTec.Visualization.Instruments.Tests
{
    public class SortAndEditTests
    {
        [Fact]
        public void EverySortEntryReordersTheItems()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Berry", "Apple", "Cherry"))
            {
                ContextMenuStrip menu = fixture.Instrument.GetContextMenu(fixture.BoxCenter);
                // Single requires exactly one "Sort Items" entry, and exactly one
                // ascending-by-text child below it.
                ToolStripMenuItem sortItems = (ToolStripMenuItem)menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Sort Items");
                sortItems.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Sort items ascending by text.").PerformClick();
                Assert.Equal("Apple Berry Cherry", Texts(fixture));
                Assert.True(fixture.Items.IsMonotone);

                // ExecuteCommand must return true for this id. The resulting order, and IsMonotone
                // turning false, are asserted next.
                Assert.True(fixture.Instrument.ExecuteCommand(37556));
                Assert.Equal("Cherry Berry Apple", Texts(fixture));
                Assert.False(fixture.Items.IsMonotone);

                // The grid menu for the "Text" property of item 0 must offer exactly one entry.
                // Its third child turns "Cherry Berry Apple" into "Berry Apple Cherry".
                CustomContextMenuItem gridSort = ((ISupportsCustomContextMenu)fixture.Item(0)).GetContextMenuItems("Text").Single();
                gridSort.ChildItems[2].PerformAction();
                Assert.Equal("Berry Apple Cherry", Texts(fixture));

                ((IViSelectionBoxItems)fixture.Items).Sort(SelectionBoxSortModeConstants.SelectionBoxSortModeConstants_DescendingByValue);
                // Values follow constructor order: Berry 0, Apple 1, Cherry 2. Descending by value
                // therefore gives Cherry, Apple, Berry.
                Assert.Equal("Cherry Apple Berry", Texts(fixture));
                Assert.Equal("ModeSortValueDescending", fixture.Items.GetSortModeName(3));
            }
        }

        [Theory]
        [InlineData(SelectionBoxSortMode.AscendingByValue, "A0 B0 C0 D0 E0 F0 G0 H0 I0 J0 A1 B1 C1 D1 E1 F1 G1 H1 I1 J1")]
        [InlineData(SelectionBoxSortMode.DescendingByValue, "J1 I1 H1 G1 F1 E1 D1 C1 B1 A1 J0 I0 H0 G0 F0 E0 D0 C0 B0 A0")]
        public void SortByValueOrdersItemsOfEqualValueByText(SelectionBoxSortMode mode, string expected)
        {
            using (InstrumentFixture fixture = new InstrumentFixture())
            {
                fixture.AddItems("J1", "C0", "F1", "A0", "H0", "B1", "E0", "I1", "D0", "G1", "A1", "J0", "C1", "G0", "E1", "B0", "H1", "D1", "F0", "I0");
                foreach (SelectionBoxItem item in fixture.Items)
                {
                    // The second character sets the value, so "J1" gives '1' - '0' = 1. Every
                    // letter occurs once with 0 and once with 1, which makes every value a tie
                    // among ten items.
                    item.ValueSource = item.Text[1] - '0';
                }

                fixture.Items.Sort(mode);

                // Ties are ordered by text ascending in ascending-by-value mode and by text
                // descending in descending-by-value mode.
                Assert.Equal(expected, Texts(fixture));
            }
        }

        [Fact]
        public void ListEditsAddRemoveAndMoveItems()
        {
            using (InstrumentFixture fixture = new InstrumentFixture())
            {
                fixture.Variable.SetLinearConversion(0.5, 0);
                IProvideAdd add = fixture.Items;
                add.Add();
                add.Add();
                add.Add();
                // Each Add names its item Text_ plus a five-digit index and gives it converted
                // value equal to that index. With scale 0.5 the sources are 2 and 4.
                Assert.Equal("Text_00000 Text_00001 Text_00002", Texts(fixture));
                Assert.Equal(new[] { 2.0, 4.0 }, new[] { fixture.Item(1).ValueSource, fixture.Item(2).ValueSource });

                fixture.Variable.Value = 2.0;
                Assert.Equal("Text_00002", fixture.DisplayString);
                ((IProvideRemove)fixture.Items).Remove(2);
                // Removing the item that matched value 2.0 leaves no match, so the off text is
                // shown.
                Assert.Equal(fixture.OpElt.OffText, fixture.DisplayString);

                IPropertyGridSortableList list = fixture.Items;
                list.MoveDown(0);
                Assert.Equal("Text_00001 Text_00000", Texts(fixture));
                fixture.Item(1).MoveToTop();
                Assert.Equal("Text_00000 Text_00001", Texts(fixture));

                // Converted value 2 becomes source 4.0 under the 0.5 scale. The item now matches
                // the variable's 2.0, and the display follows its later rename.
                fixture.Item(1).Value.ConvertedValue = 2;
                Assert.Equal(4.0, fixture.Item(1).ValueSource);
                Assert.Equal("Text_00001", fixture.DisplayString);
                fixture.Item(1).Text = "Drive";
                Assert.Equal("Drive", fixture.DisplayString);
            }
        }

        [Fact]
        public void CompuTabVariableRefusesAddAndRemoveAndTellsTheList()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park"))
            {
                int stateChanges = 0;
                fixture.Items.AddStateChanged += (sender, e) => stateChanges++;
                fixture.Items.RemoveStateChanged += (sender, e) => stateChanges++;

                // Switching to an interpolating table raises two state-change notifications in
                // total. The single "Park" item is replaced by one item per table row, with
                // converted values 10 and 20.
                fixture.Variable.SetConversion(VaVariableConversionTypeConstants.VA_CONVERSION_TAB_INTP,
                    new ValuePair(0, 10.0), new ValuePair(10, 20.0));

                Assert.Equal(2, stateChanges);
                Assert.Equal(new[] { 10.0, 20.0 }, fixture.Items.Select(i => i.ValueConverted));
                // Add returns null, and the following Remove and ValueSource writes are ignored:
                // the count stays 2 and the source stays 0.0.
                Assert.Null(((IViSelectionBoxItems)fixture.Items).Add());
                ((IViSelectionBoxItem)fixture.Item(0)).Remove();
                ((IViSelectionBoxItem)fixture.Item(0)).ValueSource = 3;
                Assert.Equal(2, fixture.Items.Count);
                Assert.Equal(0.0, fixture.Item(0).ValueSource);
            }
        }

        private static string Texts(InstrumentFixture fixture)
        {
            // Joins the texts with spaces in list order, and an empty list gives an empty string.
            return string.Join(" ", fixture.Items.Select(i => i.Text));
        }
    }
}

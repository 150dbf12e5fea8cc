using System.Collections;
using torneTec.Common.Automation;

namespace torneTec.Visualization.Automation.Internal
{
    /// <summary>
    /// Internal automation interface of the selection box instrument.
    /// </summary>
    public interface ISelectionBoxInstrumentInternal
    {
        IViSelectionBoxItem ActiveItem { get; }
        int ComboBoxColor { get; set; }
        bool DisplayValue { get; set; }
        IViSelectionBoxItems Items { get; }
        string OffText { get; set; }
        int TextColor { get; set; }
        IFontWrapper TextFont { get; }
        bool Transparent { get; set; }
        void ExportConfiguration(string pathName);
        void ImportConfiguration(string pathName);
    }

    /// <summary>
    /// Internal automation interface of an item of the selection box instrument.
    /// </summary>
    public interface ISelectionBoxItemInternal
    {
        string Text { get; set; }
        double ValueConverted { get; set; }
        double ValueSource { get; set; }
        void Remove();
    }

    /// <summary>
    /// Internal automation interface of the item list of the selection box instrument.
    /// </summary>
    public interface ISelectionBoxItemsInternal
    {
        int Count { get; }
        IViSelectionBoxItem Add();
        IEnumerator GetEnumerator();
        IViSelectionBoxItem Item(int index);
        void Sort(SelectionBoxSortModeConstants mode);
    }
}

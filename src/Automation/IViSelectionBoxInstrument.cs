using System.Collections;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.Common.Automation.Enums;

namespace torneTec.Visualization.Automation
{
    /// <summary>
    /// Automation interface of the selection box instrument.
    /// </summary>
    [ComVisible(true)]
    public interface IViSelectionBoxInstrument
    {
        bool Transparent { get; set; }
        int ComboBoxColor { get; set; }
        IFontWrapper TextFont { get; }
        int TextColor { get; set; }
        string OffText { get; set; }
        bool DisplayValue { get; set; }
        IViSelectionBoxItem ActiveItem { get; }
        IViSelectionBoxItems Items { get; }
        IViMinMaxValue MinMaxValue { get; }
        string Name { get; set; }
        string TypeName { get; }
        IRectangle Position { get; }
        int UniqueID { get; }
        object Parent { get; }
        SelectionBorderStyle SelectionBorderStyle { get; set; }
        bool Selected { get; }
        bool IsMainItem { get; set; }
        bool Active { get; set; }
        IViBackgroundTransparent Background { get; }
        IViBorder Border { get; }
        IViCaptions Captions { get; }
        IViOpElt OperatingElement { get; }
        bool UseCustomFonts { get; set; }
        bool UseCustomColors { get; set; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettings DisplaySettings { get; }
        IViAdditionalWriteVariables AdditionalWriteVariables { get; }
        IViValueAdjustment ValueAdjustment { get; }
        double Value { get; set; }
        WriteMode WriteMode { get; set; }
        void MoveDown();
        void MoveUp();
        void MoveToTop();
        void MoveToBottom();
        void ImportConfiguration(string PathName);
        void ExportConfiguration(string PathName);
        void Delete();
        void Deselect();
        void Select();
        void SelectMulti();
    }

    /// <summary>
    /// Automation interface of an item of the selection box instrument.
    /// </summary>
    [ComVisible(true)]
    public interface IViSelectionBoxItem
    {
        string Text { get; set; }
        double ValueSource { get; set; }
        double ValueConverted { get; set; }
        void Remove();
        void MoveDown();
        void MoveUp();
        void MoveToTop();
        void MoveToBottom();
    }

    /// <summary>
    /// Automation interface of the item list of the selection box instrument.
    /// </summary>
    [ComVisible(true)]
    public interface IViSelectionBoxItems
    {
        int Count { get; }
        IViSelectionBoxItem Add();
        IViSelectionBoxItem Item(int Index);
        IEnumerator GetEnumerator();
        void Sort(SelectionBoxSortModeConstants Mode);
    }

    /// <summary>
    /// Sort modes of the item list of the selection box instrument.
    /// </summary>
    [ComVisible(true)]
    public enum SelectionBoxSortModeConstants
    {
        SelectionBoxSortModeConstants_AscendingByText,
        SelectionBoxSortModeConstants_DescendingByText,
        SelectionBoxSortModeConstants_AscendingByValue,
        SelectionBoxSortModeConstants_DescendingByValue
    }

    /// <summary>
    /// Handler of the SelectedItemChanged event.
    /// </summary>
    /// <param name="sender">The selection box instrument.</param>
    /// <param name="oldItem">The item that was selected before.</param>
    [ComVisible(false)]
    public delegate void ISelectionBoxInstrumentEvents_SelectedItemChanged_EventHandler(IViSelectionBoxInstrument sender, IViSelectionBoxItem oldItem);

    /// <summary>
    /// Events of the selection box instrument.
    /// </summary>
    [ComVisible(false)]
    public interface IViSelectionBoxInstrumentEvents
    {
        event ISelectionBoxInstrumentEvents_SelectedItemChanged_EventHandler SelectedItemChanged;
    }
}

namespace torneTec.Visualization.Automation.COMEvents
{
    /// <summary>
    /// COM source interface of the events of the selection box instrument.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IViSelectionBoxInstrumentEvents
    {
        void SelectedItemChanged(IViSelectionBoxInstrument sender, IViSelectionBoxItem oldItem);
    }
}

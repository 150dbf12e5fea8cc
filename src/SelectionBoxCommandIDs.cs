namespace torneTec.Visualization.Instruments
{
    /// <summary>
    /// Defines the command IDs of the selection box instrument runtime behavior.
    /// </summary>
    /// <remarks>
    /// Pay attention to these command IDs, since they have to match to the ones of the features in
    /// <see cref="SelectionBoxOpElt.Features"/>
    /// </remarks>
    internal class SelectionBoxCommandIDs
    {
        #region Constants

        /// <summary>
        /// ID of the InstrumentCommand for the key "ALT+Down Arrow" when the combo box part of the instrument is closed.
        /// </summary>
        public const int IDSelectionboxClosedAltdown = 37560;


        /// <summary>
        /// ID of the InstrumentCommand for the key "Down Arrow" when the combo box part of the instrument is closed.
        /// </summary>
        public const int IDSelectionboxClosedDown = 37554;


        /// <summary>
        /// ID of the InstrumentCommand for the key "F2" when the combo box part of the instrument is closed.
        /// </summary>
        public const int IDSelectionboxClosedEdit = 37559;


        /// <summary>
        /// ID of the InstrumentCommand for the left mouse button "Press" when the combo box part of the instrument is closed.
        /// </summary>
        public const int IDSelectionboxClosedPress = 37552;


        /// <summary>
        /// ID of the InstrumentCommand for the key "Up Arrow" when the combo box part of the instrument is closed.
        /// </summary>
        public const int IDSelectionboxClosedUp = 37553;


        /// <summary>
        /// ID of the InstrumentCommand for the key "End" when the combo box part of the instrument is dropped down.
        /// </summary>
        public const int IDSelectionboxOpenEnd = 37562;


        /// <summary>
        /// ID of the InstrumentCommand for the key "Escape" when the combo box part of the instrument is dropped down.
        /// </summary>
        public const int IDSelectionboxOpenEsc = 37551;


        /// <summary>
        /// ID of the InstrumentCommand for the key "Page Down" when the combo box part of the instrument is dropped down.
        /// </summary>
        public const int IDSelectionboxOpenPgdn = 37564;


        /// <summary>
        /// ID of the InstrumentCommand for the key "Page Up" when the combo box part of the instrument is dropped down.
        /// </summary>
        public const int IDSelectionboxOpenPgup = 37563;


        /// <summary>
        /// ID of the InstrumentCommand for the key "Pos1" when the combo box part of the instrument is dropped down.
        /// </summary>
        public const int IDSelectionboxOpenPos1 = 37561;


        /// <summary>
        /// ID of the InstrumentCommand for the left mouse button "Press" when the combo box part of the instrument is dropped down.
        /// </summary>
        public const int IDSelectionboxOpenPress = 37550;
        
        /// <summary>
        /// ID of the InstrumentCommand for the selection "Sort Ascending By Text".
        /// </summary>
        public const int IDSelectionboxSortTextAsc = 37555;
        
        /// <summary>
        /// ID of the InstrumentCommand for the selection "Sort Descending By Text".
        /// </summary>
        public const int IDSelectionboxSortTextDesc = 37556;
        
        
        /// <summary>
        /// ID of the InstrumentCommand for the selection "Sort Ascending By Value".
        /// </summary>
        public const int IDSelectionboxSortValueAsc = 37557;
        
        
        /// <summary>
        /// ID of the InstrumentCommand for the selection "Sort Descending By Value".
        /// </summary>
        public const int IDSelectionboxSortValueDesc = 37558;

        #endregion
    }
}

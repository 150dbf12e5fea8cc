/*
 * Implements a selection-box instrument: a single-connection instrument whose one operating
 * element, a SelectionBoxOpElt held in selectionBoxOpElt, presents a list of items that can be
 * sorted, searched and picked from a drop-down. The element is created in CreateOpEltsInitially,
 * filled from a reader in AddOpEltFromReader or restored by the deserialization constructor, and
 * most other members reach items, colours, fonts and the drop-down through it. Keyboard input
 * passes through PreFilterMessage and HandleCommandMessage: typed characters open the drop-down
 * and feed incremental search, navigation and sort commands act on the element, and isKeyDown
 * tracks a held Return key between key-down and key-up. Automation clients use the explicit
 * IViSelectionBoxInstrument members, which marshal through m_STAInvoker, in most cases reject an
 * invalid object with a COMException, and then call the internal interfaces.
 */
namespace torneTec.Visualization.Instruments {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using torneTec.Visualization;
    using torneTec.Visualization.Automation;
    using torneTec.Visualization.Automation.Internal;
    using torneTec.Visualization.Instruments.Properties;
    using torneTec.Visualization.Layouter;
    using torneTec.Visualization.Searching;
    using torneTec.Visualization.PropertyGrid;
    using System.Runtime.Serialization;
    using torneTec.Visualization.Instruments.MFCDeserialization;
    using torneTec.Common.Interop.Win32Native;
    using torneTec.Common.Automation;
    using torneTec.Common.Automation.Enums;
    using torneTec.Common.Keyboard;
    using torneTec.Common.VariableAccessLib;
    
    
    /// <remarks/>
    [InstrumentAttributes(typeof(SelectionBoxInstrument), CanRead=true, CanWrite=true, DefaultWidth=120, DefaultHeight=50, DefaultPositionX=0, DefaultPositionY=0, DisplayNameResourceKey="INSTRUMENT_DISPLAYNAME_SelectionBoxInstrument", DescriptionResourceKey="INSTRUMENT_DESCRIPTION_SelectionBoxInstrument", Hidden=false, Icon=typeof(SelectionBoxIcon), MaxConnections=((System.UInt32)(1)), Name="SelectionBoxInstrument", NeedsOwnLayout=false, RequiredArrayInstrument=null, SupportsBitVariables=true, SupportsIncrements=false, UniqName="Selectionbox")]

    [InstrumentSupportsConvertedAttribute(SupportsConverted=true, SupportsConvertedForVerbalConversion=false)]

    [SupportedDataTypeAttribute(DSTEnumSupportedDataType.Complex, DSTEnumSupportedDataType.Real)]

    [SupportedDisplayFormatsAttribute(SupportsDisplayFormats=false, SupportsBin=false, SupportsDec=true, SupportsHex=false)]

    [VariableCharacteristicAttribute(VaVariableCharacteristicsConstants.VA_INPUT_ONLY, VaVariableCharacteristicsConstants.VA_INPUT_AND_OUTPUT, VaVariableCharacteristicsConstants.VA_OUTPUT_ONLY)]

    [SerializableAttribute()]

    [ConversionTableSupportAttribute(SupportsSortedRepresentation=false)]

    [ClassInterfaceAttribute(ClassInterfaceType.None)]

    [ComVisibleAttribute(true)]

    [ComDefaultInterfaceAttribute(typeof(torneTec.Visualization.Automation.IViSelectionBoxInstrument))]

    [ComSourceInterfacesAttribute(typeof(torneTec.Visualization.Automation.COMEvents.IViSelectionBoxInstrumentEvents))]

    [torneTec.Common.Types.Automation.Events.CLRAutomationEventInterfaceAttribute(typeof(torneTec.Visualization.Automation.IViSelectionBoxInstrumentEvents))]

    [TypeConverter(typeof(ExpandableObjectConverter))]

    [SupportedSearchCriteriaAttribute(new System.Type[] {typeof(SearchCriterionFullText), 
        typeof(SearchCriterionInstrumentName), 
        typeof(SearchCriterionVariableName), 
        typeof(SearchCriterionUnconnected), 
        typeof(SearchCriterionInvalidConnection)})]
    [HelpID(503410699)]

    public class SelectionBoxInstrument : 
            torneTec.Visualization.Instruments.SingleConnectionInstrumentAdditionalWrite, 
            torneTec.Visualization.Automation.IViSelectionBoxInstrumentEvents, 
            torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal,
            ISupportsOpEltsInternal, IViSelectionBoxInstrument {

        // Win32 ToAscii from user32: turns a virtual-key code, its scan code and a 256-byte
        // keyboard state into characters placed in lpChar and returns how many were produced.
        // PreFilterMessage ignores that return value and looks at the StringBuilder's length
        // instead, so the builder must be empty before the call for the length test to mean
        // anything.
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int ToAscii(uint uVirtKey, uint uScanCode, byte[] lpKeyState, StringBuilder lpChar, uint flags);

        // The event's backing field is kept out of serialization, so a deserialized instrument
        // starts with no subscribers and no subscriber object is ever written into the saved
        // stream.
        [field:NonSerialized()]
        public event torneTec.Visualization.Automation.ISelectionBoxInstrumentEvents_SelectedItemChanged_EventHandler SelectedItemChanged;

        // Raises SelectedItemChanged with this instrument as sender and the previously selected
        // item as argument. Each handler is called on its own inside an empty catch, so a
        // subscriber that throws neither stops the handlers after it nor passes an exception back
        // to whatever code changed the selection. With no subscribers the null check makes the
        // call a no-op.
        protected internal virtual void OnSelectedItemChanged(torneTec.Visualization.Automation.IViSelectionBoxItem oldItem) {
            if ((this.SelectedItemChanged != null)) {
                torneTec.Visualization.Automation.ISelectionBoxInstrumentEvents_SelectedItemChanged_EventHandler eventHandler;
                // GetInvocationList returns an array snapshot, so handlers added or removed while
                // the loop runs do not change which handlers this particular raise calls.
                Delegate[] handlers = SelectedItemChanged.GetInvocationList();
                foreach (Delegate handler in handlers) {
                    eventHandler = ((torneTec.Visualization.Automation.ISelectionBoxInstrumentEvents_SelectedItemChanged_EventHandler)(handler));
                    // Any exception type is swallowed here, including ones a caller might want to
                    // see; a handler that must report failure has to do so through its own
                    // channel.
                    try {
                        eventHandler.Invoke(this, oldItem);
                    }
                    catch {
                    }
                }
            }
        }

        // Field initializers run in every constructor, the deserialization one included, so each
        // instance, new or restored, owns an invoker. Every automation member below asks it
        // whether the call arrived on the wrong thread before doing any work.
        torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
        
        // The instrument's single operating element. Most members dereference it without a null
        // check, so it must be set by CreateOpEltsInitially or the deserialization constructor
        // before input, menus, serialization or automation reach the instrument.
        private SelectionBoxOpElt selectionBoxOpElt;

        // True from an unmodified Return key-down until the matching key-up, any WM_SYSKEYUP, or
        // loss of container focus. While it is set, PreFilterMessage does not pass any key-down on
        // to the base filter.
        private bool isKeyDown = false;


        /// <remarks/>
        public SelectionBoxInstrument() {
            
        }
        
        /// <remarks/>
        protected SelectionBoxInstrument(SerializationInfo info, StreamingContext context) : 
                base(info, context) {
            // The base constructor has already restored the inherited state when this line runs.
            // The key must match the one written in GetObjectData; GetValue throws when the key is
            // missing, so a rename on one side alone stops saved data from loading.
            selectionBoxOpElt = ((SelectionBoxOpElt)(info.GetValue("SelectionBoxOpElt", typeof(torneTec.Visualization.Instruments.SelectionBoxOpElt))));
        }

        // Builds a fresh chain of keyboard contexts on every read. When the connected variable is
        // enabled and writable and the instrument is active, the base context is wrapped by
        // "SelectionBox_Sort", and that one by "SelectionBox_Open" or "SelectionBox_Closed"; the
        // outermost is returned. In every other case the base context comes back unchanged, so
        // disabled or read-only boxes get none of the three selection-box contexts.
        public override torneTec.Common.Keyboard.IKeyboardContext KeyboardContext {
            get {
                IKeyboardContext context = base.KeyboardContext;

                // Same three conditions as the typed-key test in PreFilterMessage, minus the
                // modifier checks, so the contexts and the direct key handling switch on and off
                // together.
                if (SelectionBoxOpElt.VariableManager.Enabled && IsActive && !SelectionBoxOpElt.VariableManager.ReadOnly) {
                    IKeyboardContext keyboardContextSelectionBoxSort = new torneTec.Visualization.KeyboardContextImpl("SelectionBox_Sort", context);
                    KeyboardContextImpl keyboardContextSelectionBox;
                    // The choice is made from DropDownState at the moment of the read; a caller
                    // that keeps the returned object will not see a later opening or closing of
                    // the drop-down reflected in it.
                    if (SelectionBoxOpElt.DropDownState) {
                        keyboardContextSelectionBox = new torneTec.Visualization.KeyboardContextImpl("SelectionBox_Open", keyboardContextSelectionBoxSort);
                    } 
                    else {
                        keyboardContextSelectionBox = new torneTec.Visualization.KeyboardContextImpl("SelectionBox_Closed", keyboardContextSelectionBoxSort);
                    }

                    return keyboardContextSelectionBox;
                }

                return context;
            }
        }
        
        /// <remarks/>
		[LocalizableCategory("CATEGORY_SELECTIONBOX", "torneTec.Visualization.Instruments.Properties.Resources", "SelectionBoxInstrument")]
        public SelectionBoxOpElt SelectionBoxOpElt {
            // Plain pass-through of the field with no null check or notification. Replacing the
            // element here does not touch OpEltCollection; AddOpEltFromReader,
            // CreateOpEltsInitially and RemoveOpElts are the members that keep the collection in
            // step with the field.
            get {
                return selectionBoxOpElt;
            }
            set {
                selectionBoxOpElt = value;
            }
        }

        #region ISelectionBoxInstrumentInternal Members

        // The internal members in this region do the real work without any thread switch or
        // validity check; the public automation members further down call them only after both.
        // ActiveItem reports whatever the element holds as SelectedItem.
        IViSelectionBoxItem ISelectionBoxInstrumentInternal.ActiveItem {
            get {
                return this.selectionBoxOpElt.SelectedItem;
            }
        }

        // Colours cross the automation boundary as an int in the OBGR form of ConversionHelper.
        // The getter converts the element's Color to that int and the setter converts back, so a
        // value read and written again stays the same only as far as the two helpers are exact
        // inverses.
        int ISelectionBoxInstrumentInternal.ComboBoxColor {
            get {
                return ConversionHelper.ConvertColorToOBGR(this.SelectionBoxOpElt.ComboBoxColor);
            }
            set {
                this.SelectionBoxOpElt.ComboBoxColor = ConversionHelper.ConvertOBGRToColor(value);
            }
        }

        // DisplayValue, OffText and Transparent go straight to the element; any validation or
        // reaction to the new value happens inside the element, not here.
        bool ISelectionBoxInstrumentInternal.DisplayValue {
            get {
                return selectionBoxOpElt.DisplayValue;
            }
            set {
                this.selectionBoxOpElt.DisplayValue = value;
            }
        }

        // Exposes the element's SelectionBoxItems; the sort commands and context-menu handlers act
        // on the collection reached through this same property of the element.
        IViSelectionBoxItems ISelectionBoxInstrumentInternal.Items {
            get {
                return selectionBoxOpElt.SelectionBoxItems;
            }
        }

        string ISelectionBoxInstrumentInternal.OffText {
            get {
                return selectionBoxOpElt.OffText;
            }
            set {
                selectionBoxOpElt.OffText = value;
            }
        }

        // TextColor uses the same OBGR conversion pair as ComboBoxColor, so both colours follow
        // one encoding for automation clients.
        int ISelectionBoxInstrumentInternal.TextColor {
            get {
                return ConversionHelper.ConvertColorToOBGR(this.SelectionBoxOpElt.TextColor);
            }
            set {
                this.SelectionBoxOpElt.TextColor = ConversionHelper.ConvertOBGRToColor(value);
            }
        }

        // Read-only on this interface: the font is reached through the element's
        // AutomationTextFont wrapper, and no setter exists here to replace it.
        IFontWrapper ISelectionBoxInstrumentInternal.TextFont {
            get {
                return selectionBoxOpElt.AutomationTextFont;
            }
        }

        bool ISelectionBoxInstrumentInternal.Transparent {
            get {
                return selectionBoxOpElt.Transparent;
            }
            set {
                this.selectionBoxOpElt.Transparent = value;
            }
        }

        // Export runs inside an AutomationFlag scope created with set true and disposed when the
        // block ends, whether Export returns or throws; an exception from Export reaches the
        // caller unchanged.
        void ISelectionBoxInstrumentInternal.ExportConfiguration(string pathName) {
            using (new AutomationFlag(/*set*/true)) {
                this.selectionBoxOpElt.SelectionBoxItems.Export(pathName);
            } 
        }

        void ISelectionBoxInstrumentInternal.ImportConfiguration(string pathName) {
            using (new AutomationFlag(/*set*/true))
            {
                // When the element reports IsImportPossible as false the import is skipped without
                // an error, so callers see success while the item list stays as it was.
                if (this.selectionBoxOpElt.IsImportPossible)
                {
                    this.selectionBoxOpElt.SelectionBoxItems.Import(pathName);
                }
            }
        }

        #endregion // ISelectionBoxInstrumentInternal Members

        // Hands out the same element as an IViOpElt; the automation OperatingElement member
        // returns it through this interface.
        IViOpElt ISupportsOpEltsInternal.OperatingElement {
            get {
                return selectionBoxOpElt;
            }
        }

        /// <summary>
        /// Initializes the selection box OPELT from the reader and adds it to the collection.
        /// </summary>
        /// <param name="reader">object to get OPELTs from</param>
        public override void AddOpEltFromReader(OpEltReader reader) {
            // Order matters: the base reads its part first, then the element reads its own data
            // from the same reader, then it joins OpEltCollection. The field must already hold an
            // element, since InitializeFromReader is called on it rather than on a new instance.
            base.AddOpEltFromReader(reader);
            selectionBoxOpElt.InitializeFromReader(reader);
            OpEltCollection.AddItem(selectionBoxOpElt);
        }

        // Builds the menu by merging pieces into a strip that starts as null. With a
        // single-variable connection the pieces are the display-value menu, the write-value menu,
        // the instrument-specific items, the sort submenu and the variable properties, in that
        // order; the first two merges pass false for the explicit separator and the last three
        // pass true.
        public override ContextMenuStrip GetContextMenu(Point point) {
            ContextMenuStrip menu = null;

            // The as-cast gives null both when there is no connection object and when it is of
            // another type; both cases take the base menu path.
            ConnectionObjectSingle co = ConnectionObjectInternal as ConnectionObjectSingle;
            if (co != null) {
                VariableManagerBase variableManager = co.VariableManager;
                
                menu = ContextMenuStripMerger.Merge(menu, variableManager.GetDisplayValueMenu(), /*expliciteSeparator*/ false);
                menu = ContextMenuStripMerger.Merge(menu, variableManager.GetWriteValueContextMenu(), false);
                // The click point reaches only the instrument-specific part; the sort submenu
                // built below does not depend on where the user clicked.
                menu = ContextMenuStripMerger.Merge(menu, GetInstrumentSpecificContextMenu(point), true);
                menu = ContextMenuStripMerger.Merge(menu, GetSelectionBoxContextMenu(), true);
                menu = ContextMenuStripMerger.Merge(menu, variableManager.VariablePropertiesMenu, true);
            }
            else {
                menu = base.GetContextMenu(point);
            }

            return menu;
        }
        
        /// <remarks/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Writes the base state first, then a version entry of 1, then the element under the
            // key the deserialization constructor reads. Keys and types here and there must stay
            // in step for older and newer data to load.
            base.GetObjectData(info, context);
            info.AddValue("SelectionBoxInstrumentVERSION", 1);
            info.AddValue("SelectionBoxOpElt", selectionBoxOpElt, typeof(SelectionBoxOpElt));
        }

        /// <summary>
        /// Returns a context menu for the selection box.
        /// </summary>
        /// <returns></returns>
        public ContextMenuStrip GetSelectionBoxContextMenu() {
            // A new strip and new items are built on every call, each Click handler bound to this
            // instance. The four sort modes sit under a single entry named and labelled from the
            // MenuEntry_SortItems resources, in the order ascending text, descending text,
            // ascending value, descending value.
            ContextMenuStrip menu = new ContextMenuStrip();

            ToolStripMenuItem menuItemSortAscendingText = new ToolStripMenuItem();
            menuItemSortAscendingText.Name = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_ASCENDINGBYTEXT_NAME;
            menuItemSortAscendingText.Text = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_ASCENDINGBYTEXT_TEXT;
            menuItemSortAscendingText.Click += new System.EventHandler(this.MenuItemSortAscendingText_Click);

            ToolStripMenuItem menuItemSortDescendingText = new ToolStripMenuItem();
            menuItemSortDescendingText.Name = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_DESCENDINGBYTEXT_NAME;
            menuItemSortDescendingText.Text = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_DESCENDINGBYTEXT_TEXT;
            menuItemSortDescendingText.Click += new System.EventHandler(this.MenuItemSortDescendingText_Click);

            ToolStripMenuItem menuItemSortAscendingValue = new ToolStripMenuItem();
            menuItemSortAscendingValue.Name = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_ASCENDINGBYVALUE_NAME;
            menuItemSortAscendingValue.Text = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_ASCENDINGBYVALUE_TEXT;
            menuItemSortAscendingValue.Click += new System.EventHandler(this.MenuItemSortAscendingValue_Click);

            ToolStripMenuItem menuItemSortDescendingValue = new ToolStripMenuItem();
            menuItemSortDescendingValue.Name = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_DESCENDINGBYVALUE_NAME;
            menuItemSortDescendingValue.Text = Resources.SELECTIONBOXITEMCOLLECTION_SORTMODE_DESCENDINGBYVALUE_TEXT;
            menuItemSortDescendingValue.Click += new System.EventHandler(this.MenuItemSortDescendingValue_Click);

            ToolStripMenuItem menuEntrySortItems = new ToolStripMenuItem();
            menuEntrySortItems.Name = Resources.MenuEntry_SortItems_Name;
            menuEntrySortItems.Text = Resources.MenuEntry_SortItems_Text;
            // The order of these adds is the order the user sees in the submenu.
            menuEntrySortItems.DropDownItems.Add(menuItemSortAscendingText);
            menuEntrySortItems.DropDownItems.Add(menuItemSortDescendingText);
            menuEntrySortItems.DropDownItems.Add(menuItemSortAscendingValue);
            menuEntrySortItems.DropDownItems.Add(menuItemSortDescendingValue);

            menu.Items.Add(menuEntrySortItems);

            return menu;
        }

        // Until the element has a combo box control, the base instrument decides whether the
        // window belongs to this instrument; once the control exists, the element alone answers
        // and the base check is not consulted.
        public override bool IsChild(IntPtr windowHandle) {
            if (selectionBoxOpElt.ComboBoxControl == null) {
                return base.IsChild(windowHandle);
            }
            return selectionBoxOpElt.IsChild(windowHandle);
        }

        /// <summary>
        /// This function returns if the given message is handled in the instrument.
        /// </summary>
        /// <param name="commandId"></param>
        /// <returns>
        /// SupportsOnlyOnMenu	-> finish search, we just want to support it in the menu but not for the middle-click
        /// SupportsOnly        -> finish search, we just want to support it not for real usage
        /// SupportsIfEnabled   -> finish search, we just want to support if it is really enabled but not for real usage
        /// Supports            -> finish search, we just want to support - also for real usage
        /// SupportsNonSpecific -> continue search and query next instrument in A&C (e.g. ony entry in edit box)
        /// </returns>
        public override CommandIDSupportedType IsCommandIDSupported(uint commandID) {
            // Only a base result of SupportsBySpecificInstrumentType is refined: for the fifteen
            // selection-box command IDs listed it becomes Supports, an unlisted ID keeps that base
            // result, and every other base result is returned unchanged. These are the same
            // fifteen IDs HandleCommandMessage acts on, so a new command needs an entry in both
            // switches.
            CommandIDSupportedType supportsCommand = base.IsCommandIDSupported(commandID);

            if (supportsCommand == CommandIDSupportedType.SupportsBySpecificInstrumentType) {
                switch (commandID) {
                    case SelectionBoxCommandIDs.IDSelectionboxOpenPress:
                    case SelectionBoxCommandIDs.IDSelectionboxOpenEsc:
                    case SelectionBoxCommandIDs.IDSelectionboxClosedPress:
                    case SelectionBoxCommandIDs.IDSelectionboxClosedUp:
                    case SelectionBoxCommandIDs.IDSelectionboxClosedDown:
                    case SelectionBoxCommandIDs.IDSelectionboxSortTextAsc:
                    case SelectionBoxCommandIDs.IDSelectionboxSortTextDesc:
                    case SelectionBoxCommandIDs.IDSelectionboxSortValueAsc:
                    case SelectionBoxCommandIDs.IDSelectionboxSortValueDesc:
                    case SelectionBoxCommandIDs.IDSelectionboxClosedEdit:
                    case SelectionBoxCommandIDs.IDSelectionboxClosedAltdown:
                    case SelectionBoxCommandIDs.IDSelectionboxOpenPos1:
                    case SelectionBoxCommandIDs.IDSelectionboxOpenEnd:
                    case SelectionBoxCommandIDs.IDSelectionboxOpenPgup:
                    case SelectionBoxCommandIDs.IDSelectionboxOpenPgdn:
                        supportsCommand = CommandIDSupportedType.Supports;
                        break;
                }
            }

            return supportsCommand;
        }

        // Internal pass-throughs to the protected base AddWindow and RemoveWindow, so code
        // elsewhere in this assembly can register or unregister a control's window handle with
        // this instrument.
        internal void AddControlToWindowList(IntPtr windowHandle) {
            AddWindow(windowHandle);
        }

        internal void RemoveControlFromWindowList(IntPtr windowHandle) {
            RemoveWindow(windowHandle);
        }
        
        /// <remarks/>
        protected override void CreateCaptionsInitially() {
            base.CreateCaptionsInitially();

            // The base captions are created first; then one caption is added and the caption at
            // index 0 gets height 400 and the template text shown below.
            this.CaptionCollection.Add();

            ((Caption)this.CaptionCollection.Item(0)).Height = 400;
            ((Caption)this.CaptionCollection.Item(0)).Text = "{%BLOCK%}/{%VARIABLE%}";
        }
        
        /// <remarks/>
        protected override void CreateOpEltsInitially() {
            base.CreateOpEltsInitially();

            // The base op-elts and the connection object must exist before this runs. The element
            // binds to the first entry of GetAllVariableManagersInternal cast to VariableManager,
            // so indexing [0] needs at least one manager and an entry of another type throws
            // InvalidCastException.
            selectionBoxOpElt = new SelectionBoxOpElt(this, this.OpEltCollection, (VariableManager)ConnectionObjectInternal.GetAllVariableManagersInternal()[0]);
            // Width 1000 and height 600 size the element; Y 400 equals the caption height set in
            // CreateCaptionsInitially.
            selectionBoxOpElt.Width = 1000; 
            selectionBoxOpElt.Height = 600;
            selectionBoxOpElt.Y = 400;
            OpEltCollection.AddItem(selectionBoxOpElt);
        }

        /// <remarks/>
        protected override QuickAccessBase CreateQuickAccess() {
            // Each instrument gets its own QuickAccessSelectionBox built around this instance.
            return new QuickAccessSelectionBox(this);
        }
        
        /// <remarks/>
        protected override BaseControlReader GetReader(Guid instrumentType, System.Runtime.InteropServices.ComTypes.IStream streamToRead) {
            // instrumentType is not looked at; every stream read through this instrument goes to a
            // SelectionBoxReader.
            return new SelectionBoxReader(streamToRead);
        }

        /// <remarks/>
        protected override bool HandleCommandMessage(uint message) {
            // Maps each of the fifteen selection-box command IDs to an action on the element and
            // reports it processed; any other ID goes to the base handler. The open-state IDs work
            // on the shown list, the closed-state IDs open it, and the four sort IDs reorder the
            // items.
            bool processed = false;

            switch (message) {
                // OpenPress calls ApplySelectedValue and then closes the drop-down, while OpenEsc
                // below closes it without applying, so only the first path hands the highlighted
                // entry to the element as the selected value.
                case SelectionBoxCommandIDs.IDSelectionboxOpenPress:
                    selectionBoxOpElt.ApplySelectedValue();
                    selectionBoxOpElt.CloseDropDown();
                    processed = true;
                    break;
                case SelectionBoxCommandIDs.IDSelectionboxOpenEsc:
                    this.SelectionBoxOpElt.CloseDropDown();
                    processed = true;
                    break;
                // Pos1, End, PageUp and PageDown move within the open list through the element's
                // navigation methods; they leave the drop-down open.
                case SelectionBoxCommandIDs.IDSelectionboxOpenPos1:
                    this.SelectionBoxOpElt.ComboBoxNavigatePos1();
                    processed = true;
                    break;
                case SelectionBoxCommandIDs.IDSelectionboxOpenEnd:
                    this.SelectionBoxOpElt.ComboBoxNavigateEnd();
                    processed = true;
                    break;
                case SelectionBoxCommandIDs.IDSelectionboxOpenPgup:
                    this.SelectionBoxOpElt.ComboBoxNavigatePageUp();
                    processed = true;
                    break;
                case SelectionBoxCommandIDs.IDSelectionboxOpenPgdn:
                    this.SelectionBoxOpElt.ComboBoxNavigatePageDown();
                    processed = true;
                    break;
                // Every closed-state command, up and down included, only opens the drop-down
                // through CreateComboBoxControl; none of them moves the selection directly here.
                case SelectionBoxCommandIDs.IDSelectionboxClosedPress:
                case SelectionBoxCommandIDs.IDSelectionboxClosedUp:
                case SelectionBoxCommandIDs.IDSelectionboxClosedDown:
                case SelectionBoxCommandIDs.IDSelectionboxClosedEdit:
                case SelectionBoxCommandIDs.IDSelectionboxClosedAltdown:
                    this.SelectionBoxOpElt.CreateComboBoxControl();
                    processed = true;
                    break;
                // The sort commands use the same four modes as the context-menu click handlers, so
                // keyboard and menu sorting give the same order.
                case SelectionBoxCommandIDs.IDSelectionboxSortTextAsc:
                    this.SelectionBoxOpElt.SelectionBoxItems.Sort(SelectionBoxSortMode.AscendingByText);
                    processed = true;
                    break;
                case SelectionBoxCommandIDs.IDSelectionboxSortTextDesc:
                    this.SelectionBoxOpElt.SelectionBoxItems.Sort(SelectionBoxSortMode.DescendingByText);
                    processed = true;
                    break;
                case SelectionBoxCommandIDs.IDSelectionboxSortValueAsc:
                    this.SelectionBoxOpElt.SelectionBoxItems.Sort(SelectionBoxSortMode.AscendingByValue);
                    processed = true;
                    break;
                case SelectionBoxCommandIDs.IDSelectionboxSortValueDesc:
                    this.SelectionBoxOpElt.SelectionBoxItems.Sort(SelectionBoxSortMode.DescendingByValue);
                    processed = true;
                    break;
                default:
                    processed = false;
                    break;
            }

            // The base handler is asked only when no case matched, so a selection-box meaning of
            // an ID always wins over any base meaning.
            if (processed == false) {
                processed = base.HandleCommandMessage(message);
            }

            return processed;
        }
        
        /// <remarks/>
        protected override void OnContainerWindowLostFocus(System.IntPtr windowHandle) {
            // Key-up messages go to the focused window, so after losing focus the Return key-up
            // that ends tracking may never arrive; clearing isKeyDown here keeps the base filter
            // from being skipped for every later key-down. Hot-tracking on the renderer is
            // switched off as well, so the box does not stay highlighted.
            base.OnContainerWindowLostFocus(windowHandle);
            // reset flag
            if (isKeyDown) {
                isKeyDown = false;
            }

            if (this.selectionBoxOpElt.SelectionBoxRenderer.IsHottracked) {
                this.selectionBoxOpElt.SelectionBoxRenderer.SetHottracking(false);
            }
        }
        
        /// <remarks/>
        protected override void OnDeselected() {
            // Deselecting the instrument closes an open drop-down; a closed one is left as it is.
            base.OnDeselected();
            if (this.SelectionBoxOpElt.DropDownState) {
                this.SelectionBoxOpElt.CloseDropDown();
            }
        }
        
        /// <remarks/>
        protected override void OnMouseDown(MouseEventArgs e) {
            // The base handles the press first; then the current mouse receiver, if any, gets
            // OnLButtonDown, whatever button e reports, since the button is not checked here.
            base.OnMouseDown(e);
            
            if (CurrentMouseInputReceiver != null) {
                CurrentMouseInputReceiver.OnLButtonDown(e);
            }
        }
        
        /// <remarks/>
        protected override void OnMouseUp(MouseEventArgs e) {
            // Same order as OnMouseDown: base first, then the current receiver, if one is set.
            base.OnMouseUp(e);
            
            if (CurrentMouseInputReceiver != null) {
                CurrentMouseInputReceiver.OnMouseUp(e);
            }
        }
        
        /// <remarks/>
        protected override void OnWindowMessage(Message msg) {
            // The base sees every message before this method does anything. WM_MOUSELEAVE here and
            // WM_CANCELMODE further down both turn the element's hot-tracking off.
            base.OnWindowMessage(msg);
            
            if (msg.Msg == MessageIDs.WM_MOUSELEAVE) {
                this.selectionBoxOpElt.SetHottracking(false);
            }

            // we need to send the message separately to the opelt, because we cannot 
			// forward the WM_MOUSEWHEEL message since this would cause 
			// that the container rectangle would be resized every time a new object
			// under the mouse
            if (msg.HWnd != IntPtr.Zero) {
                // SendMessage delivers synchronously to the message's own window, after the base
                // has already handled it. Only a WM_MOUSEWHEEL without a target window goes to the
                // element's MouseWheel; a wheel message that names a window takes this SendMessage
                // path instead.
                User32.SendMessage(msg.HWnd, msg.Msg, msg.WParam, msg.LParam);
            }
            else if (msg.Msg == MessageIDs.WM_MOUSEWHEEL) {
                this.selectionBoxOpElt.MouseWheel(msg);
            }

            if (msg.Msg == MessageIDs.WM_CANCELMODE) {
                this.selectionBoxOpElt.SetHottracking(false);
            }
        }
        
        /// <remarks/>
        protected override void PreFilterMessage(Message msg, ref bool terminate) {
            // terminate starts false and becomes true only when this filter consumes the key; the
            // caller reads it back through ref. isModifierKeyPressed is taken once, before any
            // branch, and steers the Return-key tracking at the end.
            terminate = false;

            bool isModifierKeyPressed = Control.ModifierKeys.HasFlag(Keys.Control) || Control.ModifierKeys.HasFlag(Keys.Alt) || Control.ModifierKeys.HasFlag(Keys.Shift);

            // For key messages WParam holds the virtual-key code. Worked cases for the printable
            // test below: Shift+A (0x41) passes and ToAscii, given the Shift state, yields "A";
            // Shift+3 (0x33) fails the digit test because Shift is down and falls to the arrow-key
            // branch, where it is not consumed; numpad 5 (0x65) passes with or without Shift.
            int wParameter = ((int)(msg.WParam));
            // Both WM_KEYDOWN and WM_SYSKEYDOWN enter this branch. With Ctrl or Alt held, or a
            // disabled, inactive or read-only box, the selection-box handling is skipped entirely
            // and the key can only reach the base filter. Backspace is accepted as a printable key
            // so it can edit an incremental search, but it never opens the drop-down.
            if (msg.Msg == MessageIDs.WM_KEYDOWN || msg.Msg == MessageIDs.WM_SYSKEYDOWN) {
                // if combobox is shown to the user edited the date -> we need to change the selection 
                // in the combobox when the user presses edits the field
                if (SelectionBoxOpElt.VariableManager.Enabled && IsActive && !SelectionBoxOpElt.VariableManager.ReadOnly && !Control.ModifierKeys.HasFlag(Keys.Control) && !Control.ModifierKeys.HasFlag(Keys.Alt)) {
                    //
                    // ASCII 0–9 (0x30 – 0x39) 
                    // ASCII A–Z (0x41 – 0x5A)
                    // Numpad 0-9 (0x60-0x69)
                    // ` and '
                    //
                    if ((wParameter >= 0x41 && wParameter <= 0x5A) ||                                       // A to Z
                        ((wParameter >= 0x30 && wParameter <= 0x39) && !Control.ModifierKeys.HasFlag(Keys.Shift)) ||   // 0 to 9
                        (wParameter >= 0x60 && wParameter <= 0x69) ||                                       // Numpads 0-9
                        (wParameter == 0xc0 || wParameter == 0xde) ||                                       // ` and '
                        (wParameter == 0xba || wParameter == 0xbd) ||                                       // + and -
                        (wParameter == MessageIDs.VK_BACK)) {   
                        
                        // special chars can appear in the middle of a modifier-key combination, e.g. CTRL + '+' = zoom in -> do not use the char for Incremental search
                        byte[] state = new byte[256];
                        // Only Shift and Alt are marked in the otherwise all-zero state, using
                        // 0x80, the key-down bit Win32 reads from this array. Ctrl is never marked
                        // because Ctrl already excluded this branch, and Caps Lock and other
                        // toggles stay off, so letter case follows Shift alone.
                        state[(int)Keys.ShiftKey] = (byte)(Control.ModifierKeys.HasFlag(Keys.Shift) ? 0x80 : 0);
                        state[(int)Keys.Menu] = (byte)(Control.ModifierKeys.HasFlag(Keys.Alt) ? 0x80 : 0);

                        // Capacity 2 because ToAscii can write two characters when a dead key
                        // cannot combine with the next key; only the first is used. The scan code
                        // comes from bits 16 to 23 of lParam: for lParam 0x001E0001, (0x001E0001
                        // >> 16) & 0xff = 0x1E.
                        StringBuilder sb = new StringBuilder(2);
                        // we need the scancode to translate the ascii value
                        byte scancode = (byte)(((int)msg.LParam >> 16) & 0xff);

                        // translate the wParameter to the ASCII value incl. delete bit in state
                        ToAscii((uint)wParameter, scancode, state, sb, 0); 

                        // a dead key of the keyboard layout writes no character: it only combines with the next key
                        if (sb.Length == 0) {
                            // Returning here also skips the base filter and the Return tracking
                            // below, so a dead key is swallowed completely and the next key is
                            // left to combine with it.
                            terminate = true;
                            return;
                        }
                        
                        // determine the current ascii value
                        string currentChar = sb[0].ToString();

                        // After this, DropDownState is read again, so a drop-down opened here
                        // counts as open for the search or forwarding step. With incremental
                        // search on, the character goes to the combo box's IncrementalSearch;
                        // otherwise the raw key message is forwarded to the combo box window,
                        // which runs its own key handling. Backspace on a closed box reaches
                        // neither path.
                        if (!this.SelectionBoxOpElt.DropDownState && wParameter != MessageIDs.VK_BACK) {
                            // open the combo box
                            selectionBoxOpElt.CreateComboBoxControl();   
                        }

                        // if incremental search is on and the drop down is opened
                        if (selectionBoxOpElt.DropDownState && selectionBoxOpElt.IncrementalSearch) {
                            // start the incremental search for the given char
                            selectionBoxOpElt.ComboBoxControl.IncrementalSearch(currentChar);
                        } else if (this.SelectionBoxOpElt.DropDownState) {
                            // otherwise forward the message to the combobox
                            ForwardMessage(msg, selectionBoxOpElt.ComboBoxControl.Handle);
                        }

                        // Every printable key in this branch is consumed, whether or not it was
                        // used, so the base filter never treats these keys as commands of its own.
                        terminate = true;
                    }
                    else {
                        // if CTRL is pressed forwarding would lead to a deadlock
                        if (SelectionBoxOpElt.DropDownState) {
                            // With the drop-down open, the four arrow keys are forwarded to the
                            // combo box and consumed. Any other key in this branch, including
                            // digits with Shift, stays unconsumed and goes on to the base filter.
                            if (wParameter == MessageIDs.VK_UP || wParameter == MessageIDs.VK_DOWN || wParameter == MessageIDs.VK_LEFT || wParameter == MessageIDs.VK_RIGHT) {
                                if (this.SelectionBoxOpElt.IncrementalSearch) {
                                    // Clears the combo box's search string through
                                    // ResetSearchString before the arrow key moves the list, so a
                                    // typed prefix does not carry over across the move.
                                    this.SelectionBoxOpElt.ComboBoxControl.ResetSearchString();
                                }
                                ForwardMessage(msg, selectionBoxOpElt.ComboBoxControl.Handle);
                                terminate = true;
                            }
                        }
                    }
                }

                // if the user has not handled the keydown we need to handle it
                // call base class to handle pre filter message
                if (!terminate && isKeyDown == false) {
                    // The base filter runs only for keys not consumed above and only while no
                    // Return key-down is being tracked; while Return is held, repeated key-downs
                    // and any other key-downs are withheld from the base until isKeyDown is
                    // cleared.
                    base.PreFilterMessage(msg, ref terminate);
                }

                // keydown for return we need to set the isKeyDown to true so the return key
                // will not force a clrcore editmode
                if (!isModifierKeyPressed && wParameter == MessageIDs.VK_RETURN) {
                    // Set after the base call, so the first unmodified Return key-down still
                    // reaches the base filter and only the key-downs after it are held back.
                    this.isKeyDown = true;
                }

            } else if ((isKeyDown && wParameter == MessageIDs.VK_RETURN && !isModifierKeyPressed && msg.Msg == MessageIDs.WM_KEYUP) ||
                        msg.Msg == MessageIDs.WM_SYSKEYUP)
            {
                // Cleared on an unmodified Return key-up while tracking, or on any WM_SYSKEYUP
                // whatever the key. Modifiers at key-up time count: releasing Return while Shift
                // is down leaves the flag set until a later matching key-up, a WM_SYSKEYUP or loss
                // of focus.
                this.isKeyDown = false;
            }
        }

        protected override void RemoveOpElts() {
            // Base removals come first, then the element leaves OpEltCollection; the field still
            // references the element afterwards.
            base.RemoveOpElts();
            this.OpEltCollection.RemoveItem(selectionBoxOpElt);
        }

        // Rebuilds a Win32 MSG from the managed Message and pushes it through TranslateMessage and
        // DispatchMessage, so a key-down also produces the character message the target window
        // expects, and the target's window procedure runs on this thread before the call returns.
        // A zero newTarget keeps the original window. Every field is assigned because the struct
        // starts unassigned and C# requires all fields set before it is passed by ref.
        void ForwardMessage(Message msg, IntPtr newTarget) {
            User32.MSG w32msg;
            User32.POINT p = new User32.POINT();
            p.X = 0;
            p.Y = 0;
            w32msg.hwnd = newTarget != IntPtr.Zero ? newTarget : msg.HWnd;
            w32msg.message = (uint)msg.Msg;
            w32msg.wParam = msg.WParam;
            w32msg.lParam = msg.LParam;
            // Time and cursor point are zeroed rather than copied from the original message.
            w32msg.time = 0;
            w32msg.pt = p;

            User32.TranslateMessage(ref w32msg);
            User32.DispatchMessage(ref w32msg);
        }

        // The four click handlers ignore sender and arguments and sort the element's items with
        // the mode their name carries; the same modes are reachable through the sort command IDs
        // in HandleCommandMessage.
        private void MenuItemSortAscendingText_Click(object sender, System.EventArgs e) {
            selectionBoxOpElt.SelectionBoxItems.Sort(SelectionBoxSortMode.AscendingByText);
        }

        private void MenuItemSortAscendingValue_Click(object sender, System.EventArgs e) {
            selectionBoxOpElt.SelectionBoxItems.Sort(SelectionBoxSortMode.AscendingByValue);
        }

        private void MenuItemSortDescendingText_Click(object sender, System.EventArgs e) {
            selectionBoxOpElt.SelectionBoxItems.Sort(SelectionBoxSortMode.DescendingByText);
        }

        private void MenuItemSortDescendingValue_Click(object sender, System.EventArgs e) {
            selectionBoxOpElt.SelectionBoxItems.Sort(SelectionBoxSortMode.DescendingByValue);
        }

        #region IViSelectionBoxInstrument Members

        // Pattern shared by every automation member below: when m_STAInvoker reports
        // InvokeRequired, a delegate is bound by name to this same explicit member and passed to
        // the invoker, so the real work happens only on a pass where InvokeRequired is false. The
        // name string must equal the compiled name of the explicit member; renaming the interface
        // or member makes CreateDelegate throw ArgumentException at run time, not at compile time.
        bool torneTec.Visualization.Automation.IViSelectionBoxInstrument.Transparent {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Transparent");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    // On the direct path the call runs inside an AutomationFlag scope; an invalid object
		    // gets a COMException with "Object is invalid." instead of touching the element, and
		    // otherwise the internal Transparent member reads the element's value.
		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).Transparent;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // Setters use the Void wrapper with the value's type argument and hand value to Call;
            // the early return keeps this thread from also applying the value.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_Transparent");
                    m_STAInvoker.Call<bool>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).Transparent = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Goes through ISelectionBoxInstrumentInternal.ComboBoxColor, so automation clients read
        // and write the OBGR int produced by ConversionHelper, not a Color.
        int torneTec.Visualization.Automation.IViSelectionBoxInstrument.ComboBoxColor {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<int> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<int>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_ComboBoxColor");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).ComboBoxColor;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // The incoming int is converted back to a Color by the internal setter; no range check
            // on the int is made at this level.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<int> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<int>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_ComboBoxColor");
                    m_STAInvoker.Call<int>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).ComboBoxColor = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Read-only; returns the element's AutomationTextFont through the internal interface, so
        // font changes go through the returned wrapper.
        torneTec.Common.Automation.IFontWrapper torneTec.Visualization.Automation.IViSelectionBoxInstrument.TextFont {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.IFontWrapper> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.IFontWrapper>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.IFontWrapper>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_TextFont");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).TextFont;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Same OBGR conversion pair as ComboBoxColor, applied to the element's text colour.
        int torneTec.Visualization.Automation.IViSelectionBoxInstrument.TextColor {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<int> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<int>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_TextColor");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).TextColor;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // The int from the automation client is converted to a Color by the internal setter
            // before it reaches the element.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<int> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<int>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_TextColor");
                    m_STAInvoker.Call<int>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).TextColor = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // The string passes unchanged to the element in both directions; any treatment of null or
        // empty text is left to the element.
        string torneTec.Visualization.Automation.IViSelectionBoxInstrument.OffText {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<string>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_OffText");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).OffText;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // Marshalled with the string type argument, so the value travels through the invoker
            // the same way as the int and bool setters.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_OffText");
                    m_STAInvoker.Call<string>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).OffText = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Passes straight through to the element's DisplayValue; nothing here reacts to the
        // change.
        bool torneTec.Visualization.Automation.IViSelectionBoxInstrument.DisplayValue {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_DisplayValue");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).DisplayValue;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // After the thread check and validity test, the bool lands unchanged on the element
            // through the internal setter.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_DisplayValue");
                    m_STAInvoker.Call<bool>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).DisplayValue = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Read-only; reports the element's SelectedItem through the internal ActiveItem member. A
        // change of selection is announced through the SelectedItemChanged event, not through this
        // property.
        torneTec.Visualization.Automation.IViSelectionBoxItem torneTec.Visualization.Automation.IViSelectionBoxInstrument.ActiveItem {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViSelectionBoxItem> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViSelectionBoxItem>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViSelectionBoxItem>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_ActiveItem");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).ActiveItem;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Read-only; hands out the element's SelectionBoxItems, the collection the sort commands
        // and context-menu handlers reorder, so item changes are made through the returned object.
        torneTec.Visualization.Automation.IViSelectionBoxItems torneTec.Visualization.Automation.IViSelectionBoxInstrument.Items {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViSelectionBoxItems> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViSelectionBoxItems>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViSelectionBoxItems>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Items");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).Items;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }


        #endregion

        #region IViSupportsMinMaxValue Members

        // Casts to ISupportsMinMaxValueInternal, which this class's own declaration does not list;
        // the implementation has to come from the base class chain, otherwise the cast throws
        // InvalidCastException at run time.
        torneTec.Visualization.Automation.IViMinMaxValue torneTec.Visualization.Automation.IViSelectionBoxInstrument.MinMaxValue {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViMinMaxValue> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViMinMaxValue>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViMinMaxValue>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_MinMaxValue");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsMinMaxValueInternal)this).MinMaxValue;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViInstrument Members

        // Name and the members after it in this region go through IInstrumentCoreInternal, the
        // instrument's general core interface, rather than the selection-box one.
        string torneTec.Visualization.Automation.IViSelectionBoxInstrument.Name {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<string>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Name");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Name;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // Names set from automation follow the same thread switch and validity check as reads.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_Name");
                    m_STAInvoker.Call<string>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Name = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Read-only; the type name comes from the core interface, not from the UniqName attribute
        // on this class.
        string torneTec.Visualization.Automation.IViSelectionBoxInstrument.TypeName {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<string> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<string>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_TypeName");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).TypeName;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Unlike most members, no IsValid check is made, so the position is returned even for an
        // object that would make other members throw.
        torneTec.Common.Automation.IRectangle torneTec.Visualization.Automation.IViSelectionBoxInstrument.Position {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.IRectangle> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.IRectangle>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.IRectangle>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Position");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			return ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Position;
		    }
		}
        }

        // Read-only; the identifier is taken from the core interface after the usual thread switch
        // and validity check.
        int torneTec.Visualization.Automation.IViSelectionBoxInstrument.UniqueID {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<int> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<int>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_UniqueID");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).UniqueID;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Typed as object, so automation clients receive whatever the core interface returns as
        // the parent without a narrower type.
        object torneTec.Visualization.Automation.IViSelectionBoxInstrument.Parent {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<object> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<object>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Parent");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Parent;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // The enum value passes through unchanged in both directions; the invoker wrapper is typed
        // with SelectionBorderStyle.
        torneTec.Common.Automation.Enums.SelectionBorderStyle torneTec.Visualization.Automation.IViSelectionBoxInstrument.SelectionBorderStyle {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.SelectionBorderStyle> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.SelectionBorderStyle>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.SelectionBorderStyle>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_SelectionBorderStyle");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).SelectionBorderStyle;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // Same marshalling as other setters, with the enum type argument on the Void wrapper.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.SelectionBorderStyle> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.SelectionBorderStyle>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.SelectionBorderStyle>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_SelectionBorderStyle");
                    m_STAInvoker.Call<torneTec.Common.Automation.Enums.SelectionBorderStyle>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).SelectionBorderStyle = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Read-only; selection is changed through Select, Deselect and SelectMulti further down,
        // and deselecting also closes an open drop-down through OnDeselected.
        bool torneTec.Visualization.Automation.IViSelectionBoxInstrument.Selected {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Selected");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Selected;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Reads the core IsMainItem after the usual checks.
        bool torneTec.Visualization.Automation.IViSelectionBoxInstrument.IsMainItem {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_IsMainItem");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).IsMainItem;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // Writes the core IsMainItem; the invoker carries the bool across when called from
            // another thread.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_IsMainItem");
                    m_STAInvoker.Call<bool>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).IsMainItem = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Neither the getter nor the setter checks IsValid, so Active can be read and written on
        // an object that other members would reject.
        bool torneTec.Visualization.Automation.IViSelectionBoxInstrument.Active {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Active");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			return ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Active;
		    }
		}
            // Activation state feeds the IsActive tests in KeyboardContext and PreFilterMessage
            // through the core interface, so setting it here decides whether typed keys reach the
            // selection box.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_Active");
                    m_STAInvoker.Call<bool>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Active = value;
		    }
		}
        }

        #endregion

        #region IViSupportsBackgroundTransparent Members

        // Read-only; the background settings object comes from
        // ISupportsBackgroundTransparentInternal and is changed through the returned object.
        torneTec.Visualization.Automation.IViBackgroundTransparent torneTec.Visualization.Automation.IViSelectionBoxInstrument.Background {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViBackgroundTransparent> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViBackgroundTransparent>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViBackgroundTransparent>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Background");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsBackgroundTransparentInternal)this).Background;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsBorder Members

        // Read-only; the border settings object comes from ISupportsBorderInternal.
        torneTec.Visualization.Automation.IViBorder torneTec.Visualization.Automation.IViSelectionBoxInstrument.Border {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViBorder> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViBorder>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViBorder>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Border");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsBorderInternal)this).Border;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsCaptions Members

        // Read-only; the caption collection includes the caption configured in
        // CreateCaptionsInitially for new instruments.
        torneTec.Visualization.Automation.IViCaptions torneTec.Visualization.Automation.IViSelectionBoxInstrument.Captions {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViCaptions> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViCaptions>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViCaptions>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Captions");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsCaptionsInternal)this).Captions;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsOpElts Members

        // Goes through ISupportsOpEltsInternal, which this class implements by returning the
        // selectionBoxOpElt field, so automation gets the same element every other member uses.
        torneTec.Visualization.Automation.IViOpElt torneTec.Visualization.Automation.IViSelectionBoxInstrument.OperatingElement {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViOpElt> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViOpElt>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViOpElt>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_OperatingElement");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsOpEltsInternal)this).OperatingElement;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsCustomFont Members

        // Reads the custom-font switch from ISupportsCustomFontInternal after the usual checks.
        bool torneTec.Visualization.Automation.IViSelectionBoxInstrument.UseCustomFonts {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_UseCustomFonts");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsCustomFontInternal)this).UseCustomFonts;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // Writes the custom-font switch; on the wrong thread the bool is marshalled through
            // the invoker first.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_UseCustomFonts");
                    m_STAInvoker.Call<bool>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISupportsCustomFontInternal)this).UseCustomFonts = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsCustomColors Members

        // Reads the custom-colour switch from ISupportsCustomColorInternal.
        bool torneTec.Visualization.Automation.IViSelectionBoxInstrument.UseCustomColors {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_UseCustomColors");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsCustomColorInternal)this).UseCustomColors;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // Writes the custom-colour switch with the same thread switch and validity check.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_UseCustomColors");
                    m_STAInvoker.Call<bool>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISupportsCustomColorInternal)this).UseCustomColors = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsMainVariable Members

        // Typed as object in both directions, so how a given value is interpreted as a variable is
        // left entirely to the internal MainVariable member.
        object torneTec.Visualization.Automation.IViSelectionBoxInstrument.MainVariable {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<object> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<object>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_MainVariable");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsMainVariableInternal)this).MainVariable;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // The object value is marshalled unchanged; no type check happens at this level.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<object> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<object>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_MainVariable");
                    m_STAInvoker.Call<object>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISupportsMainVariableInternal)this).MainVariable = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        // Read-only; uses ISupportsMainVariableInternal, the same interface as MainVariable,
        // rather than an interface of its own.
        torneTec.Visualization.Automation.IViCustomValueConversion torneTec.Visualization.Automation.IViSelectionBoxInstrument.CustomValueConversion {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViCustomValueConversion> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViCustomValueConversion>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViCustomValueConversion>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_CustomValueConversion");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsMainVariableInternal)this).CustomValueConversion;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsDisplaySettings Members

        // Read-only; the display settings object comes from ISupportsDisplaySettingsInternal.
        torneTec.Visualization.Automation.IViDisplaySettings torneTec.Visualization.Automation.IViSelectionBoxInstrument.DisplaySettings {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViDisplaySettings> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViDisplaySettings>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViDisplaySettings>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_DisplaySettings");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsDisplaySettingsInternal)this).DisplaySettings;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsAdditionalWriteVariables Members

        // Read-only; the additional write variables come from
        // ISupportsAdditionalWriteVariablesInternal.
        torneTec.Visualization.Automation.IViAdditionalWriteVariables torneTec.Visualization.Automation.IViSelectionBoxInstrument.AdditionalWriteVariables {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViAdditionalWriteVariables> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViAdditionalWriteVariables>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViAdditionalWriteVariables>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_AdditionalWriteVariables");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsAdditionalWriteVariablesInternal)this).AdditionalWriteVariables;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsValueAdjustment Members

        // Read-only; the value adjustment object comes from ISupportsValueAdjustmentInternal.
        torneTec.Visualization.Automation.IViValueAdjustment torneTec.Visualization.Automation.IViSelectionBoxInstrument.ValueAdjustment {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViValueAdjustment> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViValueAdjustment>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Visualization.Automation.IViValueAdjustment>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_ValueAdjustment");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsValueAdjustmentInternal)this).ValueAdjustment;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsValueAsDouble Members

        // The value crosses automation as a double; reading goes through
        // ISupportsValueAsDoubleInternal after the usual checks.
        double torneTec.Visualization.Automation.IViSelectionBoxInstrument.Value {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<double> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<double>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_Value");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsValueAsDoubleInternal)this).Value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // Writing a double goes through the same internal interface; whether it must match an
            // item's value is decided there, not here.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<double> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<double>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<double>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_Value");
                    m_STAInvoker.Call<double>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISupportsValueAsDoubleInternal)this).Value = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViSupportsWriteMode Members

        // Reads the write mode enum from ISupportsWriteModeInternal.
        torneTec.Common.Automation.Enums.WriteMode torneTec.Visualization.Automation.IViSelectionBoxInstrument.WriteMode {
            get {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.get_WriteMode");
                    return m_STAInvoker.Call(staCallWrapper);
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    return ((torneTec.Visualization.Automation.Internal.ISupportsWriteModeInternal)this).WriteMode;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
            // Writes the write mode enum; the invoker wrapper carries the WriteMode type argument.
            set {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.set_WriteMode");
                    m_STAInvoker.Call<torneTec.Common.Automation.Enums.WriteMode>(staCallWrapper, value);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISupportsWriteModeInternal)this).WriteMode = value;
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}
        }

        #endregion

        #region IViZOrder Members

        // Methods without arguments use the non-generic STACallWrapperVoid and call the invoker
        // with no value; MoveDown changes the Z order through IZOrderInternal.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.MoveDown() {

		if (m_STAInvoker.InvokeRequired) {
                torneTec.Common.Automation.STAInvoker.STACallWrapperVoid staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.MoveDown");
                    m_STAInvoker.Call(staCallWrapper);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IZOrderInternal)this).MoveDown();
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}

        // Same pattern as MoveDown, calling IZOrderInternal.MoveUp.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.MoveUp() {

		if (m_STAInvoker.InvokeRequired) {
                torneTec.Common.Automation.STAInvoker.STACallWrapperVoid staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.MoveUp");
                    m_STAInvoker.Call(staCallWrapper);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IZOrderInternal)this).MoveUp();
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}

        // Same pattern, calling IZOrderInternal.MoveToTop.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.MoveToTop() {

		if (m_STAInvoker.InvokeRequired) {
                torneTec.Common.Automation.STAInvoker.STACallWrapperVoid staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.MoveToTop");
                    m_STAInvoker.Call(staCallWrapper);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IZOrderInternal)this).MoveToTop();
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}

        // Same pattern, calling IZOrderInternal.MoveToBottom.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.MoveToBottom() {

		if (m_STAInvoker.InvokeRequired) {
                torneTec.Common.Automation.STAInvoker.STACallWrapperVoid staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.MoveToBottom");
                    m_STAInvoker.Call(staCallWrapper);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IZOrderInternal)this).MoveToBottom();
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}

        #endregion

        #region IViConversionTableSupport Members

        // The internal ImportConfiguration opens a second AutomationFlag scope inside this one,
        // and skips the import without error when the element reports IsImportPossible as false.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.ImportConfiguration(string PathName) {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.ImportConfiguration");
                    m_STAInvoker.Call<string>(staCallWrapper, PathName);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).ImportConfiguration(PathName);
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}

        // Calls the internal ExportConfiguration, which writes the element's items to PathName
        // inside its own AutomationFlag scope.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.ExportConfiguration(string PathName) {

		if (m_STAInvoker.InvokeRequired) {
                    torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string> staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.ExportConfiguration");
                    m_STAInvoker.Call<string>(staCallWrapper, PathName);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.ISelectionBoxInstrumentInternal)this).ExportConfiguration(PathName);
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}

        #endregion

        #region IViGeometricalOperations Members

        // No IsValid check is made before deleting, so Delete reaches the core interface even on
        // an object other members would reject.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.Delete() {

		if (m_STAInvoker.InvokeRequired) {
                torneTec.Common.Automation.STAInvoker.STACallWrapperVoid staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.Delete");
                    m_STAInvoker.Call(staCallWrapper);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Delete();
		    }
		}

        #endregion

        #region IViSelectable Members

        // Deselect goes through the core interface; the resulting deselection closes an open
        // drop-down when OnDeselected runs.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.Deselect() {

		if (m_STAInvoker.InvokeRequired) {
                torneTec.Common.Automation.STAInvoker.STACallWrapperVoid staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.Deselect");
                    m_STAInvoker.Call(staCallWrapper);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Deselect();
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}

        // Select goes through the core interface after the usual thread switch and validity check.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.Select() {

		if (m_STAInvoker.InvokeRequired) {
                torneTec.Common.Automation.STAInvoker.STACallWrapperVoid staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.Select");
                    m_STAInvoker.Call(staCallWrapper);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).Select();
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}

        // SelectMulti goes through the core interface with the same checks as Select.
        void torneTec.Visualization.Automation.IViSelectionBoxInstrument.SelectMulti() {

		if (m_STAInvoker.InvokeRequired) {
                torneTec.Common.Automation.STAInvoker.STACallWrapperVoid staCallWrapper = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid), this, "torneTec.Visualization.Automation.IViSelectionBoxInstrument.SelectMulti");
                    m_STAInvoker.Call(staCallWrapper);
                    return;
		}

		    using (new torneTec.Common.Automation.AutomationFlag(/*set*/true)) {
			if (this.IsValid)
			    ((torneTec.Visualization.Automation.Internal.IInstrumentCoreInternal)this).SelectMulti();
			else
			    throw new System.Runtime.InteropServices.COMException("Object is invalid.");
		    }
		}

        #endregion

    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using torneTec.Common.Interop.Win32Native;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Instruments.MFCDeserialization;
using torneTec.Visualization.Layouter;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.Visualization.Instruments
{

    /// <summary>
    /// Objects of this class represents a selection box.
    /// </summary>
    [Serializable()]
    [ComDefaultInterface(typeof(IViOpElt))]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SelectionBoxOpElt : HitTestOpElt, IDeserializationCallback
    {
        #region  Private Fields 

        /// <summary>
        /// Represents the internal state of the instrument
        /// </summary>
        private readonly ComboBoxState comboBoxState;

        /// <summary>The custom color of the combo box</summary>
        private Color comboBoxColor;

        /// <summary>If the combo box in the false view is in pressed or dropped down mode it 
        /// refers to the combo box view in an overlapped window</summary>
        private ComboBoxControl comboBoxControl;

        /// <summary>if the variable itself is a computab variable then this is true, even
        /// if the user has selected the source value</summary>
        private bool isConnectedWithVariableIsCompuTab;

        /// <summary>if the variable itself is a computab variable with source double and converted  then this is true, even
        /// if the user has selected the source value</summary>
        private bool isConnectedWithVariableIsTabVerb;

        /// <summary>Shows if the selectionbox is in dropped down mode</summary>
        private bool isDroppedDown;

        /// <summary>If this state is true, the selection box is invisible but out of view</summary>
        private bool isTransparent;

        /// <summary>
        /// This text is displayed when the value is out of the range of the selection box item collection.
        /// </summary>
        private string offText;

        /// <summary>
        /// Contains the current selected item 
        /// </summary>
        private SelectionBoxItem selectedItem;

        /// <summary>The color of the text</summary>
        private Color textColor;

        #endregion

        #region  Constructors 

        /// <summary>
        /// Creates a new Instance of SelectionBox
        /// </summary>
        public SelectionBoxOpElt(InstrumentRoot owner, IOpEltCollection owningCollection, VariableManager variableManager)
            : base(owner, owningCollection)
        {
            // VariableManager, SelectionBoxItems and AutomationTextFont must all be assigned
            // before InitSelectionBoxOpElt, because it subscribes to their events and measures the
            // font.
            VariableManager = variableManager;
            SelectionBoxItems = new SelectionBoxItemCollection(this);
            comboBoxColor = SystemColors.Window;
            textColor = Owner.ColorProvider.Foreground;
            AutomationTextFont = new TextFontWrapper(Owner, Owner.GlobalProperties.TextFont);
            offText = Properties.Resources.SELECTIONBOX_DEFAULT_OFFTEXT;
            InitSelectionBoxOpElt();
        }

        /// <summary>Special constructor for deserialization. It creates a new instance of 
        /// a SelectionBox with a deserialized SerializationInfo.</summary>
        /// <param name="info">information about the serialized data</param>
        /// <param name="context">The StreamingContext object</param>
        protected SelectionBoxOpElt(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Read the data
            VariableManager = (VariableManager)info.GetValue("OpEltVariableManager", typeof(VariableManager));
            // These keys must match the names written in GetObjectData.
            comboBoxState = (ComboBoxState)info.GetValue("ComboBoxState", typeof(ComboBoxState));
            SelectionBoxItems = (SelectionBoxItemCollection)info.GetValue("SelectionBoxItems", typeof(SelectionBoxItemCollection));
            selectedItem = (SelectionBoxItem)info.GetValue("SelectedItem", typeof(SelectionBoxItem));
            offText = info.GetString("OffText");
            // Owner is already set by the base constructor, so the font wrapper can be bound to
            // it.
            AutomationTextFont = new TextFontWrapper(Owner, (Font)info.GetValue("Font", typeof(Font)));
            textColor = (Color)info.GetValue("TextColor", typeof(Color));
            isTransparent = info.GetBoolean("Transparent");
            comboBoxColor = (Color)info.GetValue("BackgroundColor", typeof(Color));
        }

        #endregion

        #region  Properties 

        /// <summary>
        /// Contains a wrapper instance of the font used to draw the text
        /// </summary>
        [Browsable(false)]
        public TextFontWrapper AutomationTextFont { get; private set; }

        /// <summary>
        /// Gets the runtime features of the selection box: the commands of <see cref="SelectionBoxCommandIDs"/>
        /// with their keyboard context and key.
        /// </summary>
        [Browsable(false)]
        public override IList<InstrumentCommand> Features
        {
            get
            {
                // A new array is built on every get, so changes made by callers do not affect
                // later results.
                return new[]
                {
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxClosedPress, "SelectionBox_Closed", Keys.LButton),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxClosedUp, "SelectionBox_Closed", Keys.Up),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxClosedDown, "SelectionBox_Closed", Keys.Down),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxClosedEdit, "SelectionBox_Closed", Keys.F2),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxClosedAltdown, "SelectionBox_Closed", Keys.Alt | Keys.Down),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxOpenPress, "SelectionBox_Open", Keys.LButton),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxOpenEsc, "SelectionBox_Open", Keys.Escape),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxOpenPos1, "SelectionBox_Open", Keys.Home),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxOpenEnd, "SelectionBox_Open", Keys.End),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxOpenPgup, "SelectionBox_Open", Keys.PageUp),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxOpenPgdn, "SelectionBox_Open", Keys.PageDown),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxSortTextAsc, "SelectionBox_Sort", Keys.None),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxSortTextDesc, "SelectionBox_Sort", Keys.None),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxSortValueAsc, "SelectionBox_Sort", Keys.None),
                    new InstrumentCommand(SelectionBoxCommandIDs.IDSelectionboxSortValueDesc, "SelectionBox_Sort", Keys.None)
                };
            }
        }

        /// <summary>
        /// Gets or sets the background color of the combo box.
        /// </summary>
        /// <value>
        /// Represents the background color
        /// </value>
        [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_COMBOBOXCOLOR",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [SortOrder(500)]
        [UseGlobalSettings("UseGlobalColor")]
        [AlphaChannelSupported()]
        [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_COMBOBOXCOLOR",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [HelpID(503410698)]
        public Color ComboBoxColor
        {
            // When custom colors are off, the system window color is returned but the stored color
            // is kept, so it comes back when custom colors are turned on again. The setter
            // compares against the stored value, not this result.
            get { return (Owner.UseCustomColors ? comboBoxColor : SystemColors.Window); }
            set
            {
                if (comboBoxColor == value)
                {
                    return;
                }

                comboBoxColor = value;
                SetModified();
                // SetDrawCustomBackground reads the ComboBoxColor getter, so it must run after the
                // field is assigned.
                SetDrawCustomBackground();
                Invalidate(SelectionBoxRectangle);
                FirePropertyChanged("ComboBoxColor");
            }
        }

        /// <summary>Gets or sets the current visibility of the value of the selected element 
        /// in the combo box field.</summary>
        /// <value>
        /// If the value is true this element shows the description text of the selected element in the 
        /// combo box.
        /// If the value is false this element shows the value of the selected element in the 
        /// combo box.
        /// </value>
        [PropertySynchronization("8F52DB91-EF38-485b-8089-FC57C7AD2DED")]
        [SortOrder(900)]
        [HelpID(503410694)]
        [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_DISPLAYVALUE",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_DISPLAYVALUE",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        public bool DisplayValue
        {
            // DisplayValue is stored in the item collection, so it is serialized together with the
            // items.
            get { return SelectionBoxItems.DisplayValue; }
            set
            {
                if (SelectionBoxItems.DisplayValue != value)
                {
                    SelectionBoxItems.DisplayValue = value;
                    Invalidate(SelectionBoxRectangle);
                    SetModified();
                    FirePropertyChanged("DisplayValue");
                }
            }
        }

        /// <summary>Gets the export provider</summary>
        /// <value>The export provider.</value>
        [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_EXPORT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [DependencyInvokeBinding("IsExportPossible", true)]
        [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_EXPORT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [HelpID(503410692)]
        [OwnerDrawCell(typeof(ExportOwnerDrawButtonCell))]
        [SortOrder(200)]
        public IImportExportProvider Export
        {
            get { return SelectionBoxItems; }
        }

        /// <summary>Gets the import provider</summary>
        /// <value>The import provider.</value>
        [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_IMPORT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_IMPORT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [OwnerDrawCell(typeof(ImportOwnerDrawButtonCell))]
        [DependencyInvokeBinding("IsImportPossible", true)]
        [SortOrder(300)]
        [HelpID(503410691)]
        public IImportExportProvider Import
        {
            get { return SelectionBoxItems; }
        }

        /// <summary>Gets the status of the IncrementalSearch</summary>
        /// <value><c>true</c> if the item values in the selectionbox items describe a incremental sequence</value>
        [Browsable(false)]
        public bool IncrementalSearch
        {
            get { return SelectionBoxItems.IsMonotone; }
        }

        /// <summary>Gets a value indicating whether [is export possible].</summary>
        /// <value><c>true</c> if [is export possible]; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool IsExportPossible
        {
            // Export needs at least one item. SelectionBoxItems_CountChanged raises "Export" so
            // this is re-evaluated.
            get { return SelectionBoxItems.Count > 0; }
        }

        /// <summary>Gets a value indicating whether [is import possible].</summary>
        /// <value><c>true</c> if [is import possible]; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool IsImportPossible
        {
            // Import is blocked while the items are generated from the connected variable's table.
            get { return !VariableIsCompuTab; }
        }

        /// <summary>
        /// Gets or sets the current text, which is displayed in off mode.
        /// Off mode is valid when 
        /// the current value does not correspond to one of the given Items in the selection box items.
        /// </summary>
        /// <value>
        /// represents the display text of the off mode.
        /// </value>
        [PropertySynchronization("D9AE7430-7BA2-459a-ABC9-0383F11271B4")]
        [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_OFFTEXT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [SortOrder(1000)]
        [HelpID(503410693)]
        [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_OFFTEXT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        public string OffText
        {
            get { return offText; }
            set
            {
                // A null text is ignored, keeping the previous text.
                if ((value == null) || (offText == value))
                {
                    return;
                }

                offText = value;
                Invalidate(SelectionBoxRectangle);
                SetModified();
                FirePropertyChanged("OffText");
            }
        }

        /// <summary>
        /// Gets the collection of selection box items which describes this opelt.
        /// </summary>
        /// <value>
        /// The SelectionBoxItemCollection is the collection which
        /// contains the selection box items of this selection box.
        /// </value>
        [PropertySynchronization("8EC1CD94-E6A0-4b0c-AE84-8C4105EC62C4")]
        [SortOrder(100)]
        public SelectionBoxItemCollection SelectionBoxItems { get; private set; }

        /// <summary>
        /// Gets or sets the SelectionBoxRectangle. The SelectionBox describing Rectangle
        /// </summary>
        /// <value>The selection box rectangle.</value>
        [Browsable(false)]
        public Rectangle SelectionBoxRectangle { get; set; }

        /// <summary>
        /// Gets the selection box renderer.
        /// </summary>
        /// <value>The selection box renderer.</value>
        [Browsable(false)]
        public SelectionBoxRenderer SelectionBoxRenderer { get; set; }

        /// <summary>
        /// Gets or sets text color of the display of the SelectionBox.
        /// </summary>
        /// <value>
        /// any valid color.
        /// </value>
        [AlphaChannelSupported()]
        [HelpID(503410697)]
        [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_TEXTCOLOR",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_TEXTCOLOR",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [SortOrder(700)]
        [UseGlobalSettings("UseGlobalColor")]
        public Color TextColor
        {
            get { return (Owner.UseCustomColors ? textColor : Owner.ColorProvider.Foreground); }
            set
            {
                if (textColor == value)
                {
                    return;
                }

                textColor = value;
                Invalidate(SelectionBoxRectangle);
                SetModified();
                FirePropertyChanged("TextColor");
            }
        }

        /// <summary>Gets or sets the text font to be used when drawing SelectionBoxText.</summary>
        /// <value>A Font object.</value>
        [UseGlobalSettings("UseGlobalFont")]
        [HelpID(503410696)]
        [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_TEXTFONT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_TEXTFONT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [SortOrder(400)]
        public Font TextFont
        {
            get { return AutomationTextFont.Font; }
            set
            {
                // Font does not overload ==, so this is a reference comparison. A different Font
                // instance with equal settings still passes.
                if (AutomationTextFont.Font == value )
                {
                    return;
                }

                AutomationTextFont.Font = value;
                // The old area is invalidated before CalculateContent may change the rectangle's
                // height, and the new area afterwards, so both get repainted.
                Invalidate(SelectionBoxRectangle);
                CalculateContent();
                Invalidate(SelectionBoxRectangle);
                SetModified();
                return;
            }
        }

        /// <summary>
        /// Gets or sets if the area of the combobox is transparent
        /// </summary>
        /// <value>
        /// <c>true</c> if transparent; otherwise, <c>false</c>.
        /// </value>
        [SortOrder(600)]
        [HelpID(503410695)]
        [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_TRANSPARENT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_TRANSPARENT",
            "torneTec.Visualization.Instruments.Properties.Resources",
            "SelectionBoxInstrument")]
        public bool Transparent
        {
            get { return isTransparent; }
            set
            {
                if (isTransparent == value)
                {
                    return;
                }

                isTransparent = value;
                Invalidate(SelectionBoxRectangle);
                SetModified();
                FirePropertyChanged("Transparent");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the color provider of the SelectionBox uses all Custom Colors.
        /// Otherwise the SelectionBox uses its own color scheme.
        /// </summary>
        /// <value>
        /// <c>true</c> if using custom colors; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public bool UseGlobalColor
        {
            // This returns false when there is no Owner, and the setter then does nothing.
            get { return ((Owner != null) && !Owner.UseCustomColors); }
            set
            {
                if (Owner != null)
                {
                    Owner.UseCustomColors = !value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the color provider of the SelectionBox uses all Custom Colors.
        /// Otherwise the SelectionBox uses its own color scheme.
        /// </summary>
        /// <value>
        /// <c>true</c> if using all custom colors; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        public bool UseGlobalFont
        {
            get { return ((Owner != null) && !Owner.UseCustomFonts); }
            set
            {
                if (Owner != null)
                {
                    Owner.UseCustomFonts = !value;
                }
            }
        }

        /// <summary>
        /// gets or sets if the connected variable is a compu tab variable
        /// </summary>
        /// <value>
        /// This value is true if the connected variable is a compu tab variable and false otherwise
        /// </value>
        [Browsable(false)]
        public bool VariableIsCompuTab
        {
            get { return isConnectedWithVariableIsCompuTab; }
            set
            {
                isConnectedWithVariableIsCompuTab = value;
                SelectionBoxItems.FireAddRemoveStateChanged();
            }
        }

        /// <summary>
        /// Gets or sets if the connected variable is a compu verb tab variable
        /// </summary>
        /// <value>
        /// This value is true if the connected variable is a compu verb tab variable and false otherwise
        /// </value>
        [Browsable(false)]
        public bool VariableIsTabVerb
        {
            get { return isConnectedWithVariableIsTabVerb; }
            set { isConnectedWithVariableIsTabVerb = value; }
        }

        /// <summary>
        /// Gets or sets the internal Variable Manager of this selection box.
        /// </summary>
        /// <value>
        /// The VariableManager is the object which provides and
        /// stores the variable infos of the current connected variable of the selection box.
        /// </value>
        [Browsable(false)]
        public VariableManager VariableManager { get; set; }

        /// <summary>Gets or sets the combo box control.</summary>
        /// <value>The combo box control.</value>
        [Browsable(false)]
        internal ComboBoxControl ComboBoxControl
        {
            get { return comboBoxControl; }
            set { comboBoxControl = value; }
        }

        /// <summary>Gets or sets a value indicating whether the combo box is droped down.</summary>
        /// <value><c>true</c> if combo box is droped down; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        internal bool DropDownState
        {
            get { return isDroppedDown; }
            set { isDroppedDown = value; }
        }

        /// <summary>Gets or sets current selected item of the combo box.</summary>
        /// <value>The selected item.</value>
        [Browsable(false)]
        internal SelectionBoxItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (selectedItem != value)
                {
                    // The previous item is kept so the deferred notification can report both old
                    // and new selection.
                    SelectionBoxItem oldItem = selectedItem;
                    selectedItem = value;
                    Invalidate();
                    BeginInvokeFireSelectedItemChanged(oldItem);
                }
            }
        }

        #endregion

        #region  Public Methods 

        /// <summary>Cleans up all resources associated with this instrument, performs
        /// final cleanups before being reclaimed by the garbage collector.</summary>
        public override void Dispose()
        {
            // The variable events are only attached while the owner is active. Removing a handler
            // that is not attached is a no-op in .NET.
            if (Owner.IsActive)
            {
                VariableManager.ValueChanged -= VariableManager_ValueChanged;
                VariableManager.VariableChanged -= VariableManager_VariableChanged;
                VariableManager.ReadOnlyStateChanged -= VariableManager_ReadOnlyStateChanged;
                VariableManager.ValueConversionModeChanged -= VariableManager_ValueConversionModeChanged;
            }
            Owner.GlobalProperties.UseCustomColorsChanged -= GlobalProperties_UseCustomColorsChanged;
            Owner.ActiveStateChanged -= Owner_OnActiveStateChanged;
            AutomationTextFont.FontChanged -= TextFont_FontChanged;
            AutomationTextFont.Dispose();
            // After disposal TextFont and CalculateContent can no longer be used.
            AutomationTextFont = null;
            if (comboBoxControl != null)
            {
                comboBoxControl.Dispose();
                comboBoxControl = null;
            }
            SelectionBoxItems.Dispose();

            // Base disposal runs last, after this class has released everything it subscribed to
            // or created.
            base.Dispose();
        }

        /// <summary>Returns the data to serialize this Instrument.</summary>
        /// <param name="info">Holds the serialized object data</param>
        /// <param name="context">The destination from the serialization</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // A version number of 1 is stored alongside the data under its own key.
            info.AddValue("SelectionBoxOpEltVERSION", 1, typeof(int));
            info.AddValue("OpEltVariableManager", VariableManager);
            info.AddValue("ComboBoxState", comboBoxState);
            info.AddValue("SelectionBoxItems", SelectionBoxItems);
            info.AddValue("SelectedItem", selectedItem);
            info.AddValue("OffText", offText);
            // The font is read through the serialization interface, and the deserialization
            // constructor passes it back into a new TextFontWrapper.
            info.AddValue("Font", ((ICustomFontAccessOnlyForSerialization)AutomationTextFont).Font);
            info.AddValue("TextColor", textColor);
            info.AddValue("Transparent", isTransparent);
            info.AddValue("BackgroundColor", comboBoxColor);
        }
        
        /// <summary>
        /// Sets the properties with the values from reader.
        /// This method is usually used from serialization,
        /// but can also be used by other readers.
        /// After the properties are set the layout of the OpElt is done by the method CalculateContent()
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void InitializeFromReader(OpEltReader reader)
        {
            // A reader of any other type only initializes the base properties.
            base.InitializeFromReader(reader);

            SelectionBoxOpEltReader opEltReader = reader as SelectionBoxOpEltReader;
            
            if (opEltReader != null)
            {
                // The property setters are used, so each change repaints, marks the element
                // modified and raises change notification. A null OffText is ignored.
                OffText = opEltReader.OffText;
                TextColor = opEltReader.TextColor;
                TextFont = opEltReader.TextFont;
                // Transparent takes precedence, and the background color is left unchanged in that
                // case. Otherwise either the system window color or the reader's color is applied.
                if (opEltReader.Transparent)
                {
                    Transparent = true;
                }
                else if (opEltReader.UseSystemColor)
                {
                    Transparent = false;
                    ComboBoxColor = SystemColors.Window;
                }
                else
                {
                    Transparent = false;
                    ComboBoxColor = opEltReader.ComboBoxColor;
                }

                // This is set on the collection directly, bypassing the DisplayValue setter, so no
                // repaint or change notification happens for it.
                SelectionBoxItems.DisplayValue = opEltReader.DisplayValue;
                SelectionBoxItems.InitializeFromReader(opEltReader.ItemsReader);
            }
        }

        /// <summary>Invalidates the whole OpElt</summary>
        public override void Invalidate()
        {
            Owner.Invalidate(Bounds);
        }

        /// <summary>Will be invoked after a New opelt is deserialized</summary>
        /// <param name="sender">Sender</param>
        public void OnDeserialization(object sender)
        {
            // Renderer setup and event wiring happen here instead of in the deserialization
            // constructor. The callback runs after the whole object graph, including Owner,
            // VariableManager and the items, has been deserialized.
            InitSelectionBoxOpElt();
            SelectionBoxItems.InitCollection();
        }

        /// <summary>OnMouse leave</summary>
        /// <param name="e">EventArgs</param>
        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SelectionBoxRenderer.SetHottracking(false);
            Invalidate(SelectionBoxRectangle);
        }

        /// <summary>
        /// OnMouse move
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Hot tracking is on only while the pointer is over the keyboard input region.
            SelectionBoxRenderer.SetHottracking(QueryHitPointInternal(e.Location) == InstrRegionType.KEYBOARDINPUT);
        }

        /// <summary>
        /// OnLButton down
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        public override void OnLButtonDown(MouseEventArgs e)
        {
            base.OnLButtonDown(e);

            // Only the left button opens the drop-down, and never a second time while it is
            // already open.
            if (e.Button != MouseButtons.Left || isDroppedDown)
            {
                return;
            }

            isDroppedDown = true;
            CreateComboBoxControl();
        }

        /// <summary>
        /// Applies the item selected in the drop down list and writes its value to the variable.
        /// </summary>
        internal void ApplySelectedValue()
        {
            // -1 means nothing is selected in the list.
            if (comboBoxControl.SelectedIndex <= -1)
            {
                return;
            }

            // SelectedIndex must be read before CloseDropDown, because closing disposes
            // comboBoxControl and sets it to null.
            SelectionBoxItem newSelectedItem = (SelectionBoxItem)SelectionBoxItems.Item(comboBoxControl.SelectedIndex);

            // Choosing the item that is already selected writes nothing and does not close the
            // drop-down here.
            if (SelectedItem == newSelectedItem)
            {
                return;
            }

            // The setter repaints and posts the selection change notification.
            SelectedItem = newSelectedItem;

            // Close first, then write. WriteCurrentValue and SetSelectedItem rely only on
            // SelectedItem and VariableManager, not on the disposed control.
            CloseDropDown();
            WriteCurrentValue();
            // This re-aligns the selection with the value the variable reports after the write, so
            // the shown item follows the variable rather than the click.
            SetSelectedItem();
        }

        /// <summary>
        /// Closes the drop down window of the combo box.
        /// </summary>
        internal void CloseDropDown()
        {
            // If the selection box was in drop down mode and the combobox view
            // belongs to an overlapping window - close it again
            if (comboBoxControl == null)
            {
                return;
            }

            DropDownState = false;

            // Detach both handlers before hiding and disposing the control. Otherwise an event
            // raised while it closes could re-enter CloseDropDown while comboBoxControl is still
            // set.
            comboBoxControl.DropDownClosed -= ComboBoxControl_DropDownClosed;
            comboBoxControl.SelectionChangeCommitted -= ComboBoxControl_SelectionChangeCommitted;

            ComboBoxControl.Visible = false;

            // The handle is read here, while the control still exists. After the Dispose call
            // below it can no longer be used to find the entry in the window lists.
            Owner.NotifyParentlessControlRemoved(comboBoxControl.Handle);
            ((SelectionBoxInstrument)Owner).RemoveControlFromWindowList(ComboBoxControl.Handle);

            if (comboBoxControl.Parent != null)
            {
                // Focus returns to the parent before the control is detached from it.
                comboBoxControl.Parent.Focus();
            }

            comboBoxControl.Parent = null;
            comboBoxControl.Dispose();
            comboBoxControl = null;
        }

        /// <summary>
        /// A message for navigation end key in the combo box child window
        /// </summary>
        internal void ComboBoxNavigateEnd()
        {
            if (ComboBoxControl != null)
            {
                ComboBoxControl.ComboBoxNavigateEnd();
            }
        }

        /// <summary>
        /// A message for navigation down key in the combo box child window
        /// </summary>
        internal void ComboBoxNavigatePageDown()
        {
            if (ComboBoxControl != null)
            {
                ComboBoxControl.ComboBoxNavigatePageDown();
            }
        }

        /// <summary>
        /// A message for navigation up key in the combo box child window
        /// </summary>
        internal void ComboBoxNavigatePageUp()
        {
            if (ComboBoxControl != null)
            {
                ComboBoxControl.ComboBoxNavigatePageUp();
            }
        }

        /// <summary>
        /// A message for navigation home key in the combo box child window
        /// </summary>
        internal void ComboBoxNavigatePos1()
        {
            if (ComboBoxControl != null)
            {
                ComboBoxControl.ComboBoxNavigatePos1();
            }
        }

        /// <summary>
        /// Create the dropdown window control
        /// </summary>
        internal void CreateComboBoxControl()
        {
            isDroppedDown = true;
            // The drop-down gets the custom color only when the renderer also draws it, so the
            // open and closed views match.
            Color color = SelectionBoxRenderer.DrawCustomBackground ? ComboBoxColor : SystemColors.Window;
            // The control is created on the container window and registered in the owner's window
            // list. CloseDropDown undoes both.
            comboBoxControl = new ComboBoxControl(Owner.InstrumentContainer.ContainerWindow, 
                this, color, TextColor, AutomationTextFont.Font);
            comboBoxControl.DropDownClosed += ComboBoxControl_DropDownClosed;
            comboBoxControl.SelectionChangeCommitted += ComboBoxControl_SelectionChangeCommitted;
            ((SelectionBoxInstrument)Owner).AddControlToWindowList(comboBoxControl.Handle);

            Owner.NotifyParentlessControlAdded();

            comboBoxControl.Invalidate();
        }

        /// <summary>Determines whether the specified window handle is child.
        /// This is used for navigation between the selection box and its combo box
        /// child window.</summary>
        /// <param name="windowHandle">The window handle.</param>
        /// <returns>If if is a chield of this selection box.</returns>
        internal bool IsChild(IntPtr windowHandle)
        {
            // comboBoxControl must exist here. Without an open drop-down this throws a
            // NullReferenceException.
            return (windowHandle == comboBoxControl.Handle) || User32.IsChild(comboBoxControl.Handle, windowHandle);
        }

        /// <summary>Bypass the mouse wheel message to the child control.</summary>
        /// <param name="msg">MFC mouse wheel message</param>
        internal void MouseWheel(Message msg)
        {
            if (isDroppedDown)
            {
                // The wheel message is forwarded only while dropped down, when comboBoxControl is
                // expected to exist.
                User32.SendMessage(comboBoxControl.Handle, msg.Msg, msg.WParam, msg.LParam);
            }
        }

        /// <summary>
        /// Sets the hottracking of the selection box.
        /// </summary>
        /// <param name="on">if set to <c>true</c> [on].</param>
        internal void SetHottracking(bool on)
        {
            SelectionBoxRenderer.SetHottracking(on);
        }

        /// <summary>
        /// Sets the selected item of the combo box
        /// </summary>
        internal void SetSelectedItem()
        {
            if (!VariableIsTabVerb)
            {
                double value = Convert.ToDouble(VariableManager.Value);
                if (VariableManager.ValueConversionMode == ValueConversionMode.Converted)
                {
                    // Exact double comparison. A stored NaN never matches, so in that case the
                    // lookup always runs.
                    if ((SelectedItem == null) || (value != SelectedItem.ValueConverted))
                    {
                        SelectedItem = SelectionBoxItems.GetItemByValue(value, VariableManager.ValueConversionMode);
                    }
                }
                else if ((SelectedItem == null) || (value != SelectedItem.ValueSource))
                {
                    SelectedItem = SelectionBoxItems.GetItemByValue(value, VariableManager.ValueConversionMode);
                }
            }
            else
            {
                if (VariableManager.ValueConversionMode == ValueConversionMode.Converted)
                {
                    string targetValue = VariableManager.Value.ToString();
                    // For tab verb items ValueConverted is always NaN (see
                    // CreateNewSelectionBoxItemList). This comparison therefore practically always
                    // differs, and the item is looked up by its text each time.
                    if ((SelectedItem == null) || (targetValue != SelectedItem.ValueConverted.ToString()))
                    {
                        SelectedItem = SelectionBoxItems.GetItemByText(targetValue);
                    }
                }
                else
                {
                    double value = Convert.ToDouble(VariableManager.Value);
                    if ((SelectedItem == null) || (value != SelectedItem.ValueSource))
                    {
                        SelectedItem = SelectionBoxItems.GetItemByValue(value, VariableManager.ValueConversionMode);
                    }
                }
            }
        }

        /// <summary>
        /// Does all necessary calculation for coordinates of the view
        /// </summary>
        protected override void CalculateContent()
        {
            int comboBoxHeight = CalculateComboBoxHeight();

            // The box is inset 2 pixels on each side. For example, Bounds X 10 and width 100 give
            // X 12 and width 96, and its height comes from the font.
            SelectionBoxRectangle = new Rectangle(Bounds.X + 2, Bounds.Y, Bounds.Width - 4, comboBoxHeight);

            if (comboBoxControl != null)
            {
                // This keeps an open drop-down aligned with the recalculated box.
                comboBoxControl.Bounds = SelectionBoxRectangle;
            }

            SelectionBoxRenderer.CalculateContent();
        }

        /// <summary>
        /// Draws the content of the selectionbox given by the graphical parameter pe.         
        /// This method may use <code>GDI</code> or <code>GDI+</code> routines.
        /// </summary>
        /// <param name="pe">The PaintEventArgs which contains graphic and clip region infos.
        /// </param>
        protected override void DrawContent(PaintEventArgs pe)
        {
            // While dropped down the ComboBoxControl covers this area, so nothing is painted
            // underneath it.
            if (isDroppedDown)
            {
                return;
            }

            // Visual styles can be switched on or off while the instrument is alive. The renderer
            // is replaced to match, and the custom background flag must be set again on the new
            // renderer.
            if ((SelectionBoxRenderer is SelectionBoxVisualStyleRenderer)
                || (SelectionBoxRenderer is SelectionBoxVisualStyleRendererVista))
            {
                // Switch between different VisualStyleRenderer
                if (!VisualStyleRenderer.IsSupported)
                {
                    // CreateSelectionBoxRenderer also calls InitializeRenderer, so the new
                    // renderer starts in Normal state with the current disabled and read-only
                    // flags.
                    CreateSelectionBoxRenderer();
                    SetDrawCustomBackground();
                }
            }
            else if ((SelectionBoxRenderer is SelectionBoxClassicRenderer) && VisualStyleRenderer.IsSupported)
            {
                // Switch between different VisualStyleRenderer
                CreateSelectionBoxRenderer();
                SetDrawCustomBackground();
            }

            // The Graphics.Clip getter returns a copy. It is restored after drawing and then
            // disposed, so the renderer cannot paint outside Bounds and the copy is not leaked.
            Region oldClipRegion = pe.Graphics.Clip;
            pe.Graphics.SetClip(Bounds);
            SelectionBoxRenderer.Draw(pe);
            pe.Graphics.Clip = oldClipRegion;
            oldClipRegion.Dispose();
        }

        /// <summary>
        /// Queries the hit point.
        /// </summary>
        /// <param name="p">Hit point, given in client coordinates.</param>
        /// <returns>
        /// The region type of the opelt at the hit point.
        /// </returns>
        protected override InstrRegionType QueryHitPointInternal(Point p)
        {
            InstrRegionType result = InstrRegionType.NONE;

            if (!Bounds.Contains(p))
            {
                return result;
            }

            // Keyboard input is only reported for an editable, active element that is not dropped
            // down.
            if (SelectionBoxRenderer.IsReadOnly == false && SelectionBoxRenderer.IsInactive == false)
            {
                if (!DropDownState)
                {
                    // With a transparent instrument background the base test runs first, so
                    // transparent pixels are not claimed as input area.
                    if (Owner.InstrumentBackground.Transparent)
                    {
                        result = base.QueryHitPointInternal(p);
                        if (result != InstrRegionType.TRANSPARENT)
                        {
                            if (SelectionBoxRectangle.Contains(p))
                            {
                                return InstrRegionType.KEYBOARDINPUT;
                            }
                        }
                    }
                    else if (SelectionBoxRectangle.Contains(p))
                    {
                        result = InstrRegionType.KEYBOARDINPUT;
                    }
                }
            }
            else
            {
                // An inactive element reports DISABLED, while a read-only one falls back to the
                // base hit test.
                result = SelectionBoxRenderer.IsInactive ? InstrRegionType.DISABLED : base.QueryHitPointInternal(p);
            }

            return result;
        }

        /// <summary>
        /// Invoke the SelectedItemChanged event.
        /// 
        /// If you don't have a valid asynchronous context use the Invoke(..) method.
        /// </summary>
        /// <param name="oldItem">The old SelectionBoxItem</param>
        private void BeginInvokeFireSelectedItemChanged(SelectionBoxItem oldItem)
        {
            // The event is posted to the container window's message queue. Without a container, a
            // window or a created handle it is silently dropped, because BeginInvoke needs a
            // handle.
            if ((Owner != null) && (Owner.InstrumentContainer != null) && (Owner.InstrumentContainer.ContainerWindow != null))
            {
                Control c = Owner.InstrumentContainer.ContainerWindow;
                if (c.IsHandleCreated)
                {
                    // Posting defers the notification until the current input handling, such as
                    // closing the drop-down and writing the value, has finished.
                    c.BeginInvoke(new FireSelectedItemChangedHandler(OnSelectedItemChanged), new object[] { oldItem });
                    return;
                }
            }
        }

        /// <summary>
        /// Combos the box control combo box drop down list end winthout selection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxControl_DropDownClosed(object sender, EventArgs e)
        {
            if (comboBoxControl != null)
            {
                CloseDropDown();
            }
        }

        /// <summary>
        /// Combos the box control combo box drop down comitted with selection change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBoxControl_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ApplySelectedValue();
        }
        
        /// <summary>
        /// Creates the new selection box item list after changing from a computab to a normal variable.
        /// </summary>
        private void CreateNewSelectionBoxItemList()
        {
            if (SelectionBoxItems == null)
            {
                // A new collection needs its own CountChanged subscription. An existing collection
                // was already subscribed in InitSelectionBoxOpElt.
                SelectionBoxItems = new SelectionBoxItemCollection(this);
                SelectionBoxItems.CountChanged += SelectionBoxItems_CountChanged;
            }
            else
            {
                SelectionBoxItems.Clear();
            }

            // There is one item per value pair. An empty pair list leaves an empty collection.
            SelectionBoxItem[] boxItems = new SelectionBoxItem[VariableManager.ValuePairList.Length];

            for (int i = 0; i < boxItems.Length; i++)
            {
                boxItems[i] = new SelectionBoxItem(SelectionBoxItems);
                if (VariableIsTabVerb)
                {
                    // In a verbal table the converted side is text, so ValueConverted stays NaN
                    // and the converted item's text becomes the item text.
                    boxItems[i].ValueConverted = Double.NaN;
                    boxItems[i].ValueSource = Convert.ToDouble(VariableManager.ValuePairList[i].SourceItem.Value);
                    boxItems[i].Text = VariableManager.ValuePairList[i].ConvertedItem.ToString();
                }
                else
                {
                    boxItems[i].ValueConverted = Convert.ToDouble(VariableManager.ValuePairList[i].ConvertedItem.Value);
                    boxItems[i].ValueSource = Convert.ToDouble(VariableManager.ValuePairList[i].SourceItem.Value);
                    // Numeric tables get generated texts from the index, for example index 12
                    // gives "Text_00012". Indexes above 99999 simply get more digits.
                    boxItems[i].Text = "Text_" + (i.ToString("00000"));
                }
            }

            SelectionBoxItems.AddRange(boxItems);
        }

        /// <summary>
        /// Creates the selection box renderer.
        /// </summary>
        private void CreateSelectionBoxRenderer()
        {
            // Major version 6 selects the Vista renderer. Other versions with visual styles get
            // the general one, and without visual styles the classic renderer is used.
            if (Environment.OSVersion.Version.Major == 6 && VisualStyleRenderer.IsSupported)
            {
                SelectionBoxRenderer = new SelectionBoxVisualStyleRendererVista(this);
            }
            else if (VisualStyleRenderer.IsSupported)
            {
                SelectionBoxRenderer = new SelectionBoxVisualStyleRenderer(this);
            }
            else
            {
                SelectionBoxRenderer = new SelectionBoxClassicRenderer(this);
            }

            InitializeRenderer();
        }

        /// <summary>
        /// Gets the combobox control height which is needed for drawing and hit test
        /// </summary>
        /// <returns>The combobox control height</returns>
        private int CalculateComboBoxHeight()
        {
            // the bound 0 is just need for test of the whole height
            Size textSize = TextRenderer.MeasureText("0", AutomationTextFont.Font);

            // Worked example: measured text height 15 and a 3D border height of 2 give 15 - 1 + 2
            // = 16.
            int result = textSize.Height - 1 + SystemInformation.Border3DSize.Height;

            Size borderSize = SystemInformation.FixedFrameBorderSize;

            // A fixed frame border of 1 on top and bottom adds 2, giving a height of 18 pixels for
            // the example above.
            return ((2 * borderSize.Height) + result);
        }

        /// <summary>
        /// Invoked if one of the global color flag changed.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void GlobalProperties_UseCustomColorsChanged(bool newValue)
        {
            SetDrawCustomBackground();
            Invalidate();

            FirePropertyChanged("ComboBoxColor");
            FirePropertyChanged("TextColor");
        }

        /// <summary>
        /// Initializes opelt after instantiation or deserialization.
        /// </summary>
        private void InitSelectionBoxOpElt()
        {
            // No drop-down control exists after construction or deserialization, so the state
            // starts closed.
            isDroppedDown = false;

            // Variable events are only wired while the owner is active and the variable is
            // enabled. Otherwise Owner_OnActiveStateChanged wires them when the owner becomes
            // active.
            if (Owner.IsActive && VariableManager.Enabled)
            {
                VariableManager.ValueChanged += VariableManager_ValueChanged;
                VariableManager.VariableChanged += VariableManager_VariableChanged;
                VariableManager.ReadOnlyStateChanged += VariableManager_ReadOnlyStateChanged;
                VariableManager.ValueConversionModeChanged += VariableManager_ValueConversionModeChanged;
            }

            Owner.GlobalProperties.UseCustomColorsChanged += GlobalProperties_UseCustomColorsChanged;
            Owner.ActiveStateChanged += Owner_OnActiveStateChanged;
            AutomationTextFont.FontChanged += TextFont_FontChanged;
            SelectionBoxItems.CountChanged += SelectionBoxItems_CountChanged;
            // The renderer must exist before SetDrawCustomBackground and CalculateContent, which
            // both dereference it.
            CreateSelectionBoxRenderer();
            SetDrawCustomBackground();
            InitializeRenderer();
            // Layout needs the font wrapper and the renderer, which are both ready at this point.
            CalculateContent();
        }

        /// <summary>
        /// Initializes the renderer.
        /// </summary>
        private void InitializeRenderer()
        {
            SelectionBoxRenderer.State = SelectionBoxState.Normal;

            // This only ever turns the disabled state on. Clearing it is left to the active-state
            // and variable-changed handlers.
            if (!VariableManager.Enabled || !Owner.IsActive)
            {
                SelectionBoxRenderer.SetDisabled(true);
            }

            SelectionBoxRenderer.SetReadOnly(VariableManager.ReadOnly);
        }

        /// <summary>
        /// Invokes the on selected item changed.
        /// </summary>
        /// <param name="oldItem">The old item.</param>
        private void OnSelectedItemChanged(SelectionBoxItem oldItem)
        {
            SelectionBoxInstrument instrument = Owner as SelectionBoxInstrument;
            if (instrument != null)
            {
                instrument.OnSelectedItemChanged(oldItem);
            }
        }

        /// <summary>
        /// Invoked if the opelt is activated postponed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="torneTec.Visualization.PropertyGrid.ActiveStateChangedEventArgs"/> instance containing the event data.</param>
        private void Owner_OnActiveStateChanged(object sender, ActiveStateChangedEventArgs e)
        {
            if (e.IsActive)
            {
                VariableManager.ValueChanged += VariableManager_ValueChanged;
                VariableManager.VariableChanged += VariableManager_VariableChanged;
                VariableManager.ReadOnlyStateChanged += VariableManager_ReadOnlyStateChanged;
                VariableManager.ValueConversionModeChanged += VariableManager_ValueConversionModeChanged;
            }
            else
            {
                // Unregister event handler
                VariableManager.ValueChanged -= VariableManager_ValueChanged;
                VariableManager.VariableChanged -= VariableManager_VariableChanged;
                VariableManager.ReadOnlyStateChanged -= VariableManager_ReadOnlyStateChanged;
                VariableManager.ValueConversionModeChanged -= VariableManager_ValueConversionModeChanged;
            }
            SelectionBoxItems.OnActiveStateChanged(e);

            // A disabled variable keeps the renderer disabled whatever the active state is.
            if (VariableManager.Enabled)
            {
                SelectionBoxRenderer.SetDisabled(!e.IsActive);
            }

            // The selection is re-synchronised with the variable's value on every change of the
            // active state.
            SetSelectedItem();

            Invalidate(SelectionBoxRectangle);
            FirePropertyChanged("SelectionBoxOpElt");
        }

        /// <summary>
        /// Invoked if the Count property of the SelectionBoxItemCollection changed.
        /// </summary>
        private void SelectionBoxItems_CountChanged()
        {
            FirePropertyChanged("Export");
        }

        /// <summary>
        /// Sets the draw custom background.
        /// </summary>
        private void SetDrawCustomBackground()
        {
            if (Owner.GlobalProperties.UseCustomColors)
            {
                // This compares ARGB values because Color equality also compares the name. Without
                // it, a known color such as Window would count as different from the same ARGB
                // value.
                if (ComboBoxColor.ToArgb() != SystemColors.Window.ToArgb())
                {
                    SelectionBoxRenderer.DrawCustomBackground = true;
                    return;
                }
            }

            SelectionBoxRenderer.DrawCustomBackground = false;
        }

        /// <summary>
        /// Invoked if the font of the font wrapper changed
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void TextFont_FontChanged(object sender, EventArgs e)
        {
            FirePropertyChanged("TextFont");
            // The box height depends on the font, so layout is recalculated before repainting.
            CalculateContent();
            Invalidate();
        }

        /// <summary>
        /// Invoked if the read only flag of the variable manager changed.
        /// </summary>
        /// <param name="readOnly">if set to <c>true</c> [read only].</param>
        private void VariableManager_ReadOnlyStateChanged(bool readOnly)
        {
            SelectionBoxRenderer.SetReadOnly(readOnly);
            Invalidate();
        }

        /// <summary>
        /// VariableManager value changed eventhandler
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void VariableManager_ValueChanged(object sender, EventArgs e)
        {
            SetSelectedItem();

            // if display value is true draw it
            if (DisplayValue)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Invoked if the value conversion mode of the variable manager was changed.
        /// </summary>
        /// <param name="newMode">The new mode.</param>
        private void VariableManager_ValueConversionModeChanged(ValueConversionMode newMode)
        {
            // Repaint, then let the items switch which value they show.
            Invalidate();
            SelectionBoxItems.SetConversionMode(newMode);
        }

        /// <summary>
        /// VariableManager variabe changed eventhandler
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void VariableManager_VariableChanged(object sender, EventArgs e)
        {
            // Any of the three table conversion types makes the item list come from the variable.
            if ((VariableManager.ConversionType == VaVariableConversionTypeConstants.VA_CONVERSION_TAB_INTP)
                || (VariableManager.ConversionType == VaVariableConversionTypeConstants.VA_CONVERSION_TAB_NOINTP)
                || (VariableManager.ConversionType == VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB))
            {
                // This goes through the property so the collection is told that adding and
                // removing items is now restricted. The tab verb flag is set directly next, and it
                // must be set before CreateNewSelectionBoxItemList reads VariableIsTabVerb.
                VariableIsCompuTab = true;

                isConnectedWithVariableIsTabVerb = VariableManager.ConversionType == VaVariableConversionTypeConstants.VA_CONVERSION_TAB_VERB;
                
                CreateNewSelectionBoxItemList();
            }
            else
            {
                // VariableIsCompuTab still holds the previous connection's state here, so it must
                // be read before it is reset below. Items generated from a table get their
                // converted values recalculated; hand-made items get their source values
                // recalculated.
                if (!VariableIsCompuTab)
                {
                    SelectionBoxItems.CalculateSourceValues();
                }
                else
                {
                    SelectionBoxItems.CalculateConvertedValues();
                }

                VariableIsCompuTab = false;
                isConnectedWithVariableIsTabVerb = false;
                SelectionBoxItems.FirePropertyChanged();
            }

            // The disabled and read-only states follow the newly connected variable.
            SelectionBoxRenderer.SetDisabled(!(VariableManager.Enabled));
            SelectionBoxRenderer.SetReadOnly(VariableManager.ReadOnly);
            SetModified();
        }

        /// <summary>
        /// Writes the current selected value to the write value of the variable manager
        /// </summary>
        private void WriteCurrentValue()
        {
            if (VariableManager.ValueConversionMode == ValueConversionMode.Converted)
            {
                if (!VariableIsTabVerb)
                {
                    // SelectedItem is non-null here, because ApplySelectedValue only calls this
                    // after assigning a list item.
                    VariableManager.Value = SelectedItem.ValueConverted;
                }
                else
                {
                    // Verbal tables write the item text instead of a number.
                    VariableManager.Value = SelectedItem.Text;
                }
            }
            else
            {
                VariableManager.Value = SelectedItem.ValueSource;
            }
        }
        #endregion

        #region  Nested Delegates 


        /// <summary>Fire selected item changed event delegate. For invoking purposes.</summary>
        /// <param name="oldItem">The old selection box item.</param>
        private delegate void FireSelectedItemChangedHandler(SelectionBoxItem oldItem);

        
        #endregion

    }
}

using System;

using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;

using torneTec.Common;
using torneTec.Common.Automation;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.MFCDeserialization;
using torneTec.Visualization.PropertyGrid;
using torneTec.Visualization.PropertyGrid.ContextMenu;

namespace torneTec.Visualization.Instruments
{
  #region SelectionBoxItem

  /// <summary>
  /// Each item represents one entry in <see cref="T:torneTec.Visualization.Instruments.SelectionBoxOpElt">SelectionBoxOpElt</see>.
  /// A <see cref="T:torneTec.Visualization.Instruments.SelectionBoxItem">SelectionBoxItem</see> contains a value and a text.
  /// <para>
  /// Instances of this class represent an item of the Selection Box instrument.
  /// This kind of item consist of a value and a text.
  /// Such an item can be used for visualization and variation of variables. 
  /// </para>
  /// </summary>
  /// <example>
  /// <alert class="note"><para>
  /// Creating a Selection Box instrument within the particular torneTec software environment can be done with the following lines.
  /// <code language="C#">
  /// //create Module Visualization object which is the root of the Visualization Automation Interface
  /// ModuleVis = new ModuleVisClass();
  /// //create the selection a Selection Box instrument
  /// torneTec.Visualization.Instruments.SelectionBoxOpElt selbox = (torneTec.Visualization.Instruments.SelectionBoxOpElt)ModuleVis.OpElts.Add("torneTec.SelectionBoxOpElt");
  /// ModuleVis.CurrentPage.Opelts.Add(selbox);
  /// //Configure the variable
  /// selbox.VariableKind = torneTec.Visualization.Automation.VariableKind.VariableKind_GenericDataObject;
  /// IViDataObjectVariable dataObjectVariable = (IViDataObjectVariable)selbox.Variable;
  /// dataObjectVariable.Path = "D_IN_R_TEACHING_RAT_ROLL";
  /// ModuleVis.MainLayouter.LayoutAll();
  /// </code>
  /// </para></alert></example>
  [Serializable]
  [TableCellDefaultWidth(25)]
  [ComVisible(true), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IViSelectionBoxItem))]
  public class SelectionBoxItem : IViSelectionBoxItem, ISerializable, ISelectionBoxItemInternal, INotifyPropertyChanged
    , IZOrderInternal, ISupportsCustomContextMenu, IDisposable

  {
    #region member variables

    /// <summary>
    /// The value pair provider is created once per item and is kept for the item's lifetime. Value
    /// hands out this same instance on every read.
    /// </summary>
    private readonly ValuePairConfigProvider valuePair;
    private SelectionBoxItemCollection itemCollection;
    private string text;
    private double valueConverted;
    private double valueSource;

    private STAInvoker m_STAInvoker = new STAInvoker();

    #endregion

    #region ctor, dtor

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectionBoxItem"/> class.
    /// </summary>
    /// <param name="owningCollection">A Selection Box instrument.</param>
    public SelectionBoxItem(SelectionBoxItemCollection owningCollection)
    {
      //constructor of this class
      itemCollection = owningCollection;
      // The defaults come from the current item count. For example, with 3 items the text is
      // "Text_00003" and both values are 3.0. Here the values are stored directly, without
      // quantization or conversion.
      text = "Text_" + this.itemCollection.Count.ToString("00000");
      valueSource = this.itemCollection.Count;
      valueConverted = this.itemCollection.Count;
      // The fields above must be assigned first, because registration goes through the Value
      // getter, and that getter copies ValueSource and ValueConverted into the provider.
      valuePair = new ValuePairConfigProvider();
      RegisterValuePairConfigProviderEvents();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:torneTec.Visualization.Instruments.SelectionBoxItem"/> class. This constructor is only for serialization
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected SelectionBoxItem(SerializationInfo info, StreamingContext context)
    {
      //constructor of this class
      text = info.GetString("Text");
      valueSource = info.GetDouble("ValueSource");
      valueConverted = info.GetDouble("ValueConverted");
      // Each key read here must match a key written in GetObjectData.
      itemCollection = (SelectionBoxItemCollection)info.GetValue("OwningCollection", typeof(SelectionBoxItemCollection));
      valuePair = new ValuePairConfigProvider();
      RegisterValuePairConfigProviderEvents();
    }

    #endregion

    #region events

    /// <summary>
    /// delegate for the text changed event
    /// </summary>
    public delegate void SelectionBoxItemTextChangedEventHandler();

    /// <summary>
    /// Represents the method that will handle property changed events raised by an instrument item.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// event that is called, when the text of the item has changed
    /// </summary>
    public event SelectionBoxItemTextChangedEventHandler SelectionBoxItemTextChanged;

    #endregion

    #region properties

    /// <summary>
    /// Determines whether the source and converted values of this
    /// <see cref="T:torneTec.Visualization.Instruments.SelectionBoxItem">SelectionBoxItem</see> are the same.
    /// </summary>
    [Browsable(false)]
    public bool IsVariableCompuTab
    {
      get
      {
        return OwningCollection.Owner.VariableIsCompuTab;
      }

    }

    /// <summary>
    /// Determines whether the source value of this
    /// <see cref="T:torneTec.Visualization.Instruments.SelectionBoxItem">SelectionBoxItem</see> is a string.
    /// </summary>
    [Browsable(false)]
    public bool IsVariableTabVerbal
    {
      get
      {
        return OwningCollection.Owner.VariableIsTabVerb;
      }

    }

    /// <summary>
    /// Returns the list of items this item is subordinated to.
    /// </summary>
    [Browsable(false)]
    public SelectionBoxItemCollection OwningCollection
    {
      get
      {
        return this.itemCollection;
      }
      set
      {
        itemCollection = value;
      }
    }

    /// <summary>
    /// Sets and returns the Selection Box item text resulting from the source value and the current computation method
    /// of the selection box.
    /// </summary>
    [DependencyInvokeBinding("IsVariableTabVerbal", false)]
    [LocalizableDescription("SELECTIONBOXINSTRUMENT_DESCRIPTION_SELECTIONBOXITEM_TEXT", "torneTec.Visualization.Instruments.Properties.Resources", "SelectionBoxInstrument")]
    [LocalizableDisplayName("SELECTIONBOXINSTRUMENT_DISPLAYNAME_SELECTIONBOXITEM_TEXT", "torneTec.Visualization.Instruments.Properties.Resources", "SelectionBoxInstrument")]
    [SortOrder(300)]
    [HelpID(503410688)]
    [TableCellDefaultWidth(120)]
    public string Text
    {
      get
      {
        return text;
      }
      set
      {
        // A null value is ignored, and so is text equal to the current text. In those cases no
        // refresh and no event happen.
        if ((value != null) && (text != value))
        {
          text = value;
          // Only the selected item makes the owner redraw, because only its text is currently
          // shown.
          if (this == itemCollection.Owner.SelectedItem)
          {
            itemCollection.Owner.SetSelectedItem();
            itemCollection.Owner.Invalidate();
          }
          if (SelectionBoxItemTextChanged != null)
          {
            SelectionBoxItemTextChanged();
          }
        }
      }
    }

    /// <summary>
    /// Gets value of this <see cref="T:torneTec.Visualization.Instruments.SelectionBoxItem">SelectionBoxItem</see> in the variable representation.
    /// </summary>
    [HelpID(503410702)]
    [EditControlCell(typeof(torneTec.Visualization.PropertyGrid.NumericCellButtonControl))]
    [OwnerDrawCell(typeof(torneTec.Visualization.PropertyGrid.NumericButtonCell))]
    [SortOrder(5)]
    [TableCellDefaultWidth(90)]
    [LocalizableDisplayName("SELECTIONBOXITEM_DISPLAYNAME_VALUE", "torneTec.Visualization.Instruments.Properties.Resources", "SelectionBoxInstrument")]
    [DependencyInvokeBinding("IsVariableCompuTab", false)]
    [LocalizableDescription("SELECTIONBOXITEM_DESCRIPTION_ONVALUE", "torneTec.Visualization.Instruments.Properties.Resources", "SelectionBoxInstrument")]
    public ValuePairConfigProvider Value
    {
      // Each read copies the current fields into the single provider instance, so the grid always
      // sees fresh values. Edits made on the provider come back through the registered events, not
      // through this property.
      get
      {
        valuePair.SourceValue = ValueSource;
        valuePair.ConvertedValue = ValueConverted;
        return valuePair;
      }
      // Assigning Value has no effect; the provider object is never replaced.
      set { }
    }

    /// <summary>
    /// Sets and returns the value in the value representation.
    /// </summary>
    [Browsable(false)]
    public double ValueConverted
    {
      //the value of the item
      get
      {
        return valueConverted;
      }

      set
      {
        // For a non-CompuTab variable the value is quantized first. The source value is then
        // derived from it only when both data types are numeric. For a CompuTab variable the value
        // is stored as given.
        if (!IsVariableCompuTab)
        {
          valueConverted = OwningCollection.Owner.VariableManager.QuantizeConverted(new double[] { value })[0];
          if (itemCollection.Owner.VariableManager.IsSourceAndConvertedDataTypeNumeric)
          {
            // FromSource asks the variable manager to compute the source value from the quantized
            // converted value.
            valueSource = ConvertValue(ValueConversionMode.FromSource, valueConverted);
            FirePropertyChanged("Value");
          }
        }
        else
        {
          valueConverted = value;
        }

        // This runs on every path, so the owner refreshes its selection even when only the
        // CompuTab branch stored the value.
        itemCollection.Owner.SetSelectedItem();
      }
    }

    /// <summary>
    /// Sets and returns the value in the source representation.
    /// </summary>
    [Browsable(false)]
    public double ValueSource
    {
      //the value of the item
      get
      {
        return valueSource;
      }

      set
      {
        // This mirrors ValueConverted. The source value is quantized, and the converted value is
        // recomputed only when both data types are numeric.
        if (!IsVariableCompuTab)
        {
          valueSource = OwningCollection.Owner.VariableManager.QuantizeSource(new double[] { value })[0];
          if (itemCollection.Owner.VariableManager.IsSourceAndConvertedDataTypeNumeric)
          {
            valueConverted = ConvertValue(ValueConversionMode.Converted, valueSource);
            FirePropertyChanged("Value");
          }
        }
        else
        {
          valueSource = value;
        }

        // This runs on every path, so the owner refreshes its selection after any value change.
        itemCollection.Owner.SetSelectedItem();
      }
    }

    string ISelectionBoxItemInternal.Text
    {
      get
      {
        return text;
      }
      set
      {
        // While the variable is CompuTab, text cannot be changed through this path.
        if (!OwningCollection.Owner.VariableIsCompuTab)
        {
          if (text != value)
          {
            // The change goes through the public setter so the selection refresh and the
            // text-changed event still happen. PropertyChanged is raised afterwards.
            this.Text = value;
            FirePropertyChanged("Text");
          }
        }
      }
    }

    double ISelectionBoxItemInternal.ValueConverted
    {
      //the value of the item
      get
      {
        return valueConverted;
      }

      set
      {
        // NaN and infinities are dropped silently, and nothing can be written through this path
        // while the variable is CompuTab. The equality check compares against the unquantized
        // input, so a value that quantizes to the current one still runs the setter.
        if (!(double.IsNaN(value) || double.IsInfinity(value)) &&
            !OwningCollection.Owner.VariableIsCompuTab)
        {
          if (valueConverted != value)
          {
            ValueConverted = value;
            FirePropertyChanged("ValueConverted");
          }
        }
      }
    }

    double ISelectionBoxItemInternal.ValueSource
    {
      //the value of the item
      get
      {
        return valueSource;
      }

      set
      {
        // NaN and infinities are dropped silently, and nothing can be written through this path
        // while the variable is CompuTab. The equality check compares against the unquantized
        // input.
        if (!(double.IsNaN(value) || double.IsInfinity(value)) &&
            !OwningCollection.Owner.VariableIsCompuTab)
        {
          if (valueSource != value)
          {
            ValueSource = value;
            FirePropertyChanged("ValueSource");
          }
        }
      }
    }

    protected internal bool IsValid
    {
      get
      {
        bool ret = false;

        // The owner chain is null-checked before use. An item that has been removed from its
        // collection is invalid even if its owners still exist.
        if ((this.OwningCollection != null) && (OwningCollection.Owner != null) && ((OwningCollection.Owner).Owner != null))
        {
          ret = this.OwningCollection.Contains(this) && (this.OwningCollection.Owner).Owner.IsValid;
        }

        return ret;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Releases the value pair configuration provider.
    /// </summary>
    public void Dispose()
    {
      UnregisterValuePairConfigProviderEvents();
    }

    /// <summary>
    /// Returns the context menu.
    /// </summary>
    /// <param name="propertyName">The property name the context menu is registered for.</param>
    /// <returns>returns the Custom Context Menu items</returns>
    public ICustomContextMenuItems GetContextMenuItems(string propertyName)
    {
      // The property name is not passed on; the collection is always asked with an empty name, so
      // every property gets the same menu.
      return (((ISupportsCustomContextMenu)OwningCollection).GetContextMenuItems(String.Empty));
    }

    /// <summary>
    /// Returns the string that is actually displayed. It consists of the configured
    /// item text and, depending on the configuration of the selection box instrument,
    /// the item value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string GetDisplayString()
    {
      string ret = text;

      // When the collection shows values, the value in the owner's current conversion mode is
      // appended. For example, text "Low" with value 1.5 gives "Low (1.5)". The number is
      // formatted with the current culture.
      if (itemCollection.DisplayValue)
      {
        if (itemCollection.Owner.VariableManager.ValueConversionMode == ValueConversionMode.Converted)
        {
          ret = text + " (" + this.valueConverted + ")";
        }
        else
        {
          ret = text + " (" + this.valueSource + ")";
        }
      }
      return ret;
    }

    /// <summary>
    /// implementation of ISerializable
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Keys must stay in step with the serialization constructor, which reads Text, ValueSource,
      // ValueConverted and OwningCollection.
      info.AddValue("SelectionBoxItemVERSION", 1, typeof(int));
      info.AddValue("Text", this.text);
      info.AddValue("ValueSource", this.valueSource);
      info.AddValue("ValueConverted", this.valueConverted);
      info.AddValue("OwningCollection", this.itemCollection);
    }

    /// <summary>
    /// Moves a particular item one position down in the list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void MoveDown()
    {
      int thisIndex = itemCollection.IndexOf(this);
      this.itemCollection.MoveDown(thisIndex);
    }

    /// <summary>
    /// Moves a particular item down to the last position in the list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void MoveToBottom()
    {
      int thisIndex = itemCollection.IndexOf(this);
      // The target index is the last position, Count - 1.
      itemCollection.MoveTo(thisIndex, (itemCollection.Count - 1));
    }

    /// <summary>
    /// Moves a particular item to the first position in the list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void MoveToTop()
    {
      int thisIndex = itemCollection.IndexOf(this);
      itemCollection.MoveTo(thisIndex, 0);
    }

    /// <summary>
    /// Moves a particular item one position up in the list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void MoveUp()
    {
      int thisIndex = itemCollection.IndexOf(this);
      this.itemCollection.MoveUp(thisIndex);
    }

    /// <summary>
    /// Prints help text of the item e.g. for diagnostic purposes.
    /// </summary>
    public override string ToString()
    {
      return "Item (" + itemCollection.IndexOf(this).ToString() + ")";
    }

    #endregion

    #region Implementation of ISelectionBoxItemInternal

    void ISelectionBoxItemInternal.Remove()
    {
      // Removal is refused while the variable is CompuTab.
      if (!OwningCollection.Owner.VariableIsCompuTab)
      {
        int thisIndex = itemCollection.IndexOf(this);
        itemCollection.Remove(thisIndex);
      }
    }

    #endregion

    #region Internal Methods

    //this method determines the conversion for representing the value in a string

    /// <summary>
    /// This method determines the conversion for representing the value in a string
    /// </summary>
    /// <param name="conversionMode">the converntion mode, that is used, when the value should be converted</param>
    /// <param name="inputValue">the value that has to be converted</param>
    /// <returns>the converted value</returns>
    internal double ConvertValue(ValueConversionMode conversionMode, double inputValue)
    {
      //the double value, that has to be converted
      double[] inValue = { inputValue };

      //convert the value with respect to the value conversion mode
      if (conversionMode == ValueConversionMode.FromSource)
      {
        // Both calculations rewrite the one-element array in place, and the result is read back
        // from it.
        this.itemCollection.Owner.VariableManager.CalculateSourceValues(inValue);
      }
      else
      {
        this.itemCollection.Owner.VariableManager.CalculateConvertedValues(inValue);
      }

      //return the converted value
      return inValue[0];
    }

    internal void InitializeFromReader(SelectionBoxItemReader itemReader)
    {
      // Text is assigned before ValueSource, so the SetSelectedItem call made by the ValueSource
      // setter happens after the loaded text is in place. Both setters need the owner and its
      // variable manager to be reachable.
      this.Text = itemReader.Text;
      // Only the source value is read. The converted value comes from the ValueSource setter when
      // both data types are numeric.
      this.ValueSource = itemReader.Value;
    }
    #endregion

    #region helper methods

    private void FirePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    private void RegisterValuePairConfigProviderEvents()
    {
      // This is called from both constructors. Each registration reads Value, which recopies the
      // fields into the provider.
      Value.SourceValueChanged += new ValuePairConfigProvider.ValueChangedEventHandler(Value_SourceValueChanged);
      Value.ConvertedValueChanged += new ValuePairConfigProvider.ValueChangedEventHandler(Value_ConvertedValueChanged);
      Value.ConversionModeChanged += new ValuePairConfigProvider.ConversionModeChangedEventHandler(Value_ConversionModeChanged);
    }

    private void UnregisterValuePairConfigProviderEvents()
    {
      // Removing a new delegate instance works because delegates are equal when their target and
      // method are the same.
      Value.SourceValueChanged -= new ValuePairConfigProvider.ValueChangedEventHandler(Value_SourceValueChanged);
      Value.ConvertedValueChanged -= new ValuePairConfigProvider.ValueChangedEventHandler(Value_ConvertedValueChanged);
      Value.ConversionModeChanged -= new ValuePairConfigProvider.ConversionModeChangedEventHandler(Value_ConversionModeChanged);
    }

    private void Value_ConversionModeChanged(ValueConversionMode newValueConversionMode)
    {
      // Only a notification is raised; the stored values are not changed by a mode switch.
      FirePropertyChanged("Value");
    }

    private void Value_ConvertedValueChanged(double value)
    {
      // Edits made in the grid go through the public setters, so they are quantized and converted
      // like any other assignment.
      ValueConverted = value;
    }

    private void Value_SourceValueChanged(double value)
    {
      ValueSource = value;
    }

    #endregion

    #region IVi Implementation

    /// <summary>
    /// Gets or sets the text of the item.
    /// </summary>
    /// @copydoc torneTec::Visualization::IViSelectionBoxItem::Text
    string IViSelectionBoxItem.Text
    {
      get
      {
        // Calls from a thread other than the STA thread are re-dispatched to the STA thread, and
        // the result of that call is returned unchanged.
        if (m_STAInvoker.InvokeRequired)
        {
          // The delegate is bound by name to this explicit interface getter, so the string must
          // match the interface's full name plus "get_Text". Renaming or moving the interface
          // makes CreateDelegate throw ArgumentException at runtime, not at compile time.
          STAInvoker.STACallWrapper<string> method = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.Visualization.Automation.IViSelectionBoxItem.get_Text");
          return m_STAInvoker.Call(method);
        }
        // The flag is scoped by using, so it is released on every exit path, including when the
        // COMException below is thrown.
        using (AutomationFlag flag = new AutomationFlag(true))
        {
          if (IsValid)
          {
            return ((ISelectionBoxItemInternal)this).Text;
          }
          // An item whose owner chain is broken, or that is no longer in its collection, reports
          // failure to the automation caller as a COMException.
          throw new COMException("Object is invalid.");
        }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapperVoid<string> method = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.Visualization.Automation.IViSelectionBoxItem.set_Text");
          m_STAInvoker.Call(method, value);
          return;
        }
        using (AutomationFlag flag = new AutomationFlag(true))
        {
          if (IsValid)
          {
            ((ISelectionBoxItemInternal)this).Text = value;
          }
          else
          {
            throw new COMException("Object is invalid.");
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the value of the item in the source representation.
    /// </summary>
    /// @copydoc torneTec::Visualization::IViSelectionBoxItem::ValueSource
    double IViSelectionBoxItem.ValueSource
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<double> method = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.Visualization.Automation.IViSelectionBoxItem.get_ValueSource");
          return m_STAInvoker.Call(method);
        }
        using (AutomationFlag flag = new AutomationFlag(true))
        {
          if (IsValid)
          {
            return ((ISelectionBoxItemInternal)this).ValueSource;
          }
          throw new COMException("Object is invalid.");
        }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapperVoid<double> method = (STAInvoker.STACallWrapperVoid<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<double>), this, "torneTec.Visualization.Automation.IViSelectionBoxItem.set_ValueSource");
          m_STAInvoker.Call(method, value);
          return;
        }
        using (AutomationFlag flag = new AutomationFlag(true))
        {
          if (IsValid)
          {
            ((ISelectionBoxItemInternal)this).ValueSource = value;
          }
          else
          {
            throw new COMException("Object is invalid.");
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the value of the item in the converted representation.
    /// </summary>
    /// @copydoc torneTec::Visualization::IViSelectionBoxItem::ValueConverted
    double IViSelectionBoxItem.ValueConverted
    {
      get
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapper<double> method = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.Visualization.Automation.IViSelectionBoxItem.get_ValueConverted");
          return m_STAInvoker.Call(method);
        }
        using (AutomationFlag flag = new AutomationFlag(true))
        {
          if (IsValid)
          {
            return ((ISelectionBoxItemInternal)this).ValueConverted;
          }
          throw new COMException("Object is invalid.");
        }
      }
      set
      {
        if (m_STAInvoker.InvokeRequired)
        {
          STAInvoker.STACallWrapperVoid<double> method = (STAInvoker.STACallWrapperVoid<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<double>), this, "torneTec.Visualization.Automation.IViSelectionBoxItem.set_ValueConverted");
          m_STAInvoker.Call(method, value);
          return;
        }
        using (AutomationFlag flag = new AutomationFlag(true))
        {
          if (IsValid)
          {
            ((ISelectionBoxItemInternal)this).ValueConverted = value;
          }
          else
          {
            throw new COMException("Object is invalid.");
          }
        }
      }
    }

    /// <summary>
    /// Removes the item from the list.
    /// </summary>
    /// @copydoc torneTec::Visualization::IViSelectionBoxItem::Remove
    void IViSelectionBoxItem.Remove()
    {
      if (m_STAInvoker.InvokeRequired)
      {
        // Unlike the property accessors, the void members bind the delegate directly to the
        // interface method, so no name string has to be kept in sync.
        STAInvoker.STACallWrapperVoid method = new STAInvoker.STACallWrapperVoid(((IViSelectionBoxItem)this).Remove);
        m_STAInvoker.Call(method);
        return;
      }
      using (AutomationFlag flag = new AutomationFlag(true))
      {
        if (IsValid)
        {
          ((ISelectionBoxItemInternal)this).Remove();
        }
        else
        {
          throw new COMException("Object is invalid.");
        }
      }
    }

    /// <summary>
    /// Sets the item order one level downwards.
    /// </summary>
    void IViSelectionBoxItem.MoveDown()
    {
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapperVoid method = new STAInvoker.STACallWrapperVoid(((IViSelectionBoxItem)this).MoveDown);
        m_STAInvoker.Call(method);
        return;
      }
      using (AutomationFlag flag = new AutomationFlag(true))
      {
        if (IsValid)
        {
          ((IZOrderInternal)this).MoveDown();
        }
        else
        {
          throw new COMException("Object is invalid.");
        }
      }
    }

    /// <summary>
    /// Sets the item order one level upwards.
    /// </summary>
    void IViSelectionBoxItem.MoveUp()
    {
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapperVoid method = new STAInvoker.STACallWrapperVoid(((IViSelectionBoxItem)this).MoveUp);
        m_STAInvoker.Call(method);
        return;
      }
      using (AutomationFlag flag = new AutomationFlag(true))
      {
        if (IsValid)
        {
          ((IZOrderInternal)this).MoveUp();
        }
        else
        {
          throw new COMException("Object is invalid.");
        }
      }
    }

    /// <summary>
    /// Sets the item order to top index of the list.
    /// </summary>
    void IViSelectionBoxItem.MoveToTop()
    {
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapperVoid method = new STAInvoker.STACallWrapperVoid(((IViSelectionBoxItem)this).MoveToTop);
        m_STAInvoker.Call(method);
        return;
      }
      using (AutomationFlag flag = new AutomationFlag(true))
      {
        if (IsValid)
        {
          ((IZOrderInternal)this).MoveToTop();
        }
        else
        {
          throw new COMException("Object is invalid.");
        }
      }
    }

    /// <summary>
    /// Sets the item order to bottom index of the list.
    /// </summary>
    void IViSelectionBoxItem.MoveToBottom()
    {
      if (m_STAInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapperVoid method = new STAInvoker.STACallWrapperVoid(((IViSelectionBoxItem)this).MoveToBottom);
        m_STAInvoker.Call(method);
        return;
      }
      using (AutomationFlag flag = new AutomationFlag(true))
      {
        if (IsValid)
        {
          ((IZOrderInternal)this).MoveToBottom();
        }
        else
        {
          throw new COMException("Object is invalid.");
        }
      }
    }

    #endregion
  }

  #endregion
}

/*
 * Exposes a selection box instrument's display-value flag, off text and item list as quick-access
 * properties. Each accessor casts the base class's Instrument to SelectionBoxInstrument and reads
 * or writes through its SelectionBoxOpElt. No state is kept here, so every change goes straight to
 * that element. The attributes add help IDs, localized names and descriptions, a synchronization
 * key and a sort order.
 */
using torneTec.Visualization.PropertyGrid;

namespace torneTec.Visualization.Instruments
{
  /// <summary>
  /// Quick access properties of a selection box
  /// </summary>
  public class QuickAccessSelectionBox : QuickAccessCaptionProperties
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="instrument">selection box</param>
    public QuickAccessSelectionBox(InstrumentRoot instrument)
      : base(instrument)
    { }

    /// <summary>
    /// Whether the value is displayed
    /// </summary>
    [HelpIDAttribute(HelpID.DisplayValue)]
    [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_DISPLAYVALUE",
      "torneTec.Visualization.Instruments.Properties.Resources",
      "SelectionBoxInstrument")]
    [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_DISPLAYVALUE",
      "torneTec.Visualization.Instruments.Properties.Resources",
      "SelectionBoxInstrument")]
    [PropertySynchronization("8F52DB91-EF38-485b-8089-FC57C7AD2DED")]
    [SortOrder(4)]
    public bool DisplayValue
    {
      get
      {
        // The constructor takes any InstrumentRoot, so a wrong instrument type shows up only here,
        // when the cast throws an InvalidCastException.
        return ((SelectionBoxInstrument)Instrument).
          SelectionBoxOpElt.DisplayValue;
      }
      // Writes straight to the element, with no checks made here.
      set
      {
        ((SelectionBoxInstrument)Instrument).
          SelectionBoxOpElt.DisplayValue = value;
      }
    }

    /// <summary>
    /// Off text
    /// </summary>
    [HelpIDAttribute(HelpID.OffText)]
    [LocalizableDisplayName("SELECTIONBOXOPELT_DISPLAYNAME_OFFTEXT",
      "torneTec.Visualization.Instruments.Properties.Resources",
      "SelectionBoxInstrument")]
    [LocalizableDescription("SELECTIONBOXOPELT_DESCRIPTION_OFFTEXT",
      "torneTec.Visualization.Instruments.Properties.Resources",
      "SelectionBoxInstrument")]
    [PropertySynchronization("D9AE7430-7BA2-459a-ABC9-0383F11271B4")]
    [SortOrder(5)]
    public string OffText
    {
      get
      {
        return ((SelectionBoxInstrument)Instrument).
          SelectionBoxOpElt.OffText;
      }
      set
      {
        ((SelectionBoxInstrument)Instrument).
          SelectionBoxOpElt.OffText = value;
      }
    }

    /// <summary>
    /// Items of the selection box
    /// </summary>
    [PropertySynchronization("8EC1CD94-E6A0-4b0c-AE84-8C4105EC62C4")]
    [SortOrder(1)]
    public SelectionBoxItemCollection SelectionBoxItems
    {
      // With no setter, callers change the items through the returned collection and cannot
      // replace it.
      get
      {
        return ((SelectionBoxInstrument)Instrument).
          SelectionBoxOpElt.SelectionBoxItems;
      }
    }
  }
}

using System.Drawing;
using torneTec.Runtime.Automation.XGrid.Interop;
using torneTec.Visualization.Helpers;

namespace torneTec.Visualization.Instruments.MFCDeserialization
{
  /// <summary>
  /// Reader class for the MFC serialization format of selection box.
  /// </summary>
  internal class SelectionBoxOpEltReader : OpEltReader
  {
    #region Fields
    /// <summary>
    /// The color of the combobox.
    /// </summary>
    private Color comboBoxColor = Color.White;

    /// <summary>
    /// Whether the value is displayed or not.
    /// </summary>
    private bool isDisplayValueEnabled;
    /// <summary>
    /// Whether the item is transparent or not.
    /// </summary>
    private bool isTransparent;
    /// <summary>
    /// The items reader.
    /// </summary>
    private SelectionBoxItemsReader itemsReader;
    /// <summary>
    /// The off text.
    /// </summary>
    private string offText;
    /// <summary>
    /// Whether to show the items only.
    /// </summary>
    private bool readOnly;
    /// <summary>
    /// The text color.
    /// </summary>
    private Color textColor;
    /// <summary>
    /// The text font.
    /// </summary>
    private Font textFont;
    /// <summary>
    /// If the system color is used.
    /// </summary>
    private bool useSystemColor;
    #endregion

    #region Public properties
    /// <summary>
    /// Gets the color of the combobox.
    /// </summary>
    /// <value>
    /// A System.Drawing.Color.
    /// </value>
    internal Color ComboBoxColor
    {
      // Stays White when the stream has no color, which happens for element versions below
      // MakeLong(2, 2).
      get { return comboBoxColor; }
    }

    /// <summary>
    /// Gets a value indicating whether the value is displayed or not.
    /// </summary>
    /// <value>
    /// true if the value is displayed, false otherwise.
    /// </value>
    internal bool DisplayValue
    {
      get { return isDisplayValueEnabled; }
    }

    /// <summary>
    /// Gets a value indicating whether the incrementel search is enabled.
    /// </summary>
    /// <value>
    /// true if the incrementel search is enabled, false otherwise.
    /// </value>
    internal bool IncrementalSearchEnabled
    {
      // itemsReader is null until DoPropExchange has run, so this and ItemsReader are valid only
      // afterwards.
      get { return itemsReader.IncrementalSearchEnabled; }
    }

    /// <summary>
    /// Gets the items reader.
    /// </summary>
    /// <value>
    /// An instance of type SelectionBoxItemsReader.
    /// </value>
    internal SelectionBoxItemsReader ItemsReader
    {
      get { return itemsReader; }
    }

    /// <summary>
    /// Gets the off text.
    /// </summary>
    /// <value>
    /// A string.
    /// </value>
    internal string OffText
    {
      get { return offText; }
    }

    /// <summary>
    /// Gets a value indicating whether the instrument is only a label
    /// that displays the selected item.
    /// </summary>
    /// <value>
    /// true if the instrument is read only, false otherwise.
    /// </value>
    internal bool ReadOnly
    {
      get { return readOnly; }
    }

    /// <summary>
    /// Gets the text color.
    /// </summary>
    /// <value>
    /// A System.Drawing.Color.
    /// </value>
    internal Color TextColor
    {
      get { return textColor; }
    }

    /// <summary>
    /// Gets the text font.
    /// </summary>
    /// <value>
    /// A System.Drawing.Font.
    /// </value>
    internal Font TextFont
    {
      get { return textFont; }
    }

    /// <summary>
    /// Gets a value indicating whether the item has the color
    /// transparent or not.
    /// </summary>
    /// <value>
    /// true if the item is transparent, false otherwise.
    /// </value>
    internal bool Transparent
    {
      get { return isTransparent; }
    }

    /// <summary>
    /// Gets a value indicating whether the system color is used.
    /// </summary>
    /// <value>
    /// true if the system color is used, false otherwise.
    /// </value>
    internal bool UseSystemColor
    {
      get { return useSystemColor; }
    }
    #endregion

    #region Private properties
    /// <summary>
    /// Checks if the version is serialized.
    /// </summary>
    /// <value>
    /// true if the version is serialized, false otherwise.
    /// </value>
    private bool OpEltVersionSerialized
    {
      // Older archives carry no element version at all. In that case none of the optional fields
      // are read, and they keep their defaults: White box color and all flags false.
      get { return Owner.ArchiveVersion >= MakeLong(2, 2); }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// This function is used to initialize a new instrument.
    /// </summary>
    /// <param name="streamToRead">The stream that is read.</param>
    public override void DoPropExchange(System.Runtime.InteropServices.ComTypes.IStream streamToRead)
    {
      // The stream starts with the base part, so it must be read first.
      base.DoPropExchange(streamToRead);

      if (OpEltVersionSerialized)
      {
        // Reads must follow the stream order exactly: read-only flag, transparency and colors,
        // display-value flag, then font, text color, off text and items. Each optional group is
        // present only from the element version it is checked against.
        int opEltVersion = ReadInt32(streamToRead);
        if (opEltVersion >= MakeLong(3, 2))
        {
          readOnly = ReadBool(streamToRead);
        }
        // Checks run from the newest version to the oldest, because newer fields come first in the
        // stream.
        if (opEltVersion >= MakeLong(2, 2))
        {
          isTransparent = ReadBool(streamToRead);
          useSystemColor = ReadBool(streamToRead);
          comboBoxColor = ReadColor(streamToRead);
        }
        if (opEltVersion >= MakeLong(1, 2))
        {
          isDisplayValueEnabled = ReadBool(streamToRead);
        }
      }

      // read text font, text color, off text
      textFont = ReadFont(streamToRead);
      textColor = ReadColor(streamToRead);
      offText = ReadString(streamToRead);

      // read items
      itemsReader = new SelectionBoxItemsReader();
      // The items come last in the stream.
      itemsReader.DoPropExchange(streamToRead);
    }
    #endregion
  }
}

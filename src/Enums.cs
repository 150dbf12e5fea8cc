using System;

namespace torneTec.Visualization.Instruments
{
  /// <summary>
  /// The state of the selection box.
  /// </summary>
  [FlagsAttribute]
  public enum SelectionBoxState
  {
    /// <summary>
    /// Normal.
    /// </summary>
    Normal = 0,
    /// <summary>
    /// Hot.
    /// </summary>
    Hot = 1,
    /// <summary>
    /// Pressed.
    /// </summary>
    Pressed = 2,
    /// <summary>
    /// Disabled.
    /// </summary>
    Disabled = 4,
    /// <summary>
    /// Read only.
    /// </summary>
    ReadOnly = 8,
  }

  /// <summary>
  /// The sort mode of the items of the selection box.
  /// </summary>
  public enum SelectionBoxSortMode
  {
    /// <summary>
    /// Ascending by text.
    /// </summary>
    AscendingByText,
    /// <summary>
    /// Descending by text.
    /// </summary>
    DescendingByText,
    /// <summary>
    /// Ascending by value.
    /// </summary>
    AscendingByValue,
    /// <summary>
    /// Descending by value.
    /// </summary>
    DescendingByValue
  }
}

using System.Drawing;
using System.Windows.Forms;

using torneTec.Visualization.Instruments.Properties;

namespace torneTec.Visualization.Instruments
{
  /// <summary>
  /// Abstract renderer class for rendering the Selection Box control.
  /// </summary>
  /// <remarks>Internal class to provide structure for renderer implementations.</remarks>
  public abstract class SelectionBoxRenderer
  {
    #region abstract methods

    /// <summary>
    /// Paints the Selection Box control.
    /// </summary>
    /// <param name="e">Provides data for the <see cref="E:System.Windows.Forms.Control.Paint"></see> event.</param>
    public abstract void Draw(PaintEventArgs e);

    #endregion

    #region methods of interface "ObjectRenderer"

    /// <summary>
    /// Calculates the positions of the individual areas that are part of a
    /// Selection Box (content, button).
    /// </summary>
    /// <remarks>The coordinates are based on the origin of the bounding rectangle of 
    /// <see cref="T:torneTec.Visualization.Instruments.SelectionBoxOpElt">SelectionBoxOpElt</see>
    /// after the Selection Box has been scaled according to 
    /// <see cref="P:torneTec.Visualization.Layouter.MemberCommon.ScaleFactor">ScaleFactor</see>.</remarks>
    public virtual void CalculateContent()
    {
      // Inset the button by one pixel from the right, top and bottom edges so the box border stays
      // visible. With a box at X=10, Width=100, Height=20, the button is at X=10+100-17-1=92 and
      // is 17 wide and 18 high.
      ButtonBounds = new Rectangle(Owner.SelectionBoxRectangle.X + Owner.SelectionBoxRectangle.Width - ButtonWidth - 1,
                              Owner.SelectionBoxRectangle.Y + 1,
                              ButtonWidth,
                              Owner.SelectionBoxRectangle.Height - 2);

      // The text area keeps the full height and loses only the button width, so for a box 100 wide
      // it is 83 wide.
      TextBoxRectangle = new Rectangle(Owner.SelectionBoxRectangle.X,
                                       Owner.SelectionBoxRectangle.Y,
                                       Owner.SelectionBoxRectangle.Width - ButtonBounds.Width,
                                       Owner.SelectionBoxRectangle.Height);
    }

    #endregion

    #region public properties

    /// <summary>
    /// The bounds of the drop down button.
    /// </summary>
    public Rectangle ButtonBounds { get; set; }

    /// <summary>
    /// The Selection Box instrument that this object is associated to.
    /// </summary>
    public SelectionBoxOpElt Owner { get; set; }

    /// <summary>
    /// The straing format of Selection Box.
    /// </summary>
    public StringFormat SelectionBoxStringFormat { get; set; }

    /// <summary>
    /// The state of the Selection Box.
    /// </summary>
    public SelectionBoxState State { get; set; }

    /// <summary>
    /// The bounds of the text box.
    /// </summary>
    public Rectangle TextBoxRectangle { get; set; }

    #endregion

    #region internal properties

    /// <summary>
    /// Determines whether to draw the custom background or use the background color of the ownerOpElt
    /// </summary>
    internal bool DrawCustomBackground { get; set; }

    /// <summary>
    /// Determines whether the Selection Box is hot tracked.
    /// </summary>
    internal bool IsHottracked
    {
      // State is a flag set, so Hot can be combined with Disabled or ReadOnly.
      get { return ((State & SelectionBoxState.Hot) == SelectionBoxState.Hot); }
    }

    /// <summary>
    /// returns whether the Selection Box is inactive.
    /// </summary>
    internal bool IsInactive
    {
      get { return ((State & SelectionBoxState.Disabled) == SelectionBoxState.Disabled); }
    }

    /// <summary>
    /// Determines whether the element has not variables to be shown.
    /// </summary>
    internal bool IsNoValue
    {
      // Throws InvalidCastException if the variable manager does not implement
      // IValueAccessAsDouble.
      get { return !(((IValueAccessAsDouble)Owner.VariableManager).IsSupported); }
    }

    /// <summary>
    /// returns whether the Selection Box is readonly.
    /// </summary>
    internal bool IsReadOnly
    {
      get { return ((State & SelectionBoxState.ReadOnly) == SelectionBoxState.ReadOnly); }
    }

    #endregion

    #region protected properties

    /// <summary>
    /// Gets the <see cref="T:torneTec.Visualization.Instruments.SelectionBoxOpElt">SelectionBoxOpElt</see>'s display string.
    /// The display string depends on the current item and the Enable property property of the variable manager.
    /// </summary>
    protected string DisplayString
    {
      get
      {
        // The no-value text takes precedence over any selected item, so a disabled or unsupported
        // variable never shows a stale selection.
        if (!Owner.VariableManager.Enabled || IsInactive || IsNoValue)
        {
          return Resources.SELECTIONBOXOPELT_NOVALUE_STRING;
        }

        if (Owner.SelectedItem == null)
        {
          // With no matching item, the raw variable value is appended only when DisplayValue is
          // set, for example "Off (3)".
          if (!Owner.DisplayValue)
          {
            return Owner.OffText;
          }

          IValueAccessAsString valueAccess = Owner.VariableManager;
          return Owner.OffText + " (" + valueAccess.Value + ")";
        }

        return Owner.SelectedItem.GetDisplayString();
      }
    }

    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="SelectionBoxRenderer"/> class.
    /// </summary>
    /// <param name="owner">The owner of the renderer object.</param>
    protected SelectionBoxRenderer(SelectionBoxOpElt owner)
    {
      Owner = owner;

      State = SelectionBoxState.Normal;

      SelectionBoxStringFormat = new StringFormat();
      SelectionBoxStringFormat.Alignment = StringAlignment.Near;
      SelectionBoxStringFormat.LineAlignment = StringAlignment.Center;
      SelectionBoxStringFormat.FormatFlags = StringFormatFlags.NoWrap;

      // Owner must already be set here, because CalculateContent reads
      // Owner.SelectionBoxRectangle. Since the method is virtual, an override runs before the
      // derived constructor body.
      CalculateContent();
    }

    #endregion

    #region methods

    /// <summary>
    /// Invalidates Selection Box rectangle.
    /// </summary>
    internal virtual void Invalidate()
    {
      Owner.Invalidate(Owner.SelectionBoxRectangle);
    }

    /// <summary>
    /// Disabled or Enables of the selection box instrument.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    internal virtual void SetDisabled(bool newValue)
    {
      // Unlike SetHottracking, this does not invalidate, so the caller has to trigger the repaint.
      if (newValue)
      {
        State |= SelectionBoxState.Disabled;
      }
      else
      {
        State &= ~SelectionBoxState.Disabled;
      }
    }

    /// <summary>
    /// Selects the hot tracking mode.
    /// </summary>
    /// <param name="on">if set to <c>true</c> [on].</param>
    internal virtual void SetHottracking(bool on)
    {
      if (on)
      {
        // Invalidate only on an actual change, so repeated hot-tracking calls with the same value
        // cause no repaint.
        if ((State & SelectionBoxState.Hot) != SelectionBoxState.Hot)
        {
          State |= SelectionBoxState.Hot;
          Invalidate();
        }
      }
      else
      {
        if ((State & SelectionBoxState.Hot) == SelectionBoxState.Hot)
        {
          State &= ~SelectionBoxState.Hot;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Determines if the Selection Box instrument is readonly or not.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    internal virtual void SetReadOnly(bool newValue)
    {
      // This does not invalidate either, so the caller has to trigger the repaint.
      if (newValue)
      {
        State |= SelectionBoxState.ReadOnly;
      }
      else
      {
        State &= ~SelectionBoxState.ReadOnly;
      }
    }

    #endregion

    #region member variables

    /// <summary>
    /// Fixed pixel width, used by CalculateContent for both the button and the text area split.
    /// </summary>
    private const int ButtonWidth = 17;

    #endregion
  }
}

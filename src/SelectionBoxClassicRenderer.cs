using System.Drawing;
using System.Windows.Forms;

namespace torneTec.Visualization.Instruments
{
    /// <summary>
    /// Renderer that draws the original MFC selection box representation.
    /// </summary>
    public class SelectionBoxClassicRenderer : SelectionBoxRenderer
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SelectionBoxClassicRenderer"/>.
        /// </summary>
        /// <param name="owner">The selection box instrument element.</param>        
        public SelectionBoxClassicRenderer(SelectionBoxOpElt owner)
            : base(owner)
        {

        }


        /// <summary>
        /// Draws the MFC-like selection box and its combo box part when the instrument
        /// is not transparent.
        /// </summary>
        /// <param name="e">Provides data for the paint event.</param>
        /// <remarks>
        /// The drawing includes the selection box background fill, the combo box button,
        /// a 3D border and the selected item's text.
        /// </remarks> 
        public override void Draw(PaintEventArgs e)
        {
            // Transparency only skips the background fill. The button, border and text are still
            // drawn.
            if (!Owner.Transparent)
            {
                // draw combo box color
                SolidBrush boxBrush;

                if (!IsInactive && !IsReadOnly)
                {
                    boxBrush = new SolidBrush(Owner.ComboBoxColor);
                }
                else
                {
                    // An alpha of 50 out of 255 fades the fill for inactive or read-only boxes.
                    boxBrush = new SolidBrush(Color.FromArgb(50, Owner.ComboBoxColor));
                }

                e.Graphics.FillRectangle(boxBrush, Owner.SelectionBoxRectangle);
                boxBrush.Dispose();
            }

            // draw dropdown button
            Rectangle buttonRect = ButtonBounds;
            // The button loses 1 px of width and gets a 1 px margin at top and bottom. Example: a
            // 20 px high button becomes 18 px starting 1 px lower.
            buttonRect.Width -= 1;
            buttonRect.Height -= 2;
            buttonRect.Y += 1;

            ControlPaint.DrawComboButton(e.Graphics, buttonRect, ConvertComboBoxState());

            // draw 3d frame
            ControlPaint.DrawBorder3D(e.Graphics, Owner.SelectionBoxRectangle, Border3DStyle.Sunken);

            // No text is drawn while the box is inactive.
            if (!IsInactive)
            {
                using (SolidBrush textBrush = new SolidBrush(Owner.TextColor))
                {
                    e.Graphics.DrawString(DisplayString, Owner.TextFont, textBrush, TextBoxRectangle, SelectionBoxStringFormat);
                }
            }
        }


        /// <summary>
        /// Converts the selection box runtime state into a <see cref="ButtonState"/> value.
        /// </summary>
        /// <returns>The converted combo box button state.</returns>
        private ButtonState ConvertComboBoxState()
        {
            ButtonState buttonState = ButtonState.Normal;

            // The check order sets priority: Disabled before ReadOnly before Pressed. A pressed,
            // disabled box therefore shows Inactive. Hot maps to Normal, the same as no flag.
            if ((State & SelectionBoxState.Disabled) == SelectionBoxState.Disabled)
            {
                buttonState = ButtonState.Inactive;
            }
            else if ((State & SelectionBoxState.ReadOnly) == SelectionBoxState.ReadOnly)
            {
                buttonState = ButtonState.Inactive;
            }
            else if ((State & SelectionBoxState.Pressed) == SelectionBoxState.Pressed)
            {
                buttonState = ButtonState.Pushed;
            }
            else if ((State & SelectionBoxState.Hot) == SelectionBoxState.Hot)
            {
                buttonState = ButtonState.Normal;
            }
            else
            {
                buttonState = ButtonState.Normal;
            }

            return buttonState;
        }
    }
}

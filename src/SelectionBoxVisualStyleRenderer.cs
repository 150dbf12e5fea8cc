/*
 * Draws a selection box with Windows visual styles. Draw paints the background first, then the
 * display text (normal or disabled), then a hot-tracking frame. The background step picks text box
 * and drop-down button style elements from the State flags. TextBoxRectangle and ButtonBounds must
 * already be laid out, for example by a subclass's CalculateContent, before Draw runs.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using torneTec.Common.Automation.Enums;

namespace torneTec.Visualization.Instruments
{
    public class SelectionBoxVisualStyleRenderer : SelectionBoxRenderer
    {
        #region Constructor

        public SelectionBoxVisualStyleRenderer(SelectionBoxOpElt owner)
            : base(owner)
        {
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// An alpha of 255 is fully opaque, so the background is painted directly; any lower alpha
        /// is handed to ShadedDrawer, which draws over the box rectangle with that alpha.
        /// </summary>
        private void DrawBackground(PaintEventArgs e, Rectangle bounds)
        {
            // draw the background of the visual style panel
            if (Owner.ComboBoxColor.A == 255)
                this.DrawBackgroundTransparent(e);
            else
                ShadedDrawer.DrawTransparent(e, this.DrawBackgroundTransparent, Owner.SelectionBoxRectangle, Owner.ComboBoxColor.A);
        }


        /// <summary>
        /// Paints either the themed text box with an optional custom fill or, when the owner is
        /// transparent, just a thin border; the drop-down button is drawn in both cases.
        /// </summary>
        private void DrawBackgroundTransparent(PaintEventArgs e)
        {
            var styleRenderer = new VisualStyleRenderer(this.CurrentTextBoxStyle);
            Rectangle bounds = styleRenderer.GetBackgroundContentRectangle(e.Graphics, Owner.SelectionBoxRectangle);
            // Shrinking the style's content area by one pixel on each side keeps the custom fill
            // from covering the themed border drawn just before.
            bounds.Inflate(-1, -1);

            if (!Owner.Transparent)
            {
                styleRenderer.DrawBackground(e.Graphics, Owner.SelectionBoxRectangle);

                if (this.DrawCustomBackground)
                {
                    SolidBrush brush;
                    Color color;

                    // The alpha channel is dropped here because DrawBackground already handles
                    // transparency; inactive or read-only boxes use the disabled background colour
                    // instead.
                    if (!this.IsInactive && !this.IsReadOnly)
                        color = Color.FromArgb(Owner.ComboBoxColor.R, Owner.ComboBoxColor.G, Owner.ComboBoxColor.B);
                    else
                        color = Owner.Owner.ColorProvider.BackgroundDisabledUnsel;
                    brush = new SolidBrush(color);
                    e.Graphics.FillRectangle(brush, bounds);
                    brush.Dispose();
                }
            }
            else
            {
                Rectangle borderRect = Owner.SelectionBoxRectangle;
                // DrawRectangle outlines one pixel more than the width and height, so a 100x20 box
                // gives a 99x19 rectangle that stays inside the 100x20 pixels.
                borderRect.Width -= 1;
                borderRect.Height -= 1;
                e.Graphics.DrawRectangle(SystemPens.ControlDark, borderRect);
            }

            // draw the drop-down button
            styleRenderer = new VisualStyleRenderer(this.CurrentButtonStyle);
            styleRenderer.DrawBackground(e.Graphics, this.ButtonBounds);
        }

        #endregion

        #region Methods

        public override void Draw(PaintEventArgs e)
        {
            // Adds a two-pixel margin on each side; for example X=0 and Width=84 become X=2 and
            // Width=80.
            Rectangle textBounds = TextBoxRectangle;
            textBounds.X += 2;
            textBounds.Width -= 4;

            DrawBackground(e, textBounds);

            // draw content text
            if (!IsInactive)
            {
                // NoWrap keeps the text on a single line, NoClip lets it draw past the bounds, and
                // LineAlignment centres it vertically.
                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip) { LineAlignment = StringAlignment.Center })
                using (SolidBrush textBrush = new SolidBrush(Owner.TextColor))
                {
                    textBounds.Offset(1, -1); // This adjust is needed in order to obtain consistency with the dimensions of the check box and button
                    e.Graphics.DrawString(this.DisplayString, Owner.TextFont, textBrush, textBounds, format);
                }
            }
            else
            {
                // must be disabled
                torneTec.Visualization.Renderer.DisabledRenderer.DrawDisabledText(
                    e.Graphics,
                    DisplayString,
                    Owner.TextFont,
                    Owner.Owner.ColorProvider.ForegroundDisabledLeftUpUnSelected,
                    Owner.Owner.ColorProvider.ForegroundDisabledRightDown,
                    textBounds,
                    StringFormatHelper.CreateStringFormat(false, false, AlignmentConstants.Center));
            }

            // draw hot-tracking cue (if necessary)
            if (this.IsHottracked)
            {
                // Insetting by one and shrinking by three draws the frame one pixel inside the
                // box: a 100x20 box at 0,0 is outlined from 1,1 to 98,18.
                Rectangle focusBounds = Owner.SelectionBoxRectangle;
                focusBounds.X += 1;
                focusBounds.Y += 1;
                focusBounds.Width -= 3;
                focusBounds.Height -= 3;
                using (Pen focusPen = new Pen(Owner.Owner.ColorProvider.HotTracking))
                {
                    e.Graphics.DrawRectangle(focusPen, focusBounds);
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Flags are tested in the order Disabled, ReadOnly, Pressed, Hot, so a disabled box that
        /// is also hot still gets the disabled button; read-only also maps to the disabled button.
        /// </summary>
        private VisualStyleElement CurrentButtonStyle
        {
            get
            {
                VisualStyleElement visualStyle = VisualStyleElement.ComboBox.DropDownButton.Normal;

                if ((this.State & SelectionBoxState.Disabled) == SelectionBoxState.Disabled)
                    visualStyle = VisualStyleElement.ComboBox.DropDownButton.Disabled;
                else if ((this.State & SelectionBoxState.ReadOnly) == SelectionBoxState.ReadOnly)
                    visualStyle = VisualStyleElement.ComboBox.DropDownButton.Disabled;
                else if ((this.State & SelectionBoxState.Pressed) == SelectionBoxState.Pressed)
                    visualStyle = VisualStyleElement.ComboBox.DropDownButton.Pressed;
                else if ((this.State & SelectionBoxState.Hot) == SelectionBoxState.Hot)
                    visualStyle = VisualStyleElement.ComboBox.DropDownButton.Hot;
                else
                    visualStyle = VisualStyleElement.ComboBox.DropDownButton.Normal;

                return visualStyle;
            }
        }

        /// <summary>
        /// Uses the same priority as CurrentButtonStyle, but read-only has its own text style and
        /// pressed keeps the normal text edit look.
        /// </summary>
        private VisualStyleElement CurrentTextBoxStyle
        {
            get
            {
                VisualStyleElement visualStyle = VisualStyleElement.TextBox.TextEdit.Normal;

                if ((this.State & SelectionBoxState.Disabled) == SelectionBoxState.Disabled)
                    visualStyle = VisualStyleElement.TextBox.TextEdit.Disabled;
                else if ((this.State & SelectionBoxState.ReadOnly) == SelectionBoxState.ReadOnly)
                    visualStyle = VisualStyleElement.TextBox.TextEdit.ReadOnly;
                else if ((this.State & SelectionBoxState.Pressed) == SelectionBoxState.Pressed)
                    visualStyle = VisualStyleElement.TextBox.TextEdit.Normal;
                else if ((this.State & SelectionBoxState.Hot) == SelectionBoxState.Hot)
                    visualStyle = VisualStyleElement.TextBox.TextEdit.Hot;
                else
                    visualStyle = VisualStyleElement.TextBox.TextEdit.Normal;

                return visualStyle;
            }
        }

        #endregion

    }
}

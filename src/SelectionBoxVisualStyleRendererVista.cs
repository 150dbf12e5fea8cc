/*
 * Lays out a selection box with a fixed-width drop-down button at the right edge and a text area
 * covering the rest of the width. Drawing is inherited unchanged.
 */
using System.Drawing;
using torneTec.Common.Automation.Enums;

namespace torneTec.Visualization.Instruments
{
    public class SelectionBoxVisualStyleRendererVista : SelectionBoxVisualStyleRenderer
	{
        private const int ButtonWidth = 16;

        #region Constructor

        public SelectionBoxVisualStyleRendererVista(SelectionBoxOpElt owner)
            : base(owner)
        {
        }

        #endregion


        public override void CalculateContent()
        {
            // The button sits one pixel inside the right, top and bottom edges; a box at X=0 that
            // is 100 wide and 22 high gives a button at X=83, Y=1, 16 wide, 20 high.
            ButtonBounds = new Rectangle(
                Owner.SelectionBoxRectangle.X + Owner.SelectionBoxRectangle.Width - ButtonWidth - 1,
                Owner.SelectionBoxRectangle.Y + 1,
                ButtonWidth,
                Owner.SelectionBoxRectangle.Height - 2);

            // The text area takes the full box height and the box width minus the button width,
            // which is 84 in that example.
            TextBoxRectangle = new Rectangle(
                Owner.SelectionBoxRectangle.X,                
                Owner.SelectionBoxRectangle.Y,
                Owner.SelectionBoxRectangle.Width - ButtonBounds.Width,                
                Owner.SelectionBoxRectangle.Height);
        }
    }
}

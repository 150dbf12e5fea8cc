// Stand-in for the torneTec visualization host: drawing helpers, keyboard contexts,
// context menu merging, error manager and search criteria.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Automation.Enums;
using torneTec.Common.Keyboard;

namespace torneTec.Visualization.Instruments
{
    /// <summary>Draws a part with a given opacity.</summary>
    public static class ShadedDrawer
    {
        public delegate void DrawHandler(PaintEventArgs e);

        public static void DrawTransparent(PaintEventArgs e, DrawHandler draw, Rectangle bounds, int alpha)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;
            using (Bitmap bitmap = new Bitmap(bounds.Right, bounds.Bottom))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    draw(new PaintEventArgs(graphics, bounds));
                }
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    attributes.SetColorMatrix(new ColorMatrix { Matrix33 = alpha / 255f });
                    e.Graphics.DrawImage(bitmap, bounds, bounds.X, bounds.Y, bounds.Width, bounds.Height, GraphicsUnit.Pixel, attributes);
                }
            }
        }
    }

    public static class StringFormatHelper
    {
        public static StringFormat CreateStringFormat(bool wrap, bool clip, AlignmentConstants alignment)
        {
            StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center };
            format.Alignment = alignment == AlignmentConstants.Left ? StringAlignment.Near
                : alignment == AlignmentConstants.Right ? StringAlignment.Far : StringAlignment.Center;
            if (!wrap)
                format.FormatFlags |= StringFormatFlags.NoWrap;
            if (!clip)
                format.FormatFlags |= StringFormatFlags.NoClip;
            return format;
        }
    }

    public static class ContextMenuStripMerger
    {
        /// <summary>Moves the items of <paramref name="other"/> to the end of <paramref name="menu"/>.</summary>
        public static ContextMenuStrip Merge(ContextMenuStrip menu, ContextMenuStrip other, bool expliciteSeparator)
        {
            if (other == null || other.Items.Count == 0)
                return menu;
            if (menu == null)
                return other;
            if (expliciteSeparator && menu.Items.Count > 0)
                menu.Items.Add(new ToolStripSeparator());
            foreach (ToolStripItem item in other.Items.Cast<ToolStripItem>().ToArray())
                menu.Items.Add(item);
            return menu;
        }
    }
}

namespace torneTec.Visualization.Renderer
{
    public static class DisabledRenderer
    {
        /// <summary>Draws embossed (disabled) text.</summary>
        public static void DrawDisabledText(Graphics graphics, string text, Font font, Color leftUp, Color rightDown, Rectangle bounds, StringFormat format)
        {
            Rectangle shifted = bounds;
            shifted.Offset(1, 1);
            using (SolidBrush brush = new SolidBrush(rightDown))
                graphics.DrawString(text, font, brush, shifted, format);
            using (SolidBrush brush = new SolidBrush(leftUp))
                graphics.DrawString(text, font, brush, bounds, format);
        }
    }
}

namespace torneTec.Common.Keyboard
{
    public interface IKeyboardContext
    {
        string Name { get; }
        IKeyboardContext Parent { get; }
    }
}

namespace torneTec.Visualization
{
    public class KeyboardContextImpl : IKeyboardContext
    {
        public KeyboardContextImpl(string name, IKeyboardContext parent)
        {
            Name = name;
            Parent = parent;
        }

        public string Name { get; private set; }

        public IKeyboardContext Parent { get; private set; }
    }
}

namespace torneTec.Visualization.Local
{
    /// <summary>Keeps the errors reported by instruments and prints them.</summary>
    public class VisualizationErrorManager
    {
        private readonly System.Collections.Generic.List<Exception> errors = new System.Collections.Generic.List<Exception>();

        public System.Collections.Generic.IList<Exception> Errors
        {
            get { return errors; }
        }

        public void NotifyError(Exception exception)
        {
            errors.Add(exception);
            Console.Error.WriteLine("Error: " + exception.Message);
        }
    }
}

namespace torneTec.Visualization.Searching
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SupportedSearchCriteriaAttribute : Attribute
    {
        public SupportedSearchCriteriaAttribute(Type[] criteria)
        {
            Criteria = criteria;
        }

        public Type[] Criteria { get; private set; }
    }

    public class SearchCriterionFullText { }
    public class SearchCriterionInstrumentName { }
    public class SearchCriterionVariableName { }
    public class SearchCriterionUnconnected { }
    public class SearchCriterionInvalidConnection { }
}

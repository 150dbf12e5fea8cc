// Stand-in for the torneTec visualization host: the automation wrapper of an instrument font.
using System;
using System.Drawing;
using torneTec.Common.Automation;
using torneTec.Visualization.Instruments;

namespace torneTec.Visualization
{
    /// <summary>Access to the custom font of a wrapper, ignoring the global font setting.</summary>
    public interface ICustomFontAccessOnlyForSerialization
    {
        Font Font { get; }
    }

    /// <summary>Holds a custom font; while the instrument uses the global font, that one is given.</summary>
    public class TextFontWrapper : IFontWrapper, ICustomFontAccessOnlyForSerialization, IDisposable
    {
        private readonly InstrumentRoot owner;
        private Font font;

        public event EventHandler FontChanged;

        public TextFontWrapper(InstrumentRoot owner, Font font)
        {
            this.owner = owner;
            this.font = font;
            owner.UseCustomFontsChanged += Owner_UseCustomFontsChanged;
        }

        public Font Font
        {
            get { return owner.UseCustomFonts ? font : owner.GlobalProperties.TextFont; }
            set
            {
                if (font == value)
                    return;
                font = value;
                OnFontChanged();
            }
        }

        Font ICustomFontAccessOnlyForSerialization.Font
        {
            get { return font; }
        }

        public void Dispose()
        {
            owner.UseCustomFontsChanged -= Owner_UseCustomFontsChanged;
        }

        private void Owner_UseCustomFontsChanged(object sender, EventArgs e)
        {
            OnFontChanged();
        }

        private void OnFontChanged()
        {
            if (FontChanged != null)
                FontChanged(this, EventArgs.Empty);
        }
    }
}

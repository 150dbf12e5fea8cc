/*
 * Checks what text the box shows for a matching value, an unmatched value and an inactive host.
 * Each renderer type must paint both the box and its text onto a plain bitmap.
 */
using System.Drawing;
using System.Windows.Forms;
using torneTec.Visualization.Instruments.Properties;
using Xunit;

namespace torneTec.Visualization.Instruments.Tests
{
    public class ShowInstrumentTests
    {
        [Fact]
        public void BoxShowsTheItemOfTheVariableValueOrTheOffText()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive", "Reverse"))
            {
                fixture.Variable.Value = 1.0;
                Assert.Equal("Drive", fixture.DisplayString);

                // Value 7 matches none of the three items, so the off text is shown.
                fixture.Variable.Value = 7.0;
                Assert.Equal(fixture.OpElt.OffText, fixture.DisplayString);

                // DisplayValue appends the variable value in parentheses, both to the off text, "
                // (7)", and to a matched item, "Reverse (2)".
                fixture.OpElt.DisplayValue = true;
                Assert.Equal(fixture.OpElt.OffText + " (7)", fixture.DisplayString);
                fixture.Variable.Value = 2.0;
                Assert.Equal("Reverse (2)", fixture.DisplayString);
            }
        }

        [Fact]
        public void BoxShowsTheNoValueStringWhileTheHostIsNotActive()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                // While the host is inactive the no-value resource string replaces the item text,
                // even though items exist.
                fixture.Host.IsActive = false;

                Assert.Equal(Resources.SELECTIONBOXOPELT_NOVALUE_STRING, fixture.DisplayString);
                Assert.StartsWith("No SelectionBoxItems are defined!", fixture.DisplayString);
            }
        }

        [Theory]
        [InlineData(typeof(SelectionBoxClassicRenderer))]
        [InlineData(typeof(SelectionBoxVisualStyleRenderer))]
        [InlineData(typeof(SelectionBoxVisualStyleRendererVista))]
        public void EachRendererDrawsTheBoxAndItsText(System.Type rendererType)
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            using (Bitmap bitmap = new Bitmap(300, 120))
            {
                fixture.Variable.Value = 1.0;
                // The element is the only constructor argument, so every renderer type listed must
                // accept it.
                SelectionBoxRenderer renderer = (SelectionBoxRenderer)System.Activator.CreateInstance(rendererType, fixture.OpElt);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Magenta marks untouched pixels, so any other colour at the sampled point
                    // proves the box was painted there.
                    graphics.Clear(Color.Magenta);
                    renderer.Draw(new PaintEventArgs(graphics, new Rectangle(0, 0, 300, 120)));
                }

                Rectangle box = fixture.OpElt.SelectionBoxRectangle;
                Assert.NotEqual(Color.Magenta.ToArgb(), bitmap.GetPixel(box.X + box.Width / 2, box.Y + 2).ToArgb());
                // More than five dark pixels inside the text rectangle are taken as proof that
                // text was drawn.
                Assert.True(CountDarkPixels(bitmap, renderer.TextBoxRectangle) > 5);
            }
        }

        /// <summary>
        /// Skips a two-pixel margin on each side to leave out the border. A 20 by 10 area scans 16
        /// by 6, that is 96 pixels, and an area narrower than five pixels counts nothing.
        /// </summary>
        private static int CountDarkPixels(Bitmap bitmap, Rectangle area)
        {
            int count = 0;
            for (int x = area.Left + 2; x < area.Right - 2; x++)
                for (int y = area.Top + 2; y < area.Bottom - 2; y++)
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f)
                        count++;
            return count;
        }
    }
}

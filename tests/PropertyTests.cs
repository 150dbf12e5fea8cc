/*
 * Checks that appearance properties of the selection box element report each change through
 * PropertyChanged and repaint the form. Properties set through QuickAccess report in the same
 * list. Switching on the global font and colour re-reports the affected properties. It also checks
 * that display names, descriptions and categories shown in a property grid come from resources.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Xunit;

namespace torneTec.Visualization.Instruments.Tests
{
    public class PropertyTests
    {
        [Fact]
        public void PropertyChangesNotifyAndRedraw()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                List<string> changed = new List<string>();
                int invalidated = 0;
                fixture.OpElt.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
                fixture.Form.Invalidated += (sender, e) => invalidated++;

                fixture.OpElt.ComboBoxColor = Color.Yellow;
                fixture.OpElt.TextColor = Color.Blue;
                fixture.OpElt.Transparent = true;
                fixture.OpElt.TextFont = new Font(FontFamily.GenericSerif, 12);
                // OffText and DisplayValue set through the QuickAccess object still appear as
                // change notifications of the element.
                QuickAccessSelectionBox quickAccess = (QuickAccessSelectionBox)fixture.Instrument.QuickAccess;
                quickAccess.OffText = "none";
                quickAccess.DisplayValue = true;
                // UseGlobalFont reports TextFont again, and UseGlobalColor reports both
                // ComboBoxColor and TextColor, which is why the expected list has nine entries
                // with repeats.
                fixture.OpElt.UseGlobalFont = true;
                fixture.OpElt.UseGlobalColor = true;

                Assert.Equal(new[] { "ComboBoxColor", "TextColor", "Transparent", "TextFont", "OffText", "DisplayValue", "TextFont", "ComboBoxColor", "TextColor" }, changed);
                Assert.True(invalidated > 0);
                Assert.Equal("none", fixture.OpElt.OffText);
                // The yellow set earlier is overridden: with global colour on, the element reports
                // SystemColors.Window.
                Assert.Equal(SystemColors.Window, fixture.OpElt.ComboBoxColor);
                Assert.Equal(fixture.Instrument.GlobalProperties.TextFont, fixture.OpElt.TextFont);
            }
        }

        [Fact]
        public void PropertyNamesAndDescriptionsComeFromTheResources()
        {
            using (InstrumentFixture fixture = new InstrumentFixture())
            {
                PropertyDescriptor offText = TypeDescriptor.GetProperties(fixture.OpElt)["OffText"];

                // The display name has a space that the property name "OffText" lacks, so it is
                // taken from resources rather than from the property name.
                Assert.Equal("Off Text", offText.DisplayName);
                Assert.StartsWith("Indicates whether a placeholder is displayed", offText.Description);
                Assert.Equal("Selection Box", TypeDescriptor.GetProperties(fixture.Instrument)["SelectionBoxOpElt"].Category);
            }
        }
    }
}

/*
 * Builds a window hosting one selection box instrument bound to an Int32 variable, gives it three
 * items, and shows an owned property grid over the instrument's operating element. Main wires all
 * of this, then sets an initial value and attaches the log and refresh handlers, all before
 * Application.Run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.DataTypes;
using torneTec.Visualization;
using torneTec.Visualization.Instruments;

namespace SelectionBoxExample
{
    /// <summary>
    /// Does the visualization host's part: a window with one selection box instrument connected
    /// to a variable, and a second window with a property grid over its operating element.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Form form = new Form { Text = "Selection Box", ClientSize = new Size(260, 120) };
            // The manual start position lets the Shown handler place this window, and as an owned
            // form it closes with the main one.
            Form properties = new Form { Text = "Properties", ClientSize = new Size(320, 360), Owner = form, StartPosition = FormStartPosition.Manual };
            System.Windows.Forms.PropertyGrid propertyGrid = new System.Windows.Forms.PropertyGrid { Dock = DockStyle.Fill };
            properties.Controls.Add(propertyGrid);

            VisualizationHost host = new VisualizationHost(form);
            VariableManager variable = new VariableManager("Gear", BaseType.Int32);
            SelectionBoxInstrument instrument = host.CreateInstrument<SelectionBoxInstrument>(new Rectangle(20, 20, 200, 60), variable);

            SelectionBoxItemCollection items = instrument.SelectionBoxOpElt.SelectionBoxItems;
            foreach (string text in new[] { "Park", "Drive", "Reverse" })
            {
                // Add takes no text, so the item at index Count - 1, taken to be the one just
                // added, is given the text.
                items.Add();
                ((SelectionBoxItem)items.Item(items.Count - 1)).Text = text;
            }

            host.IsActive = true;
            // Index 1 is Drive, the second item added.
            variable.Value = ((SelectionBoxItem)items.Item(1)).ValueConverted;
            variable.ValueChanged += (sender, e) => Console.WriteLine("written: " + variable.Value);

            propertyGrid.SelectedObject = instrument.SelectionBoxOpElt;
            instrument.SelectionBoxOpElt.PropertyChanged += (sender, e) => propertyGrid.Refresh();

            form.Shown += (sender, e) =>
            {
                properties.Location = new Point(form.Right + 10, form.Top);
                properties.Show();
            };
            Application.Run(form);
        }
    }
}

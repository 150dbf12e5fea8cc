/*
 * Builds the shared test setup: a shown 400 by 300 form, a host on it, and one selection box tied
 * to an Int32 variable named Gear. Tests use its helpers to add items, reach the op-elt and its
 * items, and raise protected WinForms events by reflection. The assembly attribute runs all tests
 * one at a time, since one test switches the keyboard layout and restores it only at its end.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Common.DataTypes;
using torneTec.Visualization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.Visualization.Instruments.Tests
{
    /// <summary>A container window with one selection box created through the host stand-in.</summary>
    internal sealed class InstrumentFixture : IDisposable
    {
        public InstrumentFixture(params string[] texts)
        {
            // The form is shown before the host attaches, so it has a window handle that key
            // messages can be matched against.
            Form = new Form { ClientSize = new Size(400, 300), ShowInTaskbar = false };
            Form.Show();
            Host = new VisualizationHost(Form);
            Variable = new VariableManager("Gear", BaseType.Int32);
            Instrument = Host.CreateInstrument<SelectionBoxInstrument>(new Rectangle(10, 10, 200, 60), Variable);
            AddItems(texts);
            // Items are added while the host is still inactive; switching it on then connects the
            // variable.
            Host.IsActive = true;
        }

        public Form Form { get; private set; }
        public VisualizationHost Host { get; private set; }
        public VariableManager Variable { get; private set; }
        public SelectionBoxInstrument Instrument { get; private set; }

        public SelectionBoxOpElt OpElt
        {
            get { return Instrument.SelectionBoxOpElt; }
        }

        public SelectionBoxItemCollection Items
        {
            get { return OpElt.SelectionBoxItems; }
        }

        /// <summary>The middle of the box, in container coordinates.</summary>
        public Point BoxCenter
        {
            get
            {
                Rectangle box = OpElt.SelectionBoxRectangle;
                // Integer division is used, so a box at (20,30) sized 100 by 21 gives (70,40).
                return new Point(box.X + box.Width / 2, box.Y + box.Height / 2);
            }
        }

        public void AddItems(params string[] texts)
        {
            foreach (string text in texts)
            {
                Items.Add();
                Item(Items.Count - 1).Text = text;
            }
        }

        /// <summary>Raises a control's event as WinForms does, through its protected On... method.</summary>
        public static void Raise(Control control, string method, EventArgs e)
        {
            // The lookup needs a protected On... overload whose parameter type equals the
            // argument's exact runtime type.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        public void Mouse(string method, Point point)
        {
            Raise(Form, method, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
        }

        public SelectionBoxItem Item(int index)
        {
            return (SelectionBoxItem)Items.Item(index);
        }

        /// <summary>The text the renderer draws into the box.</summary>
        public string DisplayString
        {
            get
            {
                PropertyInfo property = typeof(SelectionBoxRenderer).GetProperty("DisplayString", BindingFlags.Instance | BindingFlags.NonPublic);
                return (string)property.GetValue(OpElt.SelectionBoxRenderer, null);
            }
        }

        public void Dispose()
        {
            // Disposing the form also fires the host's Disposed handler, which removes the host's
            // message filter.
            Form.Dispose();
        }
    }
}

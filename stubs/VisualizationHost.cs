// Stand-in for the torneTec visualization host: creates instruments in a container window
// and routes paint, mouse, key and window messages to them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Interop.Win32Native;
using torneTec.Common.Keyboard;
using torneTec.Runtime.Automation.XGrid.Interop;
using torneTec.Visualization.Instruments;
using torneTec.Visualization.Instruments.MFCDeserialization;
using torneTec.Visualization.Local;

namespace torneTec.Visualization
{
    public class VisualizationHost : IMessageFilter
    {
        private bool isActive;
        private HitTestOpElt hovered;

        public VisualizationHost(Control containerWindow)
        {
            ContainerWindow = containerWindow;
            Instruments = new List<InstrumentRoot>();
            ErrorManager = new VisualizationErrorManager();
            containerWindow.Paint += (s, e) => Instruments.ForEach(i => i.Draw(e));
            containerWindow.MouseMove += ContainerWindow_MouseMove;
            containerWindow.MouseDown += ContainerWindow_MouseDown;
            containerWindow.MouseUp += (s, e) => InstrumentAt(e.Location, i => i.OnMouseUp(e));
            containerWindow.MouseLeave += ContainerWindow_MouseLeave;
            containerWindow.MouseCaptureChanged += (s, e) => SendWindowMessage(MessageIDs.WM_CANCELMODE, IntPtr.Zero);
            containerWindow.MouseWheel += (s, e) => SendWindowMessage(MessageIDs.WM_MOUSEWHEEL, (IntPtr)(e.Delta << 16));
            containerWindow.Disposed += (s, e) => Application.RemoveMessageFilter(this);
            Application.AddMessageFilter(this);
            containerWindow.LostFocus += (s, e) => Instruments.ForEach(i => i.OnContainerWindowLostFocus(containerWindow.Handle));
        }

        public Control ContainerWindow { get; private set; }

        public List<InstrumentRoot> Instruments { get; private set; }

        public VisualizationErrorManager ErrorManager { get; private set; }

        public int ParentlessControls { get; internal set; }

        /// <summary>The instrument that takes key input: the one last clicked.</summary>
        public InstrumentRoot KeyboardInstrument { get; set; }

        /// <summary>Runtime (true) or configuration mode (false) of all instruments.</summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                Instruments.ForEach(SetActive);
            }
        }

        /// <summary>Creates an instrument at a pixel position, connected to one variable.</summary>
        public T CreateInstrument<T>(Rectangle bounds, VariableManagerBase variable) where T : InstrumentRoot, new()
        {
            T instrument = new T();
            instrument.Name = typeof(T).Name + (Instruments.Count + 1);
            instrument.Bounds = bounds;
            instrument.ConnectionObjectInternal = new ConnectionObjectSingle(variable);
            instrument.CreateCaptionsInitially();
            instrument.CreateOpEltsInitially();
            Attach(instrument);
            return instrument;
        }

        /// <summary>Places an existing (e.g. deserialized) instrument in the container.</summary>
        public void Attach(InstrumentRoot instrument)
        {
            instrument.Host = this;
            instrument.InstrumentContainer = new InstrumentContainer(ContainerWindow);
            SetActive(instrument);
            instrument.QuickAccess = instrument.CreateQuickAccess();
            Instruments.Add(instrument);
            instrument.Layout();
        }

        /// <summary>
        /// Loads a legacy (MFC) configuration into an instrument: its reader reads the archive,
        /// the instrument drops its op-elts and takes them back from the op-elt readers.
        /// </summary>
        public void LoadLegacyConfiguration(InstrumentRoot instrument, Guid instrumentType, byte[] archive)
        {
            ByteStream stream = new ByteStream(archive);
            BaseControlReader reader = instrument.GetReader(instrumentType, stream);
            reader.DoPropExchange(stream);
            instrument.RemoveOpElts();
            foreach (OpEltCollectionSubsetReader subsetReader in reader.SubsetCollectionReader.OpEltCollectionSubsetReaderList)
            {
                if (subsetReader is CaptionCollectionReader)
                    continue;
                foreach (OpEltReader opEltReader in subsetReader.OpEltReaders)
                    instrument.AddOpEltFromReader(opEltReader);
            }
            instrument.Layout();
            instrument.Invalidate(instrument.Bounds);
        }

        /// <summary>
        /// Sets the instrument to the host's mode. An instrument that goes active gets its variables
        /// connected: they have no value while it is made active and are announced once it is.
        /// </summary>
        private void SetActive(InstrumentRoot instrument)
        {
            VariableManagerBase[] variables = instrument.ConnectionObjectInternal.GetAllVariableManagersInternal();
            bool connect = isActive && !instrument.IsActive;
            if (connect)
                Array.ForEach(variables, v => v.Disconnect());
            instrument.IsActive = isActive;
            if (connect)
                Array.ForEach(variables, v => v.Connect());
        }

        private void ContainerWindow_MouseMove(object sender, MouseEventArgs e)
        {
            HitTestOpElt hit = Instruments.SelectMany(i => i.OpEltCollection)
                .LastOrDefault(o => o.QueryHitPointInternal(e.Location) != InstrRegionType.NONE);
            if (hovered != null && hovered != hit)
                hovered.OnMouseLeave(EventArgs.Empty);
            hovered = hit;
            if (hit != null)
                hit.OnMouseMove(e);
        }

        private void ContainerWindow_MouseLeave(object sender, EventArgs e)
        {
            if (hovered != null)
                hovered.OnMouseLeave(e);
            hovered = null;
            SendWindowMessage(MessageIDs.WM_MOUSELEAVE, IntPtr.Zero);
        }

        private void ContainerWindow_MouseDown(object sender, MouseEventArgs e)
        {
            InstrumentAt(e.Location, instrument =>
            {
                if (e.Button == MouseButtons.Right)
                {
                    ContextMenuStrip menu = instrument.GetContextMenu(e.Location);
                    if (menu != null)
                        menu.Show(ContainerWindow, e.Location);
                    return;
                }
                KeyboardInstrument = instrument;
                instrument.CurrentMouseInputReceiver = instrument.OpEltCollection
                    .LastOrDefault(o => o.QueryHitPointInternal(e.Location) == InstrRegionType.KEYBOARDINPUT);
                instrument.OnMouseDown(e);
            });
        }

        private void InstrumentAt(Point point, Action<InstrumentRoot> action)
        {
            InstrumentRoot instrument = Instruments.LastOrDefault(i => i.Bounds.Contains(point));
            if (instrument != null)
                action(instrument);
        }

        /// <summary>Hands a key press to an instrument as the host's message filter does.</summary>
        public bool KeyDown(InstrumentRoot instrument, Keys keyData)
        {
            int msg = (keyData & Keys.Alt) != 0 ? MessageIDs.WM_SYSKEYDOWN : MessageIDs.WM_KEYDOWN;
            return DispatchKey(instrument, Message.Create(ContainerWindow.Handle, msg, (IntPtr)(int)(keyData & Keys.KeyCode), (IntPtr)1), keyData);
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            bool isKey = m.Msg == MessageIDs.WM_KEYDOWN || m.Msg == MessageIDs.WM_SYSKEYDOWN
                || m.Msg == MessageIDs.WM_KEYUP || m.Msg == MessageIDs.WM_SYSKEYUP;
            InstrumentRoot instrument = KeyboardInstrument;
            if (!isKey || instrument == null || (m.HWnd != ContainerWindow.Handle && !instrument.IsChild(m.HWnd)))
                return false;
            return DispatchKey(instrument, m, (Keys)(int)m.WParam | Control.ModifierKeys);
        }

        /// <summary>
        /// Key messages go to PreFilterMessage first; a key down it does not end runs the feature for
        /// the key in the innermost of the instrument's keyboard contexts that has one. Return is the
        /// host's press key: it runs the feature bound to the press (Keys.LButton).
        /// </summary>
        private static bool DispatchKey(InstrumentRoot instrument, Message message, Keys keyData)
        {
            Keys featureKey = keyData == Keys.Return ? Keys.LButton : keyData;
            bool terminate = false;
            instrument.PreFilterMessage(message, ref terminate);
            if (terminate || (message.Msg != MessageIDs.WM_KEYDOWN && message.Msg != MessageIDs.WM_SYSKEYDOWN))
                return terminate;
            for (IKeyboardContext context = instrument.KeyboardContext; context != null; context = context.Parent)
            {
                InstrumentCommand command = instrument.OpEltCollection.SelectMany(o => o.Features)
                    .FirstOrDefault(f => f.Context == context.Name && f.Key == featureKey);
                if (command != null)
                    return instrument.ExecuteCommand(command.ID);
            }
            return false;
        }

        /// <summary>Hands a message that names no window to every instrument.</summary>
        public void SendWindowMessage(int msg, IntPtr wParam)
        {
            Message message = Message.Create(IntPtr.Zero, msg, wParam, IntPtr.Zero);
            Instruments.ForEach(i => i.OnWindowMessage(message));
        }
    }
}

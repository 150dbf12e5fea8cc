// Stand-in for the torneTec visualization host: instrument base classes. The host
// (VisualizationHost) creates an instrument, gives it a container, a position and one
// variable, lays out its operating elements and routes paint, mouse and key events to it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.Common.Automation;
using torneTec.Common.Automation.Enums;
using torneTec.Common.Interop.Win32Native;
using torneTec.Common.Keyboard;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.MFCDeserialization;
using torneTec.Visualization.Layouter;
using torneTec.Visualization.Local;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.Visualization.Instruments
{
    public enum CommandIDSupportedType
    {
        NotSupported,
        SupportsOnlyOnMenu,
        SupportsOnly,
        SupportsIfEnabled,
        Supports,
        SupportsNonSpecific,
        SupportsBySpecificInstrumentType
    }

    public enum InstrRegionType { NONE, OPELT, TRANSPARENT, KEYBOARDINPUT, DISABLED }

    public interface IInstrumentIcon
    {
        Icon Icon { get; }
    }

    /// <summary>The window an instrument is placed in.</summary>
    public class InstrumentContainer
    {
        public InstrumentContainer(Control containerWindow) { ContainerWindow = containerWindow; }
        public Control ContainerWindow { get; private set; }
    }

    [Serializable]
    public class InstrumentBackground : IViBackgroundTransparent
    {
        public bool Transparent { get; set; }
    }

    public class ColorProvider
    {
        public Color Foreground { get { return SystemColors.WindowText; } }
        public Color BackgroundDisabledUnsel { get { return SystemColors.Control; } }
        public Color ForegroundDisabledLeftUpUnSelected { get { return SystemColors.GrayText; } }
        public Color ForegroundDisabledRightDown { get { return SystemColors.ControlLightLight; } }
        public Color HotTracking { get { return SystemColors.HotTrack; } }
    }

    /// <summary>Settings an instrument shares with the visualization unless it uses its own.</summary>
    [Serializable]
    public class GlobalProperties
    {
        private bool useCustomColors = true;

        [field: NonSerialized]
        public event Action<bool> UseCustomColorsChanged;

        public Font TextFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8.25f);

        public bool UseCustomColors
        {
            get { return useCustomColors; }
            set
            {
                if (useCustomColors == value)
                    return;
                useCustomColors = value;
                if (UseCustomColorsChanged != null)
                    UseCustomColorsChanged(value);
            }
        }
    }

    public class QuickAccessBase
    {
        public QuickAccessBase(InstrumentRoot instrument) { Instrument = instrument; }
        public InstrumentRoot Instrument { get; private set; }
    }

    public class QuickAccessCaptionProperties : QuickAccessBase
    {
        public QuickAccessCaptionProperties(InstrumentRoot instrument) : base(instrument) { }
    }

    [Serializable]
    public class Caption
    {
        public string Text { get; set; }
        public int Height { get; set; }
    }

    [Serializable]
    public class CaptionCollection : IViCaptions
    {
        private readonly List<Caption> captions = new List<Caption>();

        public int Count { get { return captions.Count; } }

        public void Add() { captions.Add(new Caption()); }

        public object Item(int index) { return captions[index]; }
    }

    /// <summary>Base of every instrument.</summary>
    [Serializable]
    public abstract class InstrumentRoot : ISerializable, IInstrumentCoreInternal, ISupportsCustomColorInternal,
        ISupportsCustomFontInternal, ISupportsCaptionsInternal, ISupportsBackgroundTransparentInternal, IZOrderInternal
    {
        private static int nextUniqueID = 1;

        [NonSerialized] private bool isActive;
        [NonSerialized] private bool selected;
        [NonSerialized] private List<IntPtr> windows = new List<IntPtr>();
        [NonSerialized] private ColorProvider colorProvider = new ColorProvider();
        [NonSerialized] private int uniqueID = nextUniqueID++;
        private bool useCustomFonts = true;

        [field: NonSerialized]
        public event EventHandler<ActiveStateChangedEventArgs> ActiveStateChanged;
        [field: NonSerialized]
        internal event EventHandler UseCustomFontsChanged;

        protected InstrumentRoot()
        {
            IsValid = true;
            GlobalProperties = new GlobalProperties();
            InstrumentBackground = new InstrumentBackground();
            OpEltCollection = new OpEltCollection();
            CaptionCollection = new CaptionCollection();
        }

        protected InstrumentRoot(SerializationInfo info, StreamingContext context)
            : this()
        {
            Name = info.GetString("Name");
            Bounds = (Rectangle)info.GetValue("Bounds", typeof(Rectangle));
            GlobalProperties = (GlobalProperties)info.GetValue("GlobalProperties", typeof(GlobalProperties));
            useCustomFonts = info.GetBoolean("UseCustomFonts");
            InstrumentBackground = (InstrumentBackground)info.GetValue("Background", typeof(InstrumentBackground));
            ConnectionObjectInternal = (ConnectionObject)info.GetValue("Connection", typeof(ConnectionObject));
            OpEltCollection = (OpEltCollection)info.GetValue("OpElts", typeof(OpEltCollection));
            CaptionCollection = (CaptionCollection)info.GetValue("Captions", typeof(CaptionCollection));
        }

        public string Name { get; set; }
        public bool IsValid { get; private set; }
        public bool IsModified { get; set; }
        public Rectangle Bounds { get; set; }
        public VisualizationHost Host { get; internal set; }
        public InstrumentContainer InstrumentContainer { get; internal set; }
        public ConnectionObject ConnectionObjectInternal { get; internal set; }
        public OpEltCollection OpEltCollection { get; private set; }
        public CaptionCollection CaptionCollection { get; private set; }
        public GlobalProperties GlobalProperties { get; private set; }
        public InstrumentBackground InstrumentBackground { get; private set; }
        public ColorProvider ColorProvider { get { return colorProvider; } }
        public QuickAccessBase QuickAccess { get; internal set; }
        public HitTestOpElt CurrentMouseInputReceiver { get; internal set; }

        public VisualizationErrorManager VisualizationErrorManager
        {
            get { return Host == null ? null : Host.ErrorManager; }
        }

        /// <summary>Runtime (active) or configuration mode.</summary>
        public bool IsActive
        {
            get { return isActive; }
            internal set
            {
                if (isActive == value)
                    return;
                isActive = value;
                if (ActiveStateChanged != null)
                    ActiveStateChanged(this, new ActiveStateChangedEventArgs(value));
            }
        }

        public bool UseCustomColors
        {
            get { return GlobalProperties.UseCustomColors; }
            set { GlobalProperties.UseCustomColors = value; }
        }

        public bool UseCustomFonts
        {
            get { return useCustomFonts; }
            set
            {
                if (useCustomFonts == value)
                    return;
                useCustomFonts = value;
                if (UseCustomFontsChanged != null)
                    UseCustomFontsChanged(this, EventArgs.Empty);
            }
        }

        public virtual IKeyboardContext KeyboardContext
        {
            get { return new KeyboardContextImpl("Instrument", null); }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Name", Name);
            info.AddValue("Bounds", Bounds);
            info.AddValue("GlobalProperties", GlobalProperties);
            info.AddValue("UseCustomFonts", useCustomFonts);
            info.AddValue("Background", InstrumentBackground);
            info.AddValue("Connection", ConnectionObjectInternal);
            info.AddValue("OpElts", OpEltCollection);
            info.AddValue("Captions", CaptionCollection);
        }

        public virtual void AddOpEltFromReader(OpEltReader reader) { }

        public virtual ContextMenuStrip GetContextMenu(Point point)
        {
            return GetInstrumentSpecificContextMenu(point);
        }

        public virtual ContextMenuStrip GetInstrumentSpecificContextMenu(Point point)
        {
            return null;
        }

        public virtual bool IsChild(IntPtr windowHandle)
        {
            return windows.Any(w => w == windowHandle || User32.IsChild(w, windowHandle));
        }

        /// <summary>Answers SupportsBySpecificInstrumentType for the commands the base does not own.</summary>
        public virtual CommandIDSupportedType IsCommandIDSupported(uint commandID)
        {
            return CommandIDSupportedType.SupportsBySpecificInstrumentType;
        }

        /// <summary>Runs a command as the host does: when it is supported, it is handled.</summary>
        public bool ExecuteCommand(uint commandID)
        {
            CommandIDSupportedType supported = IsCommandIDSupported(commandID);
            return (supported == CommandIDSupportedType.Supports || supported == CommandIDSupportedType.SupportsIfEnabled)
                && HandleCommandMessage(commandID);
        }

        public void AddWindow(IntPtr windowHandle) { windows.Add(windowHandle); }

        public void RemoveWindow(IntPtr windowHandle) { windows.Remove(windowHandle); }

        public void NotifyParentlessControlAdded()
        {
            if (Host != null)
                Host.ParentlessControls++;
        }

        public void NotifyParentlessControlRemoved(IntPtr windowHandle)
        {
            if (Host != null)
                Host.ParentlessControls--;
        }

        public void Invalidate(Rectangle rectangle)
        {
            if (InstrumentContainer != null)
                InstrumentContainer.ContainerWindow.Invalidate(rectangle);
        }

        protected internal virtual void CreateCaptionsInitially() { }
        protected internal virtual void CreateOpEltsInitially() { }
        protected internal virtual QuickAccessBase CreateQuickAccess() { return new QuickAccessBase(this); }
        protected internal virtual BaseControlReader GetReader(Guid instrumentType, IStream streamToRead) { return null; }
        protected internal virtual bool HandleCommandMessage(uint message) { return false; }
        protected internal virtual void OnContainerWindowLostFocus(IntPtr windowHandle) { }
        protected internal virtual void OnDeselected() { }
        protected internal virtual void OnMouseDown(MouseEventArgs e) { }
        protected internal virtual void OnMouseUp(MouseEventArgs e) { }
        protected internal virtual void OnWindowMessage(Message msg) { }
        protected internal virtual void PreFilterMessage(Message msg, ref bool terminate) { terminate = false; }

        protected internal virtual void RemoveOpElts() { }

        /// <summary>Turns the op-elts' thousandths of the instrument's size into pixel bounds.</summary>
        internal void Layout()
        {
            foreach (HitTestOpElt opElt in OpEltCollection)
            {
                opElt.Bounds = new Rectangle(Bounds.X + opElt.X * Bounds.Width / 1000, Bounds.Y + opElt.Y * Bounds.Height / 1000,
                    opElt.Width * Bounds.Width / 1000, opElt.Height * Bounds.Height / 1000);
                opElt.CalculateContent();
            }
        }

        internal void Draw(PaintEventArgs e)
        {
            int top = Bounds.Y;
            for (int i = 0; i < CaptionCollection.Count; i++)
            {
                Caption caption = (Caption)CaptionCollection.Item(i);
                string variable = ConnectionObjectInternal.GetAllVariableManagersInternal()[0].Name;
                string text = (caption.Text ?? string.Empty).Replace("{%BLOCK%}", Name).Replace("{%VARIABLE%}", variable);
                Rectangle bounds = new Rectangle(Bounds.X, top, Bounds.Width, caption.Height * Bounds.Height / 1000);
                TextRenderer.DrawText(e.Graphics, text, GlobalProperties.TextFont, bounds, ColorProvider.Foreground, TextFormatFlags.VerticalCenter);
                top = bounds.Bottom;
            }
            foreach (HitTestOpElt opElt in OpEltCollection)
                opElt.DrawContent(e);
        }

        #region host automation state

        string IInstrumentCoreInternal.TypeName { get { return GetType().Name; } }
        IRectangle IInstrumentCoreInternal.Position { get { return null; } }
        int IInstrumentCoreInternal.UniqueID { get { return uniqueID; } }
        object IInstrumentCoreInternal.Parent { get { return Host; } }
        SelectionBorderStyle IInstrumentCoreInternal.SelectionBorderStyle { get; set; }
        bool IInstrumentCoreInternal.Selected { get { return selected; } }
        bool IInstrumentCoreInternal.IsMainItem { get; set; }
        bool IInstrumentCoreInternal.Active { get; set; } = true;
        IViCaptions ISupportsCaptionsInternal.Captions { get { return CaptionCollection; } }
        IViBackgroundTransparent ISupportsBackgroundTransparentInternal.Background { get { return InstrumentBackground; } }

        void IInstrumentCoreInternal.Delete()
        {
            IsValid = false;
            if (Host != null)
                Host.Instruments.Remove(this);
        }

        void IInstrumentCoreInternal.Deselect()
        {
            selected = false;
            OnDeselected();
        }

        void IInstrumentCoreInternal.Select() { selected = true; }

        void IInstrumentCoreInternal.SelectMulti() { selected = true; }

        void IZOrderInternal.MoveDown() { MoveInZOrder(i => i - 1); }
        void IZOrderInternal.MoveUp() { MoveInZOrder(i => i + 1); }
        void IZOrderInternal.MoveToTop() { MoveInZOrder(i => int.MaxValue); }
        void IZOrderInternal.MoveToBottom() { MoveInZOrder(i => 0); }

        private void MoveInZOrder(Func<int, int> newIndex)
        {
            if (Host == null)
                return;
            int index = Host.Instruments.IndexOf(this);
            Host.Instruments.RemoveAt(index);
            Host.Instruments.Insert(Math.Max(0, Math.Min(Host.Instruments.Count, newIndex(index))), this);
        }

        #endregion
    }

    /// <summary>An instrument connected to one variable that it can also write.</summary>
    [Serializable]
    public abstract class SingleConnectionInstrumentAdditionalWrite : InstrumentRoot, ISupportsMainVariableInternal,
        ISupportsValueAsDoubleInternal, ISupportsWriteModeInternal, ISupportsMinMaxValueInternal, ISupportsBorderInternal,
        ISupportsDisplaySettingsInternal, ISupportsAdditionalWriteVariablesInternal, ISupportsValueAdjustmentInternal
    {
        protected SingleConnectionInstrumentAdditionalWrite() { }

        protected SingleConnectionInstrumentAdditionalWrite(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        private VariableManagerBase MainVariableManager
        {
            get { return ConnectionObjectInternal.GetAllVariableManagersInternal()[0]; }
        }

        object ISupportsMainVariableInternal.MainVariable
        {
            get { return MainVariableManager; }
            set { ((ConnectionObjectSingle)ConnectionObjectInternal).VariableManager = (VariableManagerBase)value; }
        }

        double ISupportsValueAsDoubleInternal.Value
        {
            get { return Convert.ToDouble(MainVariableManager.Value); }
            set { MainVariableManager.Value = value; }
        }

        WriteMode ISupportsWriteModeInternal.WriteMode { get; set; }
        IViCustomValueConversion ISupportsMainVariableInternal.CustomValueConversion { get { return null; } }
        IViMinMaxValue ISupportsMinMaxValueInternal.MinMaxValue { get { return null; } }
        IViBorder ISupportsBorderInternal.Border { get { return null; } }
        IViDisplaySettings ISupportsDisplaySettingsInternal.DisplaySettings { get { return null; } }
        IViAdditionalWriteVariables ISupportsAdditionalWriteVariablesInternal.AdditionalWriteVariables { get { return null; } }
        IViValueAdjustment ISupportsValueAdjustmentInternal.ValueAdjustment { get { return null; } }
    }
}

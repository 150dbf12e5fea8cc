// Stand-in for the torneTec visualization host: operating element base classes and the
// collection the instrument keeps them in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Instruments.MFCDeserialization;
using torneTec.Visualization.Layouter;

namespace torneTec.Visualization.Layouter
{
    using torneTec.Visualization.Instruments;

    public interface IOpEltCollection
    {
        void AddItem(HitTestOpElt opElt);
        void RemoveItem(HitTestOpElt opElt);
    }

    [Serializable]
    public class OpEltCollection : IOpEltCollection, IEnumerable<HitTestOpElt>
    {
        private readonly List<HitTestOpElt> items = new List<HitTestOpElt>();

        public void AddItem(HitTestOpElt opElt)
        {
            if (!items.Contains(opElt))
                items.Add(opElt);
        }

        public void RemoveItem(HitTestOpElt opElt) { items.Remove(opElt); }

        public IEnumerator<HitTestOpElt> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}

namespace torneTec.Visualization.Instruments
{
    /// <summary>A runtime feature of an op-elt: a command, the keyboard context it belongs to and its key.</summary>
    public class InstrumentCommand
    {
        public InstrumentCommand(int id, string context, Keys key)
        {
            ID = (uint)id;
            Context = context;
            Key = key;
        }

        public uint ID { get; private set; }
        public string Context { get; private set; }
        public Keys Key { get; private set; }
    }

    /// <summary>A member of an instrument.</summary>
    [Serializable]
    public abstract class RootMember
    {
        protected RootMember(InstrumentRoot owner) { Owner = owner; }

        [System.ComponentModel.Browsable(false)]
        public InstrumentRoot Owner { get; protected set; }
    }

    /// <summary>An operating element: laid out, drawn, hit-tested and fed with mouse input by the host.</summary>
    [Serializable]
    public abstract class HitTestOpElt : RootMember, IViOpElt, ISerializable, INotifyPropertyChanged, IDisposable
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected HitTestOpElt(InstrumentRoot owner, IOpEltCollection owningCollection)
            : base(owner)
        {
        }

        protected HitTestOpElt(SerializationInfo info, StreamingContext context)
            : base((InstrumentRoot)info.GetValue("Owner", typeof(InstrumentRoot)))
        {
            X = info.GetInt32("X");
            Y = info.GetInt32("Y");
            Width = info.GetInt32("Width");
            Height = info.GetInt32("Height");
        }

        /// <summary>Position and size in thousandths of the instrument's size.</summary>
        [Browsable(false)]
        public int X { get; set; }
        [Browsable(false)]
        public int Y { get; set; }
        [Browsable(false)]
        public int Width { get; set; }
        [Browsable(false)]
        public int Height { get; set; }

        /// <summary>Pixel bounds in the container window, set by the layout.</summary>
        [Browsable(false)]
        public Rectangle Bounds { get; internal set; }

        /// <summary>The commands the host runs for keys in the instrument's keyboard contexts.</summary>
        [Browsable(false)]
        public virtual IList<InstrumentCommand> Features
        {
            get { return new InstrumentCommand[0]; }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Owner", Owner);
            info.AddValue("X", X);
            info.AddValue("Y", Y);
            info.AddValue("Width", Width);
            info.AddValue("Height", Height);
        }

        /// <summary>Applies the position read by the base op-elt reader.</summary>
        public virtual void InitializeFromReader(OpEltReader reader)
        {
            X = reader.X;
            Y = reader.Y;
            Width = reader.Width;
            Height = reader.Height;
        }

        public virtual void Dispose() { }

        public virtual void Invalidate() { Owner.Invalidate(Bounds); }

        public void Invalidate(Rectangle rectangle) { Owner.Invalidate(rectangle); }

        public void SetModified() { Owner.IsModified = true; }

        public void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void OnLButtonDown(MouseEventArgs e) { }
        public virtual void OnMouseUp(MouseEventArgs e) { }
        public virtual void OnMouseMove(MouseEventArgs e) { }
        public virtual void OnMouseLeave(EventArgs e) { }

        protected internal virtual void CalculateContent() { }

        protected internal virtual void DrawContent(PaintEventArgs pe) { }

        protected internal virtual InstrRegionType QueryHitPointInternal(Point p)
        {
            return Bounds.Contains(p) ? InstrRegionType.OPELT : InstrRegionType.NONE;
        }
    }
}

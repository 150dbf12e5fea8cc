// Stand-in for the torneTec visualization host: readers of legacy MFC archives.
// Encoding (MFC CArchive conventions): little-endian Int32/UInt32, BOOL as Int32, IEEE double,
// COLORREF as Int32 0x00BBGGRR, CString as a length byte (0xFF: UInt16 length follows) and
// Latin-1 characters, a font as CString family name, double size in points, Int32 FontStyle.
// Archive: UInt32 archive version; the instrument name (CString); for versions >= 2.2 each
// subset collection (Int32 count, then each op-elt); then the instrument's own data.
// Op-elt base data: Int32 X, Y, Width, Height in thousandths of the instrument's size.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using torneTec.Visualization.Helpers;

namespace torneTec.Visualization.Instruments.MFCDeserialization
{
    public class BaseTypeReader
    {
        public static int MakeLong(int low, int high)
        {
            return (high << 16) | low;
        }

        public static byte[] ReadBytes(IStream stream, int count)
        {
            byte[] buffer = new byte[count];
            stream.Read(buffer, count, IntPtr.Zero);
            return buffer;
        }

        public static int ReadInt32(IStream stream) { return BitConverter.ToInt32(ReadBytes(stream, 4), 0); }

        public static uint ReadUInt32(IStream stream) { return BitConverter.ToUInt32(ReadBytes(stream, 4), 0); }

        public static bool ReadBool(IStream stream) { return ReadInt32(stream) != 0; }

        public static double ReadDouble(IStream stream) { return BitConverter.ToDouble(ReadBytes(stream, 8), 0); }

        public static Color ReadColor(IStream stream) { return ColorHelper.FromColorRef(ReadInt32(stream)); }

        public static string ReadString(IStream stream)
        {
            int length = ReadBytes(stream, 1)[0];
            if (length == 0xFF)
                length = BitConverter.ToUInt16(ReadBytes(stream, 2), 0);
            return Encoding.GetEncoding("iso-8859-1").GetString(ReadBytes(stream, length));
        }

        public static Font ReadFont(IStream stream)
        {
            string family = ReadString(stream);
            double size = ReadDouble(stream);
            return new Font(family, (float)size, (FontStyle)ReadInt32(stream));
        }
    }

    /// <summary>Reads one op-elt; its base data is the position.</summary>
    public class OpEltReader : BaseTypeReader
    {
        private OpEltCollectionSubsetReader owner;

        /// <summary>The subset collection reader; setting it registers this reader there.</summary>
        public OpEltCollectionSubsetReader Owner
        {
            get { return owner; }
            set
            {
                owner = value;
                if (value != null)
                    value.OpEltReaders.Add(this);
            }
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public virtual void DoPropExchange(IStream streamToRead)
        {
            X = ReadInt32(streamToRead);
            Y = ReadInt32(streamToRead);
            Width = ReadInt32(streamToRead);
            Height = ReadInt32(streamToRead);
        }
    }

    /// <summary>Reads the op-elts of one kind.</summary>
    public abstract class OpEltCollectionSubsetReader
    {
        protected OpEltCollectionSubsetReader(uint archiveVersion)
        {
            ArchiveVersion = archiveVersion;
            OpEltReaders = new List<OpEltReader>();
        }

        public uint ArchiveVersion { get; private set; }

        public List<OpEltReader> OpEltReaders { get; private set; }

        public abstract OpEltReader CreateOpEltReader();

        public void DoPropExchange(IStream streamToRead)
        {
            int count = BaseTypeReader.ReadInt32(streamToRead);
            for (int i = 0; i < count; i++)
                CreateOpEltReader().DoPropExchange(streamToRead);
        }
    }

    /// <summary>Reads the captions (base data only).</summary>
    public class CaptionCollectionReader : OpEltCollectionSubsetReader
    {
        public CaptionCollectionReader(uint archiveVersion) : base(archiveVersion) { }

        public override OpEltReader CreateOpEltReader()
        {
            return new OpEltReader { Owner = this };
        }
    }

    public class SubsetCollectionReader
    {
        public SubsetCollectionReader()
        {
            OpEltCollectionSubsetReaderList = new List<OpEltCollectionSubsetReader>();
        }

        public List<OpEltCollectionSubsetReader> OpEltCollectionSubsetReaderList { get; private set; }

        public void Add(OpEltCollectionSubsetReader reader) { OpEltCollectionSubsetReaderList.Add(reader); }
    }

    public class ValueReader
    {
        public virtual void DoPropExchange(IStream streamToRead) { }
    }

    public class ValueModeDataRecyclerReader : ValueReader { }

    /// <summary>Reads a whole instrument; the constructor reads the archive version.</summary>
    public class BaseControlReader : BaseTypeReader
    {
        protected BaseControlReader(IStream streamToRead)
        {
            ArchiveVersion = ReadUInt32(streamToRead);
            SubsetCollectionReader = new SubsetCollectionReader();
        }

        public uint ArchiveVersion { get; private set; }

        public string Name { get; private set; }

        public SubsetCollectionReader SubsetCollectionReader { get; private set; }

        public virtual void InitializeInstrumentElementReaders()
        {
            SubsetCollectionReader.Add(new CaptionCollectionReader(ArchiveVersion));
        }

        public virtual ValueReader GetValueReader()
        {
            return new ValueReader();
        }

        public virtual void DoPropExchange(IStream streamToRead)
        {
            Name = ReadString(streamToRead);
            GetValueReader().DoPropExchange(streamToRead);
            if (ArchiveVersion >= MakeLong(2, 2))
            {
                foreach (OpEltCollectionSubsetReader reader in SubsetCollectionReader.OpEltCollectionSubsetReaderList)
                    reader.DoPropExchange(streamToRead);
            }
        }
    }
}

namespace torneTec.Visualization.Helpers
{
    public static class ColorHelper
    {
        /// <summary>Color of a COLORREF (0x00BBGGRR).</summary>
        public static Color FromColorRef(int colorRef)
        {
            return Color.FromArgb(colorRef & 0xFF, (colorRef >> 8) & 0xFF, (colorRef >> 16) & 0xFF);
        }
    }
}

namespace torneTec.Runtime.Automation.XGrid.Interop
{
    /// <summary>A read-only COM stream over bytes.</summary>
    public class ByteStream : IStream
    {
        private readonly byte[] data;
        private int position;

        public ByteStream(byte[] data) { this.data = data; }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int count = Math.Min(cb, data.Length - position);
            // A short read throws here, unlike the IStream contract, under which Read copies the
            // bytes that are left and reports that smaller count through pcbRead.
            if (count < cb)
                throw new System.IO.EndOfStreamException();
            Array.Copy(data, position, pv, 0, count);
            position += count;
            if (pcbRead != IntPtr.Zero)
                System.Runtime.InteropServices.Marshal.WriteInt32(pcbRead, count);
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten) { throw new NotSupportedException(); }
        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new NotSupportedException(); }
        public void SetSize(long libNewSize) { throw new NotSupportedException(); }
        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
        public void Commit(int grfCommitFlags) { }
        public void Revert() { }
        public void LockRegion(long libOffset, long cb, int dwLockType) { }
        public void UnlockRegion(long libOffset, long cb, int dwLockType) { }
        /// <summary>
        /// Only cbSize is filled and grfStatFlag is ignored, whereas an IStream's Stat also reports
        /// the stream type and other STATSTG fields.
        /// </summary>
        public void Stat(out STATSTG pstatstg, int grfStatFlag) { pstatstg = new STATSTG { cbSize = data.Length }; }
        public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
    }
}

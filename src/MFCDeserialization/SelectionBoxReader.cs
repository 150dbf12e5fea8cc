/*
 * Reads a selection box instrument's saved settings and items from an archive stream.
 * SelectionBoxReader adds a SelectionBoxOpEltCollectionReader to the subset readers when it is
 * constructed. Its DoPropExchange reads the base properties first, then reads a skew value and/or
 * a settings block depending on the archive version; the settings block is read by a
 * SelectionBoxOpEltReader tied to the subset reader at position 1. SelectionBoxItemsReader reads
 * an optional incremental-search flag and then a counted list of items, each read by
 * SelectionBoxItemReader.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace torneTec.Visualization.Instruments.MFCDeserialization
{
    class SelectionBoxReader : BaseControlReader
    {
        internal SelectionBoxReader(IStream streamToRead) : base(streamToRead)
        {
            InitializeInstrumentElementReaders();
        }


        public override void DoPropExchange(IStream streamToRead)
        {
            base.DoPropExchange(streamToRead);
            uint archiveVersion = ArchiveVersion;

            // Versions are compared through MakeLong: 2.2 or later holds only the skew value, 1.2
            // holds the skew value followed by a settings block, and 0.2 holds only the settings
            // block. Any other version reads nothing more here.
            if (archiveVersion >= BaseTypeReader.MakeLong(2, 2))
            {
                // The skew value is read only to move past it in the stream; it is not stored.
                double leftSkewPercent = BaseTypeReader.ReadDouble(streamToRead);
            }
            else if (archiveVersion == BaseTypeReader.MakeLong(1, 2))
            {
                double leftSkewPercent = BaseTypeReader.ReadDouble(streamToRead);

                SelectionBoxOpEltReader settingsReader = new SelectionBoxOpEltReader();
                // The "as" cast gives null if the entry at position 1 is not a
                // SelectionBoxOpEltCollectionReader.
                settingsReader.Owner =
                    SubsetCollectionReader.OpEltCollectionSubsetReaderList[1] as SelectionBoxOpEltCollectionReader;
                settingsReader.DoPropExchange(streamToRead);
            }
            else if (archiveVersion == BaseTypeReader.MakeLong(0, 2))
            {
                SelectionBoxOpEltReader settingsReader = new SelectionBoxOpEltReader();
                settingsReader.Owner =
                    SubsetCollectionReader.OpEltCollectionSubsetReaderList[1] as SelectionBoxOpEltCollectionReader;
                settingsReader.DoPropExchange(streamToRead);
            }
        }


        public override ValueReader GetValueReader()
        {
            return new ValueModeDataRecyclerReader();
        }


        public override void InitializeInstrumentElementReaders()
        {
            base.InitializeInstrumentElementReaders();
            SelectionBoxOpEltCollectionReader selectionBoxEltCollectionReader =
                new SelectionBoxOpEltCollectionReader(ArchiveVersion);

            // DoPropExchange later looks up the selection box collection reader at position 1 of
            // this list, so the order in which subsets are added matters.
            SubsetCollectionReader.Add(selectionBoxEltCollectionReader);
        }
    }


    class SelectionBoxItemsReader
    {
        internal bool IncrementalSearchEnabled
        {
            get { return this.incrementalSearchEnabled; }
        }

        internal List<SelectionBoxItemReader> ItemReaderList
        {
            get { return this.itemReaderList; }
        }

        private readonly List<SelectionBoxItemReader> itemReaderList = new List<SelectionBoxItemReader>();

        private bool incrementalSearchEnabled;

        internal void DoPropExchange(IStream streamToRead)
        {
            int archiveVersion = BaseTypeReader.ReadInt32(streamToRead);

            // The flag is present only when the block version is exactly 1.1. For other versions
            // it stays false, and the item count comes right after the version.
            if (archiveVersion == BaseTypeReader.MakeLong(1, 1))
            {
                this.incrementalSearchEnabled = BaseTypeReader.ReadBool(streamToRead);
            }

            
            // A count of zero or less reads no items.
            int countOfItems = BaseTypeReader.ReadInt32(streamToRead);

            for (int i = 0; i < countOfItems; i++)
            {
                SelectionBoxItemReader selectionBoxItemReader = new SelectionBoxItemReader();
                // read the key of the map
                selectionBoxItemReader.Key = BaseTypeReader.ReadInt32(streamToRead);
                // Each entry is stored as its map key followed by the item's own versioned block.
                selectionBoxItemReader.DoPropExchange(streamToRead);
                this.itemReaderList.Add(selectionBoxItemReader);
            }
        }
    }


    class SelectionBoxItemReader
    {
        internal int Key { get; set; }

        internal string Text
        {
            get { return this.text; }
        }
        
        internal double Value
        {
            get { return this.value; }
        }

        private string text;
        
        private double value;

        internal void DoPropExchange(IStream streamToRead)
        {
            // The item version is read only to advance the stream; the layout is always text then
            // a double.
            int archiveVersion = BaseTypeReader.ReadInt32(streamToRead);
            this.text = BaseTypeReader.ReadString(streamToRead);
            this.value = BaseTypeReader.ReadDouble(streamToRead);
        }
    }
}

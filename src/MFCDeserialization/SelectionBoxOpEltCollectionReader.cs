namespace torneTec.Visualization.Instruments.MFCDeserialization
{
  /// <summary>
  /// Reader class for the MFC serialization format of selection box
  /// instruments.
  /// </summary>
  internal class SelectionBoxOpEltCollectionReader : OpEltCollectionSubsetReader
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="archiveVersion">Archive version</param>
    internal SelectionBoxOpEltCollectionReader(uint archiveVersion) :
      base(archiveVersion) { }

    /// <summary>
    /// Creates an OpEltReader for deserialization of OpElt instrument.
    /// </summary>
    /// <returns>OpEltReader</returns>
    public override OpEltReader CreateOpEltReader()
    {
      // Links the new reader back to this collection reader before it is returned, so every reader
      // handed out carries its owner.
      OpEltReader opEltReader = new SelectionBoxOpEltReader();
      opEltReader.Owner = this;
      return opEltReader;
    }
  }
}

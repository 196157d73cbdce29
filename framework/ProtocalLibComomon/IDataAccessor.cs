namespace ProtocalLibComomon
{
    /// <summary>
    /// The link to the receiving cards: writes a packet's data at its address, or reads the data
    /// stored there.
    /// </summary>
    public interface IDataAccessor
    {
        PackageResult SendData(IPackage package);

        PackageReadResult ReadData(IPackage package);
    }
}

namespace Nova.DMLayer.Common
{
    /// <summary>
    /// The decode (row) chip of a module, by the code the receiving card stores.
    /// </summary>
    public enum ModuleDecodeType
    {
        Common = 0,
    }
}

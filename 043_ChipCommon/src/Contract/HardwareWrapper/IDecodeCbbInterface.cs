using System.Runtime.InteropServices;

namespace Nova.SILayer.HardwareWrapper
{
    /// <summary>
    /// A decode (row) chip: gives the decode RAM table the receiving card sends to it.
    /// </summary>
    public interface IDecodeCbbInterface
    {
        byte[] GetDecodeRamTable([Optional] byte[] ramtable, [Optional] bool issmart);
    }
}

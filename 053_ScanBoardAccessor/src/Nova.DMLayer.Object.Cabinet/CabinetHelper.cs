using System.Linq;
using Nova.DMLayer.Object.CabinetConstruction;

namespace Nova.DMLayer.Object.Cabinet
{
    /// <summary>
    /// Cabinet tables the receiving card takes.
    /// </summary>
    public static class CabinetHelper
    {
        /// <summary>
        /// The data-group output of the cabinet (0x2800_0000): each module's data groups, module
        /// by module.
        /// </summary>
        public static byte[] GetIrCabinetGroupDataOutputOnfo(CabinetConstructionInfo cabinet)
        {
            return cabinet.ModuleInfos.SelectMany(m => m.ModuleGroupInfoArr).Select(g => (byte)g.DataGroupInCabinet).ToArray();
        }
    }
}

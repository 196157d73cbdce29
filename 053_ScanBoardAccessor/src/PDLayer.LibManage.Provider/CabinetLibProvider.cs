using System.Linq;
using Nova.DMLayer.Object.ScanBoard;

namespace PDLayer.LibManage.Provider
{
    /// <summary>
    /// The cabinet library's settings of a card.
    /// </summary>
    public static class CabinetLibProvider
    {
        /// <summary>Maps each hub output (module, in order) to the data group it carries.</summary>
        public static void SetHubMapping(ref ReceiverCard card)
        {
            card.VarData.HubMappingInfos = card.ConstData.CabinetConstructionInfo.ModuleInfos
                .Select((m, i) => new HubMappingInfo { HubIndex = i, DataGroupIndex = m.ModuleGroupInfoArr.FirstOrDefault()?.DataGroupInCabinet ?? 0 })
                .ToList();
        }
    }
}

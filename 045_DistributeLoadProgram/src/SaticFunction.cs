using System.Linq;
using SyveTra.Message.Client;

namespace DistributeLoadProgram
{
    /// <summary>Checks of the service's links made before a request is sent.</summary>
    public static class SaticFunction
    {
        /// <summary>True when the link is one of the service's and has controllers on it.</summary>
        public static bool DetectCommPortIsInValid(ILCTServerBaseProxy serverProxy, string portName)
        {
            return serverProxy != null && portName != null && serverProxy.EquipmentTable.ContainsKey(portName)
                && serverProxy.EquipmentTable[portName].EquipTypeCount > 0;
        }

        /// <summary>True when the service is there and has controllers on one of its links.</summary>
        public static bool DetectServerIsInvalid(ILCTServerBaseProxy serverProxy)
        {
            return serverProxy != null && serverProxy.EquipmentTable.Values.Any(equipment => equipment.EquipTypeCount > 0);
        }
    }
}

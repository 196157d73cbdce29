using System;
using System.Collections.Generic;
using BaseDataManager.DataManager;
using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using SendCardManager;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;
using SyveTra.Message.Server;

namespace BaseDataManager
{
    /// <summary>Reads how the cards on a link are connected and what they can do, into ComPortData.</summary>
    public class DeviceConfigManager
    {
        private readonly string _portName;
        private readonly ILCTServerBaseProxy _serverProxy;

        public DeviceConfigManager(string portName, ILCTServerBaseProxy serverProxy)
        {
            _portName = portName;
            _serverProxy = serverProxy;
        }

        /// <summary>True when a scan board answers behind some output port of some sending card.</summary>
        public bool ReadSenderLink()
        {
            return ReadScanBoard(SystemAddress.SENDER_BROADCAST_ADDRESS, SystemAddress.PORT_BROADCAST_ADDRESS, SystemAddress.SCANBOARD_BROADCAST_ADDRESS) != null;
        }

        /// <summary>The first scan board on sending card 0 that answers, port by port; false when none does.</summary>
        public bool GetSBPosition(out ScanBoardPositionNew position)
        {
            EquipmentInfo equipment;
            int modelId = _serverProxy.EquipmentTable.TryGetValue(_portName, out equipment) ? equipment.ModuleID : 0;
            for (int port = 0; port < CustomTransform.GetPortNumber(modelId); port++)
            {
                if (ReadScanBoard(0, port, 0) != null)
                {
                    position = new ScanBoardPositionNew { SelectedPortName = _portName, PortIndex = port };
                    return true;
                }
            }
            position = new ScanBoardPositionNew { SelectedPortName = _portName };
            return false;
        }

        /// <summary>Forgets what was read of the cards.</summary>
        public void RestDeviceState()
        {
            ComPortData.Instance.ScanBoardInfo = new ComPortData.ScanBoardData();
        }

        /// <summary>Reads the functions of the scan board at position, or takes none when isDefault.</summary>
        public void ReadScandBoardFunction(ScanBoardPositionNew position, bool isDefault)
        {
            byte[] list = isDefault
                ? new byte[SenderAccess.FunctionListLength]
                : ReadScanBoard(position.SenderIndex, position.PortIndex, position.ScanBdIndex);
            Fill(ComPortData.Instance.ScanBoardInfo.ScanFunctionDic, list);
        }

        /// <summary>Reads the functions of the sending card of position; nothing is set when it does not answer.</summary>
        public void ReadSenderFunction(ScanBoardPositionNew position)
        {
            byte[] list = SenderAccess.Read(_serverProxy, _portName, (byte)position.SenderIndex, SenderAccess.FunctionList,
                SenderAccess.FunctionListLength);
            Fill(ComPortData.Instance.ScanBoardInfo.SenderInfo.SenderFunctionDic, list);
        }

        private byte[] ReadScanBoard(int sender, int port, int card)
        {
            var position = new ScanBoardPositionNew { SelectedPortName = _portName, SenderIndex = sender, PortIndex = port, ScanBdIndex = card };
            return MarsDataSend.ReceiveCommandByScanner(_serverProxy, position, SenderAccess.FunctionList, "ReadScanBoardFunction",
                SenderAccess.FunctionListLength);
        }

        /// <summary>Sets each function from its bit of the list; nothing when there is no list.</summary>
        private static void Fill<T>(Dictionary<T, bool> functions, byte[] list) where T : struct, Enum
        {
            if (list == null)
            {
                return;
            }
            foreach (T function in Enum.GetValues(typeof(T)))
            {
                int bit = Convert.ToInt32(function);
                functions[function] = bit / 8 < list.Length && ((list[bit / 8] >> (bit % 8)) & 1) == 1;
            }
        }
    }
}

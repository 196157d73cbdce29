using System;
using System.Collections.Generic;
using HardwareFunctionManager.Mode;
using LCT.Utils.Models;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor;
using SyveTra.Message.Client;

namespace HardwareFunctionManager.Scanborad
{
    /// <summary>The functions a scan board reports in its function list (bit n: ScanFunction n).</summary>
    public class ScanFunctionList
    {
        /// <summary>The scan board's function list (8 bytes).</summary>
        public const uint FunctionListAddr = 0x02000200;

        /// <summary>Each function, true when the board at position has it (all false when it does not answer).</summary>
        public Dictionary<ScanFunction, bool> GetRvCardFunction(ILCTServerBaseProxy proxy, ScanBoardPositionNew position)
        {
            byte[] list = CommonMarsTransportOperate.CommonReceiveCommand(proxy, position.SelectedPortName, DeviceTypes.Receiver,
                new ScanBoardPosition { SenderIndex = position.SenderIndex, PortIndex = position.PortIndex, ScanBdIndex = position.ScanBdIndex },
                (int)FunctionListAddr, "ReadScanFunction", 8);
            var functions = new Dictionary<ScanFunction, bool>();
            foreach (ScanFunction function in Enum.GetValues(typeof(ScanFunction)))
            {
                int bit = (int)function;
                functions[function] = list != null && (list[bit / 8] & (1 << (bit % 8))) != 0;
            }
            return functions;
        }
    }
}

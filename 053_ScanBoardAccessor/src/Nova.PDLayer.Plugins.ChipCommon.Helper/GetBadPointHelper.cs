using ChipCommon.Helper;
using ProtocalLibComomon;
using ScanBoardAccessor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nova.PDLayer.Plugins.ChipCommon.Helper
{
    /// <summary>
    /// The bad-point ("去坏点") switch of a chip's register panel. The chip's bad-point register
    /// rows (8 bytes a register: R, G, B, V, low byte first) go to the cards as their live
    /// registers (the group at 0x1B00_0000), so the chip runs with bad-point removal; the panel's
    /// "unset" sends the normal registers back. It stands with SendScanBoardParameters, through
    /// which it sends, in the assembly every chip plug-in references.
    /// </summary>
    public class GetBadPointHelper
    {
        private const uint LiveRegisterAddress = 0x1B00_0000;

        /// <summary>
        /// Sends the rows; completed, when given, learns whether the cards took them (false with
        /// no rows or no link).
        /// </summary>
        public void OnButtonSetConfig(List<byte[]> badPointRegisters, Action<bool> completed = null)
        {
            bool sent = false;
            IDataAccessor accessor = SendScanBoardParameters.Instance.Accessor;
            if (badPointRegisters != null && badPointRegisters.Count > 0 && accessor != null)
            {
                byte[] data = badPointRegisters.SelectMany(row => row).ToArray();
                sent = accessor.SendData(SendPackageHelper.GetPackageThird(data, LiveRegisterAddress)) == PackageResult.Success;
            }
            completed?.Invoke(sent);
        }
    }
}

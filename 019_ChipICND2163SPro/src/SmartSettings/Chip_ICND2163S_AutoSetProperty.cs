/*
 * Fills a receiver card with fixed values for this chip and runs the chip calculator at 20f. It
 * then writes the first module's scan type minus one into the red, green and blue words of the
 * first chip register group.
 */
namespace Chip_ICND2163S_Pro.SmartSettings
{
    using System;
    using Nova.DMLayer.Common;
    using Nova.DMLayer.Object.ScanBoard;
    using Chip_ICND2163S_Pro.Capability.SupportFrequencyV2_1;

    public static class Chip_ICND2163S_AutoSetProperty
    {
        /// <summary>
        /// Changes the passed card in place and always returns true. A null card, or a null
        /// Scanboard02Info, throws at the first assignment.
        /// </summary>
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard _receiverCard)
        {
            _receiverCard.Scanboard02Info.FirstConfigRegister = new short[] { 0xAA, 0xAA, 0xAA, 0x00 };
            _receiverCard.Scanboard02Info.SecondConfigRegister = new short[] { 0x01AA, 0x01AA, 0x01AA, 0x00 };
            _receiverCard.Scanboard02Info.FifthConfigRegister = new short[] { 0x55, 0x55, 0x55 };
            _receiverCard.Scanboard02Info.SixthConfigRegister = new short[] { 0x0155, 0x0155, 0x0155 };

            // SetPreNumer runs before UpdateCapability, and both get the same 20f argument on the
            // same card.
            Chip_ICND2163S_Caculator calculator = new Chip_ICND2163S_Caculator();
            calculator.SetPreNumer(_receiverCard, 20f);
            calculator.UpdateCapability<ModuleChipType>(_receiverCard, 20f);

            _receiverCard.VarData.LogicalDataGroupCount = 8;
            _receiverCard.VarData.PhysicalDataGroupCount = 8;

            _receiverCard.ConstData.CapabilityParam.PointCountPerDriver = 320;
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;

            _receiverCard.ConstData.CapabilityParam.AddrExtend = 0x05;

            // The register writes run last, after every capability field above has been set.
            SetReceiverCardToRegisters(_receiverCard);

            return true;
        }

        private static void SetReceiverCardToRegisters(ReceiverCard _receiverCard)
        {
            //---------------[offset 5 0-4]
            byte scanType = (byte)(_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);

            // Example: a ScanType of 16 writes 15, and the same value goes into Red, Green and
            // Blue. ModuleInfos must hold at least one entry.
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(
                _receiverCard.ConstData.ChipRegisterGroups[0].Red, 5, 0, (UInt16)(scanType - 1));

            _receiverCard.ConstData.ChipRegisterGroups[0].Green = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(
                _receiverCard.ConstData.ChipRegisterGroups[0].Green, 5, 0, (UInt16)(scanType - 1));

            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(
                _receiverCard.ConstData.ChipRegisterGroups[0].Blue, 5, 0, (UInt16)(scanType - 1));

        }

    }
}

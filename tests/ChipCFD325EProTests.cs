using ChipCommon.Interfaces;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using Stubs.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in CFD325E as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_CFD325E_Dic/. Its chip derives from the WPF-bound ChipAbstract and
    /// its capability calls the WPF page controls, neither of which Mono can load, so the tests run
    /// its calculator and its register panel's view model.
    /// </summary>
    [Collection("Device")]
    public class ChipCFD325EProTests
    {
        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("CFD325E", "Chip_CFD325E");
            var attribute = ChipPlugins.Attribute(plugin, "Chip_CFD325E_Pro.SupportFrequency.Chip_CFD325E");
            Assert.Equal((FreVerionEnum.V2, "CFD325E"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        [Fact]
        public void ComputesTheCapabilityOfAFieldRateFromTheRegisters()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 4).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[0].Red = 1 << 10;   // refresh code 1: 512 GCLKs a scan line
            card.ConstData.ChipRegisterGroups[2].Red = 1 << 10;   // PMN code 1: halved, 16 GCLKs overhead
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.CapabilityParam.GclkUnitCycle = 8;
            card.ConstData.DecodeParamCBB.BlankTime = 20;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 } };

            var calculator = (IUpdateCapability)ChipPlugins.Create(Plugin(), "Chip_CFD325E_Pro.SupportFrequency2_1.Chip_CFD325E_Caculator");
            Assert.Equal(true, calculator.UpdateCapability<bool>(card, 60f));

            // 32 x 4 x 2 + 2 = 258 GCLK units a line; a 60 Hz frame less 0.1 ms holds 30 refreshes
            // of 32 lines of 258 + ceil(20 / 8) units of 8 DCLKs.
            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 258u, 30u), (cap.ShiftUnitCount, cap.GclkCountPerScan, cap.RefNumPerVs));
            // 30 x 512 - 1 rounds up to 16383: 14 bits of gray.
            Assert.Equal((16383u, 14u), (cap.MaxGamma, cap.GrayDepth));
            Assert.Equal(((ushort)266, 403u), (cap.TotalGclkUintCountPerScan, cap.TotalUnitCount));
            // 256 GCLKs x 32 lines x 30 refreshes x 64 ns in 16.67 ms.
            Assert.Equal(0.9437, cap.BrightEfficiency, 4);
        }

        /// <summary>
        /// The register panel's bad-point removal: the panel's four registers three times, one
        /// colour's register 2 bit 3 switched on in each, to the cards' two register tables, then
        /// the removal command; and the whole-board open-circuit switch. Under Mono the panel cannot
        /// take its registers (SetAllRegisterToNormalMode reads them back through a WPF control)
        /// nor show its closing message box (WPF), so the registers are handed to its list and the
        /// message box ends the command with an error after the sends.
        /// </summary>
        [Fact]
        public void SendsTheBadPointRegistersAndTheOpenCircuitSwitch()
        {
            Assembly plugin = Plugin();
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            var card = new ReceiverCard();
            CommonConstValue.Instance.ReceiverCardInstance = card;
            object viewModel = ChipPlugins.Create(plugin, "Chip_CFD325E_Pro.ExtendProperties.UC_CFD325E_ExtendViewModel");
            var notified = new List<UCPropertyNotifyModel>();
            ((IUCPropertyNotify)viewModel).UCPropertyNotify = models => notified.AddRange(models);
            byte[] Read(uint address, int length) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, length);
            ICommand Command(string name) => (ICommand)viewModel.GetType().GetProperty(name).GetValue(viewModel);

            var registers = Enumerable.Range(1, 4).Select(i => new ChipCommon.Model.Register { Index = i, R = (uint)(0x100 * i + 1), G = (uint)(0x100 * i + 2), B = (uint)(0x100 * i + 3) }).ToList();
            registers[1].R = 0x020C;
            viewModel.GetType().GetField("_registerList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, registers);
            Assert.ThrowsAny<Exception>(() => Command("BtnSettingConfig").Execute(null));

            // 8 bytes a register (R, G, B low byte first, two zeros), 32 a colour: register 2 with
            // bit 3 on for red, then green, then blue (cleared on the other two).
            byte[] block = Read(0x37204C00, 96);
            Assert.Equal(new byte[] { 1, 1, 2, 1, 3, 1, 0, 0, 0x0C, 2, 2, 2, 3, 2, 0, 0, 1, 3, 2, 3, 3, 3, 0, 0, 1, 4, 2, 4, 3, 4, 0, 0 }, block.Take(32));
            Assert.Equal(new byte[] { 4, 2, 0x0A, 2, 3, 2 }, block.Skip(40).Take(6));
            Assert.Equal(new byte[] { 4, 2, 2, 2, 0x0B, 2 }, block.Skip(72).Take(6));
            Assert.Equal(block, Read(0x37200E80, 96));
            Assert.Equal(new byte[] { 2 }, Read(0x0100009E, 1));

            // The open-circuit protection: register 2 bit 4 on the colour channels, the card's switch,
            // and 0x5A (on) or 0x54 (off) at 02 block byte 425 when checked.
            PropertyInfo protection = viewModel.GetType().GetProperty("OpenCircuitProtectionEnable");
            protection.SetValue(viewModel, true);
            Assert.Equal((1, RGBType.RGB, 4, 4, 1), notified.Select(m => (m.Index, m.RGBType, m.StartBitIndex, m.EndBitIndex, m.Value)).Single());
            Assert.True(card.Scanboard02Info.IsStarSwipPoint);
            Command("CheckSettingConfig").Execute(null);
            Assert.Equal(new byte[] { 0x5A }, Read(0x020001A9, 1));
            protection.SetValue(viewModel, false);
            Command("CheckSettingConfig").Execute(null);
            Assert.Equal(new byte[] { 0x54 }, Read(0x020001A9, 1));
        }
    }
}

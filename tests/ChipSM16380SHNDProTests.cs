using ChipCommon.Interfaces;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Stubs.Device;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in SM16380SH_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_SM16380SH_Dic/. Its chip class derives from the WPF-bound
    /// ChipAbstract (so its packages, 02 and cbb patches do not run under Mono) and its timing page
    /// colours WPF controls on every update; the tests go through its calculator and its register
    /// panel's read-back and sends.
    /// </summary>
    [Collection("Device")]
    public class ChipSM16380SHNDProTests
    {
        private const string Ns = "Chip_SM16380SH_ND_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("SM16380SH_ND", "Chip_SM16380SH");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_SM16380SH_ND");
            Assert.Equal((FreVerionEnum.V2, "SM16380SH_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        /// <summary>
        /// The card in use: 1/32 scan, 64 points a group, DCLK 125/10 MHz, blanking 50 (5 DCLKs),
        /// 32 chip registers: 2 lines a data group and 2 extra blanking cycles (register 5), one
        /// GCLK less blanking (register 27), 10 * 4 FCLKs a scan (register 28), com_mode 64
        /// (register 30 bits 7..6 = 0), cfgram_dw 2 (register 31).
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 32).Select(i => new RegValueGroup()).ToArray();
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[5].Red, groups[27].Red, groups[28].Red, groups[31].Red) = ((1 << 5) | 2, 1, 10, 2);
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 50;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 } };
            CommonConstValue.Instance.ReceiverCardInstance = card;
            return card;
        }

        [Fact]
        public void TheCalculatorFillsTheCardsCapability()
        {
            ReceiverCard card = Card();
            var calculator = (IUpdateCapability)ChipPlugins.Create(Plugin(), Ns + "SupportFrequency2_1.Chip_SM16380SH_ND_Caculator");
            CapabilityParamInfo cap = card.ConstData.CapabilityParam;

            calculator.UpdateCapability<ModuleChipType>(card, 60f, false);
            // 64 shift units; ceil((23 * 2 / 2 + 6 + 2) / 2) - 1 = 15 blanking and 40 / 2 data
            // GCLKs a scan; com_mode's 64 refreshes; (2070833 - 400) / 64 - 20 over 32 scans of 10,
            // less 5: 96 units a scan; (2070833 - (22 + 64 * 6) * 10) / 32 - 20 over 160: 403.
            Assert.Equal((64u, 35u, 64u, (ushort)96, 403u), (cap.ShiftUnitCount, cap.GclkCountPerScan, cap.RefNumPerVs, cap.TotalGclkUintCountPerScan, cap.TotalUnitCount));
            // 64 * 40 / 2 - 1 gray levels: 12 bits; 40 / 2 * 32 scans * 64 * 8 * 10 ns of 16.67 ms.
            Assert.Equal((1279u, 12u), (cap.MaxGamma, cap.GrayDepth));
            Assert.Equal(0.196608, cap.BrightEfficiency, 5);

            // Register 17 bit 4 set: as many refreshes of (35 + 5) * 32 * 10 + 20 as fit.
            card.ConstData.ChipRegisterGroups[17].Red = 1 << 4;
            calculator.UpdateCapability<ModuleChipType>(card, 60f, false);
            Assert.Equal(161u, cap.RefNumPerVs);
        }

        /// <summary>
        /// The register panel takes the preset's registers and sends the bad-point removal (its
        /// 48-byte block and the trigger) to the cards. The removal's closing message box is WPF, so
        /// under Mono it ends with an error after the sends; the open-circuit switch (the WPF
        /// splash window in its error path) does not run under Mono.
        /// </summary>
        [Fact]
        public void ThePanelSendsTheBadPointRemoval()
        {
            Assembly plugin = Plugin();
            Card();
            var registers = Enumerable.Range(0, 32).Select(i => new ChipCommon.Model.Register { Index = i + 1, R = 0, G = 0, B = 0, V = 0 }).ToList();
            (registers[18].R, registers[18].G, registers[18].B) = (0x12F5, 0x12F5, 0x12F5);
            registers[22].V = 0x07;
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.DirectConnection;
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            byte[] Read(uint address, int length) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, length);

            object panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_SM16380SH_ND_ExtendViewModel");
            // The panel keeps the preset's registers, then reads them back into its settings: the
            // read-back reaches the other presets' WPF views (batch editing), so under Mono it stops there.
            Assert.ThrowsAny<Exception>(() => ((IUCPropertyNotify)panel).SetAllRegisterToNormalMode(registers));

            var removal = (ICommand)panel.GetType().GetProperty("BtnSettingConfig").GetValue(panel);
            Assert.ThrowsAny<Exception>(() => removal.Execute(null));
            byte[] block = Read(0x37204C00, 48);
            Assert.Equal(new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0, 0, 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0, 0 }, block.Take(16));
            // Register 22's level code, then register 18 with its level kept and open-circuit bit on.
            Assert.Equal(new byte[] { 0x07, 0x16, 0x07, 0x16, 0x07, 0x16, 0, 0, 0x0D, 0x12, 0x0D, 0x12, 0x0D, 0x12, 0, 0 }, block.Skip(16).Take(16));
            Assert.Equal(new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0, 0, 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0, 0 }, block.Skip(32));
            Assert.Equal(new byte[] { 0x02 }, Read(0x0100009E, 1));
        }
    }
}

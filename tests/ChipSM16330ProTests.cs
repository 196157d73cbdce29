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
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in SM16330 as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_SM16330_Dic/. Its chip class derives from the WPF-bound
    /// ChipAbstract and its timing page colours WPF controls on every update, so neither runs under
    /// Mono (nor the base's presets and packages); the tests go through its calculator and its
    /// register panel's read-back and sends.
    /// </summary>
    [Collection("Device")]
    public class ChipSM16330ProTests
    {
        private const string Ns = "Chip_SM16330_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("SM16330", "Chip_SM16330");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_SM16330");
            Assert.Equal((FreVerionEnum.V2, "SM16330"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        /// <summary>
        /// The card in use: 1/32 scan, 64 points a group, DCLK 125/10 MHz, blanking 50 (5 DCLKs),
        /// 35 chip registers: GCLK divider P = 3 (register 7 bits 7..5), GCLK high 2 and width 3
        /// (register 8), 10 * 4 GCLKs a line (register 9), gray size 64 (register 32 bits 7..6 = 0),
        /// low-gray multiplier 1 (register 34).
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 35).Select(i => new RegValueGroup()).ToArray();
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[7].Red, groups[8].Red, groups[9].Red, groups[34].Red) = (2 << 5, 0x12, 10, 1);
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
            var calculator = (IUpdateCapability)ChipPlugins.Create(Plugin(), Ns + "SupportFrequency2_1.Chip_SM16330_Caculator");
            CapabilityParamInfo cap = card.ConstData.CapabilityParam;

            calculator.UpdateCapability<ModuleChipType>(card, 60f, false);
            // 64 shift units; (2 * 2 + 3 * 2) / P and 40 / P each rounded up, 4 + 14 = 18 GCLK units a scan; 64 refreshes
            // (the gray size, no overclock); 403 sub-field units, 96 units a scan left.
            Assert.Equal((64u, 18u, 64u, 403u, (ushort)96), (cap.ShiftUnitCount, cap.GclkCountPerScan, cap.RefNumPerVs, cap.TotalUnitCount, cap.TotalGclkUintCountPerScan));
            // 64 * 40 / 1 - 1 gray levels: 12 bits; 40 / P (13.33) * 32 scans * 64 * 8 * 80 ns of 16.67 ms.
            Assert.Equal((2559u, 12u), (cap.MaxGamma, cap.GrayDepth));
            Assert.Equal(0.13107, cap.BrightEfficiency, 5);

            // Overclocked (register 19 bit 5): as many refreshes of (18 + 5) * 32 DCLKs as fit.
            card.ConstData.ChipRegisterGroups[19].Red = 1 << 5;
            calculator.UpdateCapability<ModuleChipType>(card, 60f, false);
            Assert.Equal(280u, cap.RefNumPerVs);
        }

        /// <summary>
        /// The register panel reads the preset's registers back into its settings, then sends the
        /// bad-point removal (its 64-byte block and the trigger) and the open-circuit switch to the
        /// cards. The removal's closing message box is WPF, so under Mono it ends with an error
        /// after the sends.
        /// </summary>
        [Fact]
        public void ThePanelReadsItsRegistersAndSendsTheBadPointRemovalAndSwitch()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            var registers = Enumerable.Range(0, 35).Select(i => new ChipCommon.Model.Register { Index = i + 1, R = 0, G = 0, B = 0, V = 0 }).ToList();
            registers[3].V = 2;                                                          // colour order 3
            (registers[20].R, registers[20].G, registers[20].B) = (0x1482, 0x1482, 0x1482);
            (registers[22].R, registers[22].G, registers[22].B, registers[22].V) = (5, 6, 7, 0x07);
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            byte[] Read(uint address, int length) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, length);

            object panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_SM16330_ExtendViewModel");
            ((IUCPropertyNotify)panel).SetAllRegisterToNormalMode(registers);
            object Get(string name) => panel.GetType().GetProperty(name).GetValue(panel);
            Assert.Equal(((ushort)5, (ushort)6, (ushort)7, (byte)3), (Get("RCurrentGain"), Get("GCurrentGain"), Get("BCurrentGain"), Get("EletricLevel")));
            Assert.Equal(((byte)2, false), (Get("EliminateLevelR"), Get("OpenCircuitProtectionEnable")));
            // The colour order goes to the card: parallel mode 1, data code 0xD2, RGB code 0xE4.
            Assert.Equal((byte)1, card.ConstData.CapabilityParam.ParallelMode);
            Assert.Equal((byte)0xD2, card.ConstData.CapabilityParam.DataRGBCode);
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode);

            ICommand Command(string name) => (ICommand)Get(name);
            Assert.ThrowsAny<Exception>(() => Command("BtnSettingConfig").Execute(null));
            byte[] block = Read(0x37204C00, 64);
            Assert.Equal(new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0, 0, 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0, 0 }, block.Take(16));
            // The level's code with registers 22..24, then register 20 with its open-circuit bit on.
            Assert.Equal(new byte[] { 0x07, 0x16, 0x07, 0x16, 0x07, 0x16, 0, 0 }, block.Skip(16).Take(8));
            Assert.Equal(new byte[] { 0x07, 0x18, 0x07, 0x18, 0x07, 0x18, 0, 0 }, block.Skip(32).Take(8));
            Assert.Equal(new byte[] { 0x8A, 0x14, 0x8A, 0x14, 0x8A, 0x14, 0, 0 }, block.Skip(40).Take(8));
            Assert.Equal(new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0, 0 }, block.Skip(56).Take(8));
            Assert.Equal(new byte[] { 0x02 }, Read(0x0100009E, 1));

            Command("CheckSettingConfig").Execute(null);
            Assert.Equal(new byte[] { 0x54 }, Read(0x020001A9, 1));
            panel.GetType().GetProperty("OpenCircuitProtectionEnable").SetValue(panel, true);
            Command("CheckSettingConfig").Execute(null);
            Assert.Equal(new byte[] { 0x55 }, Read(0x020001A9, 1));
            Assert.True(card.Scanboard02Info.IsCommonStarSwipPoint);
        }
    }
}

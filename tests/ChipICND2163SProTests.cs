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
    /// The driver-chip plug-in ICND2163S as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND2163S_Dic/. Its chip class derives from the WPF-bound
    /// ChipAbstract and its timing page colours WPF controls on every update, so neither runs under
    /// Mono (nor the base's packages, 02/cbb patches and the smart-setting step the chip calls); the
    /// tests go through its calculator and its register panel's sends.
    /// </summary>
    [Collection("Device")]
    public class ChipICND2163SProTests
    {
        private const string Ns = "Chip_ICND2163S_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("ICND2163S", "Chip_ICND2163S");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "Capability.SupportFrequencyV2_1.Chip_ICND2163S");
            Assert.Equal((FreVerionEnum.V2, "ICND2163S"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        /// <summary>
        /// The card in use: 1/32 scan, 64 points a group, DCLK 125/10 MHz, blanking 50 (5 DCLKs),
        /// 26 chip registers: the PLL P = 8 (register 3), M = 2 (2), N code 1 (4), so R = 4, and
        /// 32 GCLKs a part (register 5).
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 26).Select(i => new RegValueGroup()).ToArray();
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[3].Red, groups[2].Red, groups[4].Red) = (8, 2, 1);
            (groups[5].Red, groups[5].Green, groups[5].Blue) = (32, 32, 32);
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 50;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 } };
            CommonConstValue.Instance.ReceiverCardInstance = card;
            return card;
        }

        [Fact]
        public void TheCalculatorFillsTheCardsCapabilityAndRefreshRegister()
        {
            ReceiverCard card = Card();
            var calculator = (IUpdateCapability)ChipPlugins.Create(Plugin(), Ns + "Capability.SupportFrequencyV2_1.Chip_ICND2163S_Caculator");
            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;

            calculator.UpdateCapability<ModuleChipType>(card, 60f, false);
            // 64 shift units, 403 sub-field units; 32 * 4 / R + 1 = 33 GCLK units a scan; 2 line
            // units (5 - 3 - 4 / R, at least 2); 184 refreshes capped at 128, 48 units a scan with
            // them; 32 * 4 / R GCLKs * 32 scans * 128 * 80 ns of 16.67 ms lit.
            Assert.Equal((64u, 403u, 33u, 128u, (ushort)48), (cap.ShiftUnitCount, cap.TotalUnitCount, cap.GclkCountPerScan, cap.RefNumPerVs, cap.TotalGclkUintCountPerScan));
            Assert.Equal(0.62915, cap.BrightEfficiency, 5);
            // The refreshes less one at register 1 bits 6..0; 128 * 32 * 4 gray levels: 14 bits.
            Assert.Equal(new uint[] { 127, 127, 127 }, new[] { groups[1].Red, groups[1].Green, groups[1].Blue });
            Assert.Equal((16384u, 14u), (cap.MaxGamma, cap.GrayDepth));

            // Two-row mode (register 23 bit 6): up to 256 refreshes, half of them in the register.
            groups[23].Red = 1 << 6;
            calculator.UpdateCapability<ModuleChipType>(card, 60f, false);
            Assert.Equal((184u, 91u, 11776u), (cap.RefNumPerVs, groups[1].Red, cap.MaxGamma));
        }

        /// <summary>
        /// The smart setting's first step (the chip's FilledModuleInfoToScanBoardProperty): the
        /// chip's config registers, the timing at 20 Hz, then 320 points a driver, 8 data groups
        /// and the scan count less one at register 0 bits 5..0.
        /// </summary>
        [Fact]
        public void SmartSettingFillsTheCardWithTheChipsDefaultsAndTiming()
        {
            ReceiverCard card = Card();
            Assert.True((bool)ChipPlugins.CallStatic(Plugin(), Ns + "SmartSettings.Chip_ICND2163S_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card));

            CapabilityParamInfo cap = card.ConstData.CapabilityParam;
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal(new short[] { 0xAA, 0xAA, 0xAA, 0 }, card.Scanboard02Info.FirstConfigRegister);
            Assert.Equal(new short[] { 0x0155, 0x0155, 0x0155 }, card.Scanboard02Info.SixthConfigRegister);
            // The calculator's refreshes (capped at 128) less one in register 1.
            Assert.Equal((128u, 127u), (cap.RefNumPerVs, groups[1].Red));
            Assert.Equal((320u, 320u, 5u), (cap.PointCountPerDriver, cap.ShiftUnitCount, cap.AddrExtend));
            Assert.Equal(((ushort)8, (ushort)8), (card.VarData.LogicalDataGroupCount, card.VarData.PhysicalDataGroupCount));
            Assert.Equal(new uint[] { 31, 31, 31 }, new[] { groups[0].Red, groups[0].Green, groups[0].Blue });
        }

        /// <summary>
        /// The register panel's bad-point removal (the detection blocks with the panel's gains, the
        /// trigger) and its switch (register 14 and 0x55 / 0x54), sent to the cards. Its closing
        /// message box is WPF, so under Mono the removal ends with an error after the sends.
        /// </summary>
        [Fact]
        public void ThePanelSendsTheBadPointRemovalAndItsSwitch()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            var registers = Enumerable.Range(0, 26).Select(i => new ChipCommon.Model.Register { Index = i + 1, R = 0, G = 0, B = 0, V = 0 }).ToList();
            (registers[14].R, registers[14].G, registers[14].B, registers[14].V) = (0x0102, 0x0304, 0x0506, 0x0708);
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            byte[] Read(uint address, int length) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, length);

            object panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_ICND2163S_ExtendViewModel");
            ICommand Command(string name) => (ICommand)panel.GetType().GetProperty(name).GetValue(panel);
            void Set(string name, object value) => panel.GetType().GetProperty(name).SetValue(panel, value);
            Set("RegisterList", registers);
            // Gain steps 0..63 are register values 64..127, steps 64..127 are 192..255.
            Set("RCurrentGainErr", (byte)1);
            Set("GCurrentGainErr", (byte)2);
            Set("BCurrentGainErr", (byte)70);
            Set("RCurrentGain", (byte)3);
            Set("GCurrentGain", (byte)4);
            Set("BCurrentGain", (byte)66);

            Assert.ThrowsAny<Exception>(() => Command("BtnSettingConfig").Execute(null));
            Assert.Equal(new byte[] { 0x10 }, Read(0x3720507B, 1));
            byte[] blocks = Read(0x37204C00, 0x80);
            Assert.Equal(new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0, 0 }, blocks.Take(8));
            // Each block holds R, G and B with 0x1C: the correction gains at 0x10, the gains at 0x68.
            Assert.Equal(new byte[] { 0x41, 0x1C, 0x42, 0x1C, 0xC6, 0x1C }, blocks.Skip(0x10).Take(6));
            Assert.Equal(new byte[] { 0x43, 0x1C, 0x44, 0x1C, 0xC2, 0x1C }, blocks.Skip(0x68).Take(6));
            Assert.Equal(new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0, 0 }, blocks.Skip(0x78).Take(8));
            Assert.Equal(new byte[] { 0x02 }, Read(0x0100009E, 1));

            // The switch: register 14 (R, G, B and V low byte first) to both places, the card's flag
            // and 0x55 (on) or 0x54 (off).
            Set("RemoveBadPointCheck", true);
            Command("CheckSettingConfig").Execute(null);
            byte[] register14 = { 0x02, 0x01, 0x04, 0x03, 0x06, 0x05, 0x08, 0x07 };
            Assert.Equal(register14, Read(0x1B000070, 8));
            Assert.Equal(register14, Read(0x37200EF0, 8));
            Assert.Equal(new byte[] { 0x55 }, Read(0x020001A9, 1));
            Assert.True(card.Scanboard02Info.IsCommonStarSwipPoint);
            Set("RemoveBadPointCheck", false);
            Command("CheckSettingConfig").Execute(null);
            Assert.Equal(new byte[] { 0x54 }, Read(0x020001A9, 1));
            Assert.False(card.Scanboard02Info.IsCommonStarSwipPoint);
        }
    }
}

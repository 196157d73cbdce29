using ChipCommon.Interfaces;
using Common.Public.Enums;
using Nova.DMLayer.Object;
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
    /// The driver-chip plug-in ICND1069_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND1069_ND_Dic/. The part holds only its register panel's view
    /// model (its chip and timing page are the plainest on the WPF-bound bases and do not load
    /// under Mono; it has no calculator), so the tests go through the panel: its bad-point send
    /// and the register bits its edits write.
    /// </summary>
    [Collection("Device")]
    public class ChipICND1069NDProTests
    {
        private const string Ns = "Chip_ICND1069_ND_Pro.";

        private static object Panel(ReceiverCard card)
        {
            Assembly plugin = ChipPlugins.Load("ICND1069_ND", "Chip_ICND1069_ND");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_ICND1069_ND");
            Assert.Equal((FreVerionEnum.V2, "ICND1069_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            CommonConstValue.Instance.ReceiverCardInstance = card;
            return ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_ICND1069_ND_ExtendViewModel");
        }

        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 28).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.CapabilityParam.DclkUnitCycle = 5;
            return card;
        }

        private static object Get(object panel, string property)
        {
            return panel.GetType().GetProperty(property).GetValue(panel);
        }

        private static void Set(object panel, string property, object value)
        {
            panel.GetType().GetProperty(property).SetValue(panel, value);
        }

        [Fact]
        public void BadPointSwitchSendsTheRowsOfTheCardsGains()
        {
            ReceiverCard card = Card();
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[2].VRed, groups[3].VRed, groups[4].VRed) = (0x11, 0x22, 0x33);
            (groups[19].Red, groups[19].Green, groups[19].Blue) = (0xC0, 0xC1, 0xC2);
            object panel = Panel(card);

            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            ((ICommand)panel.GetType().GetProperty("BtnSettingConfig").GetValue(panel)).Execute(null);

            // 16 rows of 8 bytes as the cards' live registers: the detection gains (registers 2..4,
            // V) in the first layer's third row, the current gain (register 19) in the fourth layer.
            byte[] sent = DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 136);
            Assert.Equal(new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0, 0 }, sent.Take(8));
            Assert.Equal(new byte[] { 0x11, 0x1C, 0x22, 0x1C, 0x33, 0x1C, 0, 0 }, sent.Skip(16).Take(8));
            Assert.Equal(new byte[] { 0xC0, 0x1C, 0xC1, 0x1C, 0xC2, 0x1C, 0, 0 }, sent.Skip(13 * 8).Take(8));
            Assert.Equal(new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0, 0 }, sent.Skip(15 * 8).Take(8));
            Assert.All(sent.Skip(128), b => Assert.Equal(0, b));
        }

        /// <summary>
        /// The panel's edits (job: edit the chip's bits). Its read-back (SetUCPropertyValue) copies
        /// values to the other panels through their WPF controls and does not load under Mono.
        /// </summary>
        [Fact]
        public void PanelSendsItsEditsAsRegisterBitsWithinTheLowGrayAndCouplingLimits()
        {
            // The preset's registers: 4 groups a line (2), 20 clocks (3), time code 2 (4): at 125/5
            // MHz T1 = 62.5, so the low-gray limit is 2; the brightest coupling 10 (register 5).
            var values = new uint[28];
            (values[2], values[3], values[4], values[5]) = (4, 20, 2, 10);
            var registers = values.Select((v, i) => new ChipCommon.Model.Register { Index = i + 1, R = v, G = v, B = v, V = 0 }).ToList();
            var panel = (IUCPropertyNotify)Panel(Card());
            panel.GetType().GetProperty("RegisterList").SetValue(panel, registers);
            Assert.Equal(2, Get(panel, "GclkLimited"));

            var sent = new List<UCPropertyNotifyModel>();
            panel.UCPropertyNotify = sent.AddRange;
            Set(panel, "RTheFirstSweepDarkCompensation", (byte)22);   // 0b10110: 2 high, 6 low
            Set(panel, "RCurrentGain", (ushort)10);                   // 50% + 10/128: 74
            Set(panel, "RCouplingOptimizationFirst", (byte)30);
            Set(panel, "RLowAshColorCompensation", (byte)5);
            Set(panel, "GShadowEliminationLevel", (byte)1);            // kept as 31 less the level
            Assert.Equal(new[] { (17, RGBType.R, 5, 4, 2), (18, RGBType.R, 7, 5, 6), (19, RGBType.R, 7, 0, 74),
                    (6, RGBType.R, 7, 0, 10), (26, RGBType.R, 3, 1, 2), (21, RGBType.G, 4, 0, 30) },
                sent.Select(m => (m.Index, m.RGBType, m.StartBitIndex, m.EndBitIndex, m.Value)));
            Assert.Equal(new object[] { (byte)10, (byte)2 }, new[] { Get(panel, "RCouplingOptimizationFirst"), Get(panel, "RLowAshColorCompensation") });

            // With the gains in step (register 0, V bit 0), one channel's gain moves the others.
            Set(panel, "SynAdjustEnable", true);
            sent.Clear();
            Set(panel, "GCurrentGain", (ushort)100);                  // 100 + 128
            Assert.Equal(new[] { (RGBType.G, 228), (RGBType.R, 228), (RGBType.B, 228) }, sent.Select(m => (m.RGBType, m.Value)));
            Assert.Equal(new object[] { (ushort)100, (ushort)100 }, new[] { Get(panel, "RCurrentGain"), Get(panel, "BCurrentGain") });
        }
    }
}

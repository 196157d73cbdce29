using ChipCommon.Interfaces;
using Common.Public.Enums;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using Stubs.Device;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in ICND2165_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND2165_ND_Dic/. The part holds only its register panel's view
    /// model: its chip and timing page are the plainest on the WPF-bound bases (they do not load
    /// under Mono, so the panel's failed-LED send, which takes the selected chip, is not run) and
    /// it has no calculator. The tests go through the panel: the bad-point send with its correction
    /// gains, and the register bits its edits write.
    /// </summary>
    [Collection("Device")]
    public class ChipICND2165NDProTests
    {
        private const string Ns = "Chip_ICND2165_ND_Pro.";

        private static dynamic Panel(ReceiverCard card)
        {
            var plugin = ChipPlugins.Load("ICND2165_ND", "Chip_ICND2165_ND");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_ICND2165_ND");
            Assert.Equal((FreVerionEnum.V2, "ICND2165_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            CommonConstValue.Instance.ReceiverCardInstance = card;
            return ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_ICND2165_ND_ExtendViewModel");
        }

        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 28).Select(i => new RegValueGroup()).ToArray();
            return card;
        }

        [Fact]
        public void BadPointSwitchSendsTheRowsWithThePanelsCorrectionGains()
        {
            ReceiverCard card = Card();
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[19].Red, groups[19].Green, groups[19].Blue) = (0xC6, 0x4A, 0x7C);
            groups[2].VRed = 0x02;
            dynamic panel = Panel(card);
            var notified = new List<UCPropertyNotifyModel>();
            panel.UCPropertyNotify = new System.Action<List<UCPropertyNotifyModel>>(notified.AddRange);

            // With the corrections in step, red's (register 2, V bits 15..8) moves green's and
            // blue's (registers 3 and 4) too, on the card as well; the V word's low bits stay.
            panel.SynAdjustEnableErr = true;
            panel.RCurrentGainErr = (byte)0x30;
            Assert.Equal(new[] { 2, 3, 4 }, notified.Where(n => n.Value == 0x30 && n.RGBType == RGBType.V && n.StartBitIndex == 15).Select(n => n.Index).OrderBy(i => i));
            Assert.Equal(new uint[] { 0x3002, 0x3000, 0x3000 }, groups.Skip(2).Take(3).Select(g => g.VRed));

            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            ((ICommand)panel.BtnSettingConfig).Execute(null);

            // 16 rows of 8 bytes as the cards' live registers: the corrections in the first layer's
            // third row, the current gain (register 19) in the fourth layer's first.
            byte[] live = DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 136);
            Assert.Equal(new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0, 0 }, live.Take(8));
            Assert.Equal(new byte[] { 0x30, 0x1C, 0x30, 0x1C, 0x30, 0x1C, 0, 0 }, live.Skip(2 * 8).Take(8));
            Assert.Equal(new byte[] { 0xC6, 0x1C, 0x4A, 0x1C, 0x7C, 0x1C, 0, 0 }, live.Skip(13 * 8).Take(8));
            Assert.Equal(new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0, 0 }, live.Skip(15 * 8).Take(8));
            Assert.All(live.Skip(128), b => Assert.Equal(0, b));
        }

        [Fact]
        public void PanelEditsGoOutAsTheRegisterBitsTheySet()
        {
            // (Its read-back, SetUCPropertyValue, holds WPF controls and does not run under Mono.)
            dynamic panel = Panel(Card());
            var sent = new List<UCPropertyNotifyModel>();
            panel.UCPropertyNotify = new System.Action<List<UCPropertyNotifyModel>>(sent.AddRange);
            panel.TestGainEnable = true;
            panel.RCurrentGain = (ushort)85;
            panel.GCurrentGain = (ushort)86;
            panel.RShadowEliminationLevel = (byte)10;
            panel.SynAdjustEnable = true;

            // The test gain on the colour channels of registers 2, 3, 11 and 12 (register 0's scan
            // count and V's flags stay); gain steps 0..85 as codes 42..127, the rest from 170; the
            // shadow level inverted; the gain sync flag in register 0 V bit 0 only.
            Assert.Equal(new[] { (2, RGBType.RGB, 7, 1), (3, RGBType.RGB, 7, 1), (11, RGBType.RGB, 7, 1), (12, RGBType.RGB, 7, 1),
                    (19, RGBType.R, 7, 127), (19, RGBType.G, 7, 170), (21, RGBType.R, 4, 21), (0, RGBType.V, 0, 1) },
                sent.Select(m => (m.Index, m.RGBType, m.StartBitIndex, m.Value)));
        }
    }
}

using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using Stubs.Device;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The driver-chip plug-in ICND2055_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND2055_Dic/. Its chip class derives from the WPF-bound
    /// ChipAbstract and does not load under Mono, so its 02/cbb patches, packages and the panel's
    /// failed-LED send (which takes the selected chip) are not run here; the tests go through its
    /// timing page (and so its calculator) and its register panel's bad-point send.
    /// </summary>
    [Collection("Device")]
    public class ChipICND2055NDProTests
    {
        private const string Ns = "Chip_ICND2055_ND_Pro.";

        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("ICND2055_ND", "Chip_ICND2055");
            var attribute = ChipPlugins.Attribute(plugin, Ns + "SupportFrequency.Chip_ICND2055_ND");
            Assert.Equal((FreVerionEnum.V2, "ICND2055_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        /// <summary>
        /// The card in use: 1/32, 64 scan points a group, DCLK 125/10 MHz, blanking 80 (8 DCLKs);
        /// the PLL M = 16 (register 3), N = 2 (register 2), code 2 (register 4), so R = 4; 64 GCLKs
        /// a sub-field (register 5) and red's line delays in registers 11..13.
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 32).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups = groups;
            (groups[2].Red, groups[3].Red, groups[4].Red, groups[5].Red) = (2, 16, 2, 64);
            (groups[11].Red, groups[12].Red, groups[13].Red) = (1, 2, 3);
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 80;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 } };
            CommonConstValue.Instance.ReceiverCardInstance = card;
            return card;
        }

        [Fact]
        public void ThePresetsTimingPageComputesTheCardsCapabilityAtItsFrameRate()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            var page = (ICapabilityBase)ChipPlugins.Create(plugin, Ns + "SupportFrequency.Chip_ICND2055_ND_Capability");
            page.Init(null, new List<ChipCommon.Model.Register>(), new AddFrequencyModel { FixedValue = 60 });

            // 60 Hz: 403 sub-field units; red's (4 + 2*2 + 64*4 + 3*2 + 1*2) / R + 1, + 3 = 72 GCLK
            // units a scan, 4 line units (8 - 3 - 4 / R); 85 refreshes, 72 units a scan with them;
            // 85 * 256 - 1 levels (15 bits); 64 GCLKs * 32 scans * 85 * 80 ns of 16.67 ms lit.
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 403u, 72u, 85u, (ushort)72), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal((15u, 21759u, 10u), (capability.GrayDepth, capability.MaxGamma, capability.GclkUnitCycle));
            Assert.Equal(0.83558, capability.BrightEfficiency, 5);
            dynamic shown = page;
            Assert.Equal((5100, 83.56m), ((int)shown.RefreshRate, (decimal)shown.BrightEfficiency));
        }

        [Fact]
        public void ThePanelsCorrectionGainsGoOutInTheBadPointRows()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            (card.ConstData.ChipRegisterGroups[17].Red, card.ConstData.ChipRegisterGroups[17].Blue) = (0x44, 0x66);
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();

            // With the corrections in step, red's correction (register 2) moves green's and blue's
            // (registers 3 and 4) too, each kept in the card's V channel.
            dynamic panel = ChipPlugins.Create(plugin, Ns + "ExtendProperties.UC_ICND2055_ND_ExtendViewModel");
            var notified = new List<UCPropertyNotifyModel>();
            panel.UCPropertyNotify = new System.Action<List<UCPropertyNotifyModel>>(notified.AddRange);
            panel.SynAdjustEnableErr = true;
            panel.RCurrentGainErr = (byte)0x30;
            Assert.Equal(new[] { 2, 3, 4 }, notified.Where(n => n.Value == 0x30).Select(n => n.Index).OrderBy(i => i));

            // The bad-point switch sends the chip's bad-point rows to the cards as their live
            // registers: the third row carries the corrections, the fourth layer register 17's colours.
            ((ICommand)panel.BtnSettingConfig).Execute(null);
            byte[] live = DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 128);
            Assert.Equal(new byte[] { 0x30, 0x1C, 0x30, 0x1C, 0x30, 0x1C, 0, 0 }, live.Skip(2 * 8).Take(8));
            Assert.Equal(new byte[] { 0x44, 0x1C, 0, 0x1C, 0x66, 0x1C, 0, 0 }, live.Skip(13 * 8).Take(8));
        }
    }
}

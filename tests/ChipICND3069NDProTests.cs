using ChipCommon.Attributes;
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
    /// The driver-chip plug-in ICND3069_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_ICND3069_ND_Dic/, with a 2.0 and a 3.1 type. Its chips and timing
    /// page hold WPF members that Mono cannot load, so the tests run its smart-setting steps (and
    /// through them its calculator), its cbb and bad-point helper and its register panel.
    /// </summary>
    [Collection("Device")]
    public class ChipICND3069NDProTests
    {
        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("ICND3069_ND", "Chip_ICND3069_ND");
            ChipPluginAttribute v2 = ChipPlugins.Attribute(plugin, "Chip_ICND3069_ND_Pro.SupportFrequency.Chip_ICND3069_ND");
            ChipPluginAttribute v31 = ChipPlugins.Attribute(plugin, "Chip_ICND3069_ND_Pro.SupportFrequency3_1.Chip_ICND3069_ND");
            Assert.Equal((FreVerionEnum.V2, FreVerionEnum.JumpLine, "ICND3069_ND"), (v2.VsFreqVersion, v31.VsFreqVersion, v31.ChipName));
            return plugin;
        }

        private static object SmartSetting(Assembly plugin, ReceiverCard card)
        {
            return ChipPlugins.CallStatic(plugin, "Chip_ICND3069_ND_Pro.SmartSettings.Chip_ICND3069_ND_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card);
        }

        /// <summary>
        /// A 1/32 module of 64 scan points a group, DCLK 125/10 MHz, blanking 50; on the red chip
        /// the GCLK PLL P = 8 (register 3), M = 2 (register 2), so R = 4, 256 GCLKs a part (register
        /// 12 bits 7..6 and register 5) and the line delays of registers 6, 13 and 11.
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            RegValueGroup[] groups = Enumerable.Range(0, 40).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups = groups;
            (groups[2].Red, groups[3].Red, groups[5].Red, groups[12].Red) = (2, 8, 0, 0x40);
            (groups[6].Red, groups[13].Red, groups[11].Red) = (4, 2, 2);
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 50;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[]
            {
                new ModuleInfo { ScanPointInGroup = 64, ScanType = ModuleScanType.ScanType1_32 },
            };
            return card;
        }

        [Fact]
        public void SmartSettingComputesTheCapabilityAtSixtyHertzAndWritesTheRefreshAndScanRegisters()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();

            Assert.True((bool)SmartSetting(plugin, card));

            // 1/60 s less 0.1 ms a frame: 403 sub-field units; 72 GCLK units a scan (red: (4 + 256
            // + 4 + 2 + 2 + 2) / 4 + 1 rounded up, + 3); 2 line-operation units (blanking 5 less 3 +
            // 4 / R, at least 2); 87 refreshes, 72 units a scan with them; 87 * 256 - 1 levels.
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 403u, 72u, 87u, (ushort)72), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal((15u, 22271u, 10u), (capability.GrayDepth, capability.MaxGamma, capability.GclkUnitCycle));
            Assert.Equal(0.85524, capability.BrightEfficiency, 5);

            // Refreshes less one at register 1 bits 6..0, the scan less one at register 0, on the
            // colour channels.
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            Assert.Equal((86u, 86u, 31u, 31u, 0u), (groups[1].Red, groups[1].Blue, groups[0].Green, groups[0].Blue, groups[0].VRed));

            // Interpolated frames (register 38 bit 0): an even refresh count, half of it less one
            // little refreshes.
            ReceiverCard interpolated = Card();
            interpolated.ConstData.ChipRegisterGroups[38].Red = 1;
            SmartSetting(plugin, interpolated);
            Assert.Equal((86u, 42u, 14u), (interpolated.ConstData.CapabilityParam.RefNumPerVs, interpolated.ConstData.ChipRegisterGroups[1].Red, interpolated.ConstData.CapabilityParam.GrayDepth));
        }

        /// <summary>
        /// At DCLK 125/16 MHz the timing page offers ratios up to 12; 11 and 12 go to register 3 as
        /// P = 11 and 12 (M = 1) and read back as themselves, and so does a custom refresh above 255.
        /// </summary>
        [Fact]
        public void TheTimingPageWritesAndReadsBackTheRatiosElevenAndTwelveAndTheCustomRefresh()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            card.ConstData.CapabilityParam.DclkUnitCycle = 16;
            CommonConstValue.Instance.ReceiverCardInstance = card;
            var registers = Enumerable.Range(0, 40).Select(i => new ChipCommon.Model.Register { Index = i + 1, R = 0, G = 0, B = 0, V = 0 }).ToList();
            var page = (ICapabilityBase)ChipPlugins.Create(plugin, "Chip_ICND3069_ND_Pro.SupportFrequency.Chip_ICND3069_ND_Capability");
            PropertyInfo pmn = page.GetType().GetProperty("PMN");
            CommonConstValue.Instance.IsSending = true;
            try
            {
                page.Init(new object(), registers, new ChipCommon.Model.AddFrequencyModel { FixedValue = 60 });
                var ratios = (IEnumerable<ChipCommon.Model.KeyAndValue>)page.GetType().GetProperty("PMN_ItemSourse").GetValue(page);
                foreach (float r in new[] { 11f, 12f })
                {
                    pmn.SetValue(page, ratios.Single(x => Convert.ToSingle(x.Value) == r));
                    Assert.Equal(((uint)r, 1u, (uint)r), (registers[3].R, registers[2].R, card.ConstData.ChipRegisterGroups[3].Red));
                    page.UpdateReceiverCardToUIParam();
                    Assert.Equal(r, Convert.ToSingle(((ChipCommon.Model.KeyAndValue)pmn.GetValue(page)).Value));
                }

                // The custom split (key 4) keeps a custom refresh of 300 whole at register 5 V bits
                // 15..6 and reads it back.
                PropertyInfo custom = page.GetType().GetProperty("CustomRefreshRate");
                page.GetType().GetProperty("PartNumPerRef").SetValue(page, new ChipCommon.Model.KeyAndValue { Key = 4 });
                custom.SetValue(page, 300);
                Assert.Equal((300u, 44u, 1u), (registers[5].V >> 6, registers[5].R, registers[12].R >> 6));
                page.UpdateReceiverCardToUIParam();
                Assert.Equal(300, custom.GetValue(page));
            }
            finally
            {
                CommonConstValue.Instance.IsSending = false;
            }
        }

        [Fact]
        public void PatchesTheCbbBlockBuildsTheBadPointRegistersAndSendsThem()
        {
            Assembly plugin = Plugin();
            const string helper = "Chip_ICND3069_ND_Pro.ChipHelper";
            ReceiverCard card = Card();
            SmartSetting(plugin, card);

            var data = new byte[1024];
            ChipPlugins.CallStatic(plugin, helper, "IReplacecbbData", data, card);
            Assert.Equal(new byte[] { 64, 0 }, data.Skip(62).Take(2));
            Assert.Equal(new byte[] { 64, 0 }, data.Skip(76).Take(2));
            Assert.Equal(new byte[] { 72, 0, 2, 0 }, data.Skip(91).Take(4));
            Assert.Equal(new byte[] { 2, 0 }, data.Skip(105).Take(2));
            Assert.Equal(new byte[] { 72, 0 }, data.Skip(111).Take(2));
            Assert.Equal((0x22, 1, 7, 10, 1), (data[123], data[134], data[140], data[159], data[169]));

            // The panel keeps the correction gains in registers 2..4 V bits 15..8 of the card in use
            // (red moves green and blue while they are in step) and tells its registers so in V,
            // where its read-back takes them from; register 35 holds the current gain.
            CommonConstValue.Instance.ReceiverCardInstance = card;
            RegValueGroup[] groups = card.ConstData.ChipRegisterGroups;
            (groups[35].Red, groups[35].Green, groups[35].Blue) = (0xC6, 0x4A, 0x7C);
            dynamic panel = ChipPlugins.Create(plugin, "Chip_ICND3069_ND_Pro.ExtendProperties.UC_ICND3069_ND_ExtendViewModel");
            var notices = new List<UCPropertyNotifyModel>();
            panel.UCPropertyNotify = (Action<List<UCPropertyNotifyModel>>)notices.AddRange;
            panel.SynAdjustEnableErr = true;
            panel.RCurrentGainErr = (byte)0x30;
            Assert.Equal(new uint[] { 0x3000, 0x3000, 0x3000 }, groups.Skip(2).Take(3).Select(g => g.VRed));
            Assert.All(notices, n => Assert.Equal(RGBType.V, n.RGBType));

            // They become the card's bad-point registers, R, G, B low byte first.
            card.ConstData.ChipRegisterBadPoint = Enumerable.Range(0, 18).Select(i => new RegValueGroup()).ToArray();
            ChipPlugins.CallStatic(plugin, helper, "SetBadPointRegiser", card);
            RegValueGroup gains = card.ConstData.ChipRegisterBadPoint[2], current = card.ConstData.ChipRegisterBadPoint[13];
            Assert.Equal(new uint[] { 0x1C30, 0x1C30, 0x1C30, 0x1CC6, 0x1C4A, 0x1C7C }, new[] { gains.Red, gains.Green, gains.Blue, current.Red, current.Green, current.Blue });
            Assert.Equal(new short[] { 0x155, 0x155, 0x155 }, card.Scanboard02Info.SixthConfigRegister);

            // The panel's bad-point switch sends the 16 rows to the cards as their live registers.
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            ((ICommand)panel.BtnSettingConfig).Execute(null);
            var rows = (List<byte[]>)ChipPlugins.CallStatic(plugin, helper, "GetBadPoint");
            Assert.Equal(16, rows.Count);
            Assert.Equal(rows.SelectMany(r => r), DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 128));
            Assert.Equal(new byte[] { 0x30, 0x1C, 0x30, 0x1C, 0x30, 0x1C, 0, 0 }, rows[2]);
        }
    }
}

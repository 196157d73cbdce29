using ChipCommon.Attributes;
using ChipCommon.Factory;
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
    /// The driver-chip plug-in CFD8385_ND as ChipCommon's loader finds it in
    /// bin/Resource/ChipLib/Chip_CFD8385_ND_Dic/. Its chip and capability classes hold WPF members
    /// (pages, controls) that Mono cannot load, so the tests run its smart-setting steps, its
    /// calculator (through them) and its cbb helper, which hold none.
    /// </summary>
    [Collection("Device")]
    public class ChipCFD8385NDProTests
    {
        private static Assembly Plugin()
        {
            Assembly plugin = ChipPlugins.Load("CFD8385_ND", "Chip_CFD8385_ND");
            // The loader picks the type by its attribute (RetrunFrequency lists every type, the WPF
            // page too, which Mono cannot load): the 2.0 version.
            var attribute = ChipPlugins.Attribute(plugin, "Chip_CFD8385_ND_Pro.SupportFrequency.Chip_CFD8385_ND");
            Assert.Equal((FreVerionEnum.V2, "CFD8385_ND"), (attribute.VsFreqVersion, attribute.ChipName));
            return plugin;
        }

        private static object Call(Assembly plugin, string type, string method, params object[] args)
        {
            return ChipPlugins.CallStatic(plugin, type, method, args);
        }

        /// <summary>
        /// A card of 64 scan points a group, DCLK 125/10 MHz, blanking 20, GCLK M/N from register 4
        /// (m = 2, n = 1) and 4 parts a refresh (register 0, bits 13..12 = 1).
        /// </summary>
        private static ReceiverCard Card()
        {
            var card = new ReceiverCard();
            card.ConstData.ChipRegisterGroups = Enumerable.Range(0, 6).Select(i => new RegValueGroup()).ToArray();
            card.ConstData.ChipRegisterGroups[0].Red = 0x1000;
            card.ConstData.ChipRegisterGroups[4].Red = 0x01;
            card.ConstData.CapabilityParam.DclkUnitCycle = 10;
            card.ConstData.DecodeParamCBB.BlankTime = 20;
            card.ConstData.CabinetConstructionInfo.ModuleInfos = new[] { new ModuleInfo { ScanPointInGroup = 64 } };
            return card;
        }

        [Fact]
        public void SmartSettingComputesTheCapabilityAtTwentyHertzAndWritesTheScanRows()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();

            Assert.True((bool)Call(plugin, "Chip_CFD8385_ND_Pro.SmartSettings.Chip_CFD8385_ND_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card));

            // 50 ms a frame: 608 sub-field units, 132 GCLK units a scan, 72 refreshes, 133 units
            // a scan with the blanking; 15 bits of gray (72 * 256 - 1 levels).
            CapabilityParamInfo capability = card.ConstData.CapabilityParam;
            Assert.Equal((64u, 608u, 132u, 72u, (ushort)133), (capability.ShiftUnitCount, capability.TotalUnitCount, capability.GclkCountPerScan, capability.RefNumPerVs, capability.TotalGclkUintCountPerScan));
            Assert.Equal((15u, 32767u, 10u, 5u), (capability.GrayDepth, capability.MaxGamma, capability.GclkUnitCycle, capability.AddrExtend));
            Assert.Equal(0.9437, capability.BrightEfficiency, 4);
            Assert.Equal(16, card.VarData.LogicalDataGroupCount);

            // Not a CFML1207NDPRO board: the scan becomes 1/64, written as 63 at register 0,
            // bits 11..6, on every channel.
            Assert.Equal(ModuleScanType.ScanType1_64, card.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);
            Assert.Equal(64, card.ConstData.CabinetConstructionInfo.ModuleScanType);
            RegValueGroup first = card.ConstData.ChipRegisterGroups[0];
            Assert.Equal(new uint[] { 0x1FC0, 0xFC0, 0xFC0, 0xFC0 }, new[] { first.Red, first.Green, first.Blue, first.VRed });
        }

        [Fact]
        public void PatchesTheCbbBlockAndBuildsTheBadPointRegisters()
        {
            Assembly plugin = Plugin();
            ReceiverCard card = Card();
            Call(plugin, "Chip_CFD8385_ND_Pro.SmartSettings.Chip_CFD8385_ND_AutoSetProperty", "FilledModuleInfoToScanBoardProperty", card);

            var data = new byte[1024];
            plugin.GetType("Chip_CFD8385_ND_Pro.ChipHelper", true).GetMethod("IReplacecbbData").Invoke(null, new object[] { data, card });
            Assert.Equal(new byte[] { 64, 0, 64, 0 }, data.Skip(62).Take(4));
            Assert.Equal(new byte[] { 133, 0, 2, 0, 20, 0 }, data.Skip(91).Take(6));
            Assert.Equal((6, 1, 10, 4, 15, 38), (data[123], data[134], data[159], data[217], data[220], data[230]));

            // A short block is left as it is.
            var shortData = new byte[1000];
            plugin.GetType("Chip_CFD8385_ND_Pro.ChipHelper", true).GetMethod("IReplacecbbData").Invoke(null, new object[] { shortData, card });
            Assert.All(shortData, b => Assert.Equal(0, b));

            // The bad-point rows of the card in use: register 2, then register 1 with bit 3 set on
            // red, green and blue in turn, 8 bytes a row (R, G, B low byte first, then two zeros).
            CommonConstValue.Instance.ReceiverCardInstance = card;
            card.ConstData.ChipRegisterGroups[1].Red = 0x0102;
            card.ConstData.ChipRegisterGroups[2].Blue = 0x0304;
            var rows = (List<byte[]>)plugin.GetType("Chip_CFD8385_ND_Pro.ChipHelper", true).GetMethod("GetBadPoint").Invoke(null, null);
            Assert.Equal(new byte[] { 0, 0, 0, 0, 4, 3, 0, 0 }, rows[0]);
            Assert.Equal(new byte[] { 0x0A, 1, 0, 0, 0, 0, 0, 0 }, rows[1]);
            Assert.Equal(new byte[] { 2, 1, 8, 0, 0, 0, 0, 0 }, rows[2]);
            Assert.Equal(new byte[] { 2, 1, 0, 0, 8, 0, 0, 0 }, rows[3]);

            // The panel's bad-point switch sends them to the cards as their live registers.
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0);
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            object panel = Activator.CreateInstance(plugin.GetType("Chip_CFD8385_ND_Pro.ExtendProperties.UC_CFD8385_ND_ExtendViewModel", true));
            ((ICommand)panel.GetType().GetProperty("BtnSettingConfig").GetValue(panel)).Execute(null);
            Assert.Equal(rows.SelectMany(r => r), DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x1B00_0000, 32));
        }
    }
}

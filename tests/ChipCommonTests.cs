using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Factory;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Public.Enums;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ChipManager;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Utilities.Helper;
using Nova.SILayer.HardwareWrapper;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.InteropServices;
using ThirdGenProtocolLib;
using Xunit;

[assembly: Chip(ChipTypeEnum.DriverChip, ChipFactoryEnum.CHIPONE, "TEST", "1.0.0.1", "test chip", "2024-01-01")]

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The loader's jobs on a plug-in it finds in its folders: this test assembly, installed as the
    /// driver chip Chip_TEST (a 2.x and a 3.1 type) and as the decode chip TEST.
    /// </summary>
    [Collection("Device")]
    public class ChipCommonTests : IDisposable
    {
        /// <summary>
        /// These are the folder names the loader scans. The folder count below leaves Chip_TEST_Dic
        /// out.
        /// </summary>
        private readonly string _chipDir = ConstValue.ChipDllPath + @"\Chip_TEST_Dic";
        private readonly string _codeChipDir = ConstValue.CodeChipDllPath + @"\TEST";

        public ChipCommonTests()
        {
            // The running test assembly is copied into both folders so the loader finds it as both
            // the driver chip and the decode chip. Overwrite is set because the constructor runs
            // for every test.
            string self = typeof(ChipCommonTests).Assembly.Location;
            foreach (string dir in new[] { _chipDir, _codeChipDir })
            {
                Directory.CreateDirectory(dir);
                File.Copy(self, dir + @"\Chip_TEST.dll", true);
            }
        }

        public void Dispose()
        {
            // Removed after each test so no copy is left for other tests to load.
            Directory.Delete(_chipDir, true);
            Directory.Delete(_codeChipDir, true);
        }

        [Fact]
        public void PicksThePluginTypeOfTheRequestedVersion()
        {
            var assembly = typeof(ChipCommonTests).Assembly;
            // The 2.x type serves VS2021V2. The 3.1 type, declared ProMode, serves JumpLine and
            // also V2 with false. A version that neither type serves gives null.
            Assert.Equal(typeof(TestChip2), ChipFactoryHelper.RetrunFrequency(assembly, FreVerionEnum.VS2021V2, null));
            Assert.Equal(typeof(TestChip3), ChipFactoryHelper.RetrunFrequency(assembly, FreVerionEnum.JumpLine, null));
            Assert.Null(ChipFactoryHelper.RetrunFrequency(assembly, FreVerionEnum.Frequent_7680, null));
            Assert.Equal(typeof(TestChip3), ChipFactoryHelper.RetrunFrequency(assembly, FreVerionEnum.V2, false));
        }

        [Fact]
        public void FindsInstalledChipsTheirVersionsAndDecodeChips()
        {
            // IsChipExists(name) and IsSupportFreVersion answer from the same folder, but hold WPF
            // message boxes that Mono cannot compile; the listing and the type choice are theirs.
            Assert.Contains(ChipFactoryHelper.GetAllChipAssemblys(), c => c.ChipName == "TEST" && c.ChipVersion == "1.0.0.1");
            // The copy in the chip folder loads as a separate assembly, so its types are told
            // apart by name, not by typeof.
            var installed = Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.Single(a => a.Key.Contains("Chip_TEST_Dic")).Value;
            Assert.Equal("TestChip3", ChipFactoryHelper.RetrunFrequency(installed, FreVerionEnum.JumpLine, null)?.Name);
            Assert.Null(ChipFactoryHelper.RetrunFrequency(installed, FreVerionEnum.Frequent_3580, null));
            Assert.Equal("TestDecodeChip", CodeChipFactoryHelper.GetDecodeChip("TEST")?.GetType().Name);
        }

        [Fact]
        public void ReadsAndExtendsTheChipListAndMapsChipNames()
        {
            var marker = ArrayChipMarker.Instance;
            Assert.Contains(marker.GetChipInfo(), c => c.ChipName == "Chip_ICND2165");
            Assert.True(ChipFactoryHelper.IsChipExists(260, 0));
            Assert.True(ChipFactoryHelper.IsChipSupportSmartSetting((int)ModuleChipType.Chip_ICND1069L, 0));
            Assert.False(ChipFactoryHelper.IsChipSupportSmartSetting(258, 0));

            Assert.True(marker.SaveChipInfo(new ChipConfig { ChipName = "Chip_NEW", ChipDisplayName = "NEW" }));
            Assert.Contains(marker.GetChipInfo(), c => c.ChipName == "Chip_NEW");

            // Chips of different names can share a logical name, and so share one plug-in folder.
            Assert.Equal("Chip_ICND2055", ChipNameHelper.ChipRealNameToLogicalName("Chip_FM6565"));
            Assert.Equal("Chip_Zeus999A", ChipNameHelper.GetLogicalSameChipName("Chip_CFD977B"));
        }

        [Fact]
        public void EveryInstalledChipIsReachableByItsCode()
        {
            // A code's folder is its ModuleChipType name, mapped to its logical name, plus _Dic.
            string Folder(int code) => ChipNameHelper.ChipRealNameToLogicalName((string)new ModuleChipType(code)) + "_Dic";
            // Called for its side effect: it fills loadedAssemblies, which is searched below.
            ChipFactoryHelper.GetAllChipAssemblys();
            var listed = ArrayChipMarker.Instance.Drives.Markers
                .SelectMany(m => m.Series.SelectMany(s => s.ChipConfigs).Select(c => (Maker: m.Name, Chip: c))).ToList();
            var folders = Directory.GetDirectories(ConstValue.ChipDllPath).Select(Path.GetFileName).Where(f => f != "Chip_TEST_Dic").ToList();
            // The number of shipped chip folders. It changes with every plug-in added or removed.
            Assert.Equal(33, folders.Count);
            foreach (string folder in folders)
            {
                var plugin = Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.Single(a => a.Key.Contains(folder)).Value;
                ChipFactoryEnum factory = plugin.GetCustomAttribute<ChipAttribute>().ChipFactory;
                // Exactly one listed chip must map to each folder.
                var entry = listed.Single(e => Folder(e.Chip.ChipCode) == folder);
                // Plug-ins of unknown maker are listed under Other.
                Assert.Equal(factory == ChipFactoryEnum.Unknown ? "Other" : factory.ToString(), entry.Maker);
                Assert.Contains(entry.Chip, ArrayChipMarker.Instance.GetChipInfo());
                Assert.True(ChipFactoryHelper.IsChipExists(entry.Chip.ChipCode, entry.Chip.DriverTypePro));
                // IsChipExists((string)new ModuleChipType(code), false) holds a WPF message box that
                // Mono cannot compile; its check: the name's logical folder holds a dll.
                Assert.Contains(FileHelper.GetAllFilePath(ConstValue.ChipDllPath + "\\" + Folder(entry.Chip.ChipCode)), f => f.EndsWith(".dll"));
            }
        }

        [Fact]
        public void SetsRegisterBitsAndPacksThemIntoPackets()
        {
            var registers = new List<ChipCommon.Model.Register> { new ChipCommon.Model.Register { R = 0, G = 0, B = 0, V = 0 }, new ChipCommon.Model.Register { R = 0xFFFF, G = 0, B = 0, V = 0 } };
            // Writes 0xF into bits 9..6 of R in register 0: 0xF << 6 = 0x3C0. The next line puts 5
            // into bits 3..0 of all three colours of register 1, so its R of 0xFFFF becomes
            // 0xFFF5.
            registers.WriteRegister(RGBType.R, 0, 9, 6, 0xF);
            registers.WriteRegister(RGBType.RGB, 1, 3, 0, 0x5);
            Assert.Equal(new uint[] { 0x3C0, 0xFFF5 }, registers.Select(r => r.R));
            Assert.Equal(5u, registers[1].B);

            // Each register packs as R, G, B, V, two little-endian bytes each, so 0x3C0 becomes C0
            // 03 and two registers make 16 bytes.
            byte[] bytes = ChipRegisterHelper.GetSpecialGroupBytes(registers);
            Assert.Equal(new byte[] { 0xC0, 0x03, 0, 0, 0, 0, 0, 0, 0xF5, 0xFF, 5, 0, 5, 0, 0, 0 }, bytes);

            // Under this connection mode the package is a PackageRequestV3, addressed 0x1B000000,
            // that carries those same bytes.
            NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode = EquipmentConnectionMode.OnlineReceiveDevice;
            var package = (PackageRequestV3)ChipRegisterHelper.GetSpecialGroupPackage(registers);
            Assert.Equal(0x1B00_0000u, package.ScanboardAddr);
            Assert.Equal(bytes, package.DataThree);

            var pmn = new ChipPMNConfig { M1EnumTable = { 2, 4 }, N1EnumTable = { 1 }, M2EnumTable = { 1 }, N2EnumTable = { 1, 2 }, Pmn_Pre_Min = 1, Pmn_Pre_Max = 200, Pmn_Post_Min = 1, Pmn_Post_Max = 400, GclkErrorLevel = 1 };
            var sample = new SampleConfig { IdealGclk = 250 };
            // From these M and N tables and a unit cycle of 2 to 5, the search meets the ideal
            // GCLK of 250 exactly and returns 0. The result is unit cycle 2, M1 4 and N2 1.
            Assert.Equal(0, ChipCaculatorHelper.GetPMNEnum(new ParaConfig { DclkUnitCycleMin = 2, DclkUnitCycleMax = 5 }, pmn, ref sample));
            Assert.Equal((2, 4, 1, 250f), (sample.DclkUnitcycle, sample.M1, sample.N2, sample.Gclk));
        }

        [Theory]
        [InlineData("DP3365S_CBB", "Chip_DP3365S_CBB", "Chip_DP3365SCBB_Pro.SupportFrequency.Chip_DP3365SCBB_Capability")]
        [InlineData("DP3368_CBB", "Chip_DP3368_CBB", "Chip_DP3368CBB_Pro.SupportFrequency.Chip_DP3368CBB_Capability")]
        [InlineData("ICND1069_ND", "Chip_ICND1069_ND", "Chip_ICND1069_ND_Pro.SupportFrequency.Chip_ICND1069_ND_Capability")]
        [InlineData("ICND2153S_ND", "Chip_ICND2153S_ND", "Chip_ICND2153S_ND_Pro.SupportFrequency.Chip_ICND2153S_ND_Capability")]
        [InlineData("ICND2165_ND", "Chip_ICND2165_ND", "Chip_ICND2165_ND_Pro.SupportFrequency.Chip_ICND2165_ND_Capability")]
        public void TheCapabilityNamesARegisterPageOfItsPlugin(string chipName, string logicalName, string capability)
        {
            Assembly plugin = ChipPlugins.Load(chipName, logicalName);
            // The capability's ChipChild attribute names the register page type.
            string page = plugin.GetType(capability, true).GetCustomAttribute<ChipChildAttribute>().DriveUCFullName;

            // What GetDefaultRegister creates: the plug-in's type of that name, a UserControl made
            // without arguments. Mono has no WPF to load it, so it is read from the plug-in's file.
            string file = Nova.DMLayer.Object.CommonConstValue.loadedAssemblies.Single(a => a.Value == plugin).Key;
            // The page is read from the plug-in's metadata, without loading the type.
            using (var pe = new PEReader(File.OpenRead(file)))
            {
                MetadataReader md = pe.GetMetadataReader();
                TypeDefinition type = md.TypeDefinitions.Select(md.GetTypeDefinition).Single(t => md.GetString(t.Namespace) + "." + md.GetString(t.Name) == page);
                // This cast holds while the page's base type comes from another assembly, as
                // UserControl does. A base defined in the plug-in itself would be a
                // TypeDefinitionHandle.
                TypeReference baseType = md.GetTypeReference((TypeReferenceHandle)type.BaseType);
                Assert.Equal("System.Windows.Controls.UserControl", md.GetString(baseType.Namespace) + "." + md.GetString(baseType.Name));
                // The page needs a public constructor with no parameters.
                Assert.Contains(type.GetMethods().Select(md.GetMethodDefinition), m => md.GetString(m.Name) == ".ctor"
                    && (m.Attributes & MethodAttributes.MemberAccessMask) == MethodAttributes.Public && m.GetParameters().Count == 0);
            }
        }
    }

    // The loader chooses a plug-in type by its attribute alone. Real chips derive from
    // ChipAbstract, whose WPF members Mono cannot load, so these stand for them.
    [ChipPlugin("TEST", "1", true, "1.0.0.1", "test", VsFreqVersion = FreVerionEnum.VS2021V2)]
    public class TestChip2
    {
    }

    [ChipPlugin("TEST", "1", false, "1.0.0.1", "test", VsFreqVersion = FreVerionEnum.ProMode)]
    public class TestChip3
    {
    }

    /// <summary>
    /// The decode chip hands the table back unchanged. GetDecodeChip("TEST") finds it through the
    /// TEST decode folder.
    /// </summary>
    public class TestDecodeChip : CodeChipAbstract, IDecodeCbbInterface
    {
        public byte[] GetDecodeRamTable([Optional] byte[] ramtable, [Optional] bool issmart) => ramtable;
    }
}

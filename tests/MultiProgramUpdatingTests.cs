using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MultiProgramUpdating.BLL;
using MultiProgramUpdating.Common;
using MultiProgramUpdating.Model;
using Stubs.Cloud;
using Stubs.Device;
using SyveTra.GigabitSystem.ChipDataClass.ChipCommonData;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Common.Chip;
using SyveTra.Message.Client;
using SyveTra.Message.Server;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// 051's jobs: the first card read from the stand-in device, a multi-program package made here,
    /// the stand-in cloud server at the setting CloudServerAddress (App.config), version and chip rules.
    /// </summary>
    [Collection("Device")]
    public class MultiProgramUpdatingTests
    {
        /// <summary>A chip data class, as a chip DLL brings one in: chip 0x21 has its DLL.</summary>
        private class Chip21 : ChipInfoBase
        {
            /// <summary>
            /// This type sits in a loaded assembly, which is what lets chip 0x21 pass
            /// RemoveChipWithoutDll.
            /// </summary>
            public override ChipType ChipType => (ChipType)0x21;
        }

        private static LCTServerMessageProxy Card(int modelId, byte port = 1)
        {
            DeviceStore store = DeviceStore.Instance;
            // This clears the shared DeviceStore.Instance. The "Device" collection keeps tests
            // that use it from running at the same time.
            store.Clear();
            store.AddDevice(DeviceKind.SendingCard, 0);
            store.AddDevice(DeviceKind.ReceivingCard, 0, port, 0);
            // The model ID is written low byte first: 18004 = 0x4654 gives bytes 0x54, 0x46.
            store.Write(DeviceKind.ReceivingCard, 0, port, 0, 0x02000500, new[] { (byte)modelId, (byte)(modelId >> 8) });
            var proxy = new LCTServerMessageProxy();
            // Only COM1 is registered, so a read through COM2 finds no equipment.
            proxy.EquipmentTable["COM1"] = new EquipmentInfo { EquipTypeCount = 1 };
            return proxy;
        }

        /// <summary>
        /// The decode chip's code goes under ChipType 1 and the drive chip's under ChipType 2, both
        /// as hex text.
        /// </summary>
        private static ScannerConfigItem Program(string name, string moduleId, string file, string decode, string drive)
        {
            return new ScannerConfigItem
            {
                Name = name,
                ModuleID = moduleId,
                PackagePath = "Pkg\\" + name + "\\" + file,
                ChipSupports = new List<ChipSupportsItem>
                {
                    new ChipSupportsItem { ChipType = 1, ChipCode = decode },
                    new ChipSupportsItem { ChipType = 2, ChipCode = drive },
                },
            };
        }

        [Fact]
        public void ReadsTheFirstCardsModelIdRemarkHardwareIdAndNcpSupport()
        {
            // Model 18004 on port 1 (port 0 is empty): its remark is read from the FPGA program information.
            LCTServerMessageProxy proxy = Card(18004);
            byte[] info = new byte[256];
            // The remark text starts at byte 8 of the 256-byte block.
            Encoding.UTF8.GetBytes("DH7508 R5").CopyTo(info, 8);
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 1, 0, 0x08000000, info);
            Assert.True(new Matching(proxy, "COM1").GetScanBdId(false, out int modelId, out int hardwareId));
            Assert.Equal(18004, modelId);
            Assert.Equal("DH7508 R5", Matching.ScanBdVersion.Remark);

            // Model 18455 on a cloud upgrade: the hardware ID instead; bit 4 of the feature byte is NCP.
            proxy = Card(18455);
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 1, 0, 0x02000509, new byte[] { 2 });
            // The value 0x10 sets bit 4 only.
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 1, 0, 0x0200050A, new byte[] { 0x10 });
            Assert.True(new Matching(proxy, "COM1").GetScanBdId(true, out modelId, out hardwareId));
            Assert.Equal(new[] { 18455, 2 }, new[] { modelId, hardwareId });
            Assert.True(new Matching().IsSupNcp(proxy, "COM1"));

            // A link the service has not connected reads nothing.
            Assert.False(new Matching(proxy, "COM2").GetScanBdId(false, out modelId, out hardwareId));
            // A failed read leaves modelId at -1.
            Assert.Equal(-1, modelId);
        }

        [Fact]
        public void MatchesThePackagesProgramsToTheCardAndListsItsOwnModelLastNewestFirst()
        {
            // 0x0A1B: a module ID with hex letters and under 0x1000, written "0A1B" in the package.
            Assert.True(new Matching(Card(0x0A1B), "COM1").GetScanBdId(false, out int modelId, out _));
            var package = new MultiPackage
            {
                ScannerConfig = new List<ScannerConfigItem>
                {
                    Program("R5", "0A1B", "R5_V1.0.0.2", "1A", "2B"),
                    Program("R5", "0A1B", "R5_V1.1.0.1", "1A", "2B"),
                    Program("R6", "0C00", "R6_V0.5.0.1", "1A", "2B"),
                    Program("R7", "0A1B", "R7_V1.0.0.1", "1A", "3C"),
                },
            };
            var matching = new Matching();

            // Drive 0x2B and decode 0x1A match codes "2B" and "1A". R7 fails on its drive code 3C
            // and R6 on its module ID, so two R5 files remain.
            Assert.Equal(AutoMatchResult.MatchSuccess, matching.MatchProgram("", modelId, true, 0x2B, 0x1A, package, out List<string> files));
            Assert.Equal(new[] { "R5_V1.0.0.2", "R5_V1.1.0.1" }, files);
            Assert.Equal("R5_V1.1.0.1", matching.SelectBest(files, package));

            // By the chips alone: other models first, then the card's own by name, newest first.
            Assert.Equal(AutoMatchResult.MatchSuccess, matching.MatchProgram("", modelId, false, 0x2B, 0x1A, package, out files));
            Assert.Equal(new[] { "R6_V0.5.0.1", "R5_V1.1.0.1", "R5_V1.0.0.2" },
                matching.GetDataSourse(files, package).Select(p => p.ProgramName));

            // Module 0x0B00 matches no program, so the result is ModelIdFail. A drive chip of -1
            // gives NoMatch. A drive chip of 0x4D, which is in no chip list, gives MatchFail.
            Assert.Equal(AutoMatchResult.ModelIdFail, matching.MatchProgram("", 0x0B00, true, 0x2B, 0x1A, package, out files));
            Assert.Equal(AutoMatchResult.NoMatch, matching.MatchProgram("", modelId, true, -1, 0x1A, package, out files));
            Assert.Equal(AutoMatchResult.MatchFail, matching.MatchProgram("", modelId, true, 0x4D, 0x1A, package, out files));
        }

        [Fact]
        public void AsksTheCloudForUpgradeFilesAndSortsThemByTypeModelAndVersion()
        {
            // Each run gets its own folder, which is deleted in finally.
            string root = Path.Combine(Path.GetTempPath(), "MultiProgramUpdatingTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "cn"));
            // Drive IC 43 is 0x2B and decoding IC 26 is 0x1A, the same chips as the package test.
            string card = "\"receivingCards\":[{\"modelId\":2587}],\"driveIcs\":[{\"id\":43}],\"decodingIcs\":[{\"id\":26}]";
            File.WriteAllText(Path.Combine(root, "cn", "upgradefiles.json"), "[" + string.Join(",",
                "{\"fileName\":\"MRV_V1.0.0.2\",\"filePath\":\"files/1\",\"versionType\":1,\"scope\":1," + card + "}",
                "{\"fileName\":\"MRV_V1.2.0.1\",\"filePath\":\"files/2\",\"versionType\":1,\"scope\":1," + card + "}",
                "{\"fileName\":\"OTHER_V3.0.0.1\",\"filePath\":\"files/3\",\"versionType\":1,\"scope\":1,\"receivingCards\":[{\"modelId\":99}]}",
                "{\"fileName\":\"MRV_V1.1.0.1\",\"filePath\":\"files/4\",\"versionType\":2,\"scope\":1," + card + "}",
                "{\"fileName\":\"MRV_V9.0.0.1\",\"filePath\":\"files/5\",\"versionType\":1,\"scope\":2," + card + "}") + "]");
            try
            {
                using (MachineWide.Hold())
                using (new CloudServer(ConfigurationManager.AppSettings["CloudServerAddress"], root))
                {
                    var cloud = new CloudUpgradeContext { ModelId = 2587 };
                    var ask = new CloudRequestParam { Scope = ScopeType.China, FunctionId = -1 };
                    Assert.True(cloud.GetUpgradeFile(ask, "cn", out List<UpgradeFileInfo> found));
                    // The scope 2 file is left out. Type 1 files come first, with the card's own
                    // model newest first and then the other model. The type 2 file comes last.
                    Assert.Equal(new[] { "MRV_V1.2.0.1", "MRV_V1.0.0.2", "OTHER_V3.0.0.1", "MRV_V1.1.0.1" },
                        cloud.GetDataSourse(found).Select(p => p.ProgramName));
                    Assert.Equal("files/4", cloud.GetDataSourse(found).Last().ProgramPath);
                    // The pick is the highest version, even though it belongs to another model.
                    Assert.Equal("OTHER_V3.0.0.1", cloud.SelectBest(found).FileName);

                    ask.DriverIC = 44;
                    Assert.True(cloud.GetUpgradeFile(ask, "cn", out found));
                    Assert.Empty(found);
                }
                // No server: the request fails.
                Assert.False(new CloudUpgradeContext().GetUpgradeFile(new CloudRequestParam(), "cn", out _));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void NamesCardModelsComparesVersionsAndDropsChipsWithoutADll()
        {
            // ScanBoardConfig reads its card-model table from the host program's Config folder.
            IDisposable machine = MachineWide.Hold();
            string config = Path.Combine(Application.StartupPath, "Config");
            string table = Path.Combine(config, "ScanBordInfo.xml");
            // What exists is recorded first so finally can restore it: old text is written back, a
            // file new to an existing folder is deleted, and a folder made here is removed whole.
            bool hadConfig = Directory.Exists(config);
            string kept = File.Exists(table) ? File.ReadAllText(table) : null;
            Directory.CreateDirectory(config);
            File.WriteAllText(table, "<ArrayOfScanBordInfo>"
                + "<ScanBordInfo><ModuleID>18455</ModuleID><HardWareID>8</HardWareID><ScanBordName>MRV_8</ScanBordName></ScanBordInfo>"
                + "<ScanBordInfo><ModuleID>18455</ModuleID><HardWareID>9</HardWareID><ScanBordName>MRV_9</ScanBordName></ScanBordInfo>"
                + "<ScanBordInfo><ModuleID>2587</ModuleID><HardWareID>0</HardWareID><ScanBordName>R5</ScanBordName></ScanBordInfo>"
                + "</ArrayOfScanBordInfo>");
            try
            {
                var cloud = new CloudUpgradeContext();
                Assert.Equal("MRV_9", cloud.GetScanBoardNameByModuleID(18455, 9));
                // Neither 4 nor 3 is listed under 18455, yet they answer differently. 2587 has
                // only hardware 0 listed and still answers R5 for 7.
                Assert.Equal("_NV_V", cloud.GetScanBoardNameByModuleID(18455, 4));
                Assert.Equal("R5", cloud.GetScanBoardNameByModuleID(2587, 7));
                Assert.Equal("", cloud.GetScanBoardNameByModuleID(18455, 3));
            }
            finally
            {
                if (kept != null)
                    File.WriteAllText(table, kept);
                else if (hadConfig)
                    File.Delete(table);
                else
                    Directory.Delete(config, true);
                // The hold is released only after the table is restored.
                machine.Dispose();
            }

            // A release (PATCH 0) outranks the builds of its V.DEV.
            var common = new CommonFunction();
            Assert.Equal("1.2.0.0", common.CompareVersion("1.2.0.0", "1.2.5.3"));
            Assert.Equal(new[] { "X_V1.0.0.3", "X_V1.0.0.0", "X_V2.0.0.1" },
                common.SortVersion(new List<string> { "X_V1.0.0.3", "X_V2.0.0.1", "X_V1.0.0.0" }));

            // One-byte chips need their DLL; two-byte chips are kept. The chip loader reads every
            // type of the loaded assemblies: in an AppDomain of its own (TestIsolation.cs).
            OwnDomain.Run(DropsOneByteChipsWithoutADll);
        }

        private static void DropsOneByteChipsWithoutADll()
        {
            // 0x21 and 0x22 fit in one byte; 0x150 needs two. Only 0x21 has a loaded type, so 0x22
            // is the one dropped.
            var chips = new List<ChipSource> { new ChipSource { ChipType = (ChipType)0x21 }, new ChipSource { ChipType = (ChipType)0x22 },
                new ChipSource { ChipType = (ChipType)0x150 } };
            // The chips are removed from the list it is given.
            new IcSelect().RemoveChipWithoutDll(chips);
            Assert.Equal(new[] { 0x21, 0x150 }, chips.Select(c => (int)c.ChipType));
        }
    }
}

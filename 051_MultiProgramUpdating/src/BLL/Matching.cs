/*
 * Reads the model ID of the first cascaded scan board through a server proxy and selects program
 * packages from a MultiPackage manifest that fit it. GetScanBdId stores the ID in the static
 * ModelId and, for three model IDs, the board remark in the static ScanBdVersion. Both statics are
 * shared by every instance. MatchIdAndIc and SortFile read them, so GetScanBdId has to run first.
 * MatchProgram picks a matching rule; each rule yields file names, the last backslash segment of a
 * PackagePath. GetDataSourse orders those names and wraps them as ProgramInfo, and SelectBest
 * picks the highest version.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using MultiProgramUpdating.Model;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.ProtocolEnum;
using SyveTra.Message.Client;
using Nova.Windows.Forms;
using MultiProgramUpdating.Common;
using SyveTra.GigabitSystem.ChipMaker;
using LCT.DataManager.CommonDataManager;
using SyveTra.GigabitSystem.Log;
using SyveTra.GigabitSystem.ChipDataClass.ChipCommonData;
using MultiProgramUpdating.BLL;

namespace MultiProgramUpdating.BLL
{
    /// <summary>
    /// 获取扫描板ID
    /// </summary>
    public class Matching
    {
        private ILCTServerBaseProxy _serverProxy;
        private string _selectedPortName = string.Empty;
        private CommonFunction _commonFunction = new CommonFunction();

        /// <summary>
        /// Static, so the last board read by any instance decides the ID used by SortFile; -1 means
        /// no successful read.
        /// </summary>
        public static int ModelId { get; private set; } = -1;
        /// <summary>
        /// Set only when a remark is read successfully; a failed read keeps whatever an earlier
        /// call stored.
        /// </summary>
        public static VersionItem ScanBdVersion { get; private set; }
        /// <summary>
        /// These three model IDs get remark-dependent matching; the last also reads a hardware ID
        /// during cloud upgrades.
        /// </summary>
        private const int _idDh7508 = 18004;
        private const int _idDh7512 = 18000; 
        private const int _idMrv532 = 18455;

        /// <summary>
        /// Both values are required by GetScanBdId; the parameterless constructor leaves the proxy
        /// null, so GetScanBdId returns false on such an instance.
        /// </summary>
        public Matching(ILCTServerBaseProxy serverProxy, string selectedPortName)
        {
            _serverProxy = serverProxy;
            _selectedPortName = selectedPortName;
        }
        public Matching()
        {

        }
        /// <summary>
        /// 获取扫描板ID,
        /// </summary>
        /// <param name="isCloudUpgrade"></param>
        /// <param name="modelId"></param>
        /// <param name="hardwarID"></param>
        /// <returns></returns>
        public bool GetScanBdId(bool isCloudUpgrade , out int modelId, out int hardwarID)
        {
            // Both outputs start at -1 so a missing proxy, table or port entry reports -1 for
            // each.
            modelId = -1;
            hardwarID = -1;
            if (_serverProxy == null || _serverProxy.EquipmentTable == null || !_serverProxy.EquipmentTable.ContainsKey(_selectedPortName))
            {
                return false;
            }
            int equipTypeCount = _serverProxy.EquipmentTable[_selectedPortName].EquipTypeCount;
            //获取第一级联的扫描板
            ScanBoardPositionNew link = new LCT.DataManager.CommonDataManager.HardWareFirstLink().GetFirstLinkScanBdPos(_serverProxy, _selectedPortName, equipTypeCount);
            // From here a failure leaves modelId at 0, while the static ModelId only turns -1 when
            // the ID read fails.
            modelId = 0;
            if (string.IsNullOrEmpty(link.SelectedPortName))
            {
                SystemLogCtrl.Error("通信口为空，获取Link失败");
                return false;
            }
            //获取ModelID
            ReadScanBdData readData = new ReadScanBdData();
            if (readData.ReadScanBdId(_serverProxy, link, out byte[] data))
            {
                // The ID is little-endian: bytes 0x54, 0x46 give 0x54 + (0x46 << 8) = 0x4654 =
                // 18004.
                modelId = data[0] + (data[1] << 8);
                ModelId = modelId;
                // For a cloud upgrade of this model the hardware ID is read instead of the remark,
                // so ScanBdVersion is not refreshed on that path.
                if (isCloudUpgrade && ModelId == _idMrv532)
                {
                    hardwarID = GetHardwarID(link);
                }
                else
                {
                    // Reads the remark only for the three listed IDs; for other boards hardwarID
                    // stays -1.
                    GetScanBdRemark(link);
                }
                return true;
            }
            else
            {
                // The static is cleared so later matching and sorting do not use a previous
                // board's ID.
                ModelId = -1;
                SystemLogCtrl.Error("回读ModelId失败");
                return false;
            }
        }

        private void GetScanBdRemark(ScanBoardPositionNew scanBdPos)
        {
            if (ModelId == _idDh7508 || ModelId == _idDh7512 || ModelId == _idMrv532)
            {
                ReadScanBdData readData = new ReadScanBdData();
                if (readData.ReadScanBdRemark(_serverProxy, scanBdPos, out VersionItem data))
                {
                    ScanBdVersion = data;
                }
            }
        }

        private int GetHardwarID(ScanBoardPositionNew scanBdPos)
        {
            ReadScanBdData readData = new ReadScanBdData();
            return readData.GetHardwarID(_serverProxy, scanBdPos);
        }
        /// <summary>
        /// 读取扫描板支持的NCP隔离状态
        /// </summary>
        /// <param name="serverProxy"></param>
        /// <param name="selectedPortName"></param>
        /// <returns></returns>
        public bool IsSupNcp(ILCTServerBaseProxy serverProxy, string selectedPortName)
        {
            // Uses the proxy and port passed in, not the instance fields, so this works on an
            // instance built with the parameterless constructor.
            if (serverProxy == null || serverProxy.EquipmentTable == null || !serverProxy.EquipmentTable.ContainsKey(selectedPortName))
            {
                SystemLogCtrl.Error("服务异常");
                return false;
            }
            int equipTypeCount = serverProxy.EquipmentTable[selectedPortName].EquipTypeCount;
            //获取第一级联的扫描板
            ScanBoardPositionNew link = new LCT.DataManager.CommonDataManager.HardWareFirstLink().GetFirstLinkScanBdPos(serverProxy, selectedPortName, equipTypeCount);
            if (string.IsNullOrEmpty(link.SelectedPortName))
            {
                SystemLogCtrl.Error("通信口为空，获取Link失败");
                return false;
            }
            ReadScanBdData readData = new ReadScanBdData();
            // Only the first byte of the feature list is inspected.
            if (readData.ReadSupportNcp(serverProxy, link, out byte[] data))
            {
                //判断bit4
                if ((data[0] & 0x10) == 0x10)
                {
                    // Reached when bit 4 is set: 0x13 & 0x10 = 0x10 gives true, while 0x0F gives
                    // false.
                    return true;
                }
                else
                {
                    SystemLogCtrl.Error("回读成功，不支持NCP隔离");
                    return false;
                }
            }
            else
            {
                SystemLogCtrl.Error("回读功能列表失败");
                return false;
            }
        }

        /// <summary>
        /// 程序匹配方用户选择，可以多种搭配，比如全自动/手动，解压ID/IC，
        /// 和全自动在此基础上加一个判断再调用此方法
        /// </summary>
        /// <param name="isAuto">匹配规则：是否自动</param>
        /// <param name="driver">匹配规则：驱动IC，-1则未选中</param>
        /// <param name="decode">匹配规则：解包IC,-1则未选中</param>
        /// <param name="loadFile">待匹配的发送文件</param>
        /// <param name="matchFile">匹配后的发送文件</param>
        /// <returns></returns>
        public AutoMatchResult MatchProgram(string msg, int modelId, bool isAuto, int driver, int decode, MultiPackage loadFile, out List<string> matchFile)
        {
            // Assigned up front so every return path hands back a list, never null.
            matchFile = new List<string>();
            if (isAuto)
            {
                //先判断有没有ModelID，有才能走下去
                if (MatchModelId(modelId, loadFile, out matchFile) == 0)
                {
                    // In automatic mode, a manifest without any package for this ModuleID stops
                    // matching before IC values are checked.
                    return AutoMatchResult.ModelIdFail;
                }
                else
                {
                    //ID
                    //如果解包或驱动IC没有读到，返回失败
                    if (driver == -1 || decode == -1)
                    {
                        // Automatic matching needs both ICs; a single known IC is not enough.
                        return AutoMatchResult.NoMatch;
                    }
                    //ModelID 和 IC匹配，有此判断driver decode 都不为-1就一定能读到
                    MatchIdAndIc(modelId, driver, decode, loadFile, out matchFile);
                }
            }
            else
            {
                //两种IC都为-1 时，用户选择所有，匹配所有，其他情况匹配选择的
                if (driver == -1 && decode == -1)
                {
                    // In manual mode, no IC selected means every package in the manifest is
                    // offered.
                    MatchAll(loadFile, out matchFile);
                }
                else
                {
                    //IC
                    MatchIc(driver, decode, loadFile, out matchFile);
                }
            }

            // Any rule that yields no file names ends as MatchFail, including the IC rules in
            // automatic mode.
            if (matchFile.Count == 0)
            {
                return AutoMatchResult.MatchFail;
            }
            else
            {
                return AutoMatchResult.MatchSuccess;
            }
        }

        /// <summary>
        /// 匹配信息（根据id和IC）
        /// </summary>
        /// <param name="loadFile">文件清单内容</param>
        /// <param name="matchFile">匹配后返回的待发送文件</param>
        /// <returns>匹配后发送文件的数量</returns>
        public int MatchIdAndIc(int modelId, int driver, int decode, MultiPackage loadFile, out List<string> matchFile)
        {
            // The upper-case four-digit hex, e.g. 18004 becomes "4654", must equal ModuleID
            // exactly, as in MatchModelId and SortFile.
            string modelIdString = modelId.ToString("X4");
            // Decode and driver hits are collected separately and combined after the loop.
            matchFile = new List<string>();
            var decodeFile = new List<string>();
            var driverFile = new List<string>();
            foreach (ScannerConfigItem scannerConfig in loadFile.ScannerConfig)
            {
                // A modelId of -1 accepts every scanner configuration, turning this into pure IC
                // matching.
                if (modelId == -1 || modelIdString.Equals(scannerConfig.ModuleID))
                {
                    //如果是内蒙特殊扫描板，需要IC和固件的组合去匹配
                    foreach (ChipSupportsItem icItem in scannerConfig.ChipSupports)
                    {
                        // For these models, the remark read into ScanBdVersion (empty when none
                        // was read) must contain the package path's second segment for a package
                        // to be accepted.
                        if (modelId == _idDh7508 || modelId == _idDh7512 || modelId == _idMrv532)
                        {
                            string scanBdRemark = ScanBdVersion?.Remark ?? string.Empty;
                            // Each IC type is checked against the same chip entry; an entry only
                            // lands in the list for its own ChipType.
                            MatchIcDependName(scanBdRemark, decode, (int)Il6162Type.Decode, scannerConfig, icItem, ref decodeFile);
                            MatchIcDependName(scanBdRemark, driver, (int)Il6162Type.Drive, scannerConfig, icItem, ref driverFile);
                        }
                        else
                        {
                            //如果有一个不为-1 只能有这个IC匹配，有此判断driver decode 都不为-1就一定能读到
                            MatchOneIc(decode, (int)Il6162Type.Decode, scannerConfig, icItem, ref decodeFile);
                            MatchOneIc(driver, (int)Il6162Type.Drive, scannerConfig, icItem, ref driverFile);
                        }

                    }
                } 
            }
            //取交集
            if (driver == -1)
            {
                // When only the decoder is known its hits are used alone; with both -1 this list
                // is empty, so the count is 0.
                matchFile = decodeFile;
            }
            else if (decode == -1)
            {
                matchFile = driverFile;
            }
            else
            {
                // Both ICs known: a package must appear in both lists.
                matchFile = FindCommonFile(decodeFile, driverFile);
            }
            return matchFile.Count;
        }

        /// <summary>
        /// 匹配IC内容
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="decode"></param>
        /// <param name="loadFile"></param>
        /// <param name="matchFile"></param>
        /// <returns></returns>
        public int MatchIc(int driver, int decode, MultiPackage loadFile, out List<string> matchFile)
        {
            matchFile = new List<string>();
            var decodeFile = new List<string>();
            var driverFile = new List<string>();
            // Unlike MatchIdAndIc, the ModuleID is ignored, so packages for any model can match.
            foreach (ScannerConfigItem scannerConfig in loadFile.ScannerConfig)
            {
                foreach (ChipSupportsItem icItem in scannerConfig.ChipSupports)
                {
                    MatchOneIc(decode, (int)Il6162Type.Decode, scannerConfig, icItem, ref decodeFile);
                    MatchOneIc(driver, (int)Il6162Type.Drive, scannerConfig, icItem, ref driverFile);
                }
            }
            //如果有一个不为-1 只能有这个IC匹配
            //取交集
            if (driver == -1)
            {
                // Same choice as in MatchIdAndIc: one IC alone, or the intersection when both are
                // given.
                matchFile = decodeFile;
            }
            else if (decode == -1)
            {
                matchFile = driverFile;
            }
            else
            {
                matchFile = FindCommonFile(decodeFile, driverFile);
            }
            return matchFile.Count;
        }

        /// <summary>
        /// 匹配所有
        /// </summary>
        /// <param name="loadFile"></param>
        /// <param name="matchFile"></param>
        /// <returns></returns>
        public int MatchAll(MultiPackage loadFile, out List<string> matchFile)
        {
            // A null manifest yields an empty list instead of throwing.
            if (loadFile == null)
            {
                matchFile = new List<string>();
                return 0;
            }
            matchFile = new List<string>();
            foreach (ScannerConfigItem scannerConfig in loadFile.ScannerConfig)
            {
                // The file name is the last backslash segment; a path without a backslash is taken
                // whole.
                string[] bin = scannerConfig.PackagePath.Split('\\');
                matchFile.Add(bin[bin.Length - 1]);
            }

            return matchFile.Count;
        }

        /// <summary>
        /// 匹配IC
        /// </summary>
        /// <param name="icName">扫描板上回读IC</param>
        /// <param name="icType">IC1解包驱动IC2</param>
        /// <param name="matchFile">存放匹配到的程序</param>
        private void MatchOneIc(int icName, int icType, ScannerConfigItem scannerConfig, ChipSupportsItem icItem, ref List<string> matchFile)
        {
            // -1 means the IC was not selected or not read, so nothing is added.
            if (icName != -1)
            {
                // ChipCode is hex text: "1A" parses to 26 and must equal icName; text that is not
                // hex makes Convert.ToInt32 throw.
                if (icItem.ChipType == icType && Convert.ToInt32(icItem.ChipCode, 16) == icName)
                {
                    // Paths without a backslash are skipped here, though MatchAll would accept
                    // them.
                    if (!string.IsNullOrEmpty(scannerConfig.PackagePath) && scannerConfig.PackagePath.Contains("\\"))
                    {
                        string[] split = scannerConfig.PackagePath.Split('\\');
                        matchFile.Add(split[split.Length - 1]);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same IC test as MatchOneIc and then also requires the board remark to
        /// contain the package path's second segment.
        /// </summary>
        private void MatchIcDependName(string scanBdRemark, int icName, int icType, ScannerConfigItem scannerConfig, ChipSupportsItem icItem, ref List<string> matchFile)
        {
            if (icName != -1)
            {
                if (icItem.ChipType == icType && Convert.ToInt32(icItem.ChipCode, 16) == icName)
                {
                    if (!string.IsNullOrEmpty(scannerConfig.PackagePath) && scannerConfig.PackagePath.Contains("\\"))
                    {
                        string[] split = scannerConfig.PackagePath.Split('\\');
                        // The length check always passes after the Contains test above. For
                        // "Pkg\\A1\\x.bin", split[1] is "A1", and the file is accepted only if the
                        // remark contains "A1".
                        if (split.Length >= 2 && scanBdRemark.Contains(split[1]))
                        {
                            matchFile.Add(split[split.Length - 1]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 匹配ID
        /// </summary>
        /// <param name="modelId">扫描板ID</param>
        /// <param name="loadFile">文件清单对象</param>
        /// <param name="matchFile">匹配完成的发送文件</param>
        /// <returns>匹配后发送文件的数量</returns>
        private int MatchModelId(int modelId, MultiPackage loadFile, out List<string> matchFile)
        {
            // Formatted as at least four upper-case hex digits, so 18004 gives "4654"; a
            // lower-case ModuleID such as "4654" written as "465a" would not match.
            string modelIdString = modelId.ToString("X4");
            matchFile = new List<string>();
            foreach (ScannerConfigItem scannerConfig in loadFile.ScannerConfig)
            {
                // ModuleID is compared case-sensitively to the upper-case four-digit hex ID.
                if (modelIdString.Equals(scannerConfig.ModuleID))
                {
                    string[] bin = scannerConfig.PackagePath.Split('\\');
                    // A configuration's file name is added once for each matching configuration,
                    // so repeated paths give repeated names.
                    matchFile.Add(bin[bin.Length - 1]);
                }
            }
            return matchFile.Count;
        }

        /// <summary>
        /// 获取交集
        /// </summary>
        /// <param name="decodeFile"></param>
        /// <param name="driverFile"></param>
        /// <returns></returns>
        private List<string> FindCommonFile(List<string> decodeFile, List<string> driverFile)
        {
            // Keeps the order of decodeFile; the break adds each decode entry at most once, but
            // repeated decode entries stay repeated: [a, b, a] against [a] gives [a, a].
            List<string> commonFile = new List<string>();
            for (int i = 0; i < decodeFile.Count; i++)
            {
                for (int j = 0; j < driverFile.Count; j++)
                {
                    if (decodeFile[i] == driverFile[j])
                    {
                        commonFile.Add(decodeFile[i]);
                        break;
                    }
                }
            }
            return commonFile;
        }

        /// <summary>
        /// 选择匹配的程序中最新的
        /// </summary>
        /// <param name="matchFile"></param>
        /// <returns></returns>
        public string SelectBest(List<string> matchFile, MultiPackage loadFile)
        {
            // The version is the text after the last underscore of the first configuration whose
            // path contains the name, with each 'V' turned into a space: "..._V1.0.5" gives "
            // 1.0.5". matchFile must not be empty, or matchFile[0] throws.
            string best = loadFile.ScannerConfig.Find(a => a.PackagePath.Contains(matchFile[0])).PackagePath.Split('_')[loadFile.ScannerConfig.Find(a => a.PackagePath.Contains(matchFile[0])).PackagePath.Split('_').Length - 1].Replace('V', ' ');
            int index = 0;
            for (int i = 1; i < matchFile.Count; i++)
            {
                string tempVersion = loadFile.ScannerConfig.Find(a => a.PackagePath.Contains(matchFile[i])).PackagePath.Split('_')[loadFile.ScannerConfig.Find(a => a.PackagePath.Contains(matchFile[i])).PackagePath.Split('_').Length - 1].Replace('V', ' ');
                //比较
                string b = _commonFunction.CompareVersion(best, tempVersion);
                // CompareVersion's result is taken as the winner; when it equals the current best
                // text, the earlier file is kept.
                if (b != best)//best较小，需要改变best
                {
                    best = b;
                    index = i;
                }
            }
            // Returns the file name from matchFile, not the version text.
            return matchFile[index];
        }

        /// <summary>
        /// 匹配文件排序
        /// </summary>
        /// <param name="matchFile"></param>
        /// <param name="loadFile"></param>
        /// <returns></returns>
        private List<string> SortFile(List<string> matchFile, MultiPackage loadFile)
        {
            // Groups configurations by board name; the Select passes each group through unchanged.
            var groupByScanBdName = loadFile.ScannerConfig.GroupBy(scannerConfigItem => scannerConfigItem.Name).Select(scannerConfigs => scannerConfigs);
            List<string> noModuleID = new List<string>();
            List<string> resultFile = new List<string>();
            //先找到一样的NET
            foreach (var group in groupByScanBdName)
            {
                List<string> hasModuleID = new List<string>();
                // Every configuration in the group is checked against every matched name, so a
                // name contained in several paths is collected several times.
                for (int i = 0; i < group.Count(); i++)
                {
                    SortByScanBdName(group, i, matchFile, ref noModuleID, ref hasModuleID);
                }
                if (hasModuleID.Count > 0)
                {
                    // Each group's names with the board's ModuleID are sorted and reversed before
                    // being appended, group by group in manifest order.
                    _commonFunction.SortVersion(hasModuleID);
                    hasModuleID.Reverse();
                    resultFile.AddRange(hasModuleID);
                }
            }
            if (noModuleID.Count > 0)
            {
                _commonFunction.SortVersion(noModuleID);
                // Names from configurations with another ModuleID are pooled across all groups and
                // sorted the same way.
                noModuleID.Reverse();
            }
            // The pooled names come first and the per-group names follow.
            noModuleID.AddRange(resultFile);
            return noModuleID;
        }

        /// <summary>
        /// 相同扫描板名字分两组，有前缀和没前缀，这样保证 相同扫描板名字时
        /// 有前缀的排前面，从而能在升级时将选项加入已经升的选项之前且只有相同扫描板名字
        /// 才能升级，不影响其他不同扫描板升级
        /// </summary>
        /// <param name="group"></param>
        /// <param name="index"></param>
        /// <param name="matchFile"></param>
        /// <param name="noModuleID"></param>
        /// <param name="hasModuleID"></param>
        private void SortByScanBdName(IGrouping<string, ScannerConfigItem> group, int index, List<string> matchFile, ref List<string> noModuleID, ref List<string> hasModuleID)
        {
            ScannerConfigItem scannerConfig = group.ElementAt(index);
            for (int j = 0; j < matchFile.Count; j++)
            {
                if (scannerConfig.PackagePath.Contains(matchFile[j]))
                {
                    // Compares against the static ModelId, so the result depends on the most
                    // recent GetScanBdId call.
                    if (scannerConfig.ModuleID== ModelId.ToString("X4"))
                    {
                        hasModuleID.Add(matchFile[j]);
                    }
                    else
                    {
                        noModuleID.Add(matchFile[j]);
                    }
                }
            }
        }

        /// <summary>
        /// 匹配生成返回的数据
        /// </summary>
        /// <param name="matchFile"></param>
        /// <param name="loadFile"></param>
        /// <returns></returns>
        public List<ProgramInfo> GetDataSourse(List<string> matchFile, MultiPackage loadFile)
        {
            List<ProgramInfo> programs=new List<ProgramInfo>();
            // Returns early so SortFile is never run on an empty list.
            if (matchFile.Count == 0)
                return programs;
            matchFile = SortFile(matchFile, loadFile);
            for (int i = 0; i < matchFile.Count; i++)
            {
                // Only the first configuration whose path contains the name produces an entry; its
                // own last path segment becomes ProgramName.
                foreach (ScannerConfigItem scannerConfig in loadFile.ScannerConfig)
                {
                    string[] bin = scannerConfig.PackagePath.Split('\\');
                    //获取NET文件名
                    if (scannerConfig.PackagePath.Contains(matchFile[i]))
                    {
                        ProgramInfo program = new ProgramInfo();
                        program.ProgramName = bin[bin.Length - 1];
                        programs.Add(program);
                        break;
                    }
                }
            }
            return programs;
        }
    }
}

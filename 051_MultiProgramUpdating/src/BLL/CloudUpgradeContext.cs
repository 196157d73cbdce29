/*
 * Fetches firmware package lists from a cloud service and orders them as rows for display.
 * GetUpgradeFile sends a serialized CloudRequestParam through the HTTP client and maps each
 * returned cloud file into an UpgradeFileInfo. GetDataSourse groups those files by type. Within
 * each type it puts files whose ModelId equals this context's ModelId before the rest, and orders
 * each part by file-name prefix and then by newest version. ModelId must be set before
 * GetDataSourse, because the split compares against it. SelectBest and GetScanBoardNameByModuleID
 * work on their own: one picks the newest file, the other looks up a scan board name from a config
 * file.
 */
using LCT.Utils.Helpers;
using MultiProgramUpdating.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MultiProgramUpdating.BLL
{
    public class CloudUpgradeContext
    {
        /// <summary>
        /// Supplies the version comparison and in-place version sort used by SelectBest and
        /// SortUpgradeFile.
        /// </summary>
        private readonly CommonFunction _commonFunction = new CommonFunction();

        private readonly SyveTra.GigabitSystem.CloudServerManager.BackupRestoreHttpClient _httpClient = new SyveTra.GigabitSystem.CloudServerManager.BackupRestoreHttpClient();
        /// <summary>
        /// These three values are compared only against scanHardwareID in
        /// GetScanBoardNameByModuleID; a match on any of them returns DEFNAME without reading the
        /// config file.
        /// </summary>
        private const int NV7508 = 1;
        private const int NV7512 = 2;
        private const int NV7516 = 4;
        private const string DEFNAME = "_NV_V";

        //接收卡型号
        public int ModelId { get; set; }


        /// <summary>
        /// Returns false only when the response is empty or an exception is raised. When the cloud
        /// matches nothing it returns true with an empty list. upgradeFiles is assigned before the
        /// try, so callers get a non-null list even on failure.
        /// </summary>
        public bool GetUpgradeFile(Model.CloudRequestParam cloudRequestParam, string node, out List<Model.UpgradeFileInfo> upgradeFiles)
        {
            upgradeFiles = new List<Model.UpgradeFileInfo>();
            // Declared outside the try so the catch block can log the raw response that failed to
            // parse.
            string jsonResult = string.Empty;
            try
            {
                //序列化
                string jsonParam = JsonConvert.SerializeObject(cloudRequestParam);
                jsonResult = _httpClient.GetUpgradeFile(node, jsonParam);
                if (string.IsNullOrEmpty(jsonResult))
                {
                    SyveTra.GigabitSystem.Log.SystemLogCtrl.Error("CloudUpgradeContext >> GetUpgradeFile >> 获取接收卡固件包失败：云端请求失败！");
                    return false;
                }
                //反序列化
                var cloudResult = JsonConvert.DeserializeObject<Model.CloudResultModel>(jsonResult);
                // A total of zero counts as success with no files. The loop below walks
                // CloudFileList, not FileCount, so a null list with a nonzero total throws inside
                // the try and ends in false.
                if (cloudResult == null || cloudResult.FileCount == 0)
                {
                    SyveTra.GigabitSystem.Log.SystemLogCtrl.Info("CloudUpgradeContext >> GetUpgradeFile >> 云端未匹配到固件包！" + jsonResult);
                    return true;
                }

                foreach (Model.CloudFileInfo cloudFileInfo in cloudResult.CloudFileList)
                {
                    Model.UpgradeFileInfo upgradeFileInfo = new Model.UpgradeFileInfo();
                    // A plain cast from int with no range check, so a type value the enum doesn't
                    // define is kept as an unnamed enum value.
                    upgradeFileInfo.FileType = (Model.VersionType)cloudFileInfo.VersionType;
                    upgradeFileInfo.FileName = cloudFileInfo.FileName;
                    upgradeFileInfo.DownloadUrl = cloudFileInfo.FilePath;
                    upgradeFileInfo.DecodeIcList = cloudFileInfo.DecodeIcList;
                    upgradeFileInfo.DriveIcList = cloudFileInfo.DriveIcList;
                    if (cloudFileInfo.ReceiveCardList == null || cloudFileInfo.ReceiveCardList.Count == 0)
                    {
                        SyveTra.GigabitSystem.Log.SystemLogCtrl.Error("CloudUpgradeContext >> GetUpgradeFile >> 匹配到云端固件包，但未匹配到接收卡型号！");
                        // FunctionId keeps its default of -1 here. GetDataSourse places such files
                        // in the non-matching part unless the context's ModelId is also 0.
                        upgradeFileInfo.ModelId = 0;
                    }
                    else
                    {

                        // Only the first receiving card is used; any further cards in the list are
                        // ignored.
                        upgradeFileInfo.ModelId = cloudFileInfo.ReceiveCardList[0].ModelId;
                        upgradeFileInfo.FunctionId = cloudFileInfo.ReceiveCardList[0].FunctionId;
                    }
                    upgradeFiles.Add(upgradeFileInfo);
                }
                return true;
            }
            catch (Exception e)
            {
                SyveTra.GigabitSystem.Log.SystemLogCtrl.Error("CloudUpgradeContext >> GetUpgradeFile >> " + e.Message);
                SyveTra.GigabitSystem.Log.SystemLogCtrl.Error("CloudUpgradeContext >> GetUpgradeFile >> 云端返回数据：" + jsonResult);
                return false;
            }
        }

        /// <summary>
        /// Picks the newest file by the name-suffix version. matchFile must be non-empty, or
        /// indexing the first item throws. On a tie of versions written alike the first item is
        /// kept: CompareVersion then returns the later item's version, a string equal to best.
        /// </summary>
        public Model.UpgradeFileInfo SelectBest(List<Model.UpgradeFileInfo> matchFile)
        {
            string[] strArry = matchFile[0].FileName.Split('_');
            string best = strArry[strArry.Length - 1].Replace('V', ' ');
            int bestOfAll = 0;
            for (int i = 1; i < matchFile.Count; i++)
            {
                string[] strArry1 = matchFile[i].FileName.Split('_');
                string v1 = strArry1[strArry1.Length - 1].Replace('V', ' ');

                // CompareVersion returns whichever of its two argument strings is newer. So a
                // result that differs from best means the item at index i is newer, and that item
                // becomes the new best.
                string rs = _commonFunction.CompareVersion(best, v1);
                if (rs != best)
                {
                    best = rs;
                    bestOfAll = i;
                }
            }


            return matchFile[bestOfAll];
        }

        /// <summary>
        /// 获取列表数据源
        /// </summary>
        public List<Model.ProgramInfo> GetDataSourse(List<Model.UpgradeFileInfo> matchFile)
        {
            List<Model.ProgramInfo> programInfoList = new List<Model.ProgramInfo>();
            //如果没有符合条件的固件
            if (matchFile.Count == 0)
            {
                return programInfoList;
            }
            //进行潜在可用固件的排列组合
            List<Model.UpgradeFileInfo> allFiles = new List<Model.UpgradeFileInfo>();

            // File types come out in ascending enum order. Each type contributes its
            // model-matching files first, then the others, so the final row order is type, then
            // match, then prefix, then version descending.
            foreach (var groupFileTypeItem in matchFile.GroupBy(s => s.FileType).OrderBy(s => s.Key).ToList())
            {
                //按ModelId分组
                SortByScanBdModelID(groupFileTypeItem.ToList(), out var hasModuleID, out var noModuleID);
                //处理匹配到的固件
                if(hasModuleID.Count > 0)
                {
                    allFiles.AddRange(this.SortUpgradeFile(hasModuleID));
                }
                //处理没匹配到的固件
                if (noModuleID.Count > 0)
                {
                    allFiles.AddRange(this.SortUpgradeFile(noModuleID));
                }
            }

            //进行展示
            foreach (Model.UpgradeFileInfo info in allFiles)
            {
                // ProgramName's setter also refreshes ProgramNameString, so assigning the name is
                // enough to fill the display text.
                Model.ProgramInfo programInfo = new Model.ProgramInfo();
                programInfo.ProgramName = info.FileName;
                programInfo.ProgramPath = info.DownloadUrl;
                programInfoList.Add(programInfo);
            }
            return programInfoList;
        }


        /// <summary>
        /// 对单个分组的匹配固件排序
        /// </summary>
        private List<Model.UpgradeFileInfo> SortUpgradeFile(List<Model.UpgradeFileInfo> groupFileTypeItem)
        {
            //将文件按表面一致、版本号不同进行分组，按文件名中包含_V符号进行切割，之前的字符串作为key值传给ExtractPrefix方法，返回切割后的字符串
            var groupByNewFileName = groupFileTypeItem.GroupBy(s => ExtractPrefix(s.FileName)).OrderBy(s => s.Key).ToList();
            // The prefix groups are ordered by key, so files that share a base name end up next to
            // each other in the output.
            List<Model.UpgradeFileInfo> fileList = new List<Model.UpgradeFileInfo>();
            foreach (var items in groupByNewFileName)
            {
                // SortVersionCloud sorts the list in place in ascending version order and returns
                // the same instance. The Reverse below therefore turns it into newest-first.
                var upgradeFileInfos = _commonFunction.SortVersionCloud(items.ToList());
               
                //依照降序进行展示，逆序
                upgradeFileInfos.Reverse();
                //具体展示内容由UpgradeFileInfo实现
                fileList.AddRange(upgradeFileInfos);
            }
            return fileList;
        }

        #region  分类逻辑：根据接收卡型号分组
        /// <summary>
        /// Each output list keeps the relative order the files had in group.
        /// </summary>
        private void SortByScanBdModelID(List<Model.UpgradeFileInfo> group, out List<Model.UpgradeFileInfo> hasModuleID, out List<Model.UpgradeFileInfo> noModuleID)
        {
            hasModuleID = new List<Model.UpgradeFileInfo>();
            noModuleID = new List<Model.UpgradeFileInfo>();

            foreach (var groupFileTypeItem in group)
            {
                // A file whose ModelId was set to 0 for lacking receiving cards only matches when
                // this context's ModelId is also 0.
                if (groupFileTypeItem.ModelId == ModelId)
                {
                    hasModuleID.Add(groupFileTypeItem);
                }
                else
                {
                    noModuleID.Add(groupFileTypeItem);
                }
            }
        }

        #endregion

        /// <summary>
        /// 从输入字符串中提取对应的前缀。
        /// </summary>
        /// <param name="input">输入字符串。</param>
        /// <returns>提取的前缀，如果没有找到分隔符，则返回输入字符串本身。</returns>
        private string ExtractPrefix(string input)
        {
            // 查找字符串中 "_V" 的位置
            int index = input.IndexOf("_V");
            // 如果未找到 "_V"，则返回参数字符串
            if (index < 0)
                return input;

            // 提取 "_V" 之前的部分
            return input.Substring(0, index);
        }

        /// <summary>
        /// 根据型号显示默认型号
        /// </summary>
        /// <param name="moduleID"></param>
        /// <returns></returns>
        public string GetScanBoardNameByModuleID(int moduleID, int scanHardwareID)
        {
            // Checked before the config file is read, so these hardware IDs never trigger any file
            // access.
            if (scanHardwareID == NV7508 || scanHardwareID == NV7512|| scanHardwareID == NV7516)
            {
                return DEFNAME;
            }
            ///读取所有项
            List<ScanBoardConfig.ScanBordInfo> scanBordConfigInfos;
            // The file is read again on every call; nothing is cached between lookups.
            ScanBoardConfig.ConfiginfoFile.ReadScanBordInfoFromFile(ScanBoardConfig.ConfiginfoFile.ProgramDataPath + "ScanBordInfo.xml", out scanBordConfigInfos);
            if (scanBordConfigInfos == null || scanBordConfigInfos.Count == 0)
            {
                return string.Empty;
            }
            foreach (var item in scanBordConfigInfos)
            {
                if (item.ModuleID == moduleID)
                {
                    // When the helper flags this module ID, the hardware ID must also match. If it
                    // doesn't, the loop goes on to later entries and may end in an empty string.
                    // Unflagged module IDs return the first entry with that module ID.
                    if (CommonHelper.NVScanBordMouleID(moduleID))//特殊处理
                    {
                        if (item.HardWareID == scanHardwareID)
                        {
                            return item.ScanBordName;
                        }
                    }
                    else
                    {
                        return item.ScanBordName;
                    }
                }
            }
            return string.Empty;
        }

    }
}

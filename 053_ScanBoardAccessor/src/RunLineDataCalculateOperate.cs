/*
 * Builds a scan-board point table from a cabinet's module layout. Modules are ordered by position
 * and their data groups counted. Each group's points are then placed in a group × scan × position
 * grid of X/Y pairs, and the grid is flattened to pixel indexes and packed as little-endian bytes.
 * CalculateTable drives the whole path: it re-seeds each module group's ConnectIndexOfRunLine from
 * ConnectIndex, forces IsLargePayLoad to true, writes the group counts back to the cabinet,
 * reverses the connect order inside each logical group, and fills the grid. Grid slots that no
 * module point reaches keep PumpDataFlag.
 */
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;


namespace ScanBoardAccessor
{
    /// <summary>
    /// 走线点表计算工具类
    /// </summary>
    public class RunLineDataCalculateOperate : AbstractService<RunLineDataCalculateOperate>
    {
        /// <summary>
        ///Flag 
        /// </summary>
        private const int PumpDataFlag = 0x50FFFFFF;

        /// <summary>
        /// 获取最大扫描方式
        /// </summary>
        /// <param name="moduleListInCabinet"></param>
        /// <returns></returns>
        private int GetMaxScanMode(List<ModuleInfo> moduleListInCabinet)
        {
            // Starts at 0, so an empty module list yields 0; CalculateTable then allocates no scan
            // rows and returns an empty table.
            int maxScanMode = 0;     
            foreach (ModuleInfo moduleInfo in moduleListInCabinet)
            {
                // Compares the integer value of each ScanType, so modules whose values are 8 and
                // 16 give 16.
                if (maxScanMode < (Int32)moduleInfo.ScanType)
                {
                    maxScanMode = (Int32)moduleInfo.ScanType;
                }
            }
            return maxScanMode;
        }

        /// <summary>
        /// 获取指定模组配置列别中真实数据组的总数
        /// </summary>
        /// <param name="moduleListInCabinet"></param>
        /// <returns></returns>
        public int GetRealDataGroupCount(List<ModuleInfo> moduleListInCabinet)
        {
            // Collects the distinct non-negative DataGroupInCabinet values; for group ids {0, 2,
            // 2, -1} the count is 2.
            List<int> differentGroupList = new List<int>();

            foreach (ModuleInfo moduleInfo in moduleListInCabinet)
            {
                // Modules with a null or empty group array add nothing.
                if (null != moduleInfo.ModuleGroupInfoArr && moduleInfo.ModuleGroupInfoArr.Length > 0)
                {
                    foreach (ModuleGroupInfo moduleGroupInfo in moduleInfo.ModuleGroupInfoArr)
                    {
                        if (moduleGroupInfo.DataGroupInCabinet >= 0 && !differentGroupList.Contains(moduleGroupInfo.DataGroupInCabinet))
                        {
                            differentGroupList.Add(moduleGroupInfo.DataGroupInCabinet);
                        }
                    }
                }
            }

            return differentGroupList.Count;
        }

        /// <summary>
        /// 获取数据组数量
        /// </summary>
        /// <param name="moduleListInCabinet"></param>
        /// <returns></returns>
        public int GetPhysicalDataGroupCount(List<ModuleInfo> moduleListInCabinet)
        {
            // Holds the highest group id plus one, so gaps are counted: ids 0 and 2 give 3 even
            // though only two groups are used.
            int maxGroupId = 0;

            //遍历每个模组
            foreach (ModuleInfo moduleInfo in moduleListInCabinet)
            {
                //遍历模组上每个数据组
                foreach (ModuleGroupInfo moduleGroupInfo in moduleInfo.ModuleGroupInfoArr)
                {
                    //遍历每个数据组，并记录最大的数据组ID
                    maxGroupId = Math.Max(maxGroupId, moduleGroupInfo.DataGroupInCabinet + 1);
                }
            }
            // Unlike GetRealDataGroupCount, the loop above has no null check, so every module
            // needs a non-null ModuleGroupInfoArr.
            int realGroupNum = GetRealDataGroupCount(moduleListInCabinet);
            //对于最大数据组ID与实际值，取大值，返回
            return Math.Max(maxGroupId, realGroupNum);
        }

        /// <summary>
        /// 计算扫描线长度
        /// </summary>
        /// <param name="maxScanMode"></param>
        /// <param name="maxSumOfScanPointInGroup"></param>
        /// <param name="logicalTotalDataGroupCount"></param>
        /// <returns></returns>
        private int GetRunLineSize(int maxScanMode, int maxSumOfScanPointInGroup, int logicalTotalDataGroupCount, bool isLargePayLoad)
        {
            // Bytes per point match the packing in GetPointTableFromSZ: 2 normally, 4 for large
            // payload. For 16 scans, 64 points, 8 groups and 4 bytes the size is 32768.
            int pointSize = 2;

            if (isLargePayLoad)
            {
                pointSize = 4;
            }
            return maxScanMode * maxSumOfScanPointInGroup * logicalTotalDataGroupCount * pointSize;
        }

        /// <summary>
        /// 获取数据组最大点数
        /// </summary>
        /// <param name="sortedModuleList"></param>
        /// <param name="physicalDataGroupCount"></param>
        /// <returns></returns>
        private int GetMaxSumOfScanPointInGroup(List<ModuleInfo> sortedModuleList, int physicalDataGroupCount, out Dictionary<int, int> eachGroupTotalPointInTable, out List<int[]> eachSubGroupContainPointArrayList)
        {
            // Returns the largest per-group point total and, through the out parameters, the
            // totals per group and per connect index.
            int maxPointInGroup = 0;
            eachGroupTotalPointInTable = new Dictionary<int, int>();
            eachSubGroupContainPointArrayList = new List<int[]>();

            // One entry per physical group is pre-seeded, so every in-range id can be added to
            // without a key check. Each sub-group array has 255 slots, so a connect index must
            // stay below 255.
            for (int i = 0; i < physicalDataGroupCount; i++)
            {
                eachSubGroupContainPointArrayList.Add(new int[255]);
                eachGroupTotalPointInTable.Add(i, 0);
            }

            for (int i = 0; i < sortedModuleList.Count; i++)
            {
                for (int j = sortedModuleList[i].ModuleGroupInfoArr.Length, k = 0; k < j; k++)
                {
                    int groupInCabinetId = sortedModuleList[i].ModuleGroupInfoArr[k].DataGroupInCabinet;
                    int connectId = sortedModuleList[i].ModuleGroupInfoArr[k].ConnectIndexOfRunLine;

                    // Group ids outside 0 to physicalDataGroupCount - 1 are ignored here.
                    if (groupInCabinetId >= 0 && groupInCabinetId < physicalDataGroupCount)
                    {
                        // A module adds its whole TotalPointInTable once for each group entry it
                        // has in that group; two 64-point modules in group 1 make 128.
                        eachGroupTotalPointInTable[groupInCabinetId] += sortedModuleList[i].TotalPointInTable;
                        // Indexed by the connect index as it stands before ModuleCascadePretreat
                        // runs. A later module with the same connect index overwrites the earlier
                        // value.
                        eachSubGroupContainPointArrayList[groupInCabinetId][connectId] = sortedModuleList[i].TotalPointInTable;
                    }
                }
            }

            maxPointInGroup = 0;
            // With totals {0: 128, 1: 64} the maximum is 128, which becomes the position length of
            // every grid row.
            foreach (int value in eachGroupTotalPointInTable.Values)
            {
                maxPointInGroup = Math.Max(maxPointInGroup, value);
            }

            return maxPointInGroup;
        }

        /// <summary>
        /// 获取子组包含点
        /// </summary>
        /// <param name="sortedModuleList"></param>
        /// <returns></returns>
        private Dictionary<int, Dictionary<int, int>> GetSubGroupPointDictionary(List<ModuleInfo> sortedModuleList)
        {
            // Builds group id → connect index → summed points. Unlike GetMaxSumOfScanPointInGroup
            // it applies no range filter and sums modules that share a connect index. It reads
            // ConnectIndexOfRunLine, so the caller builds it after the cascade reversal.
            Dictionary<int, Dictionary<int, int>> groupPointNumDic = new Dictionary<int, Dictionary<int, int>>();
            for (int i = 0; i < sortedModuleList.Count; i++)
            {
                for (int j = sortedModuleList[i].ModuleGroupInfoArr.Length, k = 0; k < j; k++)
                {
                    int groupInCabinetId = sortedModuleList[i].ModuleGroupInfoArr[k].DataGroupInCabinet;
                    int connectId = sortedModuleList[i].ModuleGroupInfoArr[k].ConnectIndexOfRunLine;

                    if (groupPointNumDic.ContainsKey(groupInCabinetId))
                    {
                        if (groupPointNumDic[groupInCabinetId].ContainsKey(connectId))
                        {
                            groupPointNumDic[groupInCabinetId][connectId] += sortedModuleList[i].TotalPointInTable;
                        }
                        else
                        {
                            groupPointNumDic[groupInCabinetId].Add(connectId,
                                                                   sortedModuleList[i].TotalPointInTable);
                        }
                    }
                    else
                    {
                        Dictionary<int, int> connectIndexPointNum = new Dictionary<int, int>();
                        connectIndexPointNum.Add(connectId, sortedModuleList[i].TotalPointInTable);
                        groupPointNumDic.Add(groupInCabinetId, connectIndexPointNum);
                    }
                }
            }
            return groupPointNumDic;
        }

        /// <summary>
        /// 获取偏移点
        /// </summary>
        /// <param name="maxSumOfScanPointInGroup"></param>
        /// <param name="eachGroupTotalPointInTable"></param>
        private int GetOffSetPoint(int maxSumOfScanPointInGroup, Dictionary<int, int> eachGroupTotalPointInTable, List<int[]> eachSubGroupContainPointArrayList, int groupIndex, int connectIndex)
        {
            // Right-aligns each group in the row. The offset is the gap between the longest group
            // and this group, so a 64-point group under a maximum of 128 starts at position 64.
            int offsetPoint = 0;

            // The dictionary keys run from 0 to Count - 1, so this range check matches them. A
            // group outside it gets the full maximum as its offset.
            if (groupIndex >= 0 && groupIndex < eachGroupTotalPointInTable.Count)
            {
                offsetPoint = maxSumOfScanPointInGroup - eachGroupTotalPointInTable[groupIndex];
            }
            else
            {
                offsetPoint = maxSumOfScanPointInGroup;
            }

            return offsetPoint;
        }

        /// <summary>
        /// 获取当前子组点数量
        /// </summary>
        /// <param name="groupPointNumDic"></param>
        /// <param name="groupIndex"></param>
        /// <param name="connectIndex"></param>
        /// <returns></returns>
        private int GetConnectPointNum(Dictionary<int, Dictionary<int, int>> groupPointNumDic, int groupIndex, int connectIndex)
        {
            // Sums the points of every connect index below connectIndex, which gives where this
            // sub-group starts within its group. If connect 1 holds 32 points and connect 2 holds
            // 64, index 3 starts at 96 and index 1 starts at 0.
            int connectPointNum = 0;
            if (groupPointNumDic.ContainsKey(groupIndex))
            {
                for (int i = 0; i < connectIndex; i++)
                {
                    if (groupPointNumDic[groupIndex].ContainsKey(i))
                    {
                        connectPointNum += groupPointNumDic[groupIndex][i];
                    }
                }
            }

            return connectPointNum;
        }

        /// <summary>
        /// 指定组Id，子组Id，调整点表
        /// </summary>
        /// <param name="pointTableArrayListListList">格式数组</param>
        /// <param name="groupIndex">组Id</param>
        /// <param name="connectIndex">子组Id</param>
        /// <param name="totalPointInTable">总点数量</param>
        /// <param name="offsetPoint">偏移点数量</param>
        /// <param name="subGroupPointTableList">子组轰点表</param>
        /// <param name="biasX">子组在X轴方向偏移</param>
        /// <param name="biasY">子组在Y轴方向偏移</param>
        /// <param name="lineBias">线箱偏移</param>
        /// <param name="dataDirection">数据处理方式</param>
        /// <param name="connectPoint">子组点数量</param>
        private void ResetGroupPointTable(
            ref List<List<List<int[]>>> pointTableArrayListListList,
            int groupIndex,
            int connectIndex,
            int totalPointInTable,
            int offsetPoint,
            List<ModulePointInfo[]> subGroupPointTableList,
            int biasX,
            int biasY,
            int lineBias,
            ModuleDataDirectionType dataDirection,
            int connectPoint
            )
        {
            try
            {
                int totalOffsetPoint = offsetPoint * 2;
                // Rows are scan indexes and columns are positions, as laid out by
                // GetSubGroupPointTableDatas.
                for (int i = 0; i < subGroupPointTableList.Count; i++)
                {
                    for (int j = 0; j < subGroupPointTableList[i].Length; j++)
                    {
                        int iX = subGroupPointTableList[i][j].X;
                        int iY = subGroupPointTableList[i][j].Y;

                        // Both coordinates negative marks a slot the placeholder grid never
                        // filled, so nothing is written for it.
                        if (iX < 0 && iY < 0)
                        {
                            continue;
                        }

                        // Moves module-local coordinates into cabinet coordinates. lineBias is
                        // taken off X for by-row data and off Y for by-column data;
                        // CalculatePointInTable passes 0.
                        int newX = iX + biasX;
                        if (dataDirection == ModuleDataDirectionType.ByRow)
                        {
                            newX -= lineBias;
                        }

                        int newY = iY + biasY;
                        if (dataDirection == ModuleDataDirectionType.ByColumn)
                        {
                            newY -= lineBias;
                        }

                        //栽入点表中的对应位置
                        int x = groupIndex;
                        // The target slot is: the cabinet group, then the point's scan index, then
                        // its position shifted past earlier sub-groups and the group's alignment
                        // offset. For position 3, 32 earlier points and offset 64, the slot is 99.
                        int y = subGroupPointTableList[i][j].ScanIndex;
                        int z = subGroupPointTableList[i][j].PositionIndex + connectPoint + offsetPoint;
                        // An index beyond the grid throws and is caught below, so the points after
                        // it in this call are not written.
                        pointTableArrayListListList[x][y][z][0] = newX;
                        pointTableArrayListListList[x][y][z][1] = newY;
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 按数据组，行扫描组号，列扫描组号分组
        /// </summary>
        /// <param name="pointInfoArray"></param>
        /// <param name="groupInfoArr"></param>
        /// <param name="maxGroupHeight"></param>
        /// <param name="maxGroupWidth"></param>
        /// <returns></returns>
        private Dictionary<int, List<ModulePointInfo[]>> GetSubGroupPointTableDatas(ModulePointInfo[] pointInfoArray, ModuleGroupInfo[] groupInfoArr, int maxGroupHeight, int maxGroupWidth)
        {
            // A first pass collects the distinct cabinet data groups that this module's points
            // belong to, as mapped by ModuleGroupInfo.GetDataGroupInCabinet.
            Dictionary<int, List<ModulePointInfo[]>> subGroupPointTableDatasDic = new Dictionary<int, List<ModulePointInfo[]>>();
            List<int> tempDataIndexList = new List<int>();
            if (pointInfoArray != null && pointInfoArray.Length > 0)
            {
                for (int i = 0; i < pointInfoArray.Length; i++)
                {
                    int dataGroupIndex = ModuleGroupInfo.GetDataGroupInCabinet(groupInfoArr, pointInfoArray[i].DataGroupIndex);
                    if (!tempDataIndexList.Contains(dataGroupIndex))
                    {
                        tempDataIndexList.Add(dataGroupIndex);
                    }
                }
            }

            // Each group gets a maxGroupHeight × maxGroupWidth grid of X = -1, Y = -1
            // placeholders. The caller passes the scan count and the module's TotalPointInTable,
            // so ScanIndex and PositionIndex must fit those bounds.
            for (int i = 0; i < tempDataIndexList.Count; i++)
            {
                List<ModulePointInfo[]> tempList = new List<ModulePointInfo[]>();
                for (int j = 0; j < maxGroupHeight; j++)
                {
                    ModulePointInfo[] pointList = new ModulePointInfo[maxGroupWidth];
                    for (int k = 0; k < maxGroupWidth; k++)
                    {
                        pointList[k] = new ModulePointInfo() { X = -1, Y = -1 };
                    }
                    tempList.Add(pointList);
                }
                subGroupPointTableDatasDic.Add(tempDataIndexList[i], tempList);
            }
            if (pointInfoArray != null && pointInfoArray.Length > 0)
            {
                for (int i = 0; i < pointInfoArray.Length; i++)
                {
                    ModulePointInfo pointInfo = pointInfoArray[i];
                    int dataGroupIndex = ModuleGroupInfo.GetDataGroupInCabinet(groupInfoArr, pointInfo.DataGroupIndex);
                    // A point is placed at its scan row and position column; a later point at the
                    // same slot replaces the earlier one.
                    subGroupPointTableDatasDic[dataGroupIndex][pointInfo.ScanIndex][pointInfo.PositionIndex] = pointInfo;
                }
            }

            return subGroupPointTableDatasDic;
        }

        /// <summary>
        /// 重新根据N9排序模组
        /// </summary>
        /// <param name="cabinetConstructionInfo"></param>
        /// <returns></returns>
        private List<ModuleInfo> SortModuleInfosByN(CabinetConstructionInfo cabinetConstructionInfo)
        {
            // Insertion sort by OffsetX, then OffsetY, both ascending.
            ModuleInfo[] infos = cabinetConstructionInfo.ModuleInfos;
            ModuleInfo[] modules = new ModuleInfo[0];
            for (int i = 0; i < infos.Length; i++)
            {
                ModuleInfo module = infos[i];
                if (modules.Length == 0)
                {
                    modules = ArrayUtils.AppendRefrence(modules, module);
                }
                else
                {
                    int insertIndex = modules.Length;
                    for (int j = 0; j < modules.Length; j++)
                    {
                        ModuleInfo tempModule = modules[j];
                        // Each module is inserted before the first one with a larger X, or with
                        // the same X and an equal or larger Y. For input (0,0), (10,0), (0,5), the
                        // third module goes to index 1, giving (0,0), (0,5), (10,0).
                        if (module.OffsetX < tempModule.OffsetX)
                        {
                            insertIndex = j;
                            break;
                        }
                        else if (module.OffsetX == tempModule.OffsetX && module.OffsetY <= tempModule.OffsetY)
                        {
                            insertIndex = j;
                            break;
                        }

                    }
                    // Rebuilds the array as the slice before insertIndex, then the new module,
                    // then the rest.
                    ModuleInfo[] copy = new ModuleInfo[0];
                    copy = ArrayUtils.CopyRefrence(ArrayUtils.SliceRefrence(modules, 0, insertIndex));
                    copy = ArrayUtils.AppendRefrence(copy, module);
                    copy = ArrayUtils.AppendRefrence(copy, ArrayUtils.SliceRefrence(modules, insertIndex));
                    modules = copy;
                }
            }
            return ListUtils.ToList(modules);
        }


        /// <summary>
        /// 模组坐标计算
        /// </summary>
        /// <returns></returns>
        public List<List<List<int[]>>> CalculatePointInTable(
            List<ModuleInfo> sortModules,
            int maxScanMode,
            int maxSumOfScanPointInGroup,
            int logicalTotalDataGroupNum,
            Dictionary<int, int> eachGroupTotalPointInTable,
            List<int[]> eachSubGroupContainPointArrayList
            )
        {
            //格式化数据表格
//生成符合逻辑，扫描，点，坐标属性的四维数据
            List<List<List<int[]>>> pointTableArrayListListList = new List<List<List<int[]>>>();
            // Allocates logicalTotalDataGroupNum × maxScanMode × maxSumOfScanPointInGroup X/Y
            // pairs and sets both values of each pair to PumpDataFlag, so any slot left unwritten
            // stays flagged.
            try
            {
                //申请内存
                for (int i = 0; i < logicalTotalDataGroupNum; i++)
                {
                    List<List<int[]>> pointTableArrayList = new List<List<int[]>>();

                    for (int j = 0; j < maxScanMode; j++)
                    {
                        List<int[]> tmpArray = new List<int[]>();
                        for (int k = 0; k < maxSumOfScanPointInGroup; k++)
                        {
                            //初始化为数据标识
                            int[] tempIntArray = new int[2];
                            tempIntArray[0] = PumpDataFlag;
                            tempIntArray[1] = PumpDataFlag;
                            tmpArray.Add(tempIntArray);
                        }
                        pointTableArrayList.Add(tmpArray);
                    }
                    pointTableArrayListListList.Add(pointTableArrayList);
                }

                // Built here rather than in CalculateTable, because it must see the connect
                // indexes after ModuleCascadePretreat has reversed them.
                Dictionary<int, Dictionary<int, int>> groupPointNumDic = GetSubGroupPointDictionary(sortModules);

                for (int tmI = 0; tmI < sortModules.Count; tmI++)
                {
                    int dataGroupNumPerModule = sortModules[tmI].ModuleGroupInfoArr.Length;//每个模组有多少个数据组

                    // Splits this module's points into per-group grids sized by the scan count and
                    // the module's own point total.
                    Dictionary<int, List<ModulePointInfo[]>> groupPointTableList = GetSubGroupPointTableDatas(sortModules[tmI].ModulePointInfos,
                                                                                                              sortModules[tmI].ModuleGroupInfoArr,
                                                                                                              maxScanMode, sortModules[tmI].TotalPointInTable);

                    for (int tmJ = 0; tmJ < dataGroupNumPerModule; tmJ++)
                    {

                        int groupInCabinetId = sortModules[tmI].ModuleGroupInfoArr[tmJ].DataGroupInCabinet;
                        int connectId = sortModules[tmI].ModuleGroupInfoArr[tmJ].ConnectIndexOfRunLine;

                        ModuleDataDirectionType moduleDataDirection = sortModules[tmI].DataDirectionType;

                        int biasX = 0;
                        int biasY = 0;
                        biasX = sortModules[tmI].OffsetX;
                        biasY = sortModules[tmI].OffsetY;

                        // A group entry with no points of this module has nothing to place.
                        if (!groupPointTableList.ContainsKey(groupInCabinetId))
                        {
                            continue;
                        }

                        int offsetPoint = GetOffSetPoint(maxSumOfScanPointInGroup, eachGroupTotalPointInTable, eachSubGroupContainPointArrayList, groupInCabinetId, connectId);
                        int connectPointNum = GetConnectPointNum(groupPointNumDic, groupInCabinetId, connectId);

                        // The whole group's point grid is written once for every group entry of
                        // this module with the same cabinet group.
                        ResetGroupPointTable(ref pointTableArrayListListList, groupInCabinetId, connectId, sortModules[tmI].TotalPointInTable, 
                            offsetPoint, groupPointTableList[groupInCabinetId], biasX, biasY, 0, sortModules[tmI].DataDirectionType, connectPointNum);
                    }

                }

            }
            catch (Exception ex)
            {

            }

            // If an exception occurs while filling, the partly filled grid is returned with the
            // remaining slots still flagged.
            return pointTableArrayListListList;
        }



        /// <summary>
        /// 逆序点表
        /// </summary>
        /// <param name="isLargePayLoad"></param>
        /// <param name="zs"></param>
        public byte[] GetPointTableFromSZ(bool isLargePayLoad, int[] zs)
        {
            // Packs each value little-endian: 2 bytes keep only the low 16 bits, 4 bytes keep all
            // 32. For 0x12345 the 2-byte form is 45 23.
            int pointSize = 2;
            if (isLargePayLoad)
            {
                pointSize = 4;
            }

            byte[] bs = new byte[zs.Length * pointSize];

            for (int i = 0; i < zs.Length; i++)
            {
                if (!isLargePayLoad)
                {
                    bs[i * pointSize + 0] = (byte)(zs[i] >> 0);
                    bs[i * pointSize + 1] = (byte)(zs[i] >> 8);
                }
                else
                {
                    bs[i * pointSize + 0] = (byte)(zs[i] >> 0);
                    bs[i * pointSize + 1] = (byte)(zs[i] >> 8);
                    bs[i * pointSize + 2] = (byte)(zs[i] >> 16);
                    bs[i * pointSize + 3] = (byte)(zs[i] >> 24);
                }
            }
            return bs;
        }

        /// <summary>
        /// 模组级联
        /// </summary>
        /// <param name="sortModules"></param>
        /// <param name="logicalTotalDataGroupCount"></param>
        private void ModuleCascadePretreat(List<ModuleInfo> sortModules, int logicalTotalDataGroupCount)
        {
            // Runs the reversal for each group id from 0 to the logical count - 1. Groups with
            // higher ids keep their connect order. Running it twice without re-seeding reverses
            // the order again.
            for (int i = 0; i < logicalTotalDataGroupCount; i++)
            {
                int maxConnectIndex = GetMaxConnectIndex(sortModules, i);
                ModifyConnectIndex(sortModules, i, maxConnectIndex);
            }
        }

        /// <summary>
        /// 获取最大级联信息
        /// </summary>
        /// <param name="sortModules"></param>
        /// <param name="logicalTotalDataGroup"></param>
        /// <returns></returns>
        private int GetMaxConnectIndex(List<ModuleInfo> sortModules, int logicalTotalDataGroup)
        {
            // Starts at 0, so a group with no modules gives 0.
            int maxConnectIndex = 0;
            foreach (ModuleInfo moduleInfo in sortModules)
            {
                foreach (ModuleGroupInfo moduleGroupInfo in moduleInfo.ModuleGroupInfoArr)
                {
                    if (moduleGroupInfo.DataGroupInCabinet == logicalTotalDataGroup)
                    {
                        maxConnectIndex = Math.Max(maxConnectIndex, moduleGroupInfo.ConnectIndexOfRunLine);
                    }
                }
            }
            return maxConnectIndex;
        }

        /// <summary>
        /// 修改连接顺序
        /// </summary>
        /// <param name="sortModules"></param>
        /// <param name="logicalTotalDataGroup"></param>
        /// <param name="maxConnectIndex"></param>
        private void ModifyConnectIndex(List<ModuleInfo> sortModules, int logicalTotalDataGroup, int maxConnectIndex)
        {
            foreach (ModuleInfo moduleInfo in sortModules)
            {
                foreach (ModuleGroupInfo moduleGroupInfo in moduleInfo.ModuleGroupInfoArr)
                {
                    if (moduleGroupInfo.DataGroupInCabinet == logicalTotalDataGroup)
                    {
                        // Reverses the order in place and makes it 1-based. With connect indexes
                        // 0, 1 and 2 the maximum is 2, and the results are 3, 2 and 1.
                        moduleGroupInfo.ConnectIndexOfRunLine = (maxConnectIndex - moduleGroupInfo.ConnectIndexOfRunLine) + 1;
                    }
                }
            }
        }

        /// <summary>
        /// 准备数据
        /// </summary>
        /// <param name="cabinetConstructionInfo"></param>
        private void PrepareConnectIndex(CabinetConstructionInfo cabinetConstructionInfo)
        { 
            //初始化各数据组内的模组连接顺序值 = 数据组内连接顺序
            foreach (ModuleInfo moduleInfo in cabinetConstructionInfo.ModuleInfos)
            {
                foreach (ModuleGroupInfo moduleGroupInfo in moduleInfo.ModuleGroupInfoArr)
                {
                    // Each CalculateTable call re-seeds from ConnectIndex before the in-place
                    // reversal in ModuleCascadePretreat.
                    moduleGroupInfo.ConnectIndexOfRunLine = moduleGroupInfo.ConnectIndex;
                }
            }
        }

        /// <summary>
        /// 更新数据组
        /// </summary>
        /// <param name="cabinetConstructionInfo"></param>
        public void UpdateCabinetDataGroup(CabinetConstructionInfo cabinetConstructionInfo)
        {
            // Repeats the counting steps of CalculateTable and stores the real, physical and
            // logical group counts, without building the table or changing connect indexes.
            List<ModuleInfo> sortModules = SortModuleInfosByN(cabinetConstructionInfo);//按N9的修改值将模组进行排序

            //获取数据组数量
            int realDataGroupCount = GetRealDataGroupCount(sortModules);
            int physicalDataGroupCount = GetPhysicalDataGroupCount(sortModules);

            cabinetConstructionInfo.PhysicalDataGroupCount = physicalDataGroupCount;
            cabinetConstructionInfo.RealDataGroupCount = realDataGroupCount;

            // The logical count comes from the physical count and the cabinet's driver type.
            int logicalTotalDataGroupCount =
                DMCustomTransform.RealDataGroupToLogicalFourthGeneration(physicalDataGroupCount, (ModuleScreenDriverType)cabinetConstructionInfo.ModuleScreenDriverType);

            cabinetConstructionInfo.LogicalDataGroupCount = logicalTotalDataGroupCount;
        }

        /// <summary>
        /// Convert the data group into logical data group to get runlines.method 1.
        /// </summary>
        /// <param name="cabinetConstructionInfo"></param>
        /// <returns></returns>
        public byte[] CalculateRunLines(CabinetConstructionInfo cabinetConstructionInfo)
        {
            // The first call has already set IsLargePayLoad to true, and C# evaluates arguments
            // from left to right, so the flag read below is true and each point is packed in 4
            // bytes.
            CalculateTable(cabinetConstructionInfo);
            byte[] bytes = GetPointTableFromSZ(cabinetConstructionInfo.IsLargePayLoad, CalculateTable(cabinetConstructionInfo));
            return bytes;
        }

        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="cabinetConstructionInfo"></param>
        /// <returns></returns>
        public int[] CalculateTable(CabinetConstructionInfo cabinetConstructionInfo)
        {
            PrepareConnectIndex(cabinetConstructionInfo);
            // Forced on, so CalculateRunLines always packs 4 bytes per point regardless of the
            // incoming value.
            cabinetConstructionInfo.IsLargePayLoad = true;
            //获取模组列表
            List<ModuleInfo> sortModules = SortModuleInfosByN(cabinetConstructionInfo);

            //根据模组列表获取物理数据组总数
            int realDataGroupCount = GetRealDataGroupCount(sortModules);
            int physicalDataGroupCount = GetPhysicalDataGroupCount(sortModules);

            cabinetConstructionInfo.PhysicalDataGroupCount = physicalDataGroupCount;
            cabinetConstructionInfo.RealDataGroupCount = realDataGroupCount;

            //根据模组列表，物理组总数，得到逻辑组总数。
            int logicalTotalDataGroupCount =
                DMCustomTransform.RealDataGroupToLogicalFourthGeneration(physicalDataGroupCount, (ModuleScreenDriverType)cabinetConstructionInfo.ModuleScreenDriverType);


            //获取模组列表中最大的扫描数             
            int maxScanMode = GetMaxScanMode(sortModules);

            cabinetConstructionInfo.LogicalDataGroupCount = logicalTotalDataGroupCount;

            //获取实际数据组中的最大点数
            Dictionary<int, int> eachGroupTotalPointInTable;
            List<int[]> eachSubGroupContainPointArrayList;
            // Uses the physical count and the connect indexes from before the reversal. Every row
            // of every group is as long as the longest group.
            int maxSumOfScanPointInGroup = GetMaxSumOfScanPointInGroup(sortModules, physicalDataGroupCount, out eachGroupTotalPointInTable, out eachSubGroupContainPointArrayList);


            // Must come after the point sums and before CalculatePointInTable, which reads the
            // reversed connect indexes.
            ModuleCascadePretreat(sortModules, logicalTotalDataGroupCount);

            // 四维点列扫描坐标
            List<List<List<int[]>>> pointTableArrayListListList = CalculatePointInTable(
                sortModules,
                maxScanMode,
                maxSumOfScanPointInGroup,
                logicalTotalDataGroupCount,
                eachGroupTotalPointInTable,
                eachSubGroupContainPointArrayList
                );


            // One integer per slot, in the same order as the loops below.
            int[] pointTable = new int[maxScanMode * maxSumOfScanPointInGroup * logicalTotalDataGroupCount];

            int pos = 0;
            // Scan is the outermost loop, then position, then group, so groups interleave: slot
            // (l, j, k) lands at (j × maxSum + k) × groups + l. With 8 groups and 128 points, scan
            // 1, position 2, group 3 lands at 1043.
            for (int j = 0; j < maxScanMode; j++)
            {
                for (int k = 0; k < maxSumOfScanPointInGroup; k++)
                {
                    for (int l = 0; l < logicalTotalDataGroupCount; l++)
                    {
                        // A slot with either coordinate flagged is emitted as the flag itself.
                        if (pointTableArrayListListList[l][j][k][0] == PumpDataFlag ||
                            pointTableArrayListListList[l][j][k][1] == PumpDataFlag)
                        {
                            pointTable[pos] = PumpDataFlag;
                            pos++;
                        }
                        else
                        {
                            // Converts X/Y to a row-major pixel index across the cabinet width; x
                            // = 5, y = 2 and Width 128 give 261.
                            pointTable[pos] = pointTableArrayListListList[l][j][k][1] * cabinetConstructionInfo.Width + pointTableArrayListListList[l][j][k][0];
                            pos++;
                        }
                    }
                }
            }

            int runlineSize = GetRunLineSize(maxScanMode, maxSumOfScanPointInGroup, logicalTotalDataGroupCount, cabinetConstructionInfo.IsLargePayLoad);

            return pointTable;
        }


    }
}

/*
 * Turns one scan board's settings into a list of write packets, one small builder per setting, and
 * can also record what each packet would write instead of sending it. MakeAllScanDBSendPackageList
 * is the entry point: it clears the record lists and then calls the builders in a fixed order, so
 * the returned packets follow that order. Each builder that records goes through
 * SendRequestWritePack. That method turns a packet into an address-and-bytes entry and appends it
 * to shared instance lists only when IsRecordNoSend is set. Callers read those lists through the
 * public properties after the call. The instance therefore holds state between calls, and the
 * lists are cleared only at the start of a run that has IsRecordNoSend set.
 */
using Common.ConfigAPPSet;
using Common.Log;
using Common.Model;
using Common.Params;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.ScanBoard.Parameters;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Option;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Log;
using Nova.SampleFrameWork.Utilities;
using Nova.SILayer.CommunicationProtocol;
using Nova.SILayer.HardwareWrapper;
using Nova.SILayer.InternalCommon;
using Nova.SILayer.InternalObject;
using ProgramInfo;
using System;
using System.Collections.Generic;
using System.IO;
using Nova.Message.Common;
using ScanBoard = Nova.DMLayer.Object.ScanBoard;

namespace ScanBoardAccessor.CommonMode
{
    /// <summary>
    /// 扫描板属性访问 类【第三代系统适用】
    /// </summary>
    public class ThirdGenerationScanBoardAccessorNew : AbstractService<ThirdGenerationScanBoardAccessorNew>
    {
        #region 变量声明
        private const string TAG = "ThirdGenerationScanBoardAccessorNew";

        /// <summary>
        /// Only InvokeCallBack calls this. The point-table builder runs it with Succeed when the
        /// last send has no point table data.
        /// </summary>
        protected ThirdGenerationCompleteWriteConfigback _callBack = null;  //写配置完毕回调函数

        /// <summary>
        /// Port name that every builder passes as the first packet argument. It stays empty unless
        /// a caller sets it, because nothing shown assigns it.
        /// </summary>
        protected string _selectPortName = string.Empty;
        /// <summary>
        /// Cleared at the start of each MakeAllScanDBSendPackageList call by
        /// ResetScanBdRdNoSendParamsList. The methods shown never set it to true.
        /// </summary>
        protected bool _bWriteFailed = false;

        /// <summary>
        /// Stays at Params unless changed. GetScanBDPointTablePackageNew compares this field, not
        /// accessParam.ScanBoardDataType, when it decides whether to report success.
        /// </summary>
        ScanBoardDataType _scanBoardDataType = ScanBoardDataType.Params;


        /// <summary>
        /// Every packet that SendRequestWritePack records lands here, whichever mode list also
        /// receives it. It is therefore the full record of one run, in build order.
        /// </summary>
        private List<ScanBoardRecordNoSendParams> _scanBoardRecordNoSendParamsList = new List<ScanBoardRecordNoSendParams>();
        public List<ScanBoardRecordNoSendParams> ScanBoardRecordNoSendParamsList
        {
            get { return _scanBoardRecordNoSendParamsList; }
            set { _scanBoardRecordNoSendParamsList = value; }
        }

        /// <summary>
        /// Holds only the large entries that MakeAllScanDBSendPackageList adds by hand: the raw
        /// point table, the physical groups and the closing 1-byte entry. Packets recorded through
        /// SendRequestWritePack never go here.
        /// </summary>
        private List<ScanBoardRecordNoSendParams> _BigDataNoSendParamsList = new List<ScanBoardRecordNoSendParams>();
        public List<ScanBoardRecordNoSendParams> BigDataNoSendParamsList
        {
            get { return _BigDataNoSendParamsList; }
            set { _BigDataNoSendParamsList = value; }
        }

        /// <summary>
        /// 多卡带机动态调整 - 发送列表
        /// </summary>
        private List<ScanBoardRecordNoSendParams> _MutiModeScanBoardRecordNoSendParamsList = new List<ScanBoardRecordNoSendParams>();
        /// <summary>
        /// Receives recorded packets flagged as multi-mode, plus the raw point table and the
        /// closing entry with its shorter 20000 ms overtime. The setter replaces the list object,
        /// and later appends then go to the new list.
        /// </summary>
        public List<ScanBoardRecordNoSendParams> MutiModeScanBoardRecordNoSendParamsList
        {
            get { return _MutiModeScanBoardRecordNoSendParamsList; }
            set { _MutiModeScanBoardRecordNoSendParamsList = value; }
        }

        /// <summary>
        /// 旧版一卡多机 发送列表
        /// </summary>
        private List<ScanBoardRecordNoSendParams> _NotMutiModeScanBoardRecordNoSendParamsList = new List<ScanBoardRecordNoSendParams>();
        /// <summary>
        /// Receives recorded packets whose multi-mode flag is false, which is the default in
        /// SendRequestWritePack, plus the physical groups entry. Most parameter packets end up
        /// here.
        /// </summary>
        public List<ScanBoardRecordNoSendParams> NotMutiModeScanBoardRecordNoSendParamsList
        {
            get { return _NotMutiModeScanBoardRecordNoSendParamsList; }
            set { _NotMutiModeScanBoardRecordNoSendParamsList = value; }
        }

        //扫描板一些参数  顺序一定不要改
        private ScanBoard.ScanBoardPosition _scanerPosition;
        #endregion 变量声明

        #region 发送参数相关

        /// <summary>
        /// 构建扫描板发送所有参数包
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns>发送包集合</returns>
        public List<PackageBase> MakeAllScanDBSendPackageList(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd, bool isSmartMode = false, bool isMutiMode = false)
        {
            // One flat list collects the packets in call order. Builders that return null or an
            // empty list add nothing, so one missing setting never stops the others from being
            // built.
            List<PackageBase> packages = new List<PackageBase>();

            // Must run first. When IsRecordNoSend is set it empties all four record lists, so the
            // entries recorded below describe only this board and this call.
            ResetScanBdRdNoSendParamsList(accessParam, sendData, scanBd);

            // A PointTable request only re-sends the run-line table in the block further down.
            // Every other data type builds the full parameter set here and the extra tables in the
            // later block.
            if (accessParam.ScanBoardDataType != ScanBoardDataType.PointTable)
            {
                // Comes first and is never recorded, because the builder does not call
                // SendRequestWritePack. It appears only in the returned list.
                System.Collections.Generic.List<PackageBase> imageEngine22Bit = GetImageEngine22BitSendPackages(accessParam, sendData, scanBd);
                if (imageEngine22Bit != null && imageEngine22Bit.Count > 0)
                {
                    packages.AddRange(imageEngine22Bit);
                }

                // 自测开启时屏蔽“设置自动刷新率”
                ScanBoard.ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
                ICommunication2 rc = receiverCard.ChipList[receiverCard.SelectChipModelIndex] as ICommunication2;

                // The isSmartMode argument is separate from accessParam.IsSmartMode. This one
                // suppresses packets while self-test is on, while accessParam.IsSmartMode gates
                // the scale info and run-line builders.
                if (!isSmartMode)
                {
                    PackageBase autorefreshrate = this.GetAutoRefreshRatePackage(accessParam, sendData, scanBd);
                    if (null != autorefreshrate)
                    {
                        packages.Add(autorefreshrate);
                    }
                }

                List<PackageBase> groupDataPackages;
                /// 多卡带机支持的发送参数需要是全部参数数据
                if (isMutiMode)
                {
                    // Multi-mode writes each group's whole Data block at its own address in one
                    // packet. The else branch splits each group into two fixed slices and skips
                    // the bytes between them.
                    groupDataPackages = GetAllScanBdDataPackage(accessParam, sendData, scanBd);
                }
                else
                {
                    groupDataPackages = GetGroupScanBdDataPackage(accessParam, sendData, scanBd);
                }

                if (groupDataPackages != null && groupDataPackages.Count > 0)
                {
                    packages.AddRange(groupDataPackages);
                }

                // Register groups, scale info and the V2.1 bytes follow the group data. Each
                // builder returns null when its input is absent, and scale info also returns null
                // outside smart mode.
                System.Collections.Generic.List<PackageBase> groupRegPackages = GetGroupRegGoupsPackage(accessParam, sendData, scanBd);
                if (groupRegPackages != null && groupRegPackages.Count > 0)
                {
                    packages.AddRange(groupRegPackages);
                }

                PackageBase scaleInfoPackage = GetSetScaleInfoPackage(accessParam, sendData, scanBd);
                if (null != scaleInfoPackage)
                {
                    packages.Add(scaleInfoPackage);
                }

                PackageBase scanboardV2_1 = GetSetScanboardV2_1(accessParam, sendData, scanBd);
                if (null != scanboardV2_1)
                {
                    packages.Add(scanboardV2_1);
                }

                // RAM tables, the flash point table, decode chip parameters and the ABCD code
                // order come next. These builders record with the multi-mode flag wherever they
                // pass true to SendRequestWritePack.
                List<PackageBase> ramPackages = GetRamTablePackage(accessParam, sendData, scanBd);
                if (ramPackages != null && ramPackages.Count > 0)
                {
                    packages.AddRange(ramPackages);
                }

                PackageBase fpPresetTalPackage = GetFlashPointTablePackage(accessParam, sendData, scanBd);
                if (null != fpPresetTalPackage)
                {
                    packages.Add(fpPresetTalPackage);
                }

                System.Collections.Generic.List<PackageBase> decodePackages = this.GetDecodeChipParamPackage(accessParam, sendData, scanBd);
                if (decodePackages != null && decodePackages.Count > 0)
                {
                    packages.AddRange(decodePackages);
                }

                PackageBase abcdCodePackage = GetModuleScanABCDCodePackage(accessParam, sendData, scanBd);
                if (null != abcdCodePackage)
                {
                    packages.Add(abcdCodePackage);
                }
            }

            // 点表重决策
            if (accessParam.ScanBoardDataType == ScanBoardDataType.PointTable)
            {
                // Runs only for PointTable requests, and its packet is the only one in the list.
                // With no point table data it can instead fire the completion callback and return
                // null.
                PackageBase rltPackage = GetScanBDPointTablePackageNew(accessParam, sendData, scanBd);
                if (null != rltPackage)
                {
                    packages.Add(rltPackage);
                }
            }

            if (accessParam.ScanBoardDataType != ScanBoardDataType.PointTable)
            {
                // 自测开启时屏蔽“点表”
                if (sendData.ScanBoardObjectPointTable != null && !isSmartMode)
                {
                    // The raw point table is recorded straight into the big-data and multi-mode
                    // lists at 0x04000000 with no delay. This happens whether or not
                    // IsRecordNoSend is set, and it is skipped in self-test mode.
                    BigDataNoSendParamsList.Add(new ScanBoardRecordNoSendParams()
                    {
                        DelayMillisecond = 0,
                        ParamsData = sendData.ScanBoardObjectPointTable,
                        ScanBdAddr = 0x04000000
                    });

                    MutiModeScanBoardRecordNoSendParamsList.Add(new ScanBoardRecordNoSendParams()
                    {
                        DelayMillisecond = 0,
                        ParamsData = sendData.ScanBoardObjectPointTable,
                        ScanBdAddr = 0x04000000
                    });
                }

                // OE tables, gamma, low gray, IR cabinet and both light-plank topologies are each
                // optional. A builder adds nothing when its source array in sendData is null, or
                // for some of them when the array is too long.
                System.Collections.Generic.List<PackageBase> oeTablePackages = GetOETablePackage(accessParam, sendData, scanBd);
                if (oeTablePackages != null && oeTablePackages.Count > 0)
                {
                    packages.AddRange(oeTablePackages);
                }

                PackageBase gammaTablePackage = GetGammaTablePackage(accessParam, sendData, scanBd);
                if (gammaTablePackage != null)
                    packages.Add(gammaTablePackage);

                PackageBase lowGrayCodePackage = GetLowGrayQueryPackage(accessParam, sendData, scanBd);
                if (null != lowGrayCodePackage)
                    packages.Add(lowGrayCodePackage);

                var ircabientPackage = GetIrCabientCfgPackage(accessParam, sendData, scanBd);
                if (ircabientPackage != null && ircabientPackage.Count > 0)
                {
                    packages.AddRange(ircabientPackage);
                }

                PackageBase LightPlankFlashDataPackage = GetLightPlankFlashDataPackage(accessParam, sendData, scanBd);
                if (null != LightPlankFlashDataPackage)
                    packages.Add(LightPlankFlashDataPackage);

                PackageBase NoSmartModuleLightPlankFlashDataPackage = GetNoSmartModuleLightPlankFlashDataPackage(accessParam, sendData, scanBd);
                if (null != NoSmartModuleLightPlankFlashDataPackage)
                    packages.Add(NoSmartModuleLightPlankFlashDataPackage);

                // 自测开启时屏蔽“系统参数”
                if (!isSmartMode)
                {
                    // Like the point table, the physical groups block is recorded directly at
                    // 0x28000000 into the big-data and non-multi-mode lists. This step is also not
                    // gated by IsRecordNoSend.
                    BigDataNoSendParamsList.Add(new ScanBoardRecordNoSendParams()
                    {
                        DelayMillisecond = 0,
                        ParamsData = sendData.PhysicalGoups,
                        ScanBdAddr = 0x28000000
                    });

                    NotMutiModeScanBoardRecordNoSendParamsList.Add(new ScanBoardRecordNoSendParams()
                    {
                        DelayMillisecond = 0,
                        ParamsData = sendData.PhysicalGoups,
                        ScanBdAddr = 0x28000000
                    });
                }


                //清空自动走线表
                PackageBase clearRunLineTable = GetCreateScanBdRunLineTablePackage(accessParam, sendData, scanBd);
                // Non-null only when accessParam.IsSmartMode is true.
                // GetSmartModeReCaculatePackage builds the same parser command again when the
                // isSmartMode argument is true, so both packets can appear.
                if (null != clearRunLineTable)
                {
                    packages.Add(clearRunLineTable);
                }

                // This builder always returns an empty list, so this step adds no packets. The
                // parameter object it receives is built but not read.
                List<PackageBase> freeSendPackages = GetNewFeatureSendPackages(new SendNewFeaturePackageParams()//发送活动协议包
                {
                    SelectCom = this._selectPortName,
                    SenderAddr = (byte)scanBd.SenderIndex,
                    PortAddr = (byte)scanBd.PortIndex,
                    ScanBdAddr = (ushort)scanBd.ScanBdIndex,
                    IsBroadcast = false,
                    IsSmartMode = accessParam.IsSmartMode,
                    BeginEventHandler = BeginRequestDealing,
                    CompleteEventHandler = null
                });
                if (null != freeSendPackages && freeSendPackages.Count > 0)
                {
                    packages.AddRange(freeSendPackages);
                }

                // The closing entry at 0x01000012 is added after everything else, so it is the
                // last item in both lists. The big-data copy waits up to 25000 ms and the
                // multi-mode copy up to 20000 ms, each followed by 100 ms.
                if (accessParam.IsRecordNoSend && !isSmartMode)
                {
                    _BigDataNoSendParamsList.Add(
                       new ScanBoardRecordNoSendParams()
                       {
                           DelayMillisecond = 0,
                           OverMillisecond = 25000,
                           AfterOverMillisecond = 100,
                           //最后补充，否则断连后会报：重启成功，= 没有回复的数据包
                           ParamsData = new byte[1],
                           ScanBdAddr = 0x01000012
                       });

                    _MutiModeScanBoardRecordNoSendParamsList.Add(
                       new ScanBoardRecordNoSendParams()
                       {
                           DelayMillisecond = 0,
                           OverMillisecond = 20000,
                           AfterOverMillisecond = 100,
                           //最后补充，否则断连后会报：重启成功，= 没有回复的数据包
                           ParamsData = new byte[1],
                           ScanBdAddr = 0x01000012
                       });
                }
                // In self-test mode a run-line regeneration packet is appended last. The
                // null-conditional count test skips a null result as well as an empty one.
                if (isSmartMode)
                {
                    List<PackageBase> freeRecaculateFreeSendPackages = GetSmartModeReCaculatePackage(accessParam, sendData, scanBd);
                    if (freeRecaculateFreeSendPackages?.Count > 0)
                    {
                        packages.AddRange(freeRecaculateFreeSendPackages);
                    }
                }
            }

            return packages;
        }


        /// <summary>
        /// 把重计算消息重置 - 取消不发送走线表。
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        private void ResetScanBdRdNoSendParamsList(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // The flag is cleared on every call, but the lists are cleared only when
            // IsRecordNoSend is set. With the flag off, entries appended directly by
            // MakeAllScanDBSendPackageList stay from earlier calls.
            _bWriteFailed = false;
            if (accessParam.IsRecordNoSend)
            {
                ScanBoardRecordNoSendParamsList.Clear();
                MutiModeScanBoardRecordNoSendParamsList.Clear();
                NotMutiModeScanBoardRecordNoSendParamsList.Clear();
                BigDataNoSendParamsList.Clear();
            }
        }

        /// <summary>
        /// 获取走线表，重计算标志包
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns>包列表</returns>
        private PackageBase GetRecaculateParamsPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Records a recalculation command for one position built with 0xFF / 0xFF / 0xFFFF,
            // through SendRecaculateParams into the shared lists. The temporary package list stays
            // empty, and the method returns null on both paths.
            if (accessParam.IsRecordNoSend)
            {
                List<ScanBoard.ScanBoardPosition> scanBds = new List<ScanBoard.ScanBoardPosition>();
                ScanBoard.ScanBoardPosition scanBdP = new ScanBoard.ScanBoardPosition();
                scanBdP.SenderIndex = 0xFF;
                scanBdP.PortIndex = 0xFF;
                scanBdP.ScanBdIndex = 0xFFFF;
                scanBds.Add(scanBdP);

                List<PackageBase> tempPackageList = new List<PackageBase>();
                //发送走线表后不能用恢复初始值的包发送
                SendRecaculateParams(accessParam.IsRecordNoSend, scanBds, ref tempPackageList);
            }
            return null;
        }

        private static List<PackageBase> GetNewFeatureSendPackages(SendNewFeaturePackageParams sendParams)
        {
            // A new empty list comes back whatever sendParams holds.
            return new List<PackageBase>();   //新协议Task移入 ImageQualityBoard.cs SendRuntimeParams方法中
        }

        /// <summary>
        /// 构建读出命令包，扫描板第三代【非智能模式、九合一】
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns>返回发送读出命令包的集合</returns>
        private List<PackageBase> GetReadoutCommandPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Builds five packets in a fixed order and records each one as non-multi-mode: kill
            // mode, lock mode, bit-mode self-test, self-test with a completion label, then
            // half-frequency mode.
            List<PackageBase> packages = new List<PackageBase>();

            //关闭自检模式
            PackageRequestWriteData setKillMode = ThirdGenerationProtocolParserScanBoard.SetKillMode(
                    _selectPortName,
                    (byte)(scanBd.SenderIndex),
                    (byte)(scanBd.PortIndex),
                (ushort)(scanBd.ScanBdIndex),
                    1000,
                    "SetKillMode",
                    false,
                    0,
                    BeginRequestDealing);
            SendRequestWritePack(setKillMode, 0, accessParam.IsRecordNoSend);
            packages.Add(setKillMode);

            // 锁定参数表
            PackageRequestWriteData setLockMode = ThirdGenerationProtocolParserScanBoard.SetLockMode(
                    _selectPortName,
                    (byte)(scanBd.SenderIndex),
                    (byte)(scanBd.PortIndex),
                (ushort)(scanBd.ScanBdIndex),
                    1000,
                    "SetLockMode",
                    false,
                    0,
                    BeginRequestDealing);
            SendRequestWritePack(setLockMode, 0, accessParam.IsRecordNoSend);
            packages.Add(setLockMode);


            // The fourth packet's label marks the end of a sequence. It is "SetSelfTestMode" while
            // more sends follow, and "SmartComplete" or "SetSelfTestMode_Complete" on the last
            // send, depending on accessParam.IsSmartMode.
            string program = "";
            if (!sendData.IsLastSend)
            {
                program = "SetSelfTestMode";
            }
            else
            {
                program = accessParam.IsSmartMode
                   ? "SmartComplete"
                   : "SetSelfTestMode_Complete";
            }
            // BitMode自测开
            PackageRequestWriteData setselftestMode2 = ThirdGenerationProtocolParserScanBoard.SetSelfTestMode(
                _selectPortName,
                (byte)(scanBd.SenderIndex),
                (byte)(scanBd.PortIndex),
                (ushort)(scanBd.ScanBdIndex),
                1000,
                "SetSelfTestMode",
                false,
                ScanBoardTestModeParameter.BitmodeTest_Okey,
                BeginRequestDealing);
            SendRequestWritePack(setselftestMode2, 0, accessParam.IsRecordNoSend);
            packages.Add(setselftestMode2);

            PackageRequestWriteData setselftestMode = ThirdGenerationProtocolParserScanBoard.SetSelfTestMode(
               _selectPortName,
               (byte)(scanBd.SenderIndex),
               (byte)(scanBd.PortIndex),
               (ushort)(scanBd.ScanBdIndex),
               1000,
               program,
               false,
               ScanBoardTestModeParameter.selftest_Okey,
               BeginRequestDealing);
            // The position list travels with the final self-test packet as its user token, so
            // whoever handles that packet can see which boards the sequence covered.
            setselftestMode.UserToken = accessParam.ScanBdPosList;
            SendRequestWritePack(setselftestMode, 0, accessParam.IsRecordNoSend);
            packages.Add(setselftestMode);

            PackageRequestWriteData setHalfFreqSetMode = ThirdGenerationProtocolParserScanBoard.SetHalfFreqSetMode(
                _selectPortName,
                (byte)(scanBd.SenderIndex),
                (byte)(scanBd.PortIndex),
                (ushort)(scanBd.ScanBdIndex),
                1000,
                "SetHalfFreqSetMode",
                false,
                0,
                BeginRequestDealing);
            SendRequestWritePack(setHalfFreqSetMode, 0, accessParam.IsRecordNoSend);
            packages.Add(setHalfFreqSetMode);

            return packages;
        }

        private PackageBase GetLightPlankFlashDataPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // The only check is for null. Any length is passed to the parser, and the recorded
            // entry goes to the multi-mode list.
            byte[] lightPlankFlashData = sendData.LightPlankFlashData;
            if (lightPlankFlashData == null)
            {
                return null;
            }
            PackageRequestWriteData lightPlankFlashDataPackage = ThirdGenerationProtocolParserScanBoard.SetLightPlankFlashTopology(
                               _selectPortName,
                               (byte)(scanBd.SenderIndex),
                               (byte)(scanBd.PortIndex),
                               (ushort)(scanBd.ScanBdIndex),
                               1000,
                               "SetLightPlankFlashTopology",
                               false,
                               lightPlankFlashData,
                               BeginRequestDealing,
                               null
                               );
            OutputDebugInfo("SendAllScanDBSendParams : SendLightPlankFlashData");
            SendRequestWritePack(lightPlankFlashDataPackage, 0, accessParam.IsRecordNoSend, 0, true);
            return lightPlankFlashDataPackage;
        }

        private PackageBase GetNoSmartModuleLightPlankFlashDataPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            byte[] lightPlankFlashData = sendData.NoSmareModeLightPlankFlashData;
            // Unlike the smart-mode topology above, this array is dropped when it is longer than
            // 4096 bytes. A 5000-byte array returns null, while exactly 4096 bytes is accepted.
            if (lightPlankFlashData == null || lightPlankFlashData.Length > 4096)
            {
                return null;
            }
            PackageRequestWriteData lightPlankFlashDataPackage = ThirdGenerationProtocolParserScanBoard.SetNoSmartModuleLightPlankFlashTopology(
                               _selectPortName,
                               (byte)(scanBd.SenderIndex),
                               (byte)(scanBd.PortIndex),
                               (ushort)(scanBd.ScanBdIndex),
                               1000,
                               "SetNoSmartModuleLightPlankFlashTopology",
                               false,
                               lightPlankFlashData,
                               BeginRequestDealing,
                               null
                               );
            OutputDebugInfo("SendAllScanDBSendParams : SendLightPlankFlashData");
            SendRequestWritePack(lightPlankFlashDataPackage, 0, accessParam.IsRecordNoSend, 0, true);
            return lightPlankFlashDataPackage;
        }


        public List<PackageBase> GetImageEngine22BitSendPackages(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            List<PackageBase> packages = new List<PackageBase>();

            // Builds a single x-bit enable packet with value 100 and returns it in a one-item
            // list. It is not recorded even when IsRecordNoSend is set.
            PackageRequestWriteData openMaxBitPackage = ThirdGenerationProtocolParserScanBoard.SetScannerxBitEnable(
               _selectPortName,
               (byte)(scanBd.SenderIndex),
               (byte)(scanBd.PortIndex),
               (ushort)(scanBd.ScanBdIndex),
               1000,
               ApplicationConstants.SET_SCANNER_22BIT_ENABLE,
               false,
               100,
               BeginRequestDealing);
            OutputDebugInfo("SendAllScanDBSendParams : 关闭22bit");
            packages.Add(openMaxBitPackage);

            return packages;
        }

        private List<PackageBase> GetIrCabientCfgPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            byte[] ircabientData = sendData.IrCabinetData;
            List<PackageBase> ircabientPackages = new List<PackageBase>();

            // The limit is inclusive: a 4096-byte array is sent and 4097 bytes yields an empty
            // list, not null. The recorded entry goes to the non-multi-mode list.
            if (ircabientData != null && ircabientData?.Length <= 4096)
            {
                PackageRequestWriteData ircabientPackage = ThirdGenerationProtocolParserScanBoard.SetScannerIrCabientCfg(
                          _selectPortName,
                          (byte)(scanBd.SenderIndex),
                          (byte)(scanBd.PortIndex),
                          (ushort)(scanBd.ScanBdIndex),
                          1000,
                          "SetScannerIrCabientCfg",
                          false,
                          ircabientData,
                          BeginRequestDealing);
                OutputDebugInfo("SendAllScanDBSendParams : SendIrCabientCfg");
                SendRequestWritePack(ircabientPackage, 0, accessParam.IsRecordNoSend);
                ircabientPackages.Add(ircabientPackage);
            }

            return ircabientPackages;
        }

        /// <summary>
        /// 点表重决策包
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private PackageBase GetCreateScanBdRunLineTablePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Outside smart mode this returns null. Otherwise it builds a run-line regeneration
            // packet with value 0 and records it as non-multi-mode.
            if (!accessParam.IsSmartMode)
            {
                return null;
            }

            PackageRequestWriteData setGenLinearScanBoardRunLineTable = ThirdGenerationProtocolParserScanBoard.SetGenLinearScanBoardRunLineTable(
                        _selectPortName,
                        (byte)(scanBd.SenderIndex),
                        (byte)(scanBd.PortIndex),
                        (ushort)(scanBd.ScanBdIndex),
                        1000,
                        "SetGenLinearScanBoardRunLineTable",
                        false,
                        0,
                        BeginRequestDealing);
            OutputDebugInfo("SendAllScanDBSendParams : SetGenLinearScanBoardRunLineTable");
            SendRequestWritePack(setGenLinearScanBoardRunLineTable, 0, accessParam.IsRecordNoSend);
            return setGenLinearScanBoardRunLineTable;
        }

        private PackageBase GetLowGrayQueryPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            byte[] lowGrayCodeData = sendData.LowGrayQueryData;
            // A null array returns null. Any other array, including an empty one, becomes one
            // packet recorded as non-multi-mode.
            if (null != lowGrayCodeData)
            {
                PackageRequestWriteData lowGrayCodePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_LowGrayCodeTable(
                                    _selectPortName,
                                (byte)(scanBd.SenderIndex),
                                (byte)(scanBd.PortIndex),
                                (ushort)(scanBd.ScanBdIndex),
                                1000,
                                "SetScanner_NewOETable",
                                false,
                                lowGrayCodeData,
                                BeginRequestDealing);
                SendRequestWritePack(lowGrayCodePackage, 0, accessParam.IsRecordNoSend);
                return lowGrayCodePackage;
            }
            else
                return null;
        }


        /// <summary>
        /// GammaTable数据包，扫描板第三代【自测模式，正常模式】
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns>返回GammaTable数据包</returns>
        private PackageBase GetGammaTablePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Only a null Gamma array is rejected. The array goes to the red gamma table writer,
            // with the last parser argument set to false.
            if (sendData.Gamma == null)
            {
                return null;
            }

            PackageRequestWriteData gammaTablePackage = ThirdGenerationProtocolParserScanBoard.SetRedGammaTableData(
                _selectPortName,
                (byte)(scanBd.SenderIndex),
                (byte)(scanBd.PortIndex),
                (ushort)(scanBd.ScanBdIndex),
                1000,
                "SetRedGammaTable",
                false,
                sendData.Gamma,
                BeginRequestDealing,
                null,
                false);
            SendRequestWritePack(gammaTablePackage, 0, accessParam.IsRecordNoSend);
            return gammaTablePackage;
        }


        private PackageBase GetGammaExtendTablePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Builds the red extended gamma packet from GammaExtend with no null check here. The
            // green and blue variants below pass the same array to their own parser methods.
            PackageRequestWriteData gammaTablePackage = ThirdGenerationProtocolParserScanBoard.SetRedGammaExtendTableData(
                    _selectPortName,
                    (byte)(scanBd.SenderIndex),
                    (byte)(scanBd.PortIndex),
                    (ushort)(scanBd.ScanBdIndex),
                    1000,
                    "SetRedGammaExtendTable",
                    false,
                    sendData.GammaExtend,
                    BeginRequestDealing,
                    null,
                    false);
            SendRequestWritePack(gammaTablePackage, 0, accessParam.IsRecordNoSend);
            return gammaTablePackage;
        }


        private PackageBase GetGammaGExtendTablePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Same shape as the red variant, but the green writer is called, so the same
            // GammaExtend bytes are written to the green table.
            PackageRequestWriteData gammaTablePackage = ThirdGenerationProtocolParserScanBoard.SetGreenGammaExtendTableData(
                    _selectPortName,
                    (byte)(scanBd.SenderIndex),
                    (byte)(scanBd.PortIndex),
                    (ushort)(scanBd.ScanBdIndex),
                    1000,
                    "SetRedGammaExtendTable",
                    false,
                    sendData.GammaExtend,
                    BeginRequestDealing,
                    null,
                    false);
            SendRequestWritePack(gammaTablePackage, 0, accessParam.IsRecordNoSend);
            return gammaTablePackage;
        }


        private PackageBase GetGammaBExtendTablePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Same shape as the red variant, but the blue writer is called, so the same
            // GammaExtend bytes are written to the blue table.
            PackageRequestWriteData gammaTablePackage = ThirdGenerationProtocolParserScanBoard.SetBlueGammaExtendTableData(
                    _selectPortName,
                    (byte)(scanBd.SenderIndex),
                    (byte)(scanBd.PortIndex),
                    (ushort)(scanBd.ScanBdIndex),
                    1000,
                    "SetRedGammaExtendTable",
                    false,
                    sendData.GammaExtend,
                    BeginRequestDealing,
                    null,
                    false);
            SendRequestWritePack(gammaTablePackage, 0, accessParam.IsRecordNoSend);
            return gammaTablePackage;
        }

        /// <summary>
        /// 创建GetOETable
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private List<PackageBase> GetOETablePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // An empty list is returned when IsOEData is false or NewOEData is null.
            List<PackageBase> packages = new List<PackageBase>();
            // Two packets are built from the same NewOEData array. SetOETable gets the explicit
            // length and a 10000 ms timeout, and SetScanner_NewOETable gets 1000 ms; both are
            // recorded as multi-mode.
            if (sendData.IsOEData && sendData.NewOEData != null)
            {
                byte[] oeData = sendData.NewOEData;
                PackageRequestWriteData oeTablePackage = ThirdGenerationProtocolParserScanBoard.SetOETable(
                         _selectPortName,
                         (byte)scanBd.SenderIndex,
                         (byte)scanBd.PortIndex,
                       (ushort)scanBd.ScanBdIndex,
                         10000,
                         "SetOETable",
                         false,
                         oeData,
                         oeData.Length,
                         BeginRequestDealing);
                SendRequestWritePack(oeTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                packages.Add(oeTablePackage);
                // An empty array still produces the SetOETable packet, but this second packet is
                // skipped. For example, a 0-byte array yields a one-item list.
                if (oeData != null && oeData.Length != 0)
                {
                    PackageRequestWriteData newOeTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_NewOETable(
                            _selectPortName,
                            (byte)scanBd.SenderIndex,
                            (byte)scanBd.PortIndex,
                          (ushort)scanBd.ScanBdIndex,
                            1000,
                            "SetScanner_NewOETable",
                            false,
                            oeData,
                            BeginRequestDealing);
                    SendRequestWritePack(newOeTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(newOeTablePackage);
                }
            }
            return packages;
        }
        #region 发送操作点表数据包

        /// <summary>
        /// 点表重决策包
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private PackageBase GetScanBDPointTablePackageNew(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // The packet points to a temporary run-line file rather than carrying the array. When
            // recording, GetRecordNoSendParamsFromDataPack reads that file's contents, so the
            // recorded bytes are whatever the file holds at that moment.
            if (sendData.ScanBoardObjectPointTable != null && sendData.ScanBoardObjectPointTable.Length != 0)
            {
                string program = "";

                if (sendData.IsLastSend)
                {
                    program = "SetScanBoardRunLineTableNew";
                }
                //文件RunLine
                PackageRequestWriteFile rltPackage = ThirdGenerationProtocolParserScanBoard.SetScanBoardRunLineTableNew(
                            _selectPortName,
                            (byte)(scanBd.SenderIndex),
                            (byte)(scanBd.PortIndex),
                            (ushort)(scanBd.ScanBdIndex),
                            10000,
                            program,
                            false,
                            ApplicationConstants.TEMP_SCANNER_RUNLINE_FILE,
                            0,
                            BeginRequestDealing);

                SendRequestWritePack(rltPackage, 0, accessParam.IsRecordNoSend, 0, true);

                return rltPackage;
            }
            else
            {
                // With no point table data this is the only success report on this path. It fires
                // only when the last send is reached and the field _scanBoardDataType is
                // PointTable.
                if (sendData.IsLastSend)
                {
                    if (_scanBoardDataType == ScanBoardDataType.PointTable)
                    {
                        InvokeCallBack(ThirdGenerationWriteConfigResult.Succeed);
                    }

                }
                return null;
            }
        }

        /// <summary>
        /// 扫描板PresetTable，扫描板第三代【自测模式，正常模式】
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns>返回扫描板presetTable数据包</returns>
        private PackageBase GetFlashPointTablePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            byte[] flashPointTable = sendData.FlashPointTable;
            // A null table, an empty one or one longer than 1664 bytes is logged as a fatal error
            // and returns null. For a null table the length in the message formats as an empty
            // string.
            if (flashPointTable == null || flashPointTable.Length == 0 || flashPointTable.Length > 1664)
            {
                MsgInfo moduleLedsMapMsg = new MsgInfo() { Caption = @"ThirdGenerationScanBoardAccessorNew => GetFlashPointTablePackage" };
                moduleLedsMapMsg.Content = string.Format("小表数据长度为：{0},超过协议地址空间长度", flashPointTable?.Length);
                moduleLedsMapMsg.ErrLevel = ErrLevel.FATAL_ERROR;
                LogHelper.WriteLog(moduleLedsMapMsg);
                return null;
            }

            PackageRequestWriteData popath = ThirdGenerationProtocolParserScanBoard.SetModuleRunLineTable(  //with ushort
                _selectPortName,
                (byte)(scanBd.SenderIndex),
                (byte)(scanBd.PortIndex),
                (ushort)(scanBd.ScanBdIndex),
                10000,
                "SetModuleRunLineTable",
                false,
                flashPointTable,
                flashPointTable.Length,
                BeginRequestDealing);
            SendRequestWritePack(popath, 0, accessParam.IsRecordNoSend, 0, true);

            var str = string.Empty;
            // Every byte is logged in decimal followed by a dash. For example, a table of 1, 2, 3
            // logs as "走线表：1-2-3-".
            for (var i = 0; i < flashPointTable.Length; i++)
            {
                str += flashPointTable[i].ToString() + "-";
            }
            OutputDebugInfo("走线表：" + str);
            return popath;
        }
        #endregion 发送操作点表数据包


        #region 发送采集参数包


        /// <summary>
        /// CBB方案特有，返回RAM数据包的集合
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns>RAM数据包的集合</returns>
        private List<PackageBase> GetCbbRamTablePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            //RAM数据包的集合
            List<PackageBase> packages = new List<PackageBase>();

            //sendData.RamTable是用来存放所有RAM表的容器。
            //key对应扫描板有几种RAM表，目前为8种。value就是待写入的数据信息
            Dictionary<int, byte[]> ramTable = sendData.RamTable;
            // The entries are packed back to back starting at this base address, in the
            // dictionary's enumeration order. Every key is written, including keys 2 to 5 already
            // sent by the caller's CBB branch.
            uint addressOffset = ThirdGenerationAddressMappingScanBoard.Scanner_MutiChipcBBRamAddr;
            foreach (KeyValuePair<int, byte[]> data in ramTable)
            {
                PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipCbbRam(
                           _selectPortName,
                           (byte)scanBd.SenderIndex,
                           (byte)scanBd.PortIndex,
                         (ushort)scanBd.ScanBdIndex,
                           1000,
                           string.Format("SetScanner_MutiChipCbbRam + {0}", data.Key),
                           false,
                           data.Value,
                           BeginRequestDealing,
                           addressOffset);
                SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                // The offset moves forward by each entry's length. With entries of 16 and 32
                // bytes, they are written at base and base+16, and a third entry would start at
                // base+48.
                addressOffset += (uint)data.Value.Length;
                packages.Add(ramTablePackage);
            }

            return packages;
        }

        /// <summary>
        /// 返回RAM数据包的集合
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private List<PackageBase> GetRamTablePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            //RAM数据包的集合
            List<PackageBase> packages = new List<PackageBase>();

            //sendData.RamTable是用来存放所有RAM表的容器。
            //key对应扫描板有几种RAM表，目前为8种。value就是待写入的数据信息
            Dictionary<int, byte[]> ramTable = sendData.RamTable;
            // A null dictionary returns null, not an empty list. Because && binds tighter than ||,
            // the branch below runs when either CBB or P615 is supported both in sendData and in
            // ConstFunctionList.
            if (ramTable == null)
            {
                return null;
            }

            //扫描板8路CBB(8\16\24\32\40\48\56）
            if (sendData.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb ||
                (sendData.supportP615 && ConstFunctionList.Instance.IsSupportScanP615)
                )
            {
                //****发送P延长RAM表****
                if (ramTable.ContainsKey(2))
                {
                    // In the CBB/P615 layout, key 2 is the P extend table and key 3 the decode
                    // table, while keys 4 and 5 go to the RAM A and B writers. Missing keys are
                    // skipped one by one.
                    byte[] extendRamTable = ramTable[2];
                    PackageRequestWriteData extendPackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipLatRamDisplay(
                               _selectPortName,
                               (byte)scanBd.SenderIndex,
                               (byte)scanBd.PortIndex,
                               (ushort)scanBd.ScanBdIndex,
                               1000,
                               "SetScanner_MutiChipLatRamDisplay",
                               false,
                               extendRamTable,
                               BeginRequestDealing);
                    SendRequestWritePack(extendPackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(extendPackage);
                }

                //****发送H解码RAM表****
                if (ramTable.ContainsKey(3))
                {
                    byte[] decodeRamTable = ramTable[3];
                    PackageRequestWriteData Package = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipDecodeRamDisplay(
                               _selectPortName,
                               (byte)scanBd.SenderIndex,
                               (byte)scanBd.PortIndex,
                               (ushort)scanBd.ScanBdIndex,
                               1000,
                               "SetScanner_MutiChipDecodeRamDisplay",
                               false,
                               decodeRamTable,
                               BeginRequestDealing);
                    SendRequestWritePack(Package, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(Package);
                }
                //****发送RAM_A表****
                if (ramTable.ContainsKey(4))
                {
                    byte[] ramTableA = ramTable[4];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamA(
                          _selectPortName,
                          (byte)scanBd.SenderIndex,
                          (byte)scanBd.PortIndex,
                          (ushort)scanBd.ScanBdIndex,
                          1000,
                          "SetScanner_MutiChipRamA",
                          false,
                          ramTableA,
                          BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);
                }
                // 发送RAM_B表
                if (ramTable.ContainsKey(5))
                {
                    byte[] ramTableB = ramTable[5];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamB(
                          _selectPortName,
                          (byte)scanBd.SenderIndex,
                          (byte)scanBd.PortIndex,
                          (ushort)scanBd.ScanBdIndex,
                          1000,
                          "SetScanner_MutiChipRamB",
                          false,
                          ramTableB,
                          BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);

                }

                // The P-extend, decode, A and B packets built above are returned together with
                // the CBB packets, matching the record lists.
                packages.AddRange(GetCbbRamTablePackage(accessParam, sendData, scanBd));
                // The four fixed tables come first and the packed CBB packets follow, so the
                // returned order matches the order in which entries were recorded.
                return packages;
            }
            else /***传统7道扫描板***/
            {
                // In the traditional layout, keys 0 to 7 map one to one onto the RAM A to H
                // writers. Keys outside 0 to 7 are ignored, and every packet is recorded as
                // multi-mode.
                if (ramTable.ContainsKey(0))
                {
                    byte[] ramTableA = ramTable[0];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamA(
                          _selectPortName,
                          (byte)scanBd.SenderIndex,
                          (byte)scanBd.PortIndex,
                          (ushort)scanBd.ScanBdIndex,
                          1000,
                          "SetScanner_MutiChipRamA",
                          false,
                          ramTableA,
                          BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);
                }

                if (ramTable.ContainsKey(1))
                {
                    byte[] ramTableB = ramTable[1];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamB(
                        _selectPortName,
                        (byte)scanBd.SenderIndex,
                        (byte)scanBd.PortIndex,
                          (ushort)scanBd.ScanBdIndex,
                        1000,
                        "SetScanner_MutiChipRamB",
                        false,
                        ramTableB,
                        BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);
                }

                if (ramTable.ContainsKey(2))
                {
                    byte[] ramTableC = ramTable[2];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamC(
                        _selectPortName,
                        (byte)scanBd.SenderIndex,
                        (byte)scanBd.PortIndex,
                          (ushort)scanBd.ScanBdIndex,
                        1000,
                        "SetScanner_MutiChipRamC",
                        false,
                        ramTableC,
                        BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);
                }

                if (ramTable.ContainsKey(3))
                {
                    byte[] ramTableD = ramTable[3];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamD(
                        _selectPortName,
                        (byte)scanBd.SenderIndex,
                        (byte)scanBd.PortIndex,
                          (ushort)scanBd.ScanBdIndex,
                        1000,
                        "SetScanner_MutiChipRamD",
                        false,
                        ramTableD,
                        BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);
                }

                if (ramTable.ContainsKey(4))
                {
                    byte[] ramTableE = ramTable[4];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamE(
                        _selectPortName,
                        (byte)scanBd.SenderIndex,
                        (byte)scanBd.PortIndex,
                          (ushort)scanBd.ScanBdIndex,
                        1000,
                        "SetScanner_MutiChipRamE",
                        false,
                        ramTableE,
                        BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);
                }

                if (ramTable.ContainsKey(5))
                {
                    byte[] ramTableF = ramTable[5];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamF(
                        _selectPortName,
                        (byte)scanBd.SenderIndex,
                        (byte)scanBd.PortIndex,
                        (ushort)scanBd.ScanBdIndex,
                        1000,
                        "SetScanner_MutiChipRamF",
                        false,
                        ramTableF,
                        BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);
                }

                if (ramTable.ContainsKey(6))
                {
                    byte[] ramTableG = ramTable[6];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamG(
                        _selectPortName,
                        (byte)scanBd.SenderIndex,
                        (byte)scanBd.PortIndex,
                        (ushort)scanBd.ScanBdIndex,
                        1000,
                        "SetScanner_MutiChipRamG",
                        false,
                        ramTableG,
                        BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);
                }

                if (ramTable.ContainsKey(7))
                {
                    byte[] ramTableH = ramTable[7];
                    PackageRequestWriteData ramTablePackage = ThirdGenerationProtocolParserScanBoard.SetScanner_MutiChipRamH(
                          _selectPortName,
                          (byte)scanBd.SenderIndex,
                          (byte)scanBd.PortIndex,
                          (ushort)scanBd.ScanBdIndex,
                          1000,
                          "SetScanner_MutiChipRamH",
                          false,
                          ramTableH,
                          BeginRequestDealing);
                    SendRequestWritePack(ramTablePackage, 0, accessParam.IsRecordNoSend, 0, true);
                    packages.Add(ramTablePackage);
                }
            }

            return packages;
        }

        /// <summary>
        /// 扫描IC个数
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private PackageBase GetSetScaleInfoPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Only smart mode sends the scan IC count. The int goes to SetScaleInfo as is, and the
            // packet is recorded as non-multi-mode.
            if (!accessParam.IsSmartMode)
            {
                return null;
            }

            int scaleInfo = sendData.ScaleInfo;
            PackageRequestWriteData setscaleInfoPackage = ThirdGenerationProtocolParserScanBoard.SetScaleInfo(
               _selectPortName,
                       (byte)scanBd.SenderIndex,
                       (byte)scanBd.PortIndex,
                       (ushort)scanBd.ScanBdIndex,
                       1000,
                    "SetScanner_MutiChipRamA",
                       false,
                       scaleInfo,
                       BeginRequestDealing);
            SendRequestWritePack(setscaleInfoPackage, 0, accessParam.IsRecordNoSend);

            return setscaleInfoPackage;
        }

        /// <summary>
        /// 扫描板V2.1字节发送
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private PackageBase GetSetScanboardV2_1(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // A null array returns null. Any other array, including an empty one, is written as is
            // through SetScanbdV2_1 and recorded as non-multi-mode.
            if (sendData.AutobyteV2_1 == null)
            {
                return null;
            }

            byte[] cambiertenArray = sendData.AutobyteV2_1;
            PackageRequestWriteData setcambiertenArrayPackage = ThirdGenerationProtocolParserScanBoard.SetScanbdV2_1(
               _selectPortName,
                       (byte)scanBd.SenderIndex,
                       (byte)scanBd.PortIndex,
                       (ushort)scanBd.ScanBdIndex,
                       1000,
                    "SetScanner_MutiChipRamA",
                       false,
                       cambiertenArray,
                       BeginRequestDealing);
            SendRequestWritePack(setcambiertenArrayPackage, 0, accessParam.IsRecordNoSend);
            return setcambiertenArrayPackage;
        }


        /// <summary>
        /// 发送扫描板分组数据包
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private List<PackageBase> GetGroupScanBdDataPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Each group becomes two packets at the group's high address. A null or empty group
            // list returns an empty list.
            List<PackageBase> packages = new List<PackageBase>();
            // 分组信息
            List<GroupData> groupDataList = sendData.GroupDataList;
            if (groupDataList != null && groupDataList.Count > 0)
            {
                for (int i = 0; i < groupDataList.Count; i++)
                {
                    GroupData groupData = groupDataList[i];

                    // Slice one is bytes 0 to 425 and slice two is bytes 458 to 511, so bytes 426
                    // to 457 are never written. Data must hold at least 512 bytes, or Array.Copy
                    // throws.
                    byte[] bufferSection1 = new byte[426];
                    byte[] bufferSection2 = new byte[54];
                    Array.Copy(groupData.Data, 0, bufferSection1, 0, bufferSection1.Length);
                    Array.Copy(groupData.Data, 458, bufferSection2, 0, bufferSection2.Length);

                    // The first slice goes to low address 0x00 with no event handlers attached,
                    // unlike the builders that pass BeginRequestDealing.
                    PackageRequestWriteData sectionPackage1
                        = new PackageRequestWriteData(
                            this._selectPortName,
                            (byte)254,
                            (byte)(scanBd.SenderIndex),
                            (byte)1,
                            (byte)(scanBd.PortIndex),
                            (ushort)(scanBd.ScanBdIndex),
                            groupData.AddrHigh,
                            0x00,
                            0x00,
                            1000,
                            "SendScannerParams",
                            false,
                            bufferSection1,
                            bufferSection1.Length,
                            null,
                            null);

                    // The second slice goes to low address 458, which is where it starts in Data,
                    // so both slices land at their original offsets.
                    PackageRequestWriteData sectionPackage2
                        = new PackageRequestWriteData
                        (
                            this._selectPortName,
                            (byte)254,
                            (byte)(scanBd.SenderIndex),
                            (byte)1,
                            (byte)(scanBd.PortIndex),
                            (ushort)(scanBd.ScanBdIndex),
                            groupData.AddrHigh,
                            458,
                            0x00,
                            1000,
                            "SendScannerParams",
                            false,
                            bufferSection2,
                            bufferSection2.Length,
                            null,
                            null);

                    // Both slices are recorded as non-multi-mode, first slice before second,
                    // matching the order in which they are added to the list.
                    SendRequestWritePack(sectionPackage1, 0, accessParam.IsRecordNoSend);
                    SendRequestWritePack(sectionPackage2, 0, accessParam.IsRecordNoSend);
                    packages.Add(sectionPackage1);
                    packages.Add(sectionPackage2);
                }
            }
            return packages;
        }
        /// <summary>
        /// Used for multi-mode. Each group's whole Data array goes at its own AddrHigh and AddrLow
        /// in one packet, with no slicing and no length check.
        /// </summary>
        private List<PackageBase> GetAllScanBdDataPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            List<PackageBase> packages = new List<PackageBase>();
            // 分组信息
            List<GroupData> groupDataList = sendData.GroupDataList;
            if (groupDataList != null && groupDataList.Count > 0)
            {
                for (int i = 0; i < groupDataList.Count; i++)
                {
                    GroupData groupData = groupDataList[i];
                    PackageRequestWriteData sectionPackage1
                        = new PackageRequestWriteData
                        (
                            this._selectPortName,
                            (byte)254,
                            (byte)(scanBd.SenderIndex),
                            (byte)1,
                            (byte)(scanBd.PortIndex),
                            (ushort)(scanBd.ScanBdIndex),
                            groupData.AddrHigh,
                            groupData.AddrLow,
                            0x00,
                            1000,
                            "SendScannerParams",
                            false,
                            groupData.Data,
                            groupData.Data.Length,
                            null,
                            null);

                    SendRequestWritePack(sectionPackage1, 0, accessParam.IsRecordNoSend);
                    packages.Add(sectionPackage1);
                }
            }
            return packages;
        }

        /// <summary>
        /// 扫描组重定义寄存器地址
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private List<PackageBase> GetGroupRegGoupsPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // A null sendData, a null array or an empty array returns null. Otherwise all register
            // groups go out in one packet, wrapped in a one-item list.
            if (sendData == null || sendData.RegGoups == null || sendData.RegGoups.Length == 0)
            {
                return null;
            }
            PackageRequestWriteData data = ThirdGenerationProtocolParserScanBoard.Set5359RegAddress(
                        _selectPortName,
                        (byte)(scanBd.SenderIndex),
                        (byte)(scanBd.PortIndex),
                        (ushort)(scanBd.ScanBdIndex),
                        1000,
                        "SetRegGoupsPackage",
                        false,
                        sendData.RegGoups,
                        BeginRequestDealing);
            SendRequestWritePack(data, 0, accessParam.IsRecordNoSend);
            return new List<PackageBase>() { data };
        }

        /// <summary>
        /// 发送解码芯片Ram参数
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private List<PackageBase> GetDecodeChipParamPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Each entry supplies its own high and low address and its data bytes, so the packets
            // are written in list order, one per entry, and recorded as non-multi-mode.
            if (sendData == null || sendData.DecodeChipParam == null || sendData.DecodeChipParam.Count == 0)
            {
                return null;
            }
            List<PackageBase> datas = new List<PackageBase>();
            for (int i = 0; i < sendData.DecodeChipParam.Count; i++)
            {
                PackageRequestWriteData sectionPackage = new PackageRequestWriteData(
                   this._selectPortName,
                   (byte)254,
                  (byte)(scanBd.SenderIndex),
                   (byte)1,
                  (byte)(scanBd.PortIndex),
                  (ushort)(scanBd.ScanBdIndex),
                  sendData.DecodeChipParam[i].Address.HightAddress,
                  sendData.DecodeChipParam[i].Address.LowAddress,
                  0x00,
                  1000,
                  "SendScannerDecodeParams",
                  false,
                  sendData.DecodeChipParam[i].ScanParamDataBytes,
                  sendData.DecodeChipParam[i].ScanParamDataBytes.Length,
                  null,
                  null);
                SendRequestWritePack(sectionPackage, 0, accessParam.IsRecordNoSend);
                datas.Add(sectionPackage);
            }

            return datas;
        }
        #endregion 发送采集参数包

        #region 发送参数锁定发送包

        /// <summary>
        /// The mode byte is widened to int for the parser and logged before it is recorded as
        /// non-multi-mode.
        /// </summary>
        private PackageBase GetSmartSetModePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            byte mode = sendData.SmartSetMode;
            PackageRequestWriteData dataPackage = ThirdGenerationProtocolParserScanBoard.SetSmartSetMode(
                _selectPortName,
                (byte)scanBd.SenderIndex,
                (byte)scanBd.PortIndex,
                (ushort)scanBd.ScanBdIndex,
                1000,
                "SetSmartSetMode",
                false,
                (int)mode,
                BeginRequestDealing);
            OutputDebugInfo("设置SetSmartSetMode（当前工作模式）：" + mode.ToString());
            SendRequestWritePack(dataPackage, 0, accessParam.IsRecordNoSend);
            return dataPackage;
        }
        /// <summary>
        /// 发送自动刷新率（50-50kHz）
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private PackageBase GetAutoRefreshRatePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // The null-conditional access means a null sendData is treated like a missing rate and
            // returns null, as does an empty array.
            byte[] dataDirectly = sendData?.AutoRefreshRate;
            if (dataDirectly == null || dataDirectly.Length == 0)
            {
                return null;
            }
            var SetScanner_AutoRefreshRate = ThirdGenerationProtocolParserScanBoard.SetScanner_AutoRefreshRate(
                                _selectPortName,
                                (byte)scanBd.SenderIndex,
                                (byte)scanBd.PortIndex,
                                (ushort)scanBd.ScanBdIndex,
                                1000,
                                "SetScanner_AutoRefreshRate",
                                false,
                                dataDirectly,//发送的字节数据
                                BeginRequestDealing);
            SendRequestWritePack(SetScanner_AutoRefreshRate, 0, accessParam.IsRecordNoSend);
            return SetScanner_AutoRefreshRate;
        }

        /// <summary>
        /// 设置锁定参数表
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns>返回锁定参数表数据包</returns>
        private PackageBase GetParaFreezeDataPackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // Outside smart mode, sendData.TestMode is written through the self-test command. In
            // smart mode the method returns null.
            if (accessParam.IsSmartMode)
            {
                return null;
            }

            ScanBoardTestModeParameter testMode = sendData.TestMode;
            PackageRequestWriteData dataPackage = ThirdGenerationProtocolParserScanBoard.SetSelfTestMode(
               _selectPortName,
               (byte)(scanBd.SenderIndex),
               (byte)(scanBd.PortIndex),
               (ushort)(scanBd.ScanBdIndex),
               1000,
               "SetSelfTestMode",
               false,
               testMode,
               BeginRequestDealing);
            // This is the only builder in this code that records a non-zero delay, 50 ms.
            SendRequestWritePack(dataPackage, 50, accessParam.IsRecordNoSend);        //自测恢复模式延时减小（在此之前返回命令）
            OutputDebugInfo("****锁定参数表：:");
            return dataPackage;
        }
        /// <summary>
        /// Always builds one run-line regeneration packet with value 0, recorded as non-multi-mode.
        /// The caller checks nothing but its own isSmartMode argument before using it.
        /// </summary>
        private List<PackageBase> GetSmartModeReCaculatePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            PackageRequestWriteData setGenLinearScanBoardRunLineTable = ThirdGenerationProtocolParserScanBoard.SetGenLinearScanBoardRunLineTable(
                           _selectPortName,
                           (byte)(scanBd.SenderIndex),
                           (byte)(scanBd.PortIndex),
                           (ushort)(scanBd.ScanBdIndex),
                           1000,
                           "SmartModeReCaculatePackage",
                           false,
                           0,
                           BeginRequestDealing);
            SendRequestWritePack(setGenLinearScanBoardRunLineTable, 0, accessParam.IsRecordNoSend);
            return new List<PackageBase> { setGenLinearScanBoardRunLineTable };
        }
        /// <summary>
        /// 驱动代码A、B、C、D拼接顺序
        /// </summary>
        /// <param name="accessParam"></param>
        /// <param name="sendData"></param>
        /// <param name="scanBd"></param>
        /// <returns></returns>
        private PackageBase GetModuleScanABCDCodePackage(ScanBoardObjectAccessParams accessParam, AllScanBoardObjectSendParam sendData, ScanBoard.ScanBoardPosition scanBd)
        {
            // A null or empty code array returns null. Otherwise the codes are copied into a
            // buffer that is at least the occupancy size for the sequence info.
            if (sendData.ScanABCDCode == null || sendData.ScanABCDCode.Length == 0)
            {
                return null;
            }
            // The buffer is as long as the larger of the two lengths. With an occupancy of 8 and
            // four codes, for example, the four narrowed bytes are followed by four zero bytes.
            byte[] SendCode = new byte[System.Math.Max(ThirdGenerationAddressMappingScanBoard.Module_ScanSequenceInfoOccupancy, sendData.ScanABCDCode.Length)];
            for (int i = 0; i < sendData.ScanABCDCode.Length; i++)
            {
                SendCode[i] = (byte)sendData.ScanABCDCode[i];
            }
            PackageRequestWriteData popath = ThirdGenerationProtocolParserScanBoard.SetModuleScanSequenceInfo(_selectPortName,
                                        (byte)scanBd.SenderIndex,
                                        (byte)scanBd.PortIndex,
                                        (ushort)scanBd.ScanBdIndex,
                                        1000,
                                        "SetScanner_ABCDCode",
                                        false,
                                        SendCode,
                                        BeginRequestDealing);

            SendRequestWritePack(popath, 0, accessParam.IsRecordNoSend);
            return popath;
        }
        #endregion 发送参数锁定发送包

        /// <summary>
        /// 发送扫描板重决策参数包
        /// </summary>
        /// <param name="isRecordNoSend"></param>
        /// <param name="scanBdPositionList"></param>
        /// <param name="sendPackageList"></param>
        private bool SendRecaculateParams(
            bool isRecordNoSend,
            List<ScanBoard.ScanBoardPosition> scanBdPositionList,
            ref List<PackageBase> sendPackageList)
        {
            // Builds one recalculation command per position and only records it. The package list
            // is never appended to, and the method returns true whatever happens.
            string program = "";

            // A null list reference is replaced, so the caller's ref variable afterwards points to
            // an empty list.
            if (sendPackageList == null)
            {
                sendPackageList = new List<PackageBase>();
            }

            for (int i = 0; i < scanBdPositionList.Count; i++)
            {
                var scanBdPosition = scanBdPositionList[i];

                byte senderIndex = 0;
                byte portIndex = 0;
                ushort scanBdIndex = 0;

                // A -1 at any level turns that level and all lower levels into broadcast values.
                // For example, sender 2 with port -1 becomes sender 2, port 0xFF, board 0xFFFF.
                if (scanBdPosition.SenderIndex == -1)
                {
                    senderIndex = 0xFF;//255
                    portIndex = 0xFF;
                    scanBdIndex = 0xFFFF;
                    _scanerPosition.SenderIndex = 0xFF;
                    _scanerPosition.PortIndex = 0xFF;
                    _scanerPosition.ScanBdIndex = 0xFFFF;
                }
                else if (scanBdPosition.PortIndex == -1)
                {
                    senderIndex = (byte)(scanBdPosition.SenderIndex);
                    portIndex = 0xFF;
                    scanBdIndex = 0xFFFF;
                    _scanerPosition.SenderIndex = (Byte)scanBdPosition.SenderIndex;
                    _scanerPosition.PortIndex = 0xFF;
                    _scanerPosition.ScanBdIndex = 0xFFFF;
                }
                else if (scanBdPosition.ScanBdIndex == -1)
                {
                    // A board index of -1 broadcasts to every board on one port. The sent index is
                    // 0xFFFF, but _scanerPosition stores 0 for it.
                    senderIndex = (byte)(scanBdPosition.SenderIndex);
                    portIndex = (byte)(scanBdPosition.PortIndex);
                    scanBdIndex = 0xFFFF;
                    _scanerPosition.SenderIndex = (Byte)scanBdPosition.SenderIndex;
                    _scanerPosition.PortIndex = (Byte)scanBdPosition.PortIndex;
                    // This is the one branch where the stored position differs from the sent
                    // address. Code that reads _scanerPosition afterwards sees board 0 rather than
                    // the broadcast value.
                    _scanerPosition.ScanBdIndex = 0;
                }
                else
                {
                    // An explicit position is narrowed to byte, byte and ushort. A caller passing
                    // 0xFF, 0xFF and 0xFFFF ends up here and still addresses 255, 255 and 65535,
                    // the same values as broadcast.
                    senderIndex = (byte)(scanBdPosition.SenderIndex);
                    portIndex = (byte)(scanBdPosition.PortIndex);
                    scanBdIndex = (ushort)(scanBdPosition.ScanBdIndex);
                    _scanerPosition.SenderIndex = (Byte)scanBdPosition.SenderIndex;
                    _scanerPosition.PortIndex = (Byte)scanBdPosition.PortIndex;
                    _scanerPosition.ScanBdIndex = (UInt16)scanBdPosition.ScanBdIndex;
                }

                // Only the last position gets the completion label. With three positions, the
                // first two are labelled "SetRecaculateParameter" and the third
                // "SetRecaculateParameter_Complete".
                program = (i == scanBdPositionList.Count - 1)
                    ? "SetRecaculateParameter_Complete"
                    : "SetRecaculateParameter";

                PackageRequestWriteData recaculateParams
                    = ThirdGenerationProtocolParserScanBoard.SetRecaculateParameter(
                    _selectPortName,
                    senderIndex,
                    portIndex,
                    scanBdIndex,
                    1000,
                    program,
                    false,
                    0,
                    null,
                    null);
                // Reserved2 is set before recording, but the recorded entry takes only the address
                // and data bytes, so this value appears only on the packet object.
                recaculateParams.Reserved2 = 0x08;
                // Each command is recorded as multi-mode with a 20000 ms overtime and 100 ms after
                // it, the same timing pattern as the closing entry built in
                // MakeAllScanDBSendPackageList.
                SendRequestWritePack(recaculateParams, 0, isRecordNoSend, 20000, true, 100);
            }


            return true;
        }
        private bool SendRequestWritePack(PackageRequestWrite writePack, int delayMillisecond, bool isRecordNoSend,
            int overMillisecond = 0, bool isMutiMode = false, int AfterOverTime = 0)
        {
            // Despite the name, nothing is transmitted here. When recording is on, the packet is
            // converted to an entry and appended; otherwise the method only returns true.
            if (isRecordNoSend)
            {
                ScanBoardRecordNoSendParams para;
                bool isSucceed = GetRecordNoSendParamsFromDataPack(writePack, delayMillisecond, overMillisecond, out para);
                // AfterOverMillisecond is set even when the conversion failed, but the entry is
                // stored only on success.
                para.AfterOverMillisecond = AfterOverTime;
                if (isSucceed)
                {
                    _scanBoardRecordNoSendParamsList.Add(para);
                    // A successful entry always goes into the full list and into exactly one of
                    // the two mode lists, selected by the isMutiMode argument.
                    if (isMutiMode)
                    {
                        _MutiModeScanBoardRecordNoSendParamsList.Add(para);
                    }
                    else
                    {
                        _NotMutiModeScanBoardRecordNoSendParamsList.Add(para);
                    }
                }
                return isSucceed;
            }
            // With recording off nothing is stored, and callers still add the packet to their
            // returned list.
            return true;

        }

        private bool GetRecordNoSendParamsFromDataPack(PackageRequestWrite writePack, int delayMillisecond, int overMillisecond, out ScanBoardRecordNoSendParams para)
        {
            para = new ScanBoardRecordNoSendParams();

            para.DelayMillisecond = delayMillisecond;

            // The 32-bit address joins the two halves. High address 0x0100 and low address 0x0012
            // give 0x01000012.
            para.ScanBdAddr = (((uint)writePack.HighAddr << 16) + writePack.LowAddr);

            para.OverMillisecond = overMillisecond;

            if (writePack is PackageRequestWriteData)
            {
                PackageRequestWriteData package = writePack as PackageRequestWriteData;

                // The copy is sized to DataLength. If Data is shorter, the tail stays zero:
                // DataLength 8 with a 5-byte Data leaves the last three bytes as 0. If Data is
                // longer, it is cut to 8.
                para.ParamsData = new byte[package.DataLength];

                if (package.Data.Length < package.DataLength)
                {
                    Array.Copy(package.Data, para.ParamsData, package.Data.Length);
                }
                else
                {
                    Array.Copy(package.Data, para.ParamsData, package.DataLength);
                }
                return true;
            }
            else if (writePack is PackageRequestWriteFile)
            {
                PackageRequestWriteFile package = writePack as PackageRequestWriteFile;
                try
                {
                    // A 50 ms delay comes before the file is opened with read-write sharing, and
                    // then the whole file is read into one array sized to the file length.
                    ThreadUtils.Delay(50, 1);

                    using (FileStream fsr = new FileStream(package.FileNameWithPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        byte[] getcontent = new byte[fsr.Length];
                        fsr.Read(getcontent, 0, getcontent.Length);
                        para.ParamsData = getcontent;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // Any exception while opening or reading the file turns into false, so that
                    // packet is left out of every record list.
                    ex.ToString();
                    return false;
                }
            }
            else
            {
                // Any other packet type counts as success, but no data bytes are assigned to the
                // entry, so only its address and timing are filled in.
                return true;
            }
        }
        #endregion 发送参数相关

        public void OutputDebugInfo(string info)
        {
            // Messages go to DefaultLogger under a fixed category string, not under TAG.
            DefaultLogger.Instance.Log("ScannerPropertyAccessorNew", info);
        }
        /// <summary>
        /// The builders pass this as the begin-request handler, and it does nothing when raised.
        /// </summary>
        private void BeginRequestDealing(object sender, BeginPackageRequestEventArgs e)
        {
        }

        private void InvokeCallBack(ThirdGenerationWriteConfigResult res)
        {
            // With no callback assigned, the result is dropped without any error.
            if (_callBack != null)
            {
                _callBack(res);
            }
        }

    }
}

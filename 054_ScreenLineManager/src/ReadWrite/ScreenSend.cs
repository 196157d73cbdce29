/*
 * Prepares and writes the screen configuration to the sender cards on one selected port. Prepare
 * runs first: it checks redundancy conflicts through ScreenVerifiy, computes port load areas,
 * reads the sender's 256-byte parameter block when the card type needs 3D or low delay handling,
 * and rejects overload. The 3D source it reads is kept in a field and later decides the 3D height
 * flag in SendScreenInfoToHW. SendToHardWareBefore sets redundancy on all ports and sends a start
 * flag of 1 to certain models. SendToHardWareSecond writes port widths and redundancy pairs, and
 * SendToHardWareAfter sends the same flag as 0.
 */
using System.Collections.Generic;
using SyveTra.GigabitSystem.Common;
using ScreenLineManager.Mode;
using SyveTra.Message.Client;
using Nova.Lct.Framework.Common;
using SyveTra.GigabitSystem.HWConfigAccessor;
using SendCardManager;
using SendCardManager.Parms;
using LCT.DataManager.TGDataManager;
using SendCardManager.LowDelay;
using SendCardManager.Redu;
using SendCardManager.Mode;

namespace ScreenLineManager.ReadWrite
{
    /// <summary>
    /// 屏信息的发送
    /// </summary>
    public partial class ScreenSend
    {
        /// <summary>
        /// 服务代理
        /// </summary>
        private readonly ILCTServerBaseProxy _serverProxy;

        /// <summary>
        /// Name of the communication port that every command in this class goes through; it is
        /// copied from the mode in the constructor.
        /// </summary>
        private readonly string _selectedPortName;

        /// <summary>
        /// Set only by Prepare, and only when the parameter block is read with at least 256 bytes.
        /// SendScreenInfoToHW compares it with HD3D, so Prepare must run first for the read value
        /// to take effect.
        /// </summary>
        private VideoSource3D _videoSource3D;

        /// <summary>
        /// 配置屏的配置模型
        /// </summary>
        readonly ScreenSendInfo _mode;

        /// <summary>
        /// 屏信息验证逻辑
        /// </summary>
        readonly ScreenVerifiy _screenVerifiy = new ScreenVerifiy();

        /// <summary>
        /// 配屏信息的发送
        /// </summary>
        /// <param name="mode"></param>
        public ScreenSend(ScreenSendInfo mode)
        {
            _mode = mode;
            _serverProxy = mode.ServerProxy;
            _selectedPortName = mode.SelectedPortName;
        }
        /// <summary>
        /// 发送配置屏信息前的准备工作,
        /// </summary>
        /// <param name="graphicsDviInf"> 输出端口的属性=>( 区域信息 * UI修改 ) + 功能开启类型 </param>
        /// <param name="hwDeviceType">接收卡型号</param>
        /// <param name="senderProp">发送卡的属性信息 => ScreenSendInfo.SenderProp.ModalID = (int)hwDeviceType
        /// UPDATE: 应该是输出端口的带载等信息</param>
        /// <param name="oldDisplayList">屏信息集合</param>
        /// <param name="senderReduInfoList">冗余关系集合</param>
        /// OUT
        ///firstIndex冗余发送口的第一个索引
        ///secIndex  冗余发送口的第二个索引
        /// <returns>结果</returns>
        public ScreenState Prepare(GraphicsDVIPortInfo graphicsDviInf, NSCardType hwDeviceType,
            SenderProperty senderProp, List<ILEDDisplayInfo> oldDisplayList,
            List<SenderRedundancyInfo> senderReduInfoList,
            out int firstIndex, out int secIndex)
        {
            // Both indices are zeroed first, so callers see 0 on every path except the two
            // failures that copy in the offending pair.
            firstIndex = 0;
            secIndex = 0;
            // The port info and card type are stored in the verifier here, before any of its
            // checks below run.
            _screenVerifiy.SetGraphicsDviInf(graphicsDviInf, hwDeviceType);
            int reduFirstIndex, reduSecIndex;
            //1 检查发送口端是否被使用选中了冗余，并且 选中了却没有
            if (!_screenVerifiy.CheckReduSenderExist(_serverProxy, _selectedPortName,
                oldDisplayList, senderReduInfoList, out reduFirstIndex, out reduSecIndex))
            {
                // On a redundancy conflict the two indices name the sender ports involved, and no
                // load calculation or hardware read takes place.
                firstIndex = reduFirstIndex;
                secIndex = reduSecIndex;
                return ScreenState.ReduPortExist;

            }
            //3. 做发送的发送口的带载计算
            List<SenderPortLoadedAreaInfo> SenderPortLoadArea;
            CustomTransform.SenderPortLoadArea(oldDisplayList, out SenderPortLoadArea);//实时运算(Tag7.8.3)

            bool Is3DState = _screenVerifiy.IsNeedRead3D(hwDeviceType);
            bool IsNeedLowDelay = _screenVerifiy.IsNeedLowDelay(hwDeviceType);
            bool LowDelayState = false;
            bool SupportLowDelayState = false;
            // The parameter block is read from sender 0 only when the card type needs 3D or low
            // delay handling. Otherwise LowDelayState and SupportLowDelayState stay false, which
            // also skips the low delay section below.
            if (Is3DState || IsNeedLowDelay)
            {
                // 先读发送卡的0x200命令
                var tState = new SenderParms().ReadSender0200(_serverProxy, _selectedPortName, 0);
                if (tState != null)
                {
                    // A null or shorter block leaves both flags false and the 3D source field
                    // unchanged.
                    if (tState.Length >= 256)
                    {
                        //是否打开超级模式 DataPage1[57]
                        LowDelayState = (tState[57] == 0xA8);
                        //是否支持超级模式 DataPage1[116]
                        SupportLowDelayState = (tState[116] == 0x78);
                        // Byte 66 selects the 3D source: one value gives HD3D, another gives
                        // FHD3D, and any other value gives Normal.
                        if (tState[66] == 0x08)
                        {
                            _videoSource3D = VideoSource3D.HD3D;
                        }
                        else if (tState[66] == 0x18)
                        {
                            _videoSource3D = VideoSource3D.FHD3D;
                        }
                        else
                        {
                            _videoSource3D = VideoSource3D.Normal;//默认值;
                        }
                    }
                }
            }

            LoadInfo LoadInfo = new LoadInfo();
            LoadInfo.SupportHDR10ScanGamma = _mode.SupportHDR10ScanGamma;
            LoadInfo.SupportScanHDR10BitGamma = _mode.SupportScanHDR10BitGamma;
            LoadInfo.IsFreeRouting = _mode.IsFreeRouting;
            //tag7.6.5 2兆最快模式不单单是配屏会用到（此时显存已经计算完毕），后面一些控制命令也会判断一次
            LoadInfo.LoadWork = _mode.LoadWork;
            // The 3D flag passed to the load check is true only when the card needs 3D and the
            // sender reports the mode byte at index 57 as on.
            LoadInfo.Is3DState = Is3DState && LowDelayState;//tag7.6.5 获取发送卡当前超级模式值
            int loadFirstIndex, loadSecIndex;
            // Any state other than Nomal counts as overload, and the indices from the check
            // replace the zeroed outputs.
            if (_screenVerifiy.GetLoadingOver(
                oldDisplayList, SenderPortLoadArea, senderProp,
                LoadInfo, out loadFirstIndex, out loadSecIndex) != OverLoadState.Nomal)
            {
                firstIndex = loadFirstIndex;
                secIndex = loadSecIndex;
                return ScreenState.OverLoad;
            }

            // Both conditions are needed: the card type must need low delay, and the sender must
            // report support at byte 116.
            if (IsNeedLowDelay && SupportLowDelayState)
            {

                // Low delay state is sent to sender 0 only when CheckLowDelayPort returns false
                // for this display list.
                if (!_screenVerifiy.CheckLowDelayPort(oldDisplayList, hwDeviceType))
                {
                    var lowDelayCfg = new LowDelay();
                    lowDelayCfg.SendLowDelayState(_serverProxy, _selectedPortName, 0);
                }

                //tag7.8.3 SC5000H FC8000 ,不是正型则反转(FC6000N 7000 4080 8000K 8000F FS8000 YZ5420目前没有光敏器件)
                switch (hwDeviceType)
                {
                    // Only these three card types go on to read the photoelectric state and
                    // possibly change the work type.
                    case NSCardType.SC5000H:
                    case NSCardType.MRV430:
                    case NSCardType.MRV420:
                        {
                            SetPhotoeletric(oldDisplayList);
                            break;
                        }
                    default:
                        break;
                }

            }


            //否则 SUCCESS
            return ScreenState.OK;

        }

        /// <summary>
        /// 更新显示区域
        /// </summary>
        /// <param name="graphicsDviInf">显示区域信息,分辨率和刷新率</param>
        /// <param name="hwDeviceType">硬件设备类型</param>
        /// <param name="screenInfoList">屏体显示区域</param>
        /// <returns>是否成功</returns>
        public bool SendToHardWareBefore(NSCardType hwDeviceType,
            GraphicsDVIPortInfo graphicsDviInf,
            List<ILEDDisplayInfo> screenInfoList)
        {
            // The start flag goes out only after redundancy has been set on every port; a
            // redundancy failure returns false before any flag is sent.
            if (SendRedu(hwDeviceType) == false)
            {
                return false;
            }
            // SendScreen returns true for every card type, so only SendRedu can make this method
            // return false.
            if (SendScreen(hwDeviceType) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 发送配置屏的指令
        /// </summary>
        public ResultData SendScreenInfoToHW(GraphicsDVIPortInfo graphicsDviInf,
            SenderProperty senderProp, List<ILEDDisplayInfo> oldDisplayList,
            List<SenderRedundancyInfo> senderReduInfoList)
        {
            // The 3D height flag is true only when Prepare read HD3D from the sender parameter
            // block.
            var scfg = new ScreenCofigAccessorNew(_serverProxy, senderProp,
                      graphicsDviInf, _selectedPortName)
            {
                IsSend3D1600Height = (this._videoSource3D == VideoSource3D.HD3D)
            };
            return scfg.SendScreenInfoToHW(oldDisplayList, senderReduInfoList);
        }

        /// <summary>
        /// 发送其他的配屏数据
        /// </summary>
        /// <param name="hwDeviceType"></param>
        /// <param name="ledDisplayList"></param>
        /// <param name="senderReduInfoList"></param>
        /// <returns></returns>
        public bool SendToHardWareSecond(NSCardType hwDeviceType,
            List<ILEDDisplayInfo> ledDisplayList,
            List<SenderRedundancyInfo> senderReduInfoList, bool isFreeRouting)
        {
            //发送所有发送口的带载宽度
            if (SetScreenALLWidth(hwDeviceType, ledDisplayList) == false)
            {
                // A width write failure returns before any redundancy pair is sent.
                return false;
            }
            //发送冗余的发送口信息
            if (SetReduInfos(senderReduInfoList, isFreeRouting) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 发送其他的配屏数据
        /// </summary>
        public void SendToHardWareAfter(NSCardType hwDeviceType)
        {
            // Sends the flag with value 0 through the same model switch, pairing with the 1 sent
            // by SendToHardWareBefore.
            SendScreen(hwDeviceType, false);
        }

        #region 冗余部分

        /// <summary>
        /// 设置冗余发送口
        /// </summary>
        /// <param name="hwDeviceType">设备类型</param>
        /// <returns>设置是否成功</returns>
        bool SendRedu(NSCardType hwDeviceType)
        {
            //发送冗余,数量是所有的发送口
            int portNumber = (byte)CustomTransform.GetPortNumber((int)hwDeviceType);
            // The port count comes from the card type number, and redundancy is switched on for
            // that many ports in one call.
            return new ReduManager().SetALLPortReduState(_serverProxy, _selectedPortName, portNumber, true);
        }

        /// <summary>
        /// 在最近的配屏命令中还会判断是否需要发送0播放 , 重发1
        /// </summary>
        /// <param name="hwDeviceType"></param>
        /// <param name="isStart"></param>
        /// <returns></returns>
        private bool SendScreen(NSCardType hwDeviceType, bool isStart = true)
        {
            //防止刷屏问题, 按发送卡型号ID判断
            switch ((int)hwDeviceType)
            {
                // Only these card model numbers receive the command; every other type skips it,
                // and the method returns true in both cases.
                case 25137:
                case 25138:
                case 25139:
                case 25140:
                case 32065:
                case 32070:
                case 32071:
                case 32072:
                case 32073:
                case 32074:
                case 32075:
                case 32076:
                case 32078:
                case 32079:
                    {
                        // The one-byte payload is 1 when isStart is true and 0 otherwise.
                        var isStartSend = new byte[1]
                        {
                            (byte)(isStart == true ? 1 : 0)
                        };
                        // The position uses GetPosition's default sender index with port and scan
                        // board index 0; the command code and empty string are passed through
                        // unchanged.
                        var pos = GetPosition();
                        MarsDataSend.SendCommandBySender(_serverProxy, pos, 0x02000125u, string.Empty, isStartSend);
                        break;
                    }
                default:
                    break;

            }
            return true;
        }

        /// <summary>
        /// 获取光敏状态 并且设置反转值
        /// </summary>
        /// <param name="oldDisplayList"></param>
        void SetPhotoeletric(List<ILEDDisplayInfo> oldDisplayList)
        {
            List<ScreenSenderAddrInfo> senderList = _screenVerifiy.GetAllSenderInfo(oldDisplayList);
            var parms = new SenderParms();
            bool IsOpen = false;
            // A null sender list makes the comparison false, so the loop is skipped and nothing is
            // sent.
            for (int i = 0; i < senderList?.Count; i++)
            {
                var tState = parms.ReadSenderStart100(_serverProxy, _selectedPortName, senderList[i].SenderIndex);
                if (tState != null && tState.Length >= 256)
                {
                    // The scan stops at the first sender whose byte 223 equals 1. A sender whose
                    // read returns null or fewer than 256 bytes is skipped.
                    if (tState[223] == 0x01)
                    {
                        IsOpen = true;
                        break;
                    }
                }
            }
            if (IsOpen)
            {
                // The work type is sent once, addressed to index 0, whichever sender reported the
                // open state.
                var cfg = new SenderWorkType();
                cfg.SendWorkType(_serverProxy, _selectedPortName, 0);
            }

        }
        LCT.Utils.Models.ScanBoardPositionNew GetPosition(byte senderIndex = 0xff)
        {
            // Port and scan board index are fixed at 0; only the sender index varies, and it
            // defaults to 0xff.
            return new LCT.Utils.Models.ScanBoardPositionNew()
            {
                SelectedPortName = _selectedPortName,
                SenderIndex = senderIndex,
                PortIndex = 0,
                ScanBdIndex = 0
            };
        }

        /// <summary>
        /// 发送冗余发送口信息
        /// </summary>
        /// <param name="senderReduInfoList">冗余信息</param>
        /// <param name="isFreeRouting">智能冗余 true/灵活冗余 false</param>
        /// <returns>成功/失败</returns>
        bool SetReduInfos(List<SenderRedundancyInfo> senderReduInfoList, bool isFreeRouting)
        {
            // A null or empty redundancy list sends nothing and counts as success.
            if (senderReduInfoList != null && senderReduInfoList.Count > 0)
            {
                bool result = true;
                var cfg = new ReduCofigAccessor(_serverProxy, _selectedPortName, isFreeRouting, true);
                // result starts true and is replaced by the callback's outcome; only Success keeps
                // it true.
                cfg.SendReduInfo(senderReduInfoList, res =>
                {
                    result = (res == WriteConfigRes.Success);
                    return;
                });
                if (!result)
                {
                    return false;
                }
            }
            return true;
        }


        #endregion
    }
}

/*
 * Runs one screen configuration pass for a ScreenSendInfo built by the caller. SendScreen calls
 * the steps in a fixed order: Prepare, then the region and address checks through ScreenCheck,
 * then redundancy and the start flag, the main screen write, port widths and redundancy pairs, the
 * closing flag, and finally a save to hardware. A failing step ends the pass with its own state or
 * Fail, so later steps never run.
 */
using System;
using ScreenLineManager.Mode;
using ScreenLineManager.ReadWrite;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor.SI.MarsServiceCommunication;
using SyveTra.GigabitSystem.HWConfigAccessor.PD;
using Nova.Lct.Framework.Common;

namespace ScreenLineManager
{
    /// <summary>
    /// 配置屏的驱动
    /// </summary>
    public class ScreenManager
    {
        /// <summary>
        /// 配屏的模型
        /// </summary>
        private readonly ScreenSendInfo _mode;
        /// <summary>
        /// 发送配屏的
        /// </summary>
        public ScreenSend _screenSend { get; set; }
        /// <summary>
        /// 配屏发送管理器
        /// 客户新点击配屏的时候,需要新的对象
        /// </summary>
        /// <param name="mode">模型</param>
        public ScreenManager(ScreenSendInfo mode)
        {
            // Each manager gets its own ScreenSend, because that object keeps the 3D source read
            // by Prepare for the later write.
            _screenSend = new ScreenSend(mode);
            _mode = mode;
        }
        /// <summary>
        /// 发送配屏信息
        /// </summary>
        /// <param name="callBack">结束回调呢</param>
        public ScreenState SendScreen(SaveCallBack callBack)
        {

            ScreenState state;
            //1. 判断发插副属性转化是否成功, 成功后再继续
            state = _screenSend.Prepare(_mode.GraphicsDviInf,
                _mode.HwDeviceType, _mode.SenderProp, _mode.DisplayList, _mode.SenderReduInfoList,
                out var firstIndex, out var secIndex);
            // Redundancy conflicts and overload stop here, before any layout check or hardware
            // write.
            if (state != ScreenState.OK)
            {
                return state;
            }

            //2. 计算发送出去后,屏的信息是否满足屏的规范
            ScreenCheck screenCheck = new ScreenCheck(
                _mode.GraphicsDviInf, _mode.DisplayList);
            //key:发送口 value: 列表 所有的扫描板区域整合到发送口 UI不需要考虑
            //和value: 列表 扫描板区域中排布了多少行多少列。
            //key:发送口 发送口的 value: 列表 多个屏的信息都整合到发送口  UI需要考虑 屏体列数颠倒了
            //key:发送口接口 IntPtr 扫描板区域 发送出去后的信息
            //这里只是算出来下发的某些区域数据
            state = screenCheck.SendScreenInfoToHWAux(out var dviRegionList, out var realDviRegionList,
                out var portRegionList, out var scanBdRegionList);
            // Empty scan board or DVI results and address duplicates stop here, before anything is
            // sent.
            if (state != ScreenState.OK)
            {
                return state;
            }
            //3. 发送一些信息, 比如冗余发送口等
            if (!_screenSend.SendToHardWareBefore(_mode.HwDeviceType,
                _mode.GraphicsDviInf, _mode.DisplayList))
            {
                return ScreenState.Fail;
            }

            //4. 设置屏的大小等信息
            MarsServiceCommunicationWindowsMessageAdapter.Instance().SetServerProxyDic(SoftwareSystemType.LCT, _mode.ServerProxy);
            // The proxy is registered with the adapter for the LCT system type just above, and the
            // adapter is installed on ApplicationService here; both happen before the main screen
            // write.
            ApplicationService.Instance().SetMarsServiceCommunicationAdapter(MarsServiceCommunicationWindowsMessageAdapter.Instance());
            var result = _screenSend.SendScreenInfoToHW(_mode.GraphicsDviInf, _mode.SenderProp,
                _mode.DisplayList, _mode.SenderReduInfoList);

            // Any reply other than Success returns Fail without sending widths, redundancy pairs
            // or the closing flag.
            if (result.ReplyPackageResult != ReplyPackageResult.Success)
            {
                return ScreenState.Fail;
            }

            //5. 设置屏的宽度, 和连线. 线是配置冗余发送口.由于是协议配置, 所以线是需要读的，所以建模阶段不能发，否则会导致线没有建模
            if (!_screenSend.SendToHardWareSecond(_mode.HwDeviceType,
                _mode.DisplayList, _mode.SenderReduInfoList, _mode.IsFreeRouting))
            {
                return ScreenState.Fail;
            }

            // Reached only when every earlier step succeeded, so the 0 flag follows the 1 flag
            // sent by SendToHardWareBefore.
            _screenSend.SendToHardWareAfter(_mode.HwDeviceType);
            //5. 进行数据的保存
            var save = new ScreenSave(_mode.ServerProxy,_mode.SelectedPortName, callBack);
            // callBack is passed on to ScreenSave, and this method returns OK once SaveToHardware
            // returns.
            save.SaveToHardware(_mode.HwDeviceType,_mode.GraphicsDviInf,
                _mode.DisplayList,_mode.SenderReduInfoList);
            return ScreenState.OK;
        }
    }
}

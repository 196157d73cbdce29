/*
 * Writes a screen configuration, and any sender backup pairs, to hardware, then asks the senders
 * to save their parameters and reports the outcome through the SaveCallBack given to the
 * constructor. SaveToHardware starts the backup save and the screen save. Each completion handler
 * records failure under a shared lock and marks its part done, and whichever finishes second calls
 * SendSaveParams. That sends a broadcast save request whose reply passes through
 * CompleteRequestDealing to RequestComplete, which calls the callback with OK or Fail.
 */
using System;
using System.Collections.Generic;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.CommonInfoAccessor;
using SyveTra.Message.Client;
using Nova.Message.Common;
using ScreenLineManager.Mode;
using String = System.String;
using Nova.IO.Port;
using Nova.Equipment.Protocol.TGProtocol;

namespace ScreenLineManager.ReadWrite
{
    /// <summary>
    /// 保存数据到硬件
    /// </summary>
    public class ScreenSave
    {
        private readonly ILCTServerBaseProxy _serverProxy;
        private readonly String _selectedPortName;
        /// <summary>
        /// Lock object guarding the two completion flags and the success flag, which are written
        /// from the save completion callbacks.
        /// </summary>
        private readonly object _isReduOrScreenInfoCpMetuc = new object();
        private bool _isScreenInfoComplete;
        private bool _isReduInfoComplete;
        /// <summary>
        /// Starts true and is only ever cleared: a failed backup save, screen save or save request
        /// turns the final result into Fail.
        /// </summary>
        private bool _isSaveToHWSuccessful = true;
        private readonly SaveCallBack _callBack;

        public ScreenSave(ILCTServerBaseProxy serverProxy, String selectedPortName,
                          SaveCallBack callBack)
        {
            _serverProxy = serverProxy;
            _selectedPortName = selectedPortName;
            _callBack = callBack;
        }

        /// <summary>
        /// 保存显示屏配置信息到硬件
        /// </summary>
        /// <param name="hwCardType">硬件类型</param>
        /// <param name="dviInfo">DVI</param>
        /// <param name="ledDisplayList">条屏列表</param>
        /// <param name="senderReduInfoList">备份数据</param>
        public void SaveToHardware(NSCardType hwCardType, GraphicsDVIPortInfo dviInfo,
                                    List<ILEDDisplayInfo> ledDisplayList,
                                    List<SenderRedundancyInfo> senderReduInfoList)
        {
            // Backup settings are sent first; with backup pairs to save, the flash save waits for
            // that save's callback too.
            SendRedu(senderReduInfoList, hwCardType);
            //先发送当前屏幕配置信息
            ScreenInfoAccessor screenInfoAccessor = new ScreenInfoAccessor(_serverProxy, hwCardType, _selectedPortName);
            // Its completion goes to OnSaveScreenInfoCompelete, which pairs with
            // OnSaveReduInfoComplete so the save request starts only after both parts report.
            screenInfoAccessor.SaveDviScreenInfoToHW(dviInfo, ledDisplayList, OnSaveScreenInfoCompelete);
        }

        /// <summary>
        /// 存发送备份数据
        /// 如果保存备份数据成功消息不为真实OK则返回错误;否则发送保存到FLASH命令
        /// </summary>
        /// <param name="senderReduInfoList">备份数据配置</param>
        /// <param name="hwCardType">控制器类型</param>
        private void SendRedu(List<SenderRedundancyInfo> senderReduInfoList, NSCardType hwCardType)
        {
            if (senderReduInfoList?.Count > 0)
            {
                // Set before the save is started: assigning it afterwards could undo a completion
                // that already arrived, and the flash save would then never be sent.
                _isReduInfoComplete = false;
                RedundancyInfoAccessor accessor = new RedundancyInfoAccessor(_serverProxy, hwCardType, _selectedPortName);
                accessor.SaveReduInfoToHW(senderReduInfoList, OnSaveReduInfoComplete);
                CustomTransform.Delay(100, 1);
            }
            else
            {
                // With no backup pairs (null or empty list) this part counts as done at once, so
                // the screen save's completion alone triggers the flash save.
                _isReduInfoComplete = true;
            }
        }

        private void OnSaveReduInfoComplete(object sender, CommonInfoCompeleteArgs args)
        {
            bool isSendSolidSaveToHw = false;
            // Both handlers set their own flag and read the other's under this lock, so only the
            // later of the two sees both set and calls SendSaveParams.
            lock (_isReduOrScreenInfoCpMetuc)
            {
                if (args.Result != CommonInfoCompeleteResult.OK)
                {
                    _isSaveToHWSuccessful = false;
                }
                _isReduInfoComplete = true;
                if (_isScreenInfoComplete)
                {
                    isSendSolidSaveToHw = true;
                }
            }
            // SendSaveParams runs outside the lock, so sending the request and calling the
            // callback do not hold it.
            if (isSendSolidSaveToHw)
            {
                SendSaveParams();
            }
        }

        /// <summary>
        /// 保存显示屏到FLASH
        /// </summary>
        private void OnSaveScreenInfoCompelete(object sender, CommonInfoCompeleteArgs args)
        {
            bool isSendSolidSaveToHw = false;
            lock (_isReduOrScreenInfoCpMetuc)
            {
                if (args.Result != CommonInfoCompeleteResult.OK)
                {
                    _isSaveToHWSuccessful = false;
                }

                _isScreenInfoComplete = true;
                if (_isReduInfoComplete)
                {
                    isSendSolidSaveToHw = true;
                }
            }
            if (isSendSolidSaveToHw)
            {
                SendSaveParams();
            }
        }

        private void SendSaveParams()
        {
            // A failed backup or screen save ends here with Fail, and no save request is sent.
            if (!_isSaveToHWSuccessful)
            {
                _callBack(this, new ScreenCallBackArgs(CompeleteResult.Fail));
                return;
            }
            // Without a proxy nothing is sent and the callback is not called.
            if (_serverProxy != null)
            {
                // The tag string passed here is what RequestComplete compares against to recognise
                // this request's reply.
                PackageRequestWriteData req = TGProtocolParser.SetSaveSendCardsParameters(_selectedPortName,
                                                                                            SystemAddress.SENDER_BROADCAST_ADDRESS,
                                                                                            CommandTimeOut.SENDER_SIMPLYFILE_TIMEOUT,
                                                                                            "SetSaveSendCardsParameters",
                                                                                            false, 0, null, CompleteRequestDealing);
                req.Reserved2 = (byte)SpecialPackID.SAVE_PARAMS_ID;
                _serverProxy.SendRequestWriteData(req);
                CustomTransform.Delay(50, 1);
            }
        }

        private void CompleteRequestDealing(object sender, CompletePackageRequestEventArgs e)
        {
            // A null request is ignored; otherwise the result codes, ack code and tag are handed
            // to RequestComplete.
            PackageRequestWrite reqCompleted = (PackageRequestWrite)e.Request;
            if (reqCompleted != null)
            {
                String strTag = reqCompleted.Tag;
                RequestComplete(reqCompleted.PackResult, reqCompleted.CommResult, (AckResults)reqCompleted.AckCode, strTag);
            }
        }

        /// <summary>
        /// 发送保存数据到硬件后通知硬件执行保存
        /// </summary>
        private void RequestComplete(PackageResults packageRes,
            CommResults comRes,
            AckResults ackType,
            String tag)
        {
            //发送命令成功
            if (AckResults.OK == ackType
                && CommResults.SUCCESS == comRes
                && PackageResults.SUCCESS == packageRes)
            {
                // Success needs ack OK, comm SUCCESS and package SUCCESS together; replies with
                // any other tag are ignored on either branch.
                if (tag == "SetSaveSendCardsParameters")
                {
                    // CustomTransform.Delay runs before OK is reported, so the callback follows
                    // the pause.
                    CustomTransform.Delay(3000, 60);
                    _callBack(this, new ScreenCallBackArgs(CompeleteResult.OK));
                }

            }
            else
            {
                if (tag == "SetSaveSendCardsParameters")
                {
                    _isSaveToHWSuccessful = false;
                    _callBack(this, new ScreenCallBackArgs(CompeleteResult.Fail));
                }
            }
        }
    }
}

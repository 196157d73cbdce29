/*
 * Builds fourth-generation parameter packages for the scan boards of the current receiver card and
 * either sends each one at once or queues it for a single bin page. Every sender wraps a byte
 * payload with a tag, offset and timing values through GetPackage and passes it to SendPackage.
 * SendPackage looks at isSaveFile: when it is set, the request is added to tlvBinPackage;
 * otherwise it goes straight out through dataAccessor. The batch methods SendScanBord,
 * SetMutiModeData and SendFrequencyData each choose isSaveFile from the connection mode, clear the
 * queue, and run a fixed order of steps. They then optionally log the queue through SaveCommand,
 * pack it into one page for SendBinData, and reset isSaveFile. Every method shares the card
 * property and these two mutable fields, so batches that run at the same time on one instance
 * would mix their queues.
 */
using FourthGenProtocolLib;
using GalaSoft.MvvmLight.Messaging;
using Nova.PDLayer.Plugins.ChipCommonData;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object.CabinetConfig;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.DisplayParam;
using Nova.DMLayer.Object.LightPlank;
using Nova.DMLayer.Object.ModuleFlash;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Specific;
using SyveTra.GigabitSystem.CabinetConfig.Properties;
using SyveTra.GigabitSystem.DataClass;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Log;
using Nova.SampleFrameWork.Utilities;
using Nova.SILayer.CommunicationProtocol;
using Nova.SILayer.HardwareWrapper;
using Nova.SILayer.InternalCommonCommon;
using Nova.SILayer.InternalObject;
using ProgramInfo;
using ProtocalLibComomon;
using ScanBoardAccessor.Opration;
using SI.ControllerMode.Equipment;
using SI.ControllerNetworkLayer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using GammaHelper = ScanBoardAccessor.Opration.GammaOperate;
using ChipCommon.Interfaces;
using Common.ImageQuality.CommonData;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Object;
using SyveTra.GigabitSystem.DataClass.DisplayControl;
using Common.Log;
using Common.ModuleIC;
using ControllerLib;
using Common.Params;
using SI.ControllerMode;
using Common.Public.Enums;
using ScanBoardAccessor.Model;
using Commom.Helper;
namespace ScanBoardAccessor
{
    /// <summary>
    /// Implements IParamCommand for the fourth-generation protocol. Only part of the interface does
    /// real work. The other members return a fixed PackageResult, do nothing, or throw
    /// NotSupportedException.
    /// </summary>
    public class ProtocolLibV4Command : IParamCommand
    {
        /// <summary>
        /// 其中offset指的是起始地址，withoffset指的是撤销之前的起始地址取消掉（参见tlv中的地址增加）
        /// </summary>
        private const int offsetConst = -1;
        /// <summary>
        /// Carries out direct sends through SendData in SendPackage, and sends the packed page
        /// through SendBinData at the end of each batch.
        /// </summary>
        public DataAccessor dataAccessor = new DataAccessor();
        /// <summary>
        /// Queue that SendPackage fills while isSaveFile is true. Each batch method clears it at
        /// its start, but not after sending. The packages of the last batch therefore stay in it
        /// until the next batch starts.
        /// </summary>
        public List<PackageRequestV4> tlvBinPackage = new List<PackageRequestV4>();
        /// <summary>
        /// Switches SendPackage between sending now and queuing. Because the field is public, a
        /// caller that sets it makes every later send on this instance queue silently and return
        /// otherself.
        /// </summary>
        public bool isSaveFile = false;
        /// <summary>
        /// Offset 0, passed for writes that start at the beginning of a tag's area, such as the
        /// gamma tables, the 0xA0 block and the cabinet data.
        /// </summary>
        private const int withoffsetConst = 0;

        /// <summary>
        /// Fetched from the CommonConstValue singleton on every access, so it always reflects the
        /// card that is current at that moment. Only SendGamma, Set22BBitStatus and SendMonitor
        /// test it for null before use.
        /// </summary>
        public ReceiverCard card
        {
            get { return CommonConstValue.Instance.ReceiverCardInstance; }
        }

        /// <summary>
        /// Read from the app configuration on each access. A missing value, or one that
        /// Convert.ToBoolean cannot parse, gives false, and SaveCommand then writes nothing.
        /// </summary>
        public bool IsSaveCMD
        {
            get
            {
                try
                {
                    return Convert.ToBoolean(Common.ConfigAPPSet.AppConfigHelp.GetSaveCommand());
                }
                catch
                {
                    return false;
                }
            }

        }
        /// <summary>
        /// Directory that SaveCommand creates if needed and writes its command logs into.
        /// </summary>
        public string CommandFile
        {
            get { return Common.Params.ConstPathValue.CMDFilePath; }
        }

        /// <summary>
        /// Largest payload, in bytes, whose data SaveCommand prints in full. If the configured
        /// value is missing or not an integer, it falls back to 256.
        /// </summary>
        public int CommandDataLength
        {
            get
            {
                try
                {
                    return int.Parse(Common.ConfigAPPSet.AppConfigHelp.GetCommandDataLength());
                }
                catch
                {
                    return 256;
                }
            }
        }

        /// <summary>
        /// Stores the percentage on the card, then scales 0–100 to 0–0x3FF. The value is cut to an
        /// integer before being stored in the float. Example: 50 gives 50*1023/100 = 511.5, which
        /// becomes 511 = 0x01FF. That is sent to tag 0x11 as the little-endian bytes FF 01, with a
        /// 2000 ms timeout.
        /// </summary>
        public PackageResult SendNomalBright(float brightPercent)
        {
            SetCardBrightness(brightPercent);
            float brightValue = (UInt32)(brightPercent * (0x03FF) / 100d);
            byte[] temp = { (byte)((UInt32)brightValue & 0xFF), (byte)(((UInt32)brightValue >> 8) & 0xFF) };
            return SendPackage(this.GetPackage(temp, 0x11, offsetConst), true, null, false, 2000);
        }

        /// <summary>
        /// Returns BodyError when there is no card. Only the in-cabinet case is handled: the value
        /// is written to the card's R gamma first, so that later batches resend the same gamma, and
        /// then the full table set goes out with a 2000 ms timeout.
        /// </summary>
        public PackageResult SendGamma(double gamma, bool inCabinet)
        {
            if (card == null)
            {
                return PackageResult.BodyError;
            }


            if (inCabinet)
            {
                SetCardGammaValue(gamma);
                return SendGammaInfo(gamma, true, null, false, 2000);
            }
            else
            {
                return PackageResult.NotSupport;
            }
        }

        /// <summary>
        /// The caller picks the tag. The request goes to the public device with a 20 ms client
        /// timeout, much shorter than the 2000 ms that the other single-command senders use.
        /// </summary>
        public PackageResult SendSmartColorEn(byte[] data, UInt32 tag)
        {
            return SendPackage(this.GetPackage(data, tag, offsetConst), true, null, false, 20);
        }

        /// <summary>
        /// Writes the test pattern byte to tag 0x0D on the public device.
        /// </summary>
        public PackageResult SendTestFrame(byte testValue)
        {
            return SendPackage(this.GetPackage(new Byte[] { testValue }, 0x0D, offsetConst), true, null, false, 2000);
        }


        /// <summary>
        /// Sends the caller's point data to tag 0x12, the same tag that SetStep3 fills with the
        /// card's RGB brightness data.
        /// </summary>
        public PackageResult SendSmartDrawPoint(byte[] data)
        {
            return this.SendPackage(this.GetPackage(data, 0x12, offsetConst), true, null, false, 2000);
        }
        /// <summary>
        /// Unlike the one-argument overload, this passes isPublicDevice false, so the target is
        /// listEquip, or all equipment when isBroad is set.
        /// </summary>
        public PackageResult SendTestFrame(byte testValue, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            return SendPackage(this.GetPackage(new Byte[] { testValue }, 0x0D, offsetConst), false, listEquip, isBroad, 2000);
        }

        /// <summary>
        /// Writes 0 to the test-frame tag 0x0D on the public device.
        /// </summary>
        public PackageResult SendNomalTestFrame()
        {
            return SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x0D, offsetConst), true, null, false, 2000);
        }
        /// <summary>
        /// Same as the parameterless overload, but addressed to listEquip instead of the public
        /// device.
        /// </summary>
        public PackageResult SendNomalTestFrame(List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            return SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x0D, offsetConst), false, listEquip, isBroad, 2000);
        }

        /// <summary>
        /// Tag 0x60 takes 1 when isBlack is true and 0 otherwise.
        /// </summary>
        public PackageResult SendBlackTestFrame(bool isBlack)
        {
            if (isBlack)
            {
                return SendPackage(this.GetPackage(new Byte[] { 0x01 }, 0x60, offsetConst), true, null, false, 2000);
            }
            else
            {
                return SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x60, offsetConst), true, null, false, 2000);
            }
        }
        /// <summary>
        /// Wraps Equip in a one-item list. When Equip is left at null, the list holds a single null
        /// entry rather than being null itself.
        /// </summary>
        public PackageResult SendBlackTestFrame(bool isBlack, AbstractEquipment Equip = null, bool isBroad = false)
        {
            if (isBlack)
            {
                return SendPackage(this.GetPackage(new Byte[] { 0x01 }, 0x60, offsetConst), false, new List<AbstractEquipment>() { Equip }, isBroad, 2000);
            }
            else
            {
                return SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x60, offsetConst), false, new List<AbstractEquipment>() { Equip }, isBroad, 2000);
            }
        }

        /// <summary>
        /// Tag 0x5F takes 1 to lock and 0 to unlock, on the public device.
        /// </summary>
        public PackageResult SendLockTestFrame(bool isLock)
        {
            if (isLock)
            {
                return SendPackage(this.GetPackage(new Byte[] { 0x01 }, 0x5F, offsetConst), true, null, false, 2000);

            }
            else
            {
                return SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x5F, offsetConst), true, null, false, 2000);
            }
        }


        /// <summary>
        /// Divides the frequency by 8 and keeps the low three bytes in little-endian order.
        /// Example: 1000 gives 125, so the bytes are 7D 00 00. Math.Round rounds halves to even, so
        /// 1004 (125.5) gives 126 and 1012 (126.5) also gives 126. The result is written to tag
        /// 0xA0 at offset 0x10D.
        /// </summary>
        public PackageResult SendFrequency(int frequency)
        {
            byte[] temp = new byte[3];
            var value = (int)Math.Round(frequency / 8.0);
            var temp1 = BitConverter.GetBytes(value);
            temp[0] = temp1[0];
            temp[1] = temp1[1];
            temp[2] = temp1[2];

            if (temp == null || temp.Length == 0)
            {
                return PackageResult.BodyError;
            }
            else
            {
                // All timing values and the type are 0; only the 2000 ms client timeout applies.
                return this.SendPackage(this.GetPackage(temp, 0xA0, 0x10D, 0, 0, 0, 0, 0), true, null, false, 2000);
            }
        }


        /// <summary>
        /// Full parameter download to the scan boards. In queuing mode every step returns
        /// otherself, and the real result is the SendBinData return value. In direct mode the
        /// returned value is the zero-brightness result from the start; the results of later steps
        /// are dropped.
        /// </summary>
        public PackageResult SendScanBord(bool isNCP = false, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, bool isSend = true)
        {
            // Only the Stagnate connection mode without NCP sends each package as it is built.
            // Every other case, including any NCP call, queues into tlvBinPackage.
            if ((Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.Stagnate) && (!isNCP))
            {
                isSaveFile = false;
            }
            else
            {
                isSaveFile = true;
            }
            // Cleared so that the page and the command log hold only this batch's packages.
            this.tlvBinPackage.Clear();


            // The CBB/P615 branch needs the chip property for the next-step chip type and the
            // matching function-list switch. The same test is repeated later, so the byte 0x20
            // written here to tag 0x2000101 at offset 0x32 is matched by a 0x00 at the end of the
            // sequence.
            var chipproperty = NormalSingleton<ChipManager>.Instance.GetChipBaseProp(SmartSettingConstValue.Instance.NextStepParamInstance.ChipType);
            if (chipproperty != null
                && ((chipproperty.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb) || chipproperty.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615))
            {
                SendPackage(this.GetPackage(new byte[] { 0x20 }, 0x2000101, 0x32), isPublicD, listEquip, isBroad);
            }

            // Cabinet and run-line data are computed before any package is sent. An exception here
            // leaves nothing sent or queued.
            byte[] cabinet = Helper.GetAppend16Data(NormalSingleton<ReceiverCardOperate>.Instance.GetIrCabinetGroupDataOutputOnfo(card.ConstData.CabinetConstructionInfo));
            byte[] runlines = NormalSingleton<RunLineDataCalculateOperate>.Instance.CalculateRunLines(card.ConstData.CabinetConstructionInfo);

            // Brightness goes to zero before the tables change. SendRealBright near the end
            // restores it from BrightPercent.
            var ret = SendZeroBright(isPublicD, listEquip, isBroad);
            // The `as` casts give null when the selected chip lacks the interface. SetFreq1,
            // SetDecodeParams and SetFreq2 test for that before use.
            var chip = card.ChipList[card.SelectChipModelIndex] as ICommunication2;
            var chip2 = card.ChipList[card.SelectChipModelIndex] as ChipCommon.Interfaces.IChipCommon;

            // Relies on the selected chip also implementing ICommonCbbInterface whenever the
            // CBB/P615 condition holds.
            if (chipproperty != null
                && ((chipproperty.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb) || chipproperty.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615))
            {
                (card.ChipList[card.SelectChipModelIndex] as ICommonCbbInterface).SetRegisterBadPoint();//打开扫描CBB算法
            }
            // The 0xA0 parameter block goes out before the display data written to tag 0x2000800
            // at offset 0x1E.
            SendA0Param(isPublicD, listEquip, isBroad);
            SendPackage(this.GetPackage(card.Scanboard02Info.SendDataDisplay, 0x2000800, 0x1E), isPublicD, listEquip, isBroad);

            // An exception from one of the RAM builders is swallowed so that the download
            // continues. A throw in SendDclkRam skips the latch and GCLK sends that follow it.
            try
            {
                SendDclkRam(isPublicD, listEquip, isBroad);
                SendLatchRAM(isPublicD, listEquip, isBroad);
                SendGclkRAM(isPublicD, listEquip, isBroad);
            }
            catch { }
            
            // IC register data and the NCP-space blocks come before the gamma tables.
            SendICData(isPublicD, listEquip, isBroad);
            SetStep2(isPublicD, listEquip, isBroad);

            // Resends the tables for the card's stored R gamma value with the default 30000 ms
            // client timeout.
            this.SendGammaInfo(card.VarData.DisplayParam.Gamma.RGammaInfo.Value, isPublicD, listEquip, isBroad);
            // Frequency parameters are set through SetFreq1 before SetFreq2 finishes the frequency
            // switch, with the HDR byte written just before them.
            SendHDR(isPublicD, listEquip, isBroad);
            SetFreq1(chip2, chip, isPublicD, listEquip, isBroad);
            SetFreq2(chip2, isPublicD, listEquip, isBroad);

            // Cabinet and run-line data are written from offset 0 of tags 0x92 and 0x9C.
            SendPackage(this.GetPackage(cabinet, 0x92,withoffsetConst), isPublicD, listEquip, isBroad);
            SendPackage(this.GetPackage(runlines, 0x9C,withoffsetConst), isPublicD, listEquip, isBroad);
            // Tag 0x8E with a 20000 ms timeout and 100 ms after-timeout, the same packet that
            // SendRecalculate sends.
            SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x8E, offsetConst, 0, 20000, 100), isPublicD, listEquip, isBroad);
            // The low-gray correction packet is sent twice in a row here, as it also is in
            // SetMutiModeData and SendFrequencyData.
            SendLowGrayCorrect(isPublicD, listEquip, isBroad);
            SendLowGrayCorrect(isPublicD, listEquip, isBroad);

            SetStep3(isPublicD, listEquip, isBroad);

            // Grayscale, bit, auto-read and flash settings follow SetStep3's RGB brightness and
            // monitor settings.
            SendGrayscale(isPublicD, listEquip, isBroad);       //发送灰阶
            SendBit(isPublicD, listEquip, isBroad);
            SendAtuoReadCoex(isPublicD, listEquip, isBroad);
            SendFlash(isPublicD, listEquip, isBroad);
            
            // Temperature calibration goes out only when it is switched on and its compressed data
            // unpacks to at least one entry. Only the first entry's value is sent, to tag 0x3A
            // with a 300 ms sleep, between the enable/blend pair on tag 0x98 and a 1 on tag 0x89.
            var teminfo = card.TempCalibrationInfo;
            if(teminfo!=null && teminfo.IsSwitchEnable) {
                if (teminfo.Data != null && teminfo.Data.Length > 0)
                {
                    var tmpdic = ZipUtils.DecompressionData(teminfo.Data);
                    if (tmpdic.Count > 0)
                    {
                        SendPackage(this.GetPackage(new byte[] { teminfo.ThermaCalEn, teminfo.ThermaCalBlendPara }, 0x98, offsetConst, 3), isPublicD, listEquip, isBroad);
                        SendPackage(this.GetPackage(tmpdic.ElementAt(0).Value, 0x3A, withoffsetConst, 300), isPublicD, listEquip, isBroad);
                        SendPackage(this.GetPackage(new Byte[] { 0x01 }, 0x89, offsetConst, 3), isPublicD, listEquip, isBroad);
                    }
                }
            }

            // Detect-point register data is written at offset 0x6FE of tag 0x1C with a 3000 ms
            // timeout. For XZ017B/C chips, SendICData may already have written it there.
            if (card.DetectPointConfig != null)
            {
                if (card.DetectPointConfig.IsOpenDetectPoint && (card.DetectPointConfig.RegisterData != null))
                {
                    SendPackage(this.GetPackage(card.DetectPointConfig.RegisterData, 0x1C, 0x6FE, 0, 3000), isPublicD, listEquip, isBroad);
                }
            }
            // Recomputes the 0–0x3FF value from BrightPercent and sends it, ending the
            // zero-brightness window that began at SendZeroBright.
            SendRealBright(isPublicD, listEquip, isBroad);

            // For NCP, the 22-bit state is set and tag 0x0A gets FF FF FF FF with a 10000 ms
            // timeout and 1000 ms after-timeout, the same payload SolidParam uses by default.
            if (isNCP)
            {
                Set22BBitStatus();
                SendPackage(this.GetPackage(new Byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0x0A, offsetConst, 0, 10000, 1000), isPublicD, listEquip, isBroad);
            }

            if (chipproperty != null
                && ((chipproperty.SupportCbb && ConstFunctionList.Instance.IsSupportScanCbb) || chipproperty.SupportP615 && ConstFunctionList.Instance.IsSupportScanP615))
            {
                // Closes the CBB/P615 bracket opened at the start by writing 0x00 to the same tag
                // and offset.
                SendPackage(this.GetPackage(new byte[] { 0x00 }, 0x2000101, 0x32), isPublicD, listEquip, isBroad);
            }

            // Logs the queue before it is sent. In direct mode the queue is empty, so only a count
            // of 0 and the end marker are written.
            SaveCommand();

            // NCP returns BodyTrue without sending the page. The queued packages stay in
            // tlvBinPackage for the caller to read.
            if (isNCP)
            {
                isSaveFile = false;
                return PackageResult.BodyTrue;
            }
            else
            {
                if (isSaveFile)
                {
                    isSaveFile = false;
                    // BinOperate packs the whole queue into one page. It is sent as a tag 0,
                    // offset 0 request through SendBinData rather than SendPackage, which would
                    // queue it again while isSaveFile was still set.
                    byte[] page = new BinOperate().GetTlvBinPage(tlvBinPackage);
                    ret = this.dataAccessor.SendBinData(this.GetPackage(page, 0, 0), isPublicD, listEquip, isBroad);
                    // Posts state 1 for the first selected equipment once the page has been sent.
                    UpdateState();


                    // When the gamma is not custom, the controller is also told the
                    // SendScanBoardParameters gamma value through UpdateGamma.
                    if (!card.VarData.DisplayParam.Gamma.IsCustomGamma)
                    {
                        UpdateGamma(SendScanBoardParameters.Instance.GammaValue);
                    }

                    return ret;
                }
                else
                {
                    return ret;
                }
            }
            
        }

        /// <summary>
        /// Returns early without a card or without image-quality chips. The current mode's config
        /// is found by reading, through reflection, a ModeName property on each key and matching it
        /// against the selected mode name.
        /// </summary>
        private void Set22BBitStatus(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            if (card == null || card.ChipListImageQuality == null || card.ChipListImageQuality.Count == 0)
                return;
            var result = ImageQuiltyHelper.GetConfigByJson(card);
            var dicCurCollect = result.FirstOrDefault(x => x.Key.GetType().GetProperty("ModeName")?.GetValue(x.Key, null).ToString() == card.Modes[card.SelectChipModelIndex]);
            // FirstOrDefault on no match gives a default pair whose Value is null, which ends the
            // method here.
            if (dicCurCollect.Value == null)
                return;
            // The 22-bit table is built before the IsO22bit flag is checked, so it is computed
            // even when it is not sent.
            uint[] gamma18Bit = GammaHelper.Get22BitGammaTable(card.ConstData.CapabilityParam.IsHighValid, card.ConstData.CapabilityParam.MaxGamma, (int)card.ConstData.CapabilityParam.GrayDepth,
                  card.VarData.DisplayParam.GammaLumRatio);

            var curImageConfig = dicCurCollect.Value;
            // Each 32-bit entry is split into a low half and a high half, each stored as two
            // little-endian bytes. Example: 0x00012345 gives 45 23 in the low table and 01 00 in
            // the high table.
            if (curImageConfig != null && curImageConfig.ImageQualityConfig?.IsO22bit == true)
            {
                if (gamma18Bit != null && gamma18Bit.Length != 0)
                {
                    byte[] gamma18Bitlow = new byte[gamma18Bit.Length * 2];
                    byte[] gamma18Bithigh = new byte[gamma18Bit.Length * 2];
                    for (int index = 0; index < gamma18Bit.Length; ++index)
                    {
                        gamma18Bitlow[index * 2] = (byte)gamma18Bit[index];
                        gamma18Bitlow[index * 2 + 1] = (byte)(gamma18Bit[index] >> 8);
                        gamma18Bithigh[index * 2] = (byte)(gamma18Bit[index] >> 16);
                        gamma18Bithigh[index * 2 + 1] = (byte)(gamma18Bit[index] >> 24);
                    }

                    // Writes 0x12 to tag 0xA0 at offset 0x25 before the tables, and always passes
                    // isBroad false.
                    SendPackage(GetPackage(new byte[] { 0x12 }, 0xA0, 0x25), isPublicD, listEquip, false, 3000);
                    // The same low table feeds all three low slots and the same high table all
                    // three high slots, so red, green and blue receive identical data.
                    Set18BitGammaTable(new Tuple<byte[], byte[], byte[], byte[], byte[], byte[]>(gamma18Bitlow, gamma18Bitlow, gamma18Bitlow, gamma18Bithigh, gamma18Bithigh, gamma18Bithigh), listEquip);

                    // The 0x6E packet with 00 03 follows every gamma write in this file.
                    SendPackage(GetPackage(new byte[] { 0x00, 0x03 }, 0x6E, offsetConst, 0, 50, 0), isPublicD, listEquip, isBroad, 30000);
                }
                else
                {
                    Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo() { Content = "Send22BBitStatus >> 开启22Bit+的时候，获取的18Bit的Gamma表为null", FileNamePath = PathEnum.Service, ErrLevel = ErrLevel.Warn });
                }
            }

            // With selected equipment, tag 19 is read back and only its third byte is patched.
            // Without selected equipment, the six bytes are built from local data, because the
            // read in SetScannerXBitEN needs a first list item.
            if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0)
                SetScannerXBitEN(ON_OFF_State.Instance.IsXbitEN);
            else
            {
                // Byte layout: 6, 1, the 22-bit flag, 0, IsHighValid as 0 or 1, and XbitGrayDepth
                // cut to a byte. curImageConfig cannot be null here, because a null Value returned
                // earlier.
                var data = new byte[6] {
                    (byte)6,
                    (byte)(1),
                    (byte)(curImageConfig.ImageQualityConfig?.IsO22bit == true ? 1 : 0),
                    (byte)(0),
                     ((byte)(card.ConstData.CapabilityParam.IsHighValid? 1:0)),
                    (byte)(card.ConstData.CapabilityParam.XbitGrayDepth)
                };


                SendPackage(GetPackage(data, 19, offsetConst, 0), isPublicD, listEquip, isBroad, 30000);
            }
        }

        /// <summary>
        /// 通知扫描卡准备所有扫描卡XBit 转换
        /// 当前正在转换时，请求的部分时会提示扫描卡正在转换。
        /// </summary>
        /// <param name="equipments"></param>
        /// <param name="isBroadCast"></param>
        public PackageResult SetScannerXBitEN(bool isOpen, List<AbstractEquipment> equipments = null, bool isBroadCast = false)
        {
            // Read-modify-write of the six-byte tag 19 block. The read goes straight to the
            // accessor rather than through SendPackage, so it reaches the first selected equipment
            // even while writes are being queued. An empty selection list throws on the index.
            PackageRequestV4 readReq = new PackageRequestV4();
            readReq.TagAddr = 19;
            readReq.Length = 6;
            readReq.Offset = offsetConst;
            readReq.SleepTime = 0;
            readReq.AfterTimeout = 0;
            readReq.Timeout = 0;

            PackageReadResult readResult = SendScanBoardParameters.Instance.Accessor.ReadData(readReq, false,  Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0]);
            // The read counts only if it succeeded and returned exactly six bytes. Only byte 2,
            // the on/off flag, changes before the block is written back.
            if (readResult.State == PackageResult.BodyTrue && readResult.Data?.Length == readReq.Length)
            {
                byte[] temp = readResult.Data;
                temp[2] = (byte)(isOpen ? 1 : 0);
                SendPackage(this.GetPackage(temp, 19, offsetConst), true, equipments, isBroadCast, 2000);
                return SendPackage(this.GetPackage(new byte[] { 0x00, 0x03 }, 0x6E, offsetConst, 0, 50, 0), true, equipments, isBroadCast, 3000);

            }
            else
            {
                // On a failed read the 0x6E packet is still sent, but BodyError is returned.
                SendPackage(this.GetPackage(new byte[] { 0x00, 0x03 }, 0x6E, offsetConst, 0, 50, 0), true, equipments, isBroadCast, 3000);
                return PackageResult.BodyError;
            }
        }

        /// <summary>
        /// 设置1.8bit Gamma数据
        /// </summary>
        /// <param name="gammaTable"></param>
        /// <param name="equipments"></param>
        /// <param name="isBroadCast"></param>
        public PackageResult Set18BitGammaTable(Tuple<byte[], byte[], byte[], byte[], byte[], byte[]> gammaTable, List<AbstractEquipment> equipments = null, bool isBroadCast = false)
        {
            // Every one of the six arrays must be non-null, or BodyError is returned before
            // anything is sent. Items 2–6 are read at the indexes of Item1, so they must be at
            // least as long as Item1.
            if (gammaTable == null || gammaTable.Item1 == null || gammaTable.Item2 == null || gammaTable.Item3 == null
                || gammaTable.Item4 == null || gammaTable.Item5 == null || gammaTable.Item6 == null)
            {
                return PackageResult.BodyError;
            }

            // Each output is twice as long as Item1. Item1 holds two bytes per entry, and each
            // output entry takes four bytes.
            byte[] redTabel = new byte[gammaTable.Item1.Length * 2];
            byte[] greenTabel = new byte[gammaTable.Item1.Length * 2];
            byte[] blueTable = new byte[gammaTable.Item1.Length * 2];
            // Interleaves two low bytes from Item1–3 with two high bytes from Item4–6. Example:
            // low 45 23 and high 01 00 give 45 23 01 00, which is the original 32-bit entry
            // 0x00012345 in little-endian order.
            for (int index = 0; index < gammaTable.Item1.Length / 2; ++index)
            {
                redTabel[index * 4] = gammaTable.Item1[index * 2];
                redTabel[index * 4 + 1] = gammaTable.Item1[index * 2 + 1];
                redTabel[index * 4 + 2] = gammaTable.Item4[index * 2];
                redTabel[index * 4 + 3] = gammaTable.Item4[index * 2 + 1];

                greenTabel[index * 4] = gammaTable.Item2[index * 2];
                greenTabel[index * 4 + 1] = gammaTable.Item2[index * 2 + 1];
                greenTabel[index * 4 + 2] = gammaTable.Item5[index * 2];
                greenTabel[index * 4 + 3] = gammaTable.Item5[index * 2 + 1];

                blueTable[index * 4] = gammaTable.Item3[index * 2];
                blueTable[index * 4 + 1] = gammaTable.Item3[index * 2 + 1];
                blueTable[index * 4 + 2] = gammaTable.Item6[index * 2];
                blueTable[index * 4 + 3] = gammaTable.Item6[index * 2 + 1];
            }
            // Red, green and blue go to tags 0x7F, 0x80 and 0x81 from offset 0 with a 50 ms sleep.
            // These are the same tags SendGammaInfo uses for its XBit base table.
            SendPackage(GetPackage(redTabel, 0x7F, withoffsetConst, 50), true, equipments, isBroadCast, 3000);
            SendPackage(GetPackage(greenTabel, 0x80, withoffsetConst, 50), true, equipments, isBroadCast, 3000);
            SendPackage(GetPackage(blueTable, 0x81, withoffsetConst, 50), true, equipments, isBroadCast, 3000);

            // The closing 0x6E packet carries a 100 ms after-timeout and provides the method's
            // result.
            return SendPackage(GetPackage(new byte[] { 0x00, 0x03 }, 0x6E, offsetConst, 0, 50, 100), true, equipments, isBroadCast, 3000);
        }

        /// <summary>
        /// Reads 0x200 bytes of tag 0xA0 from the given equipment straight through the accessor,
        /// bypassing the queue. It succeeds only when the full length comes back; otherwise it
        /// returns false with null data.
        /// </summary>
        public Tuple<bool, byte[]> ReadScanBoardCapabilityParamData(AbstractEquipment equipment)
        {
            PackageRequestV4 readReq = new PackageRequestV4();
            readReq.TagAddr = 0xA0;
            readReq.Length = 0x200;
            readReq.Offset = 0;
            readReq.SleepTime = 0;
            readReq.AfterTimeout = 0;
            readReq.Timeout = 0;

            PackageReadResult readResult = SendScanBoardParameters.Instance.Accessor.ReadData(readReq, false, equipment);
            if (readResult.State == PackageResult.BodyTrue && readResult.Data?.Length == readReq.Length)
            {
                return new Tuple<bool, byte[]>(true, readResult.Data);
            }
            else
            {
                return new Tuple<bool, byte[]>(false, null);
            }
        }

        /// <summary>
        /// Does nothing unless IsSaveCMD is true. Text is appended, so the file keeps growing
        /// across calls, and any IO exception is swallowed.
        /// </summary>
        public void SaveCommand(String filename = "")
        {
            if (IsSaveCMD)
            {
                try
                {

                    // Blank names default to CommandFour.txt. Any given name is joined to
                    // CommandFile with a backslash.
                    if (String.IsNullOrWhiteSpace(filename))
                    {
                        filename = this.CommandFile + "\\CommandFour.txt";
                    }
                    else
                    {
                        filename = this.CommandFile + "\\" + filename;
                    }
                    if (!System.IO.Directory.Exists(CommandFile))
                    {
                        System.IO.Directory.CreateDirectory(CommandFile);
                    }
                    if (!System.IO.File.Exists(filename))
                    {
                        using (System.IO.File.Create(filename))
                        {
                        }
                    }
                    // The header gives the number of queued requests.
                    File.AppendAllText(filename, $"指令总数：{this.tlvBinPackage.Count}\r\n");
                    String data = "";
                    foreach (PackageRequestV4 T in tlvBinPackage)
                    {
                        data = "";
                        // Payloads longer than CommandDataLength are logged with an empty data
                        // field. With the default of 256, a 512-byte table shows only its header
                        // values.
                        if (T.DataFour.Length <= this.CommandDataLength)
                        {
                            data = String.Join(" ", T.DataFour.ToList().Select(r => r.ToString("x2")).ToList());
                        }
                        // Tag is printed as uppercase hex and Length as four uppercase hex digits.
                        // Offset uses plain hex, so offsetConst (-1) appears as ffffffff and
                        // withoffsetConst as 0.
                        File.AppendAllText(filename, $"Tag:{T.TagAddr.ToString("x2").ToUpper()}\tLength:{T.DataFour.Length.ToString("x4").ToUpper()}\tOffset:{T.Offset.ToString("x")}\t\tSleepTime:{T.SleepTime}\tOverTime:{T.Timeout}\tAfterOverTime:{T.AfterTimeout}\tData:{data}\n");
                    }
                    File.AppendAllText(filename, "指令完结\r\n");
                }
                catch
                {

                }
            }

        }

        /// <summary>
        /// Mode-switch subset of the download. It skips the gamma tables, cabinet and run-line
        /// data, RAM, flash and temperature steps. Several steps are called with their default
        /// arguments, so in direct mode they go to the public device whatever listEquip holds.
        /// </summary>
        public PackageResult SetMutiModeData(bool isNCP = false, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Same queue rule as SendScanBord: only Stagnate mode without NCP sends directly.
            if ((Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.Stagnate) && (!isNCP))
            {
                this.isSaveFile = false;
            }
            else
            {
                this.isSaveFile = true;
            }
            this.tlvBinPackage.Clear();

            PackageResult ret = PackageResult.otherself;

            if (!isNCP)
            {
                // In direct mode a failed zero-brightness send stops the switch before anything
                // else goes out. In queuing mode ret is otherself, but the check is skipped
                // because isSaveFile is true.
                ret = this.SendZeroBright();
                if ((isSaveFile == false) && (ret != PackageResult.BodyTrue))
                {
                    return ret;
                }
                // Called with its default arguments, which target the public device.
                this.Set22BBitStatus();
            }

            var chip = card.ChipList[card.SelectChipModelIndex] as ICommunication2;
            var chip2 = card.ChipList[card.SelectChipModelIndex] as ChipCommon.Interfaces.IChipCommon;

            SendA0Param(isPublicD, listEquip, isBroad);
            SendICData();
            SetStep2();
            SendHDR(isPublicD, listEquip, isBroad);
            SetFreq1(chip2, chip);
            SetFreq2(chip2);
            SendLowGrayCorrect();
            SendLowGrayCorrect();

            SendGrayscale(isPublicD, listEquip, isBroad);                   //发送灰阶
            SendBit(isPublicD, listEquip, isBroad);
            SendAtuoReadCoex(isPublicD, listEquip, isBroad);

            // Here SetStep3 runs after the grayscale, bit and auto-read steps, the reverse of
            // their order in SendScanBord.
            SetStep3();

            if (!isNCP)
            {
                this.SendRealBright();
            }

            // Logs to Mode_Four.txt rather than the default file.
            this.SaveCommand("Mode_Four.txt");

            if (isNCP)
            {
                this.isSaveFile = false;
                return PackageResult.BodyTrue;
            }
            else
            {
                // In queuing mode the page result is returned. In direct mode the result from
                // SendZeroBright is returned, or otherself when isNCP skipped that step.
                if (isSaveFile)
                {
                    isSaveFile = false;
                    byte[] page = new BinOperate().GetTlvBinPage(tlvBinPackage);
                    ret = this.dataAccessor.SendBinData(this.GetPackage(page, 0, 0), isPublicD, listEquip, isBroad);
                    UpdateState();
                    return ret;
                }
                else
                {
                    return ret;
                }
            }
        }

        /// <summary>
        /// Without an isNCP parameter, Stagnate mode always sends directly and every other mode
        /// queues.
        /// </summary>
        public PackageResult SendFrequencyData(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode == EquipmentConnectionMode.Stagnate)
            {
                isSaveFile = false;
            }
            else
            {
                isSaveFile = true;
            }
            this.tlvBinPackage.Clear();
            PackageResult ret;
            var chip = card.ChipList[card.SelectChipModelIndex] as ICommunication2;
            var chip2 = card.ChipList[card.SelectChipModelIndex] as ChipCommon.Interfaces.IChipCommon;
            // Frequency-capable chips get the frequency, gamma and low-gray steps only. Other
            // chips fall back to the whole mode switch.
            if (chip2.ChipPlugin.IsSupportFrequency)
            {
                SetFreq1(chip2, chip);
                SetFreq2(chip2);

                SendGammaInfo(card.VarData.DisplayParam.Gamma.RGammaInfo.Value, isPublicD, listEquip, isBroad);
                SendLowGrayCorrect(isPublicD, listEquip, isBroad);
                SendLowGrayCorrect(isPublicD, listEquip, isBroad);
            }
            else
            {
                // SetMutiModeData resets isSaveFile and clears the queue itself, and in queuing
                // mode it sends its own page and sets isSaveFile to false. The check below then
                // finds false and returns BodyTrue. Freq_Four.txt logs the mode packages that
                // remain in the queue.
                SetMutiModeData();
            }

            this.SaveCommand("Freq_Four.txt");

            // In direct mode BodyTrue is returned whatever the individual sends reported.
            if (isSaveFile)
            {
                isSaveFile = false;
                byte[] page = new BinOperate().GetTlvBinPage(tlvBinPackage);
                ret = this.dataAccessor.SendBinData(this.GetPackage(page, 0, 0), isPublicD, listEquip, isBroad);

                if (!card.VarData.DisplayParam.Gamma.IsCustomGamma)
                {
                    UpdateGamma(SendScanBoardParameters.Instance.GammaValue);
                }

                return ret;
            }
            else return PackageResult.BodyTrue;

        }



        /// <summary>
        /// Refreshes the card through UpdateCardSoft before converting NcpSpace. Four blocks, each
        /// from a fresh conversion, go to tag 0x37 at offsets 0, 0x1FF, 0x1CA and 0x1CC.
        /// </summary>
        private void SetStep2(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            CovertOperate.UpdateCardSoft(card);
            

            byte[] cabinetAddr = CovertOperate.GetCabnietData(CovertOperate.ConvertSpacetoData(card.NcpSpace, true));
            byte[] comoncoffset = CovertOperate.CommonData(CovertOperate.ConvertSpacetoData(card.NcpSpace, true));
            byte[] utfoffse = CovertOperate.UTFData(CovertOperate.ConvertSpacetoData(card.NcpSpace, true));
            byte[] bri = CovertOperate.GetBrightnessInfo(CovertOperate.ConvertSpacetoData(card.NcpSpace, true));


            this.SendPackage(this.GetPackage(cabinetAddr, 0x37, withoffsetConst), isPublicD, listEquip, isBroad);
            this.SendPackage(this.GetPackage(comoncoffset, 0x37, 0x1FF), isPublicD, listEquip, isBroad);
            this.SendPackage(this.GetPackage(utfoffse, 0x37, 0x1CA), isPublicD, listEquip, isBroad);
            this.SendPackage(this.GetPackage(bri, 0x37, 0x1CC), isPublicD, listEquip, isBroad);

            // Stays two zero bytes when there is no overdrive list, when the selected index is
            // past its end, or when overdrive is off.
            byte[] bydata = new byte[2];
            if (card.MutiModeBrightnessOverDive != null && card.MutiModeBrightnessOverDive.BrightnessOverDiveList != null
                && card.SelectChipModelIndex < card.MutiModeBrightnessOverDive.BrightnessOverDiveList.Count)
            {
                var oj = card.MutiModeBrightnessOverDive.BrightnessOverDiveList[card.SelectChipModelIndex].BrightnessOverDive;
                if (oj.IsBrightnessOverDive)
                {
                    // BrightnessCur is stored as two little-endian bytes; for example 300 becomes
                    // 2C 01. It is written to tag 0x37 at offset 0x1FD with a 3 ms sleep.
                    bydata = new byte[] { (byte)(oj.BrightnessCur & 0xff), (byte)((oj.BrightnessCur >> 8) & 0xff) };
                }
            }
            this.SendPackage(this.GetPackage(bydata, 0x37, 0x1FD, 3), isPublicD, listEquip, isBroad);

        }

        /// <summary>
        /// Writes the card's RGB brightness data to tag 0x12, a fixed five-byte block to tag 0x0D
        /// and 0 to tag 0x59, then the monitor and correction settings.
        /// </summary>
        private void SetStep3(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            this.SendPackage(this.GetPackage(NormalSingleton<ReceiverCardOperate>.Instance.RGBBrightnessData(card), 0x12, offsetConst), isPublicD, listEquip, isBroad);
            this.SendPackage(this.GetPackage(new byte[] { 0x00, 0xff, 0x0F, 0x00, 0x07 }, 0x0D, offsetConst), isPublicD, listEquip, isBroad);
            this.SendPackage(this.GetPackage(new byte[] { 0x00 }, 0x59, offsetConst), isPublicD, listEquip, isBroad);
            SendMonitor(isPublicD, listEquip, isBroad);
        }

        /// <summary>
        /// 模式切换前设置频率
        /// </summary>
        /// <param name="chip2"></param>
        /// <param name="chip"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetFreq1(IChipCommon chip2, ICommunication2 chip, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            #region 写频率值
            // Tag 0xA3 takes 3 with a 1000 ms timeout before the chip's frequency packages.
            // SetFreq2 later writes 1 and then 0 to the same tag.
            if (chip2 != null && chip2.ChipPlugin.IsSupportFrequency)
            {
                this.SendPackage(this.GetPackage(new Byte[] { 0x03 }, 0xA3, offsetConst, 0, 1000), isPublicD, listEquip, isBroad);
            }
            #endregion
            #region 发送刷新率数据
            // Each package the chip supplies is copied field by field into a V4 request with type
            // 0. A null list makes `packages?.Count` null, so the comparison is false and the loop
            // does not run.
            if (chip != null)
            {
                var packages = chip.GetPackages<PackageRequest>();

                for (int i = 0; i < packages?.Count; i++)
                {
                    this.SendPackage(this.GetPackage(packages[i].DataFour, packages[i].TagAddr, packages[i].Offset, packages[i].SleepTime, packages[i].Timeout, packages[i].AfterTimeout, 0), isPublicD, listEquip, isBroad);
                }
            }
            #endregion

            // Decode parameters always follow the frequency packages, even when chip is null.
            SetDecodeParams(chip2, isPublicD, listEquip, isBroad);
        }

        private void SetDecodeParams(IChipCommon chip2, bool isPublicD, List<AbstractEquipment> listEquip, bool isBroad)
        {
            #region 发送解码数据
            // Uses the code chip at chip2.SelectIndex. The after-timeout is passed as 0 here,
            // while SetFreq1 copies it from the package.
            if (chip2?.CodeChipList?.Count > 0)
            {
                var codeChip = chip2.CodeChipList[chip2.SelectIndex] as ICommunication2;
                if (codeChip != null)
                {
                    var packages = codeChip.GetPackages<PackageRequest>();

                    for (int i = 0; i < packages?.Count; i++)
                    {
                        this.SendPackage(this.GetPackage(packages[i].DataFour, packages[i].TagAddr, packages[i].Offset, packages[i].SleepTime, packages[i].Timeout, 0), isPublicD, listEquip, isBroad);
                    }
                }

            }

            #endregion
        }

        /// <summary>
        /// 模式切换结束后设置频率
        /// </summary>
        /// <param name="chip2"></param>
        /// <param name="isPublicD"></param>
        /// <param name="listEquip"></param>
        /// <param name="isBroad"></param>
        private void SetFreq2(IChipCommon chip2, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {

            // Only frequency-capable chips whose frequency version matches one of the three tested
            // values get the 1 then 0 pair on tag 0xA3, with 8000 and 5000 ms timeouts. For any
            // other chip nothing is sent.
            if (chip2 != null && chip2.ChipPlugin.IsSupportFrequency)
            {
                if ((chip2.VsFreqVersion == 3) || (chip2.ChipPlugin.VsFreqVersion == FreVerionEnum.Version_3) || (chip2.ChipPlugin.VsFreqVersion == FreVerionEnum.Version_4))//VsFreqVersion:  0:version1; 1:version2;2:version3,of 3:version four
                {
                    //发频率值
                    this.SendPackage(this.GetPackage(new Byte[] { 0x01 }, 0xA3, offsetConst, 0, 8000, 100), isPublicD, listEquip, isBroad);
                    this.SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0xA3, offsetConst, 0, 5000, 100), isPublicD, listEquip, isBroad);
                }
            }
        }

        /// <summary>
        /// Two zero bytes on tag 0x11 set brightness to 0 without changing the stored
        /// BrightPercent.
        /// </summary>
        private PackageResult SendZeroBright(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            return this.SendPackage(this.GetPackage(new Byte[] { 0x00, 0x00 }, 0x11, offsetConst, 0), isPublicD, listEquip, isBroad);
        }

        private PackageResult SendRealBright(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Stores the scaled value back on the card, cut to an integer first. Example: 100
            // percent gives 1023, which goes to tag 0x11 as FF 03.
            card.VarData.DisplayParam.Brightness = (float)((UInt32)(card.VarData.DisplayParam.BrightPercent * (0x03FF) / 100d));
            return this.SendPackage(this.GetPackage(new Byte[] { (byte)((UInt32)card.VarData.DisplayParam.Brightness & 0xFF), (byte)(((UInt32)card.VarData.DisplayParam.Brightness >> 8) & 0xFF) }, 0x11, offsetConst), isPublicD, listEquip, isBroad);
        }
        private PackageResult SendHDR(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Writes 0 to tag 0x6D with a 1000 ms timeout.
            return this.SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x6D, offsetConst, 0, 1000), isPublicD, listEquip, isBroad);
        }
        private PackageResult SendGrayscale(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Writes 0 to tag 0x57.
            return this.SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x57, offsetConst), isPublicD, listEquip, isBroad);
        }
        private PackageResult SendBit(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Writes the two bytes 80 00 to tag 0x7D.
            return this.SendPackage(GetPackage(new byte[] { 0x80, 0x00 }, 0x7D, offsetConst), isPublicD, listEquip, isBroad);
        }

        private PackageResult SendAtuoReadCoex(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Writes 0 to tag 0x88.
            return this.SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x88, offsetConst), isPublicD, listEquip, isBroad);
        }

        private PackageResult SendFlash(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Light-plank flash data passes through Helper.GetAppend16Data and is written to tag
            // 0x70 from offset 0.
            var otherdata = Helper.GetAppend16Data(NormalSingleton<ReceiverCardOperate>.Instance.GetLightPlankFlashDataFourth(card));
            return SendPackage(this.GetPackage(otherdata, 0x70, withoffsetConst), isPublicD, listEquip, isBroad);

        }

        private PackageResult SendA0Param(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // The 0xA0 block starts at offset 0. SendGammaInfo later writes its one-byte gamma
            // index to the same tag and offset.
            return this.SendPackage(this.GetPackage(this.GetAddress200Data(card), 0xA0, withoffsetConst), isPublicD, listEquip, isBroad);

        }

        private PackageResult SendDclkRam(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // DCLK RAM is written to tag 0x1E from offset 0. GCLK data shares this tag at offset
            // 0x100.
            var dclkram = NormalSingleton<ReceiverCardOperate>.Instance.GetDclkRam(card);
            return this.SendPackage(this.GetPackage(dclkram, 0x1E, withoffsetConst), isPublicD, listEquip, isBroad);
        }

        private PackageResult SendLatchRAM(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Latch RAM is written to tag 0x1F from offset 0.
            var latchRAM = NormalSingleton<ReceiverCardOperate>.Instance.GetLatchRAM(card);
            return this.SendPackage(this.GetPackage(latchRAM, 0x1F, withoffsetConst), isPublicD, listEquip, isBroad);
        }

        private PackageResult SendGclkRAM(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // DCLK RAM is rebuilt only to test that it is non-empty. When it is empty, GCLK data
            // is not sent and BodyError is returned.
            var dclkram = NormalSingleton<ReceiverCardOperate>.Instance.GetDclkRam(card);
            if ((dclkram == null) || (dclkram.Length == 0))
            {
                return PackageResult.BodyError;
            }
            else
            {
                var gclkram = NormalSingleton<ReceiverCardOperate>.Instance.GetGclkRAM(card);
                return this.SendPackage(this.GetPackage(gclkram, 0x1E, 0x100), isPublicD, listEquip, isBroad);
            }
        }

        private PackageResult SendICData(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // IC data is always written to tag 0x1C from offset 0, and the driver type of the
            // first module decides what else is sent.
            byte[] icData = NormalSingleton<ReceiverCardOperate>.Instance.GetICData(card);
            if (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ017B || card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ017C)
            {
                // For XZ017B/C, register data also goes to offset 0x6FE (1790) when detect point
                // is open, the data is non-empty, and RefNumPerVs*6 fits below that offset. For
                // example, 298 gives 1788 and is accepted, while 299 gives 1794 and is not.
                if (card.DetectPointConfig != null && card.DetectPointConfig.IsOpenDetectPoint && card.DetectPointConfig.RegisterData != null && card.DetectPointConfig.RegisterData.Length != 0 && card.ConstData.CapabilityParam.RefNumPerVs * 6 <= 0x6FE)
                {
                    SendPackage(this.GetPackage(icData, 0x1C, withoffsetConst), isPublicD, listEquip, isBroad);
                    return this.SendPackage(this.GetPackage(card.DetectPointConfig.RegisterData, 0x1C, 0x6FE), isPublicD, listEquip, isBroad);
                }
                else
                {
                    return SendPackage(this.GetPackage(icData, 0x1C, withoffsetConst), isPublicD, listEquip, isBroad);
                }
            }
            else
            {
                return this.SendPackage(this.GetPackage(icData, 0x1C, withoffsetConst), isPublicD, listEquip, isBroad);
            }
        }


        private void SendMonitor(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Returns without sending when any link from the card down to PropertySet is null.
            if (card == null || card.ConstData == null || card.ConstData.CabinetConstructionInfo == null || card.ConstData.CabinetConstructionInfo.PropertySet == null)
                return;

            if (card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet != null)
            {
                byte data = 0x00;
                // A true IndicatorLightSwitch sends 0 to tag 0x0E and false sends 1.
                if (card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.IndicatorLightSwitch)
                {
                    data = 0x00;
                }
                else
                {
                    data = 0x01;
                }
                SendPackage(GetPackage(new Byte[] { data }, 0x0E, offsetConst), isPublicD, listEquip, isBroad);
                //监看模式
                data = (byte)(((int)card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.PictureStatus) + (((int)card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.NoDviPictureStatus) << 2));
                // The monitor byte is PictureStatus plus NoDviPictureStatus shifted left by 2; for
                // example 1 and 2 give 1 + 8 = 9.
                SendPackage(GetPackage(new Byte[] { data }, 0x58, offsetConst), isPublicD, listEquip, isBroad);

                // Two bytes for StopFan go to tag 0xA0 at decimal offset 1183: the value cast to a
                // byte, then the FloatHelper conversion of the same value.
                SendPackage(GetPackage(new Byte[] { (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StopFan), Commom.Helper.FloatHelper.DecimalToByte(card.ConstData.CabinetConstructionInfo.PropertySet.FunctionFlagPropertySet.StopFan) }, 0xA0, 1183), isPublicD, listEquip, isBroad);
            }

            // Tags 0xA4, 0x8C and 0x35 are written only when CorrectionThreshold exists, even
            // though only 0xA4 comes from the threshold itself.
            if (card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter != null
                && card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold != null)//设置色度亮度预提权触发阈值
            {
                // When enabled, R, G and B each go to tag 0x97 as 16-bit little-endian values.
                if (card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.Enable)
                {
                    byte[] data = new byte[6];
                    data[0] = (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.R);
                    data[1] = (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.R >> 8);
                    data[2] = (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.G);
                    data[3] = (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.G >> 8);
                    data[4] = (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.B);
                    data[5] = (byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.B >> 8);
                    SendPackage(GetPackage(data, 0x97, offsetConst), isPublicD, listEquip, isBroad);
                }
                //设置色度亮度预提权触发的阈值域使能
                byte data1 = ((byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.CorrectionThreshold.Enable ? 0x01 : 0x00));
                SendPackage(GetPackage(new Byte[] { data1 }, 0xA4, offsetConst), isPublicD, listEquip, isBroad);

                //设置边缘矫正
                byte data2 = ((byte)(card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.EdgeCorrectionSwitch ? 0x01 : 0x00));
                SendPackage(GetPackage(new Byte[] { data2 }, 0x8C, offsetConst), isPublicD, listEquip, isBroad);

                //发送灰度、亮色度矫正开关
                byte data3 = (byte)(((card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.ChromaCorrectEn ? 1 : 0) + ((card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.BrightnessEn ? 2 : 0)) + ((ON_OFF_State.Instance.IsGrayCoefficientEN ? 1 : 0) << 2) + ((card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.GrayCorrectEn ? 1 : 0) << 5))
                    + ((card.ConstData.CabinetConstructionInfo.PropertySet.FourthCorrectParameter.AutoCorrectionWEn ? 1 : 0) << 6));
                SendPackage(GetPackage(new Byte[] { data3 }, 0x35, offsetConst), isPublicD, listEquip, isBroad);
            }
        }

        private void SendXbit(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // Looks up the XBit data for the first module's driver chip and returns when there is
            // none.
            ChipXBitData modeInfo = NormalSingleton<ChipManager>.Instance.GetChipXBitData((ModuleChipType)card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
            if (modeInfo == null)
                return;
            // GrayDepth is cut to one byte and becomes the sixth byte of the tag 0x13 block, which
            // is sent with a 1000 ms timeout.
            var something = (byte)card.ConstData.CapabilityParam.GrayDepth;
            //xbit相关需求
            SendPackage(this.GetPackage(new Byte[] { modeInfo.XbitWidth, modeInfo.XBitMode, modeInfo.XBitEn, modeInfo.XbitTwinkleOpti, modeInfo.XBitHighValidEn, something }, 0x13, offsetConst, 0, 1000), isPublicD, listEquip, isBroad);
        }

        //Xbit以及1810需要重新下发一次
        public void SendRecalculate(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            // For XZ017B/C, the 0x8E packet is followed by tag 0x94, whose first byte is 1 when
            // the low byte of Blue in register group 52 (XZ017B) or 56 (XZ017C) is non-zero. Other
            // chips get only the 0x8E packet.
            if (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ017B || card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ017C)
            {

                this.SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x8E, offsetConst, 0, 20000, 100), isPublicD, listEquip, isBroad);


                bool is1c01a = (card.ConstData.ChipRegisterGroups[52].Blue & 0xff) > 0;
                if (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ017C)
                {
                    is1c01a = (card.ConstData.ChipRegisterGroups[56].Blue & 0xff) > 0;
                }

                if (is1c01a)
                {
                    this.SendPackage(this.GetPackage(new Byte[] { 0x01, 0x00 }, 0x94, offsetConst, 100), isPublicD, listEquip, isBroad);
                }
                else
                {
                    this.SendPackage(this.GetPackage(new Byte[] { 0x00, 0x00 }, 0x94, offsetConst, 100), isPublicD, listEquip, isBroad);

                }
            }
            else
            {
                this.SendPackage(this.GetPackage(new Byte[] { 0x00 }, 0x8E, offsetConst, 0, 20000, 100), isPublicD, listEquip, isBroad);
            }
            // SendLowGrayCorrect then writes tag 0x94 again, this time with a 2000 ms timeout. For
            // chips outside its three types it sends nothing.
            SendLowGrayCorrect(isPublicD, listEquip, isBroad);
        }



        private void SendLowGrayCorrect(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {

            // Only XZ017B, XZ017C and XZ8040 are handled; any other driver type sends nothing.
            if ((card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ017B)
                || (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ017C)
                || (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ8040))
            {
                // XZ017B reads register group 52, and XZ017C and XZ8040 read group 56. A non-zero
                // low byte of Blue sets the flag.
                bool is1c01a = (card.ConstData.ChipRegisterGroups[52].Blue & 0xff) > 0;
                if ((card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ017C)
                    || (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ8040))
                {
                    is1c01a = (card.ConstData.ChipRegisterGroups[56].Blue & 0xff) > 0;
                }

                // XZ017C always sends 01 00, so the flag read from group 56 is used only for
                // XZ8040.
                if (card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType == (int)ModuleChipType.XZ017C)
                {
                    this.SendPackage(this.GetPackage(new Byte[] { 0x01, 0x00 }, 0x94, offsetConst, 0, 2000, 100), isPublicD, listEquip, isBroad);
                }
                else
                {
                    if (is1c01a)
                    {
                        this.SendPackage(this.GetPackage(new Byte[] { 0x01, 0x00 }, 0x94, offsetConst, 0, 2000, 100), isPublicD, listEquip, isBroad);
                    }
                    else
                    {
                        this.SendPackage(this.GetPackage(new Byte[] { 0x00, 0x00 }, 0x94, offsetConst, 0, 2000, 100), isPublicD, listEquip, isBroad);
                    }
                }
            }
        }


        /// <summary>
        /// Builds and sends nine gamma tables plus the commit and index packets. Any exception
        /// returns Exception, possibly after some tables have already been sent.
        /// </summary>
        private PackageResult SendGammaInfo(double gamma, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, int clientTimeout = 30000, bool isXBit = false)
        {
            try
            {
                // Rounded to two decimals so that the tables and the index byte use the same
                // value.
                gamma = Math.Round(gamma, 2);

                GammaInfo gammainfo = new GammaInfo();
                GammaInfo redInfo = GammaHelper.GettGammaTable(card, gamma, SourceBitDepth.R, isXBit);
                GammaInfo greenInfo =
                GammaHelper.GettGammaTable(card, gamma, SourceBitDepth.G, isXBit);
                // With a custom gamma, each stored table entry is multiplied by 4 (1000 becomes
                // 4000). Otherwise the base table comes from GammaHelper for SourceBitDepth.Other.
                if (card.VarData.DisplayParam.Gamma.IsCustomGamma && card.VarData.DisplayParam.Gamma.RGammaInfo != null && card.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable != null && card.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable.Length > 0)
                {
                    int gammaLength = card.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable.Length;
                    gammainfo.GammaTable = new UInt32[gammaLength];
                    for (int i = 0; i < gammaLength; i++)
                    {
                        gammainfo.GammaTable[i] = (UInt32)(card.VarData.DisplayParam.Gamma.RGammaInfo.GammaTable[i] * 4);
                    }
                }
                else
                {
                    gammainfo = GammaHelper.GettGammaTable(card, gamma, SourceBitDepth.Other, isXBit);
                }


                // Any missing table stops the method before anything is sent.
                if (gammainfo == null || redInfo == null || greenInfo == null)
                {
                    return PackageResult.BodyError;
                }

                // Each table goes to three consecutive tags: the base table to 0x61–0x63, red to
                // 0x64–0x66 and green to 0x67–0x69. With isXBit set, it uses 0x7F–0x87 instead.
                this.SendPackage(this.GetPackage(gammainfo.ToByte(), (uint)(isXBit ? 0x7F : 0x61), withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);
                this.SendPackage(this.GetPackage(gammainfo.ToByte(), (uint)(isXBit ? 0x80 : 0x62), withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);
                this.SendPackage(this.GetPackage(gammainfo.ToByte(), (uint)(isXBit ? 0x81 : 0x63), withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);


                this.SendPackage(this.GetPackage(redInfo.ToByte(), (uint)(isXBit ? 0x82 : 0x64), withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);
                this.SendPackage(this.GetPackage(redInfo.ToByte(), (uint)(isXBit ? 0x83 : 0x65), withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);
                this.SendPackage(this.GetPackage(redInfo.ToByte(), (uint)(isXBit ? 0x84 : 0x66), withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);

                this.SendPackage(this.GetPackage(greenInfo.ToByte(), (uint)(isXBit ? 0x85 : 0x67), withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);
                this.SendPackage(this.GetPackage(greenInfo.ToByte(), (uint)(isXBit ? 0x86 : 0x68), withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);
                this.SendPackage(this.GetPackage(greenInfo.ToByte(), (uint)(isXBit ? 0x87 : 0x69), withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);

                this.SendPackage(this.GetPackage(new Byte[] { 0x00, 0x03 }, 0x6E, offsetConst, 0, 3000, 100), isPublicD, listEquip, isBroad, clientTimeout);

                // The 2000 ms pause follows the equipment manager's broadcast state, not the
                // isBroad argument. It blocks the caller even when packages are only being queued.
                if (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.IsBroadcast)
                {
                    Thread.Sleep(2000);
                }

                byte[] oIndexGamma = new byte[1];
                // The index byte is gamma*10 cut to an integer, with 0x40 set when the remaining
                // fraction is at least 0.05. For example, 2.25 gives 22.5, so the byte is 22 |
                // 0x40 = 0x56.
                oIndexGamma[0] = (byte)(gamma*10);
                if (gamma*10 - (byte)(gamma*10) >= 0.05)
                {
                    oIndexGamma[0] |= 0x40;
                }
                return this.SendPackage(this.GetPackage(oIndexGamma, 0xA0, withoffsetConst), isPublicD, listEquip, isBroad, clientTimeout);
            }
            catch
            {
                return PackageResult.Exception;
            }
        }

        /// <summary>
        /// Posts state 1 for the IP address of the first selected equipment. Any exception,
        /// including an empty selection, is swallowed, and BodyTrue is always returned.
        /// </summary>
        public PackageResult UpdateState()
        {
            try
            {
                Singleton.NormalSingleton<SI.ControllerNetworkLayer.XxControllerCabinetController>.Instance.MxPostCabinetStateOp(Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0].IpAddress, 1);
            }
            catch
            {
            }
            return PackageResult.BodyTrue;
        }


        /// <summary>
        /// Collects the Id of every selected equipment and posts one gamma JSON message to the
        /// controller URL. The response is ignored and BodyTrue is always returned.
        /// </summary>
        public PackageResult UpdateGamma(float gamma = 2.35f, int gammatype = 3)
        {
            List<UInt64> idList = new List<UInt64>();
            Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.ForEach(c => idList.Add(c.Id));
            var ret = NormalSingleton<ControlBase>.Instance.SendURLData(NormalSingleton<ControlBase>.Instance.GetGamamJsonStr(idList, gamma, gammatype), NormalSingleton<ControlBase>.Instance.GetGamamUrl());
            return PackageResult.BodyTrue;
        }

        /// <summary>
        /// Exceptions, such as a missing card, are swallowed so that SendNomalBright still sends
        /// the brightness packet.
        /// </summary>
        private void SetCardBrightness(float brightPercent)
        {
            try
            {

                card.VarData.DisplayParam.BrightPercent = brightPercent;

            }
            catch { }
        }

        /// <summary>
        /// A missing card or gamma info is swallowed, and SendGamma then goes on to send the
        /// tables.
        /// </summary>
        private void SetCardGammaValue(double gammaValue)
        {
            try
            {
                card.VarData.DisplayParam.Gamma.RGammaInfo.Value = (float)gammaValue;
            }
            catch { }
        }

        /// <summary>
        /// In queuing mode the request is cast to PackageRequestV4, which every GetPackage result
        /// is, and otherself is returned. Callers then cannot see a device result until the page is
        /// sent.
        /// </summary>
        private PackageResult SendPackage(IPackage package, bool isPublicDevice = true, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, int clientTimeout = 30000)
        {
            if (this.isSaveFile)
            {
                tlvBinPackage.Add((PackageRequestV4)package);
                return PackageResult.otherself;
            }
            else
            {
                return this.dataAccessor.SendData(package, isPublicDevice, listEquipment, isBroadcast, clientTimeout, false);
            }
        }

        private PackageRequestV4 GetPackage(Byte[] data, UInt32 tag, int offset, int sleepTime = 0, int timeout = 0, int afterTimeout = 0, int type = 0, int scanboardindex = 0)
        {
            // Only fills the request. The data array is stored by reference, so changing it after
            // the call changes what is queued.
            return new PackageRequestV4
            {
                DataFour = data,
                TagAddr = tag,
                Offset = offset,
                Timeout = timeout,
                SleepTime = sleepTime,
                Type = type,
                ScanBoardIndex = scanboardindex,
                AfterTimeout = afterTimeout,
            };
        }

        /// <summary>
        /// Checks only for an empty name; null passes. No package is sent, and any other name
        /// returns BodyTrue.
        /// </summary>
        public PackageResult SendModuleProgram(string fileName)
        {
            if (fileName == "")
            {
                return PackageResult.BodyError;
            }

            return PackageResult.BodyTrue;
        }
        /// <summary>
        /// These commands are not available on this protocol and throw NotSupportedException.
        /// </summary>
        public PackageResult SendRestart()
        {
            throw new NotSupportedException();
        }
        public PackageResult SendPreImage(byte[] imageBytes)
        {
            throw new NotSupportedException();
        }
        public PackageResult SendModuleSeq(String[,] arraySN)
        {
            throw new NotSupportedException();
        }
        public PackageResult SendModuleID(FlashMessageInfo messageInfo)
        {
            throw new NotSupportedException();
        }
        public PackageResult SendFlashCheck()
        {
            throw new NotSupportedException();
        }
        public PackageResult SendModuleIDSolid()
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Always reports NotSupportCcmd without sending anything.
        /// </summary>
        public PackageResult SendScanBordSmartParam(bool isSmart, bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, bool isNCP = false)
        {
            return PackageResult.NotSupportCcmd;
        }

        /// <summary>
        /// This group of setters sends nothing and always returns otherself.
        /// </summary>
        public PackageResult SetSmartMode(SmartSetMode OEPority)
        {
            return PackageResult.otherself;

        }

        public PackageResult SetOEPority(ModuleOEPolarityType OEPority)
        {
            return PackageResult.otherself;

        }

        public PackageResult SetKillMode(KillMode OEPority)
        {
            return PackageResult.otherself;
        }


        public PackageResult SetSerialRGBCode(byte data)
        {
            return PackageResult.otherself;
        }


        public PackageResult SetScancbbRGBCode(byte data)
        {
            return PackageResult.otherself;
        }


        public PackageResult SetConcurrentRGBCode(byte data)
        {
            return PackageResult.otherself;
        }

        public PackageResult SetDataGroupInModule(byte dataGroup)
        {
            return PackageResult.otherself;

        }

        public PackageResult ReloadScanParamFromSpiFlash()
        {
            return PackageResult.otherself;
        }

        public PackageResult SetDataGroupSequenceInModule(byte[] dataGroupSequence)
        {

            return PackageResult.otherself;
        }

        public PackageResult SetRowsCtrlByDataGroupInModule(byte[] rowsCtrlByDataGroup)
        {

            return PackageResult.otherself;
        }

        public PackageResult SetStartPositionOfDataGroupInModule(byte[] startPositionOfDataGroup)
        {

            return PackageResult.otherself;
        }

        public PackageResult SeModuleDataDirectionType(ModuleDataDirectionType dataDirectionType)
        {
            return PackageResult.otherself;
        }


        public PackageResult SetModulePointTable(byte[] data)
        {
            return PackageResult.otherself;
        }

        public PackageResult SetSmartModeGenerateLineTable()
        {
            return PackageResult.otherself;
        }

        public PackageResult SendParamBeforeDistribute(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false)
        {
            return PackageResult.otherself;
        }

        /// <summary>
        /// With no data, FF FF FF FF is sent with a 15000 ms timeout; caller data gets 2000 ms.
        /// Both use a 1000 ms sleep and after-timeout on tag 0x0A.
        /// </summary>
        public PackageResult SolidParam(bool isPublicD = true, List<AbstractEquipment> listEquip = null, bool isBroad = false, byte[] data = null)
        {
            int timeout = 0;
            if (data == null)
            {
                timeout = 15000;
                data = new byte[] { 0xff, 0xff, 0xff, 0xff };
            }
            else
            {
                timeout = 2000;
            }
            return this.SendPackage(this.GetPackage(data, 0x0A, offsetConst, 1000, timeout, 1000), isPublicD, listEquip, isBroad);
        }

        /// <summary>
        /// Throws NotSupportedException for any input.
        /// </summary>
        public void SendRGB(byte[] data)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Accepts the value and does nothing.
        /// </summary>
        public void SendFixVlaue(float data)
        {
        }


        /// <summary>
        /// Each value becomes four little-endian bytes; for example 4000 gives A0 0F 00 00. A null
        /// array throws before anything is sent.
        /// </summary>
        public PackageResult SendCustomGamma(int[] gammaValue)
        {
            byte[] gammaData = new byte[gammaValue.Length * 4];
            for (int i = 0; i < gammaValue.Length; i++)
            {
                gammaData[4 * i] = (byte)(gammaValue[i]);
                gammaData[4 * i + 1] = (byte)(gammaValue[i] >> 8);
                gammaData[4 * i + 2] = (byte)(gammaValue[i] >> 16);
                gammaData[4 * i + 3] = (byte)(gammaValue[i] >> 24);
            }

            // The same table goes to 0x61–0x63 only. Unlike SendGammaInfo, this writes no red or
            // green tables and no index byte, and leaves the card's gamma untouched.
            SendPackage(this.GetPackage(gammaData, 0x61, withoffsetConst), true, null, false);
            SendPackage(this.GetPackage(gammaData, 0x62, withoffsetConst), true, null, false);
            SendPackage(this.GetPackage(gammaData, 0x63, withoffsetConst), true, null, false);

            return SendPackage(this.GetPackage(new byte[] { 0x00, 0x03 }, 0x6E, offsetConst, 0, 3000, 100), true, null, false);
        }

        public PackageResult SendChipRegisterData(byte[] data, uint offset)
        {
            // The unsigned offset is cast to int, so values above int.MaxValue become negative
            // offsets.
            return SendPackage(this.GetPackage(data, 0x1C, (int)offset), true, null, false, 2000);
        }

        public PackageResult SendFailEliminationEn(byte[] data)
        {
            // Writes the caller's bytes to tag 0xA0 at offset 0x1A9.
            return SendPackage(this.GetPackage(data, 0xA0, 0x1a9), true, null, false, 2000);

        }

        public PackageResult SendFailEliminationCommand(byte[] data)
        {
            // Always reports NotSupportCcmd without sending.
            return PackageResult.NotSupportCcmd;
        }

        public PackageResult SendRegisterResetCommand(byte[] data)
        {
            // Always reports NotSupportCcmd without sending.
            return PackageResult.NotSupportCcmd;
        }

        public PackageResult SendTriggerLog()
        {
            // Writes a single 0 to tag 0xA8 at offset 0xC5.
            return SendPackage(this.GetPackage(new byte[] { 0x00 }, 0xA8, 0xc5), true, null, false, 2000);
        }


        private byte[] GetAddress200Data(ReceiverCard scanboard)
        {

            // Starts from the receiver-card operation's 0xA0 data and returns it unchanged when
            // there are no chips.
            var addrdata = NormalSingleton<ReceiverCardOperate>.Instance.Scanboard02Data(scanboard);

            if (scanboard.ChipList == null || scanboard.ChipList.Count == 0)
            {
                return addrdata;
            }
            // Replacement happens only when the first chip implements IReplace02Address. If the
            // selected index is in range, the selected chip is used instead. When that chip does
            // not implement the interface, the `as` cast gives null and the data stays unchanged.
            if (scanboard.ChipList[0] is IReplace02Address)
            {
                IReplace02Address basedata = scanboard.ChipList[0] as IReplace02Address;
                if (scanboard.SelectChipModelIndex >= 0 && scanboard.SelectChipModelIndex <= scanboard.ChipList.Count - 1)
                {
                    basedata = scanboard.ChipList[scanboard.SelectChipModelIndex] as IReplace02Address;
                }

                if (basedata != null)
                {
                    // The chip edits the array in place through the ref parameter.
                    basedata.IReplace02Address(ref addrdata);
                }

            }
            return addrdata;
        }

        /// <summary>
        /// 获取单个扫描卡的超时时间（加固指令时下发，三点校正后的加固指令不需要时间这么长）
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public int GetSolidTime(ReceiverCard card)
        {
            // The card argument is not read, so every card gets the same timeout.
            return 15000;   //换IP5000ms可能不够，改为15000ms
        }

        public int GetCalibrationSolidTime(ReceiverCard card)
        {
            // Fixed value; the card argument is not read.
            return 15000;
        }


        /// <summary>
        /// Empty; no package is sent for any data group.
        /// </summary>
        public void DataGroupControl(int dataGroup)
        {
        }

        public PackageResult SendGroupMapping(Dictionary<int, bool> dic, bool isPublicD = true, AbstractEquipment equip = null, bool isBroad = false, bool isClose = true)
        {
            // Always returns UnSupport without sending.
            return PackageResult.UnSupport;
        }

        public int GetCalibrationSolidOverTime(ReceiverCard card)
        {
            var width = card.VarData.Width;
            var height = card.VarData.Height;

            // The first term scales with the number of 65536-byte blocks at 2000 ms each. Example:
            // 64×64 gives 16384 bytes, so (16384 + 65535)*2000/65536 ≈ 2499.97.
            float a = (width * height * 4 + 65535) * 2000f / 65536f;

            //1500每包
            float b = (width * height * 4 / 256) * 1.5f;

            // Truncates the sum, so 2499.97 + 96 gives 2595 ms.
            int time = (int)(a + b);

            // With a non-negative size, the first term alone is at least 1999 (65535*2000/65536),
            // so this lower bound is not reached.
            if (time < 1000)
            {
                time = 1000;
            }
            // Large panels hit this cap quickly; 1000×1000 gives about 124000 before clamping to
            // 10000.
            if (time > 10000)
            {
                time = 10000;
            }
            return time;
        }
    }
}

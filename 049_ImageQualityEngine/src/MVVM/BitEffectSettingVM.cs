/*
 * View-model for a dialog that builds gray-correction data and writes it to the first selected
 * scan-board device. BtnOk runs the whole send: it reads a capability block from the device,
 * derives a skip-gray list from a gamma table file, and has FineGrayCoefManger compute
 * coefficients. It then uploads coefficients, magnitudes and skip-gray settings into the address
 * block picked by SelectIndex, and writes bit-width and bit-depth registers. The selections come
 * from the shared ImageQualityRight_VM and ModelCommonParam, and the LowGraySet setter writes back
 * into ModelCommonParam. Before the command runs, the caller must set SelectIndex and
 * ImageEngineCollectInfo.
 */
using Common.ImageQuality;
using Common.ImageQuality.CommonData;
using Common.Params;
using Controls.MessageBox;
using ImageQuality;
using ImageQualityEngine.Collection;
using LangStrResource;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nova.DMLayer.Object;
using ProtocalLibComomon;
using ScanBoardAccessor;
using Singleton;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ThirdGenProtocolLib;
using ChipManager = Nova.DMLayer.Object.ChipManager;

namespace ImageQualityEngine.MVVM
{
    public class BitEffectSettingVM : ViewModelBase
    {
        #region Commands
        #region btn关闭/取消按钮
        /// <summary>
        /// Callback that receives the coefficient info, which GetFineGrayCoef may have replaced. It
        /// is invoked only after every checked upload has returned 0.
        /// </summary>
        public Action<LEDFineGrayInfo> ActionResult;

        private RelayCommand btnOk;

        public RelayCommand BtnOk
        {
            get
            {
                // The command is built on first access and cached, so every later read returns the
                // same instance.
                if (btnOk == null)
                {
                    btnOk = new RelayCommand(() =>
                    {
                        //检查有没有找到可用的设备
                        if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count <= 0)
                        {
                            //发送失败，请检查设备连接状态！
                            NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink"));
                            return;
                        }
                        //执行相关命令
                        var result = ImageEngineCollectInfo?.FineGrayInfo;
                        // Reads the capability block from the first selected device only; Item1
                        // reports success and Item2 holds the bytes used below.
                        var data = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0], 0x200);
                        // SelectIndex is -1 when the collect rate matches no frequency default,
                        // which leaves no address block to send to.
                        if (!data.Item1 || result == null || SelectIndex < 0)
                        {
                            //发送失败，请检查设备连接状态！
                            NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink"));
                            return;
                        }

                        byte[] readData = data.Item2;
                        // A clear high bit of byte 473 means compensation is on, and its low 7
                        // bits give the gamma table index; for example 0x05 gives compensation on
                        // with index 5, while 0x85 gives off with index 5.
                        bool isCompensation = ((readData[473] & 0x80) == 0x80) ? false : true;
                        byte gammaIndx = (byte)(readData[473] & 0x7F);
                        var skipValue = ImageQualityEngine.Collection.Helper.Instance.GetGammaArrayFromFile(gammaIndx, isCompensation);
                        var rSkipValueList = new List<int>();
                        // Little-endian 16-bit value; bytes 0x00 and 0x01 give 256.
                        var channelResolution = readData[0x5D] | (readData[0x5E] << 8);
                        // If the gamma file yields null or an empty array, the skip list stays
                        // empty and is still passed on to the coefficient step.
                        if (skipValue != null && skipValue.Length != 0)
                        {
                            rSkipValueList = skipValue.ToList();
                            //开启滞位后需要调整矫正表
                            if (isCompensation)
                            {
                                // With compensation on, entries above channelResolution - 1 are
                                // dropped and the top value is added once if absent. For example,
                                // {0, 100, 300} with a resolution of 256 becomes {0, 100, 255},
                                // and {0, 255} stays unchanged.
                                rSkipValueList.Clear();
                                for (int i = 0; i < skipValue.Length; i++)
                                {
                                    if (skipValue[i] > channelResolution - 1)
                                    {
                                        continue;
                                    }
                                    rSkipValueList.Add(skipValue[i]);
                                }

                                if(!rSkipValueList.Contains(channelResolution - 1))
                                {
                                    rSkipValueList.Add(channelResolution - 1);
                                }
                            }
                        }

                        // result is passed by ref, so the uploads below use whatever object
                        // GetFineGrayCoef leaves in it; a false return shows an error and stops
                        // before any device write.
                        if (FineGrayCoefManger.GetFineGrayCoef(ref result, rSkipValueList.ToArray(), ImageQualityRight_VM.IsCheckStartGrayLevel, ImageQualityRight_VM.SelectGrayLevelR, ImageQualityRight_VM.SelectGrayLevelG, ImageQualityRight_VM.SelectGrayLevelB,channelResolution))
                        {
                            // The address is the hex text "370" + SelectIndex + "0800";
                            // SelectIndex 0 gives 0x37000800. Any nonzero return here or in the
                            // later uploads ends the command silently, skipping the register
                            // writes and ActionResult.
                            if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayCoefficient(
                                new Tuple<byte[], byte[], byte[]>(result.RGrayCoeffs, result.GGrayCoeffs, result.BGrayCoeffs), null, false, Convert.ToUInt32(string.Format("370{0}0800", SelectIndex), 16)) != 0)
                            {
                                return;
                            }
                            if (ConstFunctionList.Instance.IsSupportScanCbb)
                            {
                                // Each frame rate's magnitudes lie 0x2000 apart from 0x37000201:
                                // SelectIndex 0 gives 0x37000201, and SelectIndex 1 gives 0x37002201.
                                if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitudeCBB(result.Magnitudes, null, false, (uint)(0x37000201 + SelectIndex * 0x2000)) != 0)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitude(result.Magnitudes, null, false, Convert.ToUInt32(string.Format("370{0}2000", SelectIndex), 16)) != 0)
                                {
                                    return;
                                }
                            }                           
                            // Three bytes are sent: 0x55 or 0x00 for the start-gray flag, R in the
                            // low nibble with G in the high nibble, then B. For example, R = 3 and
                            // G = 2 give 0x23.
                            if (ImageQualityCommon.Instance.ImageQualityCommand.UploadSkipGray(new byte[] { (byte)(ImageQualityRight_VM.IsCheckStartGrayLevel ? 0x55 : 0x00),
                                (byte)(ImageQualityRight_VM.SelectGrayLevelR + (ImageQualityRight_VM.SelectGrayLevelG << 4)),
                                (byte)(ImageQualityRight_VM.SelectGrayLevelB)}, Convert.ToUInt32(string.Format("370{0}2012", SelectIndex), 16)) != 0)
                            {
                                return;
                            }
                        }
                        else
                        {
                            NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("缺少必要参数，跳过灰阶错误，请联系开发人员。", "img_22bit1"));
                            return;
                        }

                        //写值到全局参数 必要属性                    
                        ChipManager.NewGammaParam.data_path_bit_depth = ImageQualityRight_VM.SelectBitDepth;
                        // The global gamma parameters are filled here because the next two sends
                        // read them back. The results of these sends and of the register writes
                        // below are not checked.
                        ChipManager.NewGammaParam.gamma_comp = ModelCommonParam.GrayNumber;
                        ChipManager.NewGammaParam.lowgray_set = ModelCommonParam.GrayCoefficient;

                        ImageQualityCommon.Instance.ImageQualityCommand.SendDataToScanSoftWareSpace(new byte[] { (byte)ChipManager.NewGammaParam.gamma_comp }, null, false, "060003d2");

                        
                        ImageQualityCommon.Instance.ImageQualityCommand.SendDataToScanSoftWareSpace(new byte[] { (byte)ChipManager.NewGammaParam.lowgray_set }, null, false, "060003d1");

                        // The register is read first so its existing low bits can be kept; the
                        // wait is 30 seconds.
                        var returnVal = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.ReadData(new PackageRequestV3() { ScanboardAddr = 0x200019C, Length = 0x1 }, true, null, 30 * 1000);
                        // Only the low 3 bits of the read byte survive, and SelectBitWide goes
                        // into the upper nibble. A read of 0x0B with SelectBitWide 2 gives 0x03 |
                        // 0x20 = 0x23.
                        int status = (returnVal.Data[0] & 0x7) | ((byte)(ImageQualityRight_VM.SelectBitWide << 4));
                        ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x200019C, DataThree = new byte[] { (byte)(status) } }, true, null, false, 30 * 1000, false);
                        //设置合屏后使用Gamma期的bit深度  370 0 2010
                        ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = Convert.ToUInt32(string.Format("370{0}2010", SelectIndex), 16), DataThree = new byte[] { (byte)ImageQualityRight_VM.SelectBitWide } }, true, null, false, 30 * 1000, false);
                        // The high bit of capability byte 472 is kept and SelectBitDepth is ORed
                        // in. For example, 0x85 with a depth of 16 gives 0x80 | 0x10 = 0x90, and
                        // this same byte goes to both addresses.
                        byte status2 = (byte)((readData[472] & 0x80) | (ImageQualityRight_VM.SelectBitDepth));
                        ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x20001D8, DataThree = new byte[] { status2 } }, true, null, false, 30 * 1000, false);
                        ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = Convert.ToUInt32(string.Format("370{0}2011", SelectIndex), 16), DataThree = new byte[] { status2 } }, true, null, false, 30 * 1000, false);
                        // Two flag bytes, each 0x55 when set and 0x00 otherwise: airspace first,
                        // then phase jitter.
                        ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3() { ScanboardAddr = 0x20004C3, DataThree = new byte[] { (byte)(ModelCommonParam.IsCheckAirspace ? 0x55 : 0x00), (byte)(ModelCommonParam.PhaseJitter ? 0x55 : 0x00) } }, true, null, false, 30 * 1000, false);

                        // The right-hand view-model's own send commands run only after all of the
                        // writes above have been issued.
                        ImageQualityRight_VM.Send22bit.Execute(true);
                        ImageQualityRight_VM.SendGrayscale.Execute(true);

                        ActionResult?.Invoke(result);
                    }
                    , false);
                }
                return btnOk;
            }
        }

        #endregion


        #endregion

        #region InitPrams
        private ImageQualityRight_VM imageQualityRight_VM;

        /// <summary>
        /// Supplies the gray levels, bit width and bit depth that BtnOk reads, and the two commands
        /// it runs at the end.
        /// </summary>
        public ImageQualityRight_VM ImageQualityRight_VM
        {
            get { return imageQualityRight_VM; }
            set
            {
                imageQualityRight_VM = value;
                RaisePropertyChanged("ImageQualityRight_VM");
            }
        }

        private ModelCommonParam modelCommonParam;

        /// <summary>
        /// Shared parameter object; BtnOk reads GrayNumber, GrayCoefficient and the flags, and
        /// LowGraySet writes GrayCoefficient.
        /// </summary>
        public ModelCommonParam ModelCommonParam
        {
            get { return modelCommonParam; }
            set
            {
                modelCommonParam = value;
                RaisePropertyChanged("ModelCommonParam");
            }
        }

        /// <summary>
        /// ModelCommonParam must be assigned before LowGraySet, because that setter writes into
        /// ModelCommonParam; the assignment also normalizes the stored coefficient key through the
        /// converters.
        /// </summary>
        public BitEffectSettingVM(ImageQualityRight_VM imageQualityRight_VM, ModelCommonParam modelCommonParam)
        {
            // Seven display choices, from 0 through powers of two up to 1.
            LowgraySetItemSource = new ObservableCollection<double>() { 0, 0.03125, 0.0625, 0.125, 0.25, 0.5, 1 };
            ImageQualityRight_VM = imageQualityRight_VM;
            this.ModelCommonParam = modelCommonParam;
            this.LowGraySet = ImageEngineConverter.ConvertLowGraySetKeyToDisplay(modelCommonParam.GrayCoefficient);
        }

        /// <summary>
        /// Picks the frame-rate address block for every address built in BtnOk; BtnOk refuses to
        /// send when it is negative.
        /// </summary>
        public int SelectIndex { get; set; }

        private ObservableCollection<double> _lowgraySetItemSource;


        /// <summary>
        /// Raises a change notification on replacement only; in-place edits to the collection raise
        /// the collection's own events instead.
        /// </summary>
        public ObservableCollection<double> LowgraySetItemSource
        {
            get { return _lowgraySetItemSource; }
            set
            {
                _lowgraySetItemSource = value;
                RaisePropertyChanged("LowgraySetItemSource");
            }
        }

        private double _lowGraySet;

        public double LowGraySet
        {
            get => _lowGraySet; set
            {
                // The input is fixed up to an allowed value by the converter. Setting this
                // property also overwrites ModelCommonParam.GrayCoefficient, so even the
                // constructor's assignment writes the key back.
                _lowGraySet = ImageEngineConverter.FixLowGraySetDisplay(value);
                var tmpKeyVal = ImageEngineConverter.ConvertLowGraySetDisplayToKey(_lowGraySet);
                ModelCommonParam.GrayCoefficient = tmpKeyVal;
                RaisePropertyChanged("LowGraySet");
            }
        }
        /// <summary>
        /// Supplies FineGrayInfo for BtnOk; when it is null, the command shows the connection error
        /// and sends nothing.
        /// </summary>
        public ImageEngineCollectInfo ImageEngineCollectInfo { get; set; }
        #endregion
    }
}

/*
 * Runs a faster two-pass fine-gray calibration. It measures the panel's red, green and blue gray
 * ramps, hands the readings to a native library through one unmanaged LED_parameters block,
 * uploads the coefficients that come back, and may then hand off to a colour-temperature
 * collector. StartCollectAsync drives the whole run on a worker task: PrepareData, Collection,
 * RestoreData, then UpLoadData, and then the optional slave collector. Collection gets the first
 * gray list from the native side and measures it, has the native side rebuild per-channel lists,
 * measures those, and reads the final coefficients back. The unmanaged block in ptr, the added-LUT
 * buffers and lED_Parameters2 are the state these steps share, so they must run in this order.
 */
using ChipCommon.Model;
using Common.ImageQuality;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Log;
using Common.Params;
using FourthGenProtocolLib;
using ImageQuality;
using LangStrResource;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Common;
using Nova.SampleFrameWork.Utilities;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ThirdGenProtocolLib;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Newtonsoft.Json;
using System.Timers;
using ScanBoardAccessor;
using Commom.Helper;

namespace ImageQualityEngine.Collection
{
    public class GrayCollect_SpeedUp : GrayCollect
    {
        /// <summary>
        /// Unmanaged block sized for one LED_parameters. Every native call gets this pointer and
        /// reads or updates the block in place. It is freed at the end of each StartCollectAsync
        /// run and set to zero, so the next run allocates it again.
        /// </summary>
        private IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LED_parameters)));
        /// <summary>
        /// Buffers with room for 2000 entries that LLCReConstructData fills with the per-channel
        /// gray levels for the second pass. The matching Size fields say how many entries are
        /// valid.
        /// </summary>
        private int[] addLutRed = new int[2000];
        private int[] addLutGreen = new int[2000];
        private int[] addLutBlue = new int[2000];
        /// <summary>
        /// Valid entry count in addLutRed. CollectData resets it to 0 before the native reconstruct
        /// call, which sets it by ref. Collection copies exactly this many entries out.
        /// </summary>
        private int addLutRedSize = 0;
        private int addLutGreenSize = 0;
        private int addLutBlueSize = 0;
        /// <summary>
        /// Managed copy of the native block, read back after LLCPareCollectLUT and again after
        /// Cail. UpLoadData builds its output from it, and it is passed on to the slave collector.
        /// </summary>
        private LED_parameters lED_Parameters2;

        /// <summary>
        /// Returns at once and runs the whole calibration on a thread-pool task. The caller's
        /// action is always invoked at the end, whether the run succeeded or failed, and it
        /// receives _fineGrayInfo.
        /// </summary>
        public override void StartCollectAsync(Action<ICollectable, object, string> action, bool isAutoCollect = true, params object[] pars)
        {
            this.action = action;
            Task.Run(() =>
            {
                try
                {
                    // The previous run freed ptr in its finally block and set it to zero. Allocate
                    // it again so the native calls have a valid block.
                    if (ptr == IntPtr.Zero)
                    {
                        ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LED_parameters)));
                    }
                    if (PrepareData())
                    {
                        // RestoreData runs straight after Collection whether or not Collection
                        // succeeded. This happens before any result is checked or uploaded.
                        var result = Collection();
                        RestoreData();
                        if (result)
                        {
                            // UpLoadData sets _isUpLoadSuccess, and that flag is checked at the
                            // end of this branch. The slave collector still runs even when the
                            // upload failed.
                            UpLoadData();
                            if (_slaveCollect != null)//和色温串码
                            {
                                // Both flags are set only by the slave's callback. isAllow
                                // releases the polling loop below. isSuccess decides the final
                                // state.
                                var isAllow = false; var isSuccess = false;

                                // Callback for the slave collector. When its payload is a
                                // ColorTemptureCompsention, that object's FineGrayInfo replaces
                                // _fineGrayInfo, so the caller's action receives the slave's
                                // result.
                                Action<ICollectable, object, string> slaveAction = (arg1, arg2, arg3) =>
                                {
                                    if (arg1 != null && arg1.CollectState == CollectStateEnum.Succeed)
                                    {
                                        isSuccess = true;
                                    }
                                    if (arg2 is ColorTemptureCompsention)
                                    {
                                        _fineGrayInfo = ((arg2 as ColorTemptureCompsention).FineGrayInfo);
                                    }
                                    isAllow = true;
                                };
                                //slave采集时候需要，回读数据
                                if (this._backUpData != null && this._backUpData.Length > 0)
                                {
                                    ((ColorTempretureCollect)this._slaveCollect).BackUpData = _backUpData;
                                }

                                // The slave receives the same correction data only when some
                                // exists. An empty array leaves the slave's own value in place.
                                if (_correctionData != null && _correctionData.Length > 0)
                                {
                                    ((ColorTempretureCollect)this._slaveCollect).CorrectionData = _correctionData;
                                }

                                // Set the slave back to Idle before starting it so a status left
                                // over from an earlier run does not affect this one.
                                this._slaveCollect.CollectStatus = CollectStatus.Idle;
                                // Passes the gray settings and lED_Parameters2, the block read
                                // back after Cail, so the slave's run builds on this collector's
                                // native output.
                                this._slaveCollect.StartCollectAsync(slaveAction, (bool)isAutoCollect, this._fineGrayInfo,
                                    _grayDepth, _isLowEffective, _maxGammaValue, _totalCollectTime,this.lED_Parameters2);
                                // Blocks this worker task, polling through ThreadUtils.Delay,
                                // until the slave callback sets isAllow.
                                while (!isAllow)
                                {
                                    ThreadUtils.Delay(100,50);
                                }
                                if (isSuccess)
                                {
                                    CollectState = CollectStateEnum.Succeed;
                                }
                                else
                                {
                                    CollectState = CollectStateEnum.Failed;
                                }
                            }
                            else
                            {
                                // With no slave collector, a completed Collection counts as
                                // success on its own, subject to the upload check below.
                                CollectState = CollectStateEnum.Succeed;
                            }
                            // An upload failure overrides a success from the slave branch or the
                            // no-slave branch.
                            if (!_isUpLoadSuccess)
                            {
                                CollectState = CollectStateEnum.Failed;
                            }
                        }
                        else
                        {
                            // Reports progress at full length, the gray time plus the
                            // colour-temperature time, so the progress bar completes even though
                            // the run failed.
                            this.CollectProgress?.Invoke(new ProcessDataModel()
                            {
                                ProcessValue = _totalCollectTime + _colorTempCollectTime,
                                ProcessMsg = ModeBase.GetLangStrEx("灰度采集出现异常！", "img_GrayCollectFailed")
                            });
                            CollectState = CollectStateEnum.Failed;
                        }
                    }
                    else
                    {
                        // PrepareData failed. Collection and the upload are skipped, and the run
                        // is marked Failed.
                        this.CollectProgress?.Invoke(new ProcessDataModel()
                        {
                            ProcessValue = _totalCollectTime + _colorTempCollectTime,
                            ProcessMsg = ModeBase.GetLangStrEx("灰度采集之前准备数据失败！", "img_GrayCollectPreFailed")
                        });
                        CollectState = CollectStateEnum.Failed;
                    }
                    //采集手动停止了
                    if (CollectStatus == CollectStatus.Stop)
                    {
                        // A manual stop ends the run as Failed whatever happened above, and
                        // RestoreData runs again. The progress value here leaves out
                        // _colorTempCollectTime.
                        RestoreData();
                        CollectState = CollectStateEnum.Failed;
                        this.CollectProgress?.Invoke(new ProcessDataModel() { ProcessValue = _totalCollectTime });
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the steps above, including one thrown by the slave setup,
                    // ends up here. The run is marked Failed, and only the stack trace is logged.
                    this.CollectProgress?.Invoke(new ProcessDataModel()
                    {
                        ProcessValue = _totalCollectTime + _colorTempCollectTime,
                        ProcessMsg = ModeBase.GetLangStrEx("灰度采集出现异常！", "img_GrayCollectFailed")
                    });

                    CollectState = CollectStateEnum.Failed;
                    LogHelper.WriteLog(new Common.Log.MsgInfo()
                    {
                        Content = "采集出现异常被捕获：" + ex.StackTrace,
                        FileNamePath = PathEnum.Collection,
                    });
                }
                finally
                {
                    // Releases the unmanaged block on every path. Setting ptr to zero is what
                    // triggers the new allocation at the start of the next run.
                    Marshal.FreeHGlobal(ptr);
                    ptr = IntPtr.Zero;
                }
                // Sits outside the try, after finally, so the caller is notified exactly once per
                // run, after the native block has been freed.
                action?.Invoke(this, _fineGrayInfo, ModeBase.GetLangStrEx("灰度采集结束!", "img_GrayCollectComp"));
            });
        }

        /// <summary>
        /// Two measurement passes around the native library. Pass one measures the standard gray
        /// list on all three channels, and the native side derives the added lists from it. Pass
        /// two measures each channel's own list, then the native side builds the coefficients.
        /// Returns false if either pass fails or anything throws, including initLedParams when the
        /// chip is not found.
        /// </summary>
        protected override bool Collection()
        {
            try
            {


                // Builds the parameter struct from the collector's settings and device readback.
                // initLedParams throws when the chip code is not in the chip table, and the catch
                // below turns that into false.
                var led_Parameters = this.initLedParams();

                // Copies the managed struct into the unmanaged block, which the native calls then
                // work on. fDeleteOld is false because the block has no earlier content to
                // release.
                Marshal.StructureToPtr(led_Parameters, ptr, false);
                try
                {
                    // An exception from the native call is only logged. The struct is still read
                    // back below, whatever LLCPareCollectLUT left in the block.
                    FineGrayDLL_SpeedUp.LLCPareCollectLUT(ptr);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("ColorManagerDLL.LLCPareCollectLUT", ex);
                }
                // Reads back the block so that standerlut and standerlutsize reflect the native
                // call's result rather than the values initLedParams set.
                this.lED_Parameters2 = Marshal.PtrToStructure<LED_parameters>(ptr);
                // Only the first standerlutsize entries of the 1500-slot standerlut are valid. The
                // same list is measured on all three channels in pass one.
                var standerGray = this.lED_Parameters2.standerlut.Take(this.lED_Parameters2.standerlutsize).ToArray();
                if (!CollectData(standerGray, standerGray, standerGray, true))
                {
                    return false;
                }
                // Copies only the valid part of each 2000-slot buffer into arrays of exact size,
                // because each array's length is passed to CollectGrayMode as the gray list for
                // that channel.
                int[] lutR = new int[addLutRedSize];
                int[] lutG = new int[addLutGreenSize];
                int[] lutB = new int[addLutBlueSize];
                for (int i = 0; i < addLutRedSize; i++)
                {
                    lutR[i] = (int)addLutRed[i];
                }
                for (int i = 0; i < addLutGreenSize; i++)
                {
                    lutG[i] = (int)addLutGreen[i];
                }
                for (int i = 0; i < addLutBlueSize; i++)
                {
                    lutB[i] = (int)addLutBlue[i];
                }
                // Pass two. Each channel uses its own list, and the native follow-up steps produce
                // the final coefficients.
                return CollectData(lutR, lutG, lutB, false);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Content = "采集错误：" + ex.Message + ex.StackTrace,
                    FileNamePath = PathEnum.Collection
                });
            }
            return false;
        }

        /// <summary>
        /// Measures one gray list per channel and passes the readings to the native library. In the
        /// first pass (isFirst) it also fills the added-LUT buffers and writes diagnostic files
        /// under RGB1. In the second pass it runs the native build and calibration steps, refreshes
        /// lED_Parameters2 and writes files under RGB2. It returns false early on a disconnected
        /// meter, a stop request, a failed maximum-gray reading or a failed channel. Exceptions
        /// from the native calls are only logged, so it can still return true.
        /// </summary>
        private unsafe bool CollectData(int[] collectR, int[] collectG, int[] collectB, bool isFirst)
        {
            //1.判断终端是否断开或者主动停止采集
            if (CA410.LightGunCommon.Instance.LightGunCommand is ILingtGunable light && !light.IsConnected)
            {
                // Applies only when the light-gun command implements ILingtGunable. Any other
                // command type skips this check. A disconnected meter fails the pass without a
                // progress message.
                return false;
            }
            if (this.CollectStatus == CollectStatus.Stop)
            {
                // A stop request is reported to the progress callback before the pass fails.
                // StartCollectAsync then sees the Stop status and marks the run Failed.
                this.CollectProgress?.Invoke(new ProcessDataModel()
                {
                    ProcessValue = _totalCollectTime + _colorTempCollectTime,
                    ProcessMsg = ModeBase.GetLangStrEx("终止采集!", "img_StopCollect")
                });
                return false;
            }

            //2.检测采集状态
            this.CheckCollectStatus();

            //3.清除色度点数据集合
            _rLum.Clear();
            // The luminance lists are cleared before every pass so that pass-two readings do not
            // mix with pass-one readings.
            _gLum.Clear();
            // The maximum reading is taken at the last entry of _hitPictureGammaArray, which is
            // assumed to be the top gray level. The array must not be empty.
            _bLum.Clear();

            //4.采集最大灰阶
            this._lastGrayLum = CollectRGBLastGray(_hitPictureGammaArray[_hitPictureGammaArray.Length - 1]);
            // A null tuple means the maximum-level reading failed, and the pass stops before any
            // channel is measured.
            if (this._lastGrayLum == null)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Content = "Collection >> 采集最大值失败!",
                    FileNamePath = PathEnum.Collection,
                    ErrLevel = ErrLevel.Error
                });
                return false;
            }
            // Logs the three maximum values at Error level even though this is a normal reading.
            LogHelper.WriteLog(new Common.Log.MsgInfo()
            {
                Content = $"最大值： 红_{this._lastGrayLum.Item1}  绿_{this._lastGrayLum.Item2} 蓝_{this._lastGrayLum.Item3}",
                ErrLevel = ErrLevel.Error,
                FileNamePath = PathEnum.Collection
            });

            // These point lists are static on GrayCollect and shared by every instance. Clearing
            // them resets the drawn curves for this pass.
            GrayCollect.RedDrawedLinePoints.Clear();
            GrayCollect.GreenDrawedLinePoints.Clear();
            GrayCollect.BlueDrawedLinePoints.Clear();
            // The three measure lists are read after the CollectGrayMode calls as this pass's
            // results. Clearing them here keeps the last pass's points out of the arrays built
            // below.
            _rMeasureList.Clear();
            _gMeasureList.Clear();
            _bMeasureList.Clear();
            //5.采集红灰阶
            if (!CollectGrayMode(LEDColorType.Red, collectR))
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Content = "Collection >> 采集红色分量失败!",
                    FileNamePath = PathEnum.Collection,
                    ErrLevel = ErrLevel.Error
                });
                // Channels are measured in the order red, green, blue. A failure stops the pass
                // before the remaining channels are measured.
                return false;
            }
            //6.采集绿灰阶
            if (!CollectGrayMode(LEDColorType.Green, collectG))
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Content = "Collection >> 采集绿色分量失败!",
                    FileNamePath = PathEnum.Collection,
                    ErrLevel = ErrLevel.Error
                });
                return false;
            }
            //7.采集蓝灰阶
            if (!CollectGrayMode(LEDColorType.Blue, collectB))
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Content = "Collection >> 采集蓝色分量失败!",
                    FileNamePath = PathEnum.Collection,
                    ErrLevel = ErrLevel.Error
                });
                return false;
            }
            // Each reading is packed as consecutive (X, Y, Lum) doubles for the native side. For
            // example, 4 red readings give a 12-element array, with reading 2 at indices 6, 7 and
            // 8.
            double[] colorRPoints = new double[_rMeasureList.Count * 3];
            double[] colorGPoints = new double[_gMeasureList.Count * 3];
            double[] colorBPoints = new double[_bMeasureList.Count * 3];
            // Buffers with one int per reading that the native reconstruct call writes. They are
            // saved as DataR_Gray.txt and its green and blue counterparts.
            int[] errorRIndex = new int[_rMeasureList.Count];
            int[] errorGIndex = new int[_gMeasureList.Count];
            int[] errorBIndex = new int[_bMeasureList.Count];
            // Text copies of the readings, one line per reading as "gray X Y Lum", where gray is
            // the level at the same index in the list passed in.
            StringBuilder stringBuilderR = new StringBuilder();
            StringBuilder stringBuilderG = new StringBuilder();
            StringBuilder stringBuilderB = new StringBuilder();
            for (int i = 0; i < _rMeasureList.Count; i++)
            {
                colorRPoints[i * 3] = Convert.ToDouble(_rMeasureList[i].X);
                colorRPoints[i * 3 + 1] = Convert.ToDouble(_rMeasureList[i].Y);
                colorRPoints[i * 3 + 2] = Convert.ToDouble(_rMeasureList[i].Lum);
                stringBuilderR.AppendLine($"{collectR[i]} {_rMeasureList[i].X} {_rMeasureList[i].Y} {_rMeasureList[i].Lum}");

            }
            for (int i = 0; i < _gMeasureList.Count; i++)
            {
                colorGPoints[i * 3] = Convert.ToDouble(_gMeasureList[i].X);
                colorGPoints[i * 3 + 1] = Convert.ToDouble(_gMeasureList[i].Y);
                colorGPoints[i * 3 + 2] = Convert.ToDouble(_gMeasureList[i].Lum);
                stringBuilderG.AppendLine($"{collectG[i]} {_gMeasureList[i].X} {_gMeasureList[i].Y} {_gMeasureList[i].Lum}");
            }
            for (int i = 0; i < _bMeasureList.Count; i++)
            {
                colorBPoints[i * 3] = Convert.ToDouble(_bMeasureList[i].X);
                colorBPoints[i * 3 + 1] = Convert.ToDouble(_bMeasureList[i].Y);
                colorBPoints[i * 3 + 2] = Convert.ToDouble(_bMeasureList[i].Lum);
                stringBuilderB.AppendLine($"{collectB[i]} {_bMeasureList[i].X} {_bMeasureList[i].Y} {_bMeasureList[i].Lum}");
            }
            // The first pass hands the native side all three channels' readings and gets back new
            // gray lists. The sizes are zeroed first so that they hold only what
            // LLCReConstructData reports through its ref parameters.
            if (isFirst)
            {
                addLutRedSize = 0;
                addLutGreenSize = 0;
                addLutBlueSize = 0;

                // Stop-gray outputs that the native call writes by ref. They are not used
                // afterwards.
                int redStopGray = 0, greenStopGray = 0,
                   blueStopGray = 0;
                try
                {
                    // Pins the managed arrays so the native call can write through raw pointers,
                    // with no copy. The pins last only for the duration of the call.
                    fixed (double* pColorR = &colorRPoints[0], pColorG = &colorGPoints[0], pColorB = &colorBPoints[0])
                    {
                        fixed (int* pLutR = &addLutRed[0], pLutG = &addLutGreen[0], pLutB = &addLutBlue[0],
                            pErrorR = &errorRIndex[0], pErrorG = &errorGIndex[0], pErrorB = &errorBIndex[0])
                        {
                            // Besides ptr and the readings, the call takes two limits from the
                            // configuration: Gray_JudgeRGB and Gray_Low_NGrayCollectNum. It fills
                            // the added-LUT buffers and their sizes, which Collection uses for
                            // pass two.
                            FineGrayDLL_SpeedUp.LLCReConstructData(ptr, pColorR, pColorG, pColorB, pLutR, pLutG, pLutB,
                               ref addLutRedSize, ref addLutGreenSize, ref addLutBlueSize,
                               pErrorR, pErrorG, pErrorB, ref redStopGray, ref greenStopGray, ref blueStopGray,
                               ImageQualityConstConfigValue.Instance.Gray_JudgeRGB,
                               ImageQualityConstConfigValue.Instance.Gray_Low_NGrayCollectNum
                               );
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure here is only logged. The sizes then stay at 0, and the files below
                    // are still written.
                    LogHelper.WriteLog("ColorManagerDLL.LLCReConstructData", ex);
                }
                // DataR_Gray.txt
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB1\\DataR_Gray.txt"), string.Join(" ", errorRIndex));
                // DataG_Gray.txt
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB1\\DataG_Gray.txt"), string.Join(" ", errorGIndex));
                // DataB_Gray.txt
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB1\\DataB_Gray.txt"), string.Join(" ", errorBIndex));
                // DataR.csv
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB1\\DataR.csv"), stringBuilderR.ToString());
                // DataG.csv
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB1\\DataG.csv"), stringBuilderG.ToString());
                // DataB.csv
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB1\\DataB.csv"), stringBuilderB.ToString());
            }
            else
            {
                // The second pass hands each channel's readings to the native side with their
                // count, which is the packed length divided by 3. The added-LUT buffers are passed
                // again as the gray lists those readings belong to.
                try
                {
                    fixed (int* pLutR = &addLutRed[0], pLutG = &addLutGreen[0], pLutB = &addLutBlue[0])
                    {
                        fixed (double* pColorR = &colorRPoints[0], pColorG = &colorGPoints[0], pColorB = &colorBPoints[0])
                        {
                            FineGrayDLL_SpeedUp.LLCTwiceConStructData(ptr, pLutR, pColorR, colorRPoints.Length / 3,
                                pLutG, pColorG, colorGPoints.Length / 3,
                                pLutB, pColorB, colorBPoints.Length / 3);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("ColorManagerDLL.LLCTwiceConStructData", ex);
                }
                try
                {
                    // Cail runs on the block that LLCTwiceConStructData just updated. Its output
                    // is what the read-back below and UpLoadData consume.
                    FineGrayDLL_SpeedUp.Cail(ptr);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("ColorManagerDLL.Cail", ex);
                }
                // Refreshes the managed copy so that the coefficient arrays and luminance targets
                // read by UpLoadData come from this final native state.
                this.lED_Parameters2 = Marshal.PtrToStructure<LED_parameters>(ptr);

                // DataR.csv
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\DataR.csv"), stringBuilderR.ToString());
                // DataG.csv
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\DataG.csv"), stringBuilderG.ToString());
                // DataB.csv
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\DataB.csv"), stringBuilderB.ToString());
            }
            return true;
        }

        /// <summary>
        /// 上传数据
        /// </summary>
        protected override void UpLoadData()
        {
            // The flag starts true and is cleared on the first failed upload. StartCollectAsync
            // reads it after the slave step.
            _isUpLoadSuccess = true;
            // When no earlier run or slave has set an info object, a new one is created to hold
            // the results.
            if (this._fineGrayInfo == null)
            {
                this._fineGrayInfo = new LEDFineGrayInfo();
            }

            List<MeasureInfo> rlist = new List<MeasureInfo>();
            List<MeasureInfo> glist = new List<MeasureInfo>();
            List<MeasureInfo> blist = new List<MeasureInfo>();
            // Unpacks one (X, Y, Lum) triple per index from the native data arrays, for the first
            // standerlutsize entries of each colour.
            for (int i = 0; i < this.lED_Parameters2.standerlutsize; i++)
            {
                rlist.Add(new MeasureInfo() { X = lED_Parameters2.reddata[i * 3], Y = lED_Parameters2.reddata[i * 3 + 1], Lum = lED_Parameters2.reddata[i * 3 + 2] });
                glist.Add(new MeasureInfo() { X = lED_Parameters2.greendata[i * 3], Y = lED_Parameters2.greendata[i * 3 + 1], Lum = lED_Parameters2.greendata[i * 3 + 2] });
                blist.Add(new MeasureInfo() { X = lED_Parameters2.bluedata[i * 3], Y = lED_Parameters2.bluedata[i * 3 + 1], Lum = lED_Parameters2.bluedata[i * 3 + 2] });
            }
            this._fineGrayInfo.RMeasure = rlist.ToArray();
            this._fineGrayInfo.GMeasure = glist.ToArray();
            this._fineGrayInfo.BMeasure = blist.ToArray();
            // These placeholder arrays are replaced a few lines below by the converted native
            // coefficients.
            this._fineGrayInfo.RGrayCoeffs = new Byte[2048];
            this._fineGrayInfo.GGrayCoeffs = new Byte[2048];
            this._fineGrayInfo.BGrayCoeffs = new Byte[2048];
            this._fineGrayInfo.Magnitudes = new Byte[9];
            // The 22-bit coefficients and luminance targets are stored on the info object as the
            // native struct's own arrays. They are used only by SaveMeasureDataToFile.
            this._fineGrayInfo.Coef_Cali_Red22bit = this.lED_Parameters2.coefcalired22bit;
            this._fineGrayInfo.Coef_Cali_Green22bit = this.lED_Parameters2.coefcaligreen22bit;
            this._fineGrayInfo.Coef_Cali_Blue22bit = this.lED_Parameters2.coefcaliblue22bit;
            this._fineGrayInfo.Red_Lum_Target = this.lED_Parameters2.redlumtarget;
            this._fineGrayInfo.Green_Lum_Target = this.lED_Parameters2.greenlumtarget;
            this._fineGrayInfo.Blue_Lum_Target = this.lED_Parameters2.bluelumtarget;


            // Each int coefficient is narrowed with an unchecked byte cast that keeps only the low
            // 8 bits. For example, 300 becomes 44. The 2048 values from the native side become
            // 2048 bytes per channel.
            this._fineGrayInfo.RGrayCoeffs = lED_Parameters2.coefcalired.Select(x => (Byte)x).ToArray();
            this._fineGrayInfo.GGrayCoeffs = lED_Parameters2.coefcaligreen.Select(x => (Byte)x).ToArray();
            this._fineGrayInfo.BGrayCoeffs = lED_Parameters2.coefcaliblue.Select(x => (Byte)x).ToArray();
            this._fineGrayInfo.Magnitudes = lED_Parameters2.CaliLUTSubSecMagBits.Select(x => (Byte)x).ToArray();



            // Saving happens before the upload, and its errors are only logged, so a failed save
            // does not stop the upload.
            this.SaveMeasureDataToFile();
            // Uses GrayCoefficientCBBAddr only when this is not the cabinet tool and scan CBB is
            // supported. In every other case the address is 0.
            UInt32 imgGrayAddress = (uint)(!(ConstValue.Instance.IsCabinetTool || !ConstFunctionList.Instance.IsSupportScanCbb) ? (int)ConstValue.Instance.GrayCoefficientCBBAddr : 0);
            var result = ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayCoefficient(new Tuple<byte[], byte[], byte[]>(this._fineGrayInfo.RGrayCoeffs, this._fineGrayInfo.GGrayCoeffs, this._fineGrayInfo.BGrayCoeffs),
                null, false, imgGrayAddress);
            // A non-zero return from the upload command is treated as failure. The magnitude
            // upload is then skipped entirely.
            if (result != 0)
            {
                CollectProgress?.Invoke(new ProcessDataModel()
                {
                    ProcessValue = _totalCollectTime + _colorTempCollectTime,
                    ProcessMsg = ModeBase.GetLangStrEx("上传精细灰度系数失败！", "img_UpMagicGrayFailed")
                });
                _isUpLoadSuccess = false;
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Content = "UpLoadData >> 上传精细灰度系数失败！",
                    FileNamePath = PathEnum.Collection,
                    ErrLevel = ErrLevel.Error
                });
            }
            else
            {
                // With scan CBB support, magnitudes go through the CBB command, to address 0 for
                // the cabinet tool and to GrayMagnitudeCBBAddr otherwise. Without it, the plain
                // magnitude command is used.
                if (ConstFunctionList.Instance.IsSupportScanCbb)
                {
                    imgGrayAddress = ConstValue.Instance.IsCabinetTool ? 0 : ConstValue.Instance.GrayMagnitudeCBBAddr;
                    result = ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitudeCBB(this._fineGrayInfo.Magnitudes, null, false, imgGrayAddress);
                    if (result != 0)
                    {
                        CollectProgress?.Invoke(new ProcessDataModel()
                        {
                            ProcessValue = _totalCollectTime + _colorTempCollectTime,
                            ProcessMsg = ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed")
                        });
                        LogHelper.WriteLog(new Common.Log.MsgInfo()
                        {
                            Content = "UpLoadData >> 上传Magnitude系数失败！",
                            FileNamePath = PathEnum.Collection,
                            ErrLevel = ErrLevel.Error
                        });
                        _isUpLoadSuccess = false;
                        // The early return skips the success message below, so a success message
                        // is shown only when both uploads succeeded.
                        return;
                    }
                }
                else
                {
                    result = ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitude(this._fineGrayInfo.Magnitudes);
                    if (result != 0)
                    {
                        CollectProgress?.Invoke(new ProcessDataModel()
                        {
                            ProcessValue = _totalCollectTime + _colorTempCollectTime,
                            ProcessMsg = ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed")
                        });
                        LogHelper.WriteLog(new Common.Log.MsgInfo()
                        {
                            Content = "UpLoadData >> 上传Magnitude系数失败！",
                            FileNamePath = PathEnum.Collection,
                            ErrLevel = ErrLevel.Error
                        });
                        _isUpLoadSuccess = false;
                        return;
                    }
                }

                // The success message reports only _totalCollectTime, because the
                // colour-temperature phase may still follow.
                CollectProgress?.Invoke(new ProcessDataModel()
                {
                    ProcessValue = _totalCollectTime,
                    ProcessMsg = ModeBase.GetLangStrEx("上传精细灰度系数成功！", "img_UpMagicGraySuccess")
                });
            }
        }

        /// <summary>
        /// Writes the final measurements, luminance targets and coefficients under RGB2. It does
        /// this only when saving is enabled and an info object exists. Coefficients and magnitudes
        /// are written as two-digit hex bytes separated by spaces. Any exception is logged and
        /// swallowed so the upload can still go ahead.
        /// </summary>
        protected override void SaveMeasureDataToFile()
        {
            try
            {
                if (_isSaveMeasureDataToFile && this._fineGrayInfo != null)
                {
                    Helper.Instance.SaveMeasureValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\RedBrightColorData.txt"), this._fineGrayInfo.RMeasure.ToList());
                    Helper.Instance.SaveMeasureValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\GreenBrightColorData.txt"), this._fineGrayInfo.GMeasure.ToList());
                    Helper.Instance.SaveMeasureValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\BlueBrightColorData.txt"), this._fineGrayInfo.BMeasure.ToList());

                    Helper.Instance.WriteMeasureValueToCSVFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\RedBrightColorData.csv"), this._fineGrayInfo.RMeasure.ToList());
                    Helper.Instance.WriteMeasureValueToCSVFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\GreenBrightColorData.csv"), this._fineGrayInfo.GMeasure.ToList());
                    Helper.Instance.WriteMeasureValueToCSVFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\BlueBrightColorData.csv"), this._fineGrayInfo.BMeasure.ToList());

                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\Red_Lum_Targe.txt"), this._fineGrayInfo.Red_Lum_Target);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\Green_Lum_Targe.txt"), this._fineGrayInfo.Green_Lum_Target);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\Blue_Lum_Targe.txt"), this._fineGrayInfo.Blue_Lum_Target);

                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\Coef_Cali_Red22bit.txt"), this._fineGrayInfo.Coef_Cali_Red22bit);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\Coef_Cali_Green22bit.txt"), this._fineGrayInfo.Coef_Cali_Green22bit);
                    Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\Coef_Cali_Blue22bit.txt"), this._fineGrayInfo.Coef_Cali_Blue22bit);

                    FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\Coef_Cali_Red.txt"), string.Join(" ", this._fineGrayInfo.RGrayCoeffs.Select(x => x.ToString("X2"))));
                    FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\Coef_Cali_Green.txt"), string.Join(" ", this._fineGrayInfo.GGrayCoeffs.Select(x => x.ToString("X2"))));
                    FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\Coef_Cali_Blue.txt"), string.Join(" ", this._fineGrayInfo.BGrayCoeffs.Select(x => x.ToString("X2"))));
                    FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\RGB2\\CaliLUTSubSecMagBits.txt"), string.Join(" ", this._fineGrayInfo.Magnitudes.Select(x => x.ToString("X2"))));
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Content = "日志记录错误" + ex.Message + ex.StackTrace,
                    FileNamePath = PathEnum.Collection
                });
            }
        }
        /// <summary>
        /// Builds the native input struct from the collector settings, the configuration, the
        /// device backup bytes and one scan-board register read. It also allocates every output
        /// array the native side writes into and saves the key inputs to InitParams.txt. It throws
        /// when the chip code read from the backup data is not in the chip table.
        /// </summary>
        private LED_parameters initLedParams()
        {
            LED_parameters lED_Parameters = new LED_parameters
            {
                gammaMax = (int)_maxGammaValue,
                ngrayLevel = _grayDepth,
                lowmidhigh = _isLowEffective ? 0 : 1
            };
            // Backup byte 39 times the collection rate. For example, a byte of 4 at 60 gives 240.
            // Both this product and CollectHz are truncated to int.
            var t = _backUpData[39] * CollectHz;
            lED_Parameters.visualrefreshrate = (int)t;
            lED_Parameters.fieldfrequency = (int)CollectHz;
            // The gray list is copied into a fixed 1500-slot buffer, and standerlutsize marks how
            // many entries are valid. A _hitPictureGammaArray longer than 1500 would not fit.
            lED_Parameters.standerlut = new int[1500];
            for (int i = 0; i < _hitPictureGammaArray.Length; i++)
            {
                lED_Parameters.standerlut[i] = _hitPictureGammaArray[i];
            }
            lED_Parameters.standerlutsize = _hitPictureGammaArray.Length;
            // White gray levels are read from nGray_White.txt in the gray-gamma folder, and their
            // count becomes standerlutwhitesize.
            var ws = Helper.Instance.GetWhiteGrayFromFile(Path.Combine(ApplicationConstants.GrayGammaFilePath, "nGray_White.txt"));
            lED_Parameters.standerlutwhite = ws.Select(x => (int)x).ToArray();
            lED_Parameters.standerlutwhitesize = ws.Length;
            // A configured step length of zero or more is used as is. A negative one means
            // 2^(grayDepth − 8). For example, a depth of 12 gives 16.
            lED_Parameters.steplength = ImageQualityConstConfigValue.Instance.Gray_StepLength >= 0 ? ImageQualityConstConfigValue.Instance.Gray_StepLength : (int)Math.Pow(2, _grayDepth - 8);

            #region 新增均匀性对应命令
            // The chip code is backup byte 12 unless that byte is 255. In that case it is the
            // Int16 at offset 503 plus 255. For example, a stored 40 gives 295.
            var chipId = 0;
            if (_backUpData[12] != 255)
            {
                chipId = _backUpData[12];
            }
            else
            {
                chipId = BitConverter.ToInt16(_backUpData, 503) + 255;
            }
            var chipMark = ChipCommon.Model.ArrayChipMarker.Instance;
            var chipConfig = chipMark.GetChipInfo();
            // The chip table entry supplies NumberOfCoincidenceAddr as
            // "hexAddress_highBit_lowBit". A missing entry leads to the exception below.
            ChipConfig chipEntity = chipConfig.Find(x => x.ChipCode == chipId);
            if (chipEntity != null)
            {
                var adds = chipEntity.NumberOfCoincidenceAddr.Split('_');
                // Reads 2 bytes from the scan board at the hex address in the first field and
                // interprets them as a ushort.
                var ret = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.ReadData(new PackageRequestV3()
                {
                    ScanboardAddr = Convert.ToUInt32(adds[0], 16),
                    Length = 2
                });
                ushort onlineCode = BitConverter.ToUInt16(ret.Data, 0);
                // Shifting left by 31 − highBit and then right by that amount plus lowBit keeps
                // only bits lowBit through highBit. For example, with "_5_3", bits 3 to 5 are
                // kept, giving a value from 0 to 7.
                UInt32 lowngrayuniformity = (uint)(onlineCode << (31 - int.Parse(adds[1])));
                UInt32 levelAddressSum = lowngrayuniformity >> ((31 - int.Parse(adds[1])) + Int32.Parse(adds[2]));

                // For this chip the field values 0, 2, 4, 6 and 7 are remapped to 0 to 4 before
                // exponentiation. For example, 6 maps to 3, which gives a uniformity of 8. Other
                // values pass through unchanged.
                if (chipId == 295)
                {//矩天协议0 2 4 6 7
                    if (levelAddressSum == 0)
                    { levelAddressSum = 0; }
                    if (levelAddressSum == 2)
                    { levelAddressSum = 1; }
                    if (levelAddressSum == 4)
                    { levelAddressSum = 2; }
                    if (levelAddressSum == 6)
                    { levelAddressSum = 3; }
                    if (levelAddressSum == 7)
                    { levelAddressSum = 4; }

                    lED_Parameters.lowngrayuniformity_r = (int)Math.Pow(2.0, levelAddressSum);
                    lED_Parameters.lowngrayuniformity_g = (int)Math.Pow(2.0, levelAddressSum);
                    lED_Parameters.lowngrayuniformity_b = (int)Math.Pow(2.0, levelAddressSum);
                }
                else if (chipId == 300)
                {
                    // For this chip the field plus one is used directly. For example, 3 gives 4.
                    levelAddressSum = levelAddressSum + 1;
                    lED_Parameters.lowngrayuniformity_r = (int)levelAddressSum;
                    lED_Parameters.lowngrayuniformity_g = (int)levelAddressSum;
                    lED_Parameters.lowngrayuniformity_b = (int)levelAddressSum;
                }
                else if (chipId == 354)
                {
                    // For this chip the uniformity is 2^(field + 1). For example, 2 gives 8.
                    levelAddressSum = levelAddressSum + 1;
                    lED_Parameters.lowngrayuniformity_r = (int)Math.Pow(2.0, levelAddressSum);
                    lED_Parameters.lowngrayuniformity_g = (int)Math.Pow(2.0, levelAddressSum);
                    lED_Parameters.lowngrayuniformity_b = (int)Math.Pow(2.0, levelAddressSum);
                }
                else
                {
                    // Any other chip uses 2^field. All three colours always get the same value.
                    lED_Parameters.lowngrayuniformity_r = (int)Math.Pow(2.0, levelAddressSum);
                    lED_Parameters.lowngrayuniformity_g = (int)Math.Pow(2.0, levelAddressSum);
                    lED_Parameters.lowngrayuniformity_b = (int)Math.Pow(2.0, levelAddressSum);
                }

            }
            else throw new Exception("初始化错误");
            #endregion

            // Output buffers that the native side fills. Each data array holds 4500 doubles, which
            // is 1500 (X, Y, Lum) triples, matching the 1500-slot gray list. The coefficient
            // arrays match the 2048 bytes per channel that are uploaded, and there are 9 magnitude
            // values.
            lED_Parameters.reddata = new double[500 * 3 * 3];
            lED_Parameters.greendata = new double[500 * 3 * 3];
            lED_Parameters.bluedata = new double[500 * 3 * 3];
            lED_Parameters.redlumtarget = new double[1021];
            lED_Parameters.bluelumtarget = new double[1021];
            lED_Parameters.greenlumtarget = new double[1021];

            lED_Parameters.coefcaliblue22bit = new int[2048];
            lED_Parameters.coefcaligreen22bit = new int[2048];
            lED_Parameters.coefcalired22bit = new int[2048];
            lED_Parameters.coefcalired = new int[2048];
            lED_Parameters.coefcaligreen = new int[2048];
            lED_Parameters.coefcaliblue = new int[2048];
            lED_Parameters.CaliLUTSubSecMagBits = new int[9];

            // Records the computed inputs for diagnosis. Only the red uniformity is written,
            // because all three are equal.
            FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + "\\InitParams.txt"), $"lED_Parameters.visualrefreshrate:{lED_Parameters.visualrefreshrate},\r\n" +
                $"lED_Parameters.fieldfrequency:{lED_Parameters.fieldfrequency},\r\n" +
                $"lED_Parameters.lowngrayuniformity:{lED_Parameters.lowngrayuniformity_r},\r\n" +
                $"lED_Parameters.gammaMax:{lED_Parameters.gammaMax},\r\n" +
                $"lED_Parameters.ngrayLevel:{lED_Parameters.ngrayLevel},\r\n" +
                $"lED_Parameters.lowmidhigh:{lED_Parameters.lowmidhigh},\r\n");
            return lED_Parameters;
        }

        /// <summary>
        /// Adds nothing to the base GrayCollect construction. The unmanaged block is allocated by
        /// the field initializer.
        /// </summary>
        public GrayCollect_SpeedUp() : base() { }
    }
}

/*
 * Runs a two-phase colour temperature calibration for an LED screen. A native library chooses
 * which gray levels to measure, and the code drives the screen to each level and reads
 * chromaticity and luminance from a light gun. Those readings go back to the native library, which
 * rewrites an unmanaged LED_parameters buffer. After each native pass the buffer is read back into
 * lED_Parameters, the measured gray levels are rebuilt, the tables are written under W1, W2 or W3
 * folders, and the grayscale coefficients and magnitudes are uploaded to the controller.
 * StartCollectAsync must fill both parameter sets before Collection runs a pre-train pass, a
 * repair and regeneration step, then the full pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Commom.Helper;
using Common.Log;
using Common.Params;
using Common.ImageQuality.Enum;
using Common.ImageQuality.CommonData;
using SI.ControllerMode.Equipment;
using Common.ImageQuality;
using Nova.DMLayer.Common;
using Nova.SampleFrameWork.Utilities;

namespace ImageQualityEngine.Collection
{
    public class ColorTempretureCollect_SpeedUp : ColorTempretureCollect
    {
        /// <summary>
        /// Parameter set passed in as pars[5]; it stays as received and is handed to
        /// ColTemComRepair as the second buffer.
        /// </summary>
        private LED_parameters Gray_lED_Parameters;
        /// <summary>
        /// 用于采集色温LUT的
        /// </summary>
        private LED_parameters lED_Parameters;

        /// <summary>
        /// Unmanaged buffer shared by every native call in this class, which read and write it in
        /// place, so lED_Parameters is only current after PtrToStructure reads it back; it is freed
        /// only in the catch of Collection.
        /// </summary>
        private IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LED_parameters)));
        /// <summary>
        /// Indices into standerlutwhite chosen by the native library; the array holds 1021 slots
        /// but only the first bind_grarSize entries are valid, and native calls may change both.
        /// </summary>
        int[] bind_gray;
        int bind_grarSize = 0;
        /// <summary>
        /// First set of indices and its count, captured before the pre-train pass and passed to
        /// ColTemComPreColTemCom as a reference set on every pre-train iteration.
        /// </summary>
        int[] firstBindGray;
        int firstBindGrayLength;
        /// <summary>
        /// Gray values actually sent to the screen, one per valid bind_gray index, rebuilt by
        /// GetBindGary whenever bind_gray or bind_grarSize may have changed.
        /// </summary>
        uint[] bindGrayCollect;
        /// <summary>
        /// Index set fetched after ColTemComGenerator and given, with its count, to
        /// ColTemComColTemCom during the full pass only.
        /// </summary>
        int[] bind_gray2;
        int bind_graySize2 = 0;
        /// <summary>
        /// 重写开始采集
        /// </summary>
        /// <param name="action"></param>
        /// <param name="isAutoCollect"></param>
        /// <param name="pars"></param>
        public override void StartCollectAsync(Action<Common.ImageQuality.Interface.ICollectable, object, string> action, bool isAutoCollect = true, params object[] pars)
        {
            // Exactly six parameters are required; any other count returns without starting, so
            // Collection never runs with unset parameter sets.
            if (pars == null || pars.Count() != 6) return;
            // When pars[5] is not an LED_parameters, both parameter fields keep their earlier
            // values and the base collection still starts.
            if (pars[5] is LED_parameters)
            {
                Gray_lED_Parameters = (LED_parameters)pars[5];
                // Working set that the native calls modify; fields are assigned one by one from
                // the received set, and any field not listed keeps the default of a new
                // LED_parameters.
                lED_Parameters = new LED_parameters();
                lED_Parameters.ngrayLevel = Gray_lED_Parameters.ngrayLevel;
                lED_Parameters.lowmidhigh = Gray_lED_Parameters.lowmidhigh;
                lED_Parameters.lowngrayuniformity_r = Gray_lED_Parameters.lowngrayuniformity_r;
                lED_Parameters.visualrefreshrate = Gray_lED_Parameters.visualrefreshrate;
                lED_Parameters.fieldfrequency = Gray_lED_Parameters.fieldfrequency;
                lED_Parameters.gammaMax = Gray_lED_Parameters.gammaMax;
                lED_Parameters.steplength = Gray_lED_Parameters.steplength;
                lED_Parameters.standerlut = Gray_lED_Parameters.standerlut;
                lED_Parameters.standerlutsize = Gray_lED_Parameters.standerlutsize;
                lED_Parameters.standerlutwhite = Gray_lED_Parameters.standerlutwhite;
                lED_Parameters.standerlutwhitesize = Gray_lED_Parameters.standerlutwhitesize;
                lED_Parameters.reddata = Gray_lED_Parameters.reddata;
                lED_Parameters.greendata = Gray_lED_Parameters.greendata;
                lED_Parameters.bluedata = Gray_lED_Parameters.bluedata;
                lED_Parameters.redlumtarget = Gray_lED_Parameters.redlumtarget;
                lED_Parameters.greenlumtarget = Gray_lED_Parameters.greenlumtarget;
                lED_Parameters.bluelumtarget = Gray_lED_Parameters.bluelumtarget;
                lED_Parameters.coefcalired22bit = Gray_lED_Parameters.coefcalired22bit;
                lED_Parameters.coefcaligreen22bit = Gray_lED_Parameters.coefcaligreen22bit;
                lED_Parameters.coefcaliblue22bit = Gray_lED_Parameters.coefcaliblue22bit;
                lED_Parameters.coefcalired = Gray_lED_Parameters.coefcalired;
                lED_Parameters.coefcaligreen = Gray_lED_Parameters.coefcaligreen;
                lED_Parameters.coefcaliblue = Gray_lED_Parameters.coefcaliblue;
                lED_Parameters.CaliLUTSubSecMagBits = Gray_lED_Parameters.CaliLUTSubSecMagBits;
            }
            // Starts the base collection, which is expected to call the overridden Collection
            // using the parameter sets prepared above.
            base.StartCollectAsync(action, isAutoCollect, pars);
        }
        protected override bool Collection()
        {
            try
            {
                // Fresh 1021-slot buffer and zero count for each run, so the native call reports
                // its own count through the ref argument.
                bind_gray = new int[1021];
                bind_grarSize = 0;
                unsafe
                {
                    fixed (int* _bind_grayptr = &bind_gray[0])
                    {
                        // The array is pinned so the native library can write indices straight
                        // into bind_gray while the fixed block is open.
                        FineGrayDLL_SpeedUp.ColTemComGetBindnGray(ImageQualityConstConfigValue.Instance.Tempreture_PreTrainWhiteStartIndex, _bind_grayptr, ref bind_grarSize);
                        // The result of DeepCopy is kept as the first set together with its count
                        // before later native calls rewrite bind_gray.
                        firstBindGray = bind_gray.DeepCopy();
                        firstBindGrayLength = bind_grarSize.DeepCopy();
                    }
                }
                // The working parameters must be in the unmanaged buffer before the first native
                // compensation call reads it.
                Marshal.StructureToPtr(lED_Parameters, intPtr, false);
                // Pre-train pass: runs Tempreture_PreTrainTimes iterations with isFirst true,
                // which selects ColTemComPreColTemCom, W1 output and the 2-to-7 progress band.
                bool res = this.CollectColorTemp(ImageQualityConstConfigValue.Instance.Tempreture_PreTrainTimes, true);
                if (res == false)
                {
                    return false;
                }
                // 修复灰阶
                IntPtr intPtr2 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LED_parameters)));
                // ColTemComRepair works on the working buffer using the received set as the second
                // input; a failure there is only logged and the run continues with whatever the
                // buffer holds.
                Marshal.StructureToPtr(Gray_lED_Parameters, intPtr2, false);
                try
                {
                    FineGrayDLL_SpeedUp.ColTemComRepair(intPtr, intPtr2, ImageQualityConstConfigValue.Instance.Tempreture_PreTrainWhiteStartIndex);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("ColorManagerDLL.ColTemComRepair", ex, ErrLevel.FATAL, PathEnum.Base);
                }
                Marshal.FreeHGlobal(intPtr2);
                // Reads back the repaired table, and only then uploads it and saves it under
                // W2\Data0 because isFirst is null.
                lED_Parameters = (LED_parameters)Marshal.PtrToStructure(intPtr, typeof(LED_parameters));
                this.UploadGrayCoef();
                this.SaveMeasureDataToFile(0);//采集完修正的表
                // 生成第一版的bind_gray
                try
                {
                    unsafe
                    {
                        fixed (int* _bind_grayptr = &bind_gray[0])
                        {
                            // Regenerates bind_gray and bind_grarSize for the range from
                            // Tempreture_FirstCollectBot to Tempreture_FirstCollectTop; if this
                            // throws, the set left by the pre-train pass is used.
                            FineGrayDLL_SpeedUp.ColTemComGenerator(ImageQualityConstConfigValue.Instance.Tempreture_FirstCollectBot, ImageQualityConstConfigValue.Instance.Tempreture_FirstCollectTop, _bind_grayptr, ref bind_grarSize);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("ColorManagerDLL.ColTemComGenerator&ColTemComGetBindnGray", ex, ErrLevel.FATAL, PathEnum.Base);
                }
                // Second index set, fetched after regeneration with the same start index as the
                // first, for use in the full pass.
                bind_gray2 = new int[1021];
                bind_graySize2 = 0;
                unsafe
                {
                    fixed (int* _bind_grayptr = &bind_gray2[0])
                    {
                        FineGrayDLL_SpeedUp.ColTemComGetBindnGray(ImageQualityConstConfigValue.Instance.Tempreture_PreTrainWhiteStartIndex, _bind_grayptr, ref bind_graySize2);
                    }
                }
                // Full pass: Tempreture_All_Times iterations with isFirst false, which selects
                // ColTemComColTemCom, W3 output and the wider progress band.
                res = this.CollectColorTemp(ImageQualityConstConfigValue.Instance.Tempreture_All_Times, false);
                if (res == false)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any unexpected exception releases the shared buffer, logs the failure and
                // reports false.
                Marshal.FreeHGlobal(intPtr);
                LogHelper.WriteLog("ColorTempretureCollect_SpeedUp.Collection", ex, ErrLevel.FATAL, PathEnum.Base);
                return false;
            }
            // Reached only when the try block completes without an exception.
            return true;
        }
        /// <summary>
        /// 获取采集点对应的灰阶值
        /// </summary>
        private void GetBindGary()
        {
            // Builds the gray values for the current index set; for example bind_gray[0] = 5 sends
            // standerlutwhite[5] as the first value, and a size of zero gives an empty array.
            bindGrayCollect = new uint[bind_grarSize];//0,bind_grarSize-1
            // standerlutwhite entries are converted to uint once, and each bind_gray entry must be
            // a valid index into this array.
            uint[] intc = (from x in lED_Parameters.standerlutwhite select (uint)x).ToArray();
            for (int i = 0; i < bind_grarSize; i++)
            {
                bindGrayCollect[i] = (uint)intc[bind_gray[i]];//指定为白色
            }
        }
        /// <summary>
        /// 采集灰阶对应色温漂移参数
        /// </summary>
        /// <param name="collectNumbers">迭代次数</param>
        private bool CollectColorTemp(int collectNumbers, bool isFirst)
        {
            // Built once here; later iterations use the set rebuilt at the end of
            // ColorTempCompsentionCali2.
            GetBindGary();
            //采集时给控制器下发对应的最亮灰阶值及亮色度值
            for (int i = 0; i < collectNumbers; i++)
            {
                // The native call may shrink the set to zero, which ends the iterations early and
                // still returns true.
                if (bind_grarSize == 0)
                {
                    break;
                }
                _whiteMeasureList.Clear();
                Thread.Sleep(ImageQualityConstConfigValue.Instance.ColorGamutCollectThreadTime);
                Tuple<double, double, double> point = null;
                //发最白点同步
                ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.ColorTemptureCollectionHitScreen(bindGrayCollect[bind_grarSize - 1], null, false);
                Thread.Sleep(ImageQualityConstConfigValue.Instance.LightGunThreadTime); //光枪采集最白色的点获得最大亮度
                if (CA410.LightGunCommon.Instance.LightGunCommand.Read(out point))
                {
                    _lastGrayWLum = point.Item3;
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content = string.Format("CollectionColorTempture >> 第{0}次色温迭代，采集的最白色的最大亮度为：{1}", i, _lastGrayWLum),
                        FileNamePath = PathEnum.Base,
                        ErrLevel = ErrLevel.DEBUG
                    });
                }
                else
                {
                    // A failed light gun read reports progress 295 with an error message and
                    // aborts the whole collection.
                    CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = 295, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("读取光枪数据失败！", "img_Failed_obtain_light_gun_data") });
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content = "CollectionColorTempture >> 读取光枪数据失败！",
                        FileNamePath = PathEnum.Base,
                        ErrLevel = ErrLevel.DEBUG
                    });
                    return false;
                }
                // Per-iteration luminance lists are cleared so GetDrawLineValue sees only this
                // iteration's readings.
                wLum.Clear();
                grayLum1.Clear();
                grayLum2.Clear();
                // Shows gray 0 before the sweep starts.
                ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.ColorTemptureCollectionHitScreen(0, null, false);
                Thread.Sleep(ImageQualityConstConfigValue.Instance.LightGunThreadTime);
                for (int j = 0; j < bindGrayCollect.Length; j++)
                {
                    // If the light gun exposes ILingtGunable and reports disconnected, the sweep
                    // stops with false; if it does not expose that interface, the check is
                    // skipped.
                    ProtocalLibComomon.ILingtGunable lightGunable = CA410.LightGunCommon.Instance.LightGunCommand as ProtocalLibComomon.ILingtGunable;
                    if (lightGunable != null && lightGunable.IsConnected == false)
                    {
                        return false;
                    }
                    // A user stop pushes progress to the end value and returns false before
                    // anything is sent to the screen.
                    if (this.CollectStatus == CollectStatus.Stoped)
                    {
                        CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _grayCollectTime + _totalCollectTime });
                        LogHelper.WriteLog(new MsgInfo
                        {
                            Content = string.Format("第{0}次采集，CollectionColorTempture >> 点击终止，停止采集！", i),
                            FileNamePath = PathEnum.Base,
                            ErrLevel = ErrLevel.DEBUG
                        });
                        return false;
                    }
                    // Runs the base class status check before each point.
                    this.CheckCollectStatus();

                    // Each point shows one gray value, waits LightGunThreadTime and reads X, Y and
                    // luminance; readings are kept in order, so index j of _whiteMeasureList
                    // matches bindGrayCollect[j].
                    ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.ColorTemptureCollectionHitScreen(bindGrayCollect[j], null, false);
                    Thread.Sleep(ImageQualityConstConfigValue.Instance.LightGunThreadTime);
                    point = null;
                    if (CA410.LightGunCommon.Instance.LightGunCommand.Read(out point))
                    {
                        _whiteMeasureList.Add(new MeasureInfo
                        {
                            X = point.Item1,
                            Y = point.Item2,
                            Lum = point.Item3
                        });
                        wLum.Add(point.Item3);
                    }
                    else
                    {
                        CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = 295, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("读取光枪数据失败！", "img_Failed_obtain_light_gun_data") });
                        LogHelper.WriteLog(new MsgInfo
                        {
                            Content = string.Format("第{0}次采集，CollectionColorTempture >> 读取光枪数据失败！", j),
                            FileNamePath = PathEnum.Base,
                            ErrLevel = ErrLevel.DEBUG
                        });
                        return false;
                    }
                    MsgInfo mfo = new MsgInfo();
                    mfo.Content = $" 第{i}次色温迭代,最大亮度为{_lastGrayWLum},第{j}次采集，发送Gamma为{bindGrayCollect[j]}，光枪采集值{JsonHelper.ToJson(point)}";
                    mfo.FileNamePath = PathEnum.Base;
                    mfo.ErrLevel = ErrLevel.DEBUG;
                    LogHelper.WriteLog(mfo);
                    // Curve value for point j from the luminances read so far and the peak
                    // luminance; the red, green and blue coordinates stay zero because only white
                    // is drawn.
                    var y = GetDrawLineValue(wLum, _lastGrayWLum, bindGrayCollect, j);
                    var redx = 0.0;
                    var redY = 0.0;
                    var greenX = 0.0;
                    var greenY = 0.0;
                    var bluex = 0.0;
                    var blueY = 0.0;
                    var grayLineData = new GrayLineDataModel { RedX = redx, RedY = redY, GreenX = greenX, GreenY = greenY, BlueX = bluex, BlueY = blueY, WhiteX = j, WhiteY = y, IsFirstPoint = j == 0 ? true : false, ColorType = LEDColorType.White, GrayTotalCount = GrayCollect.BlueDrawedLinePoints.Count };
                    if (isFirst)
                    {
                        // Pre-train progress spans five units per iteration after an offset of 2;
                        // for example, with 10 points, iteration 1 and point 5 give
                        // _grayCollectTime + 2 + 5 + 2.5, truncated to _grayCollectTime + 9.
                        CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = (int)(_grayCollectTime + 2 + i * 5 + j * 1.0f / bindGrayCollect.Length * 5), Value = grayLineData });
                    }
                    else
                    {
                        // Full-pass progress spans 180 units per iteration after an offset of 50;
                        // for example, with 10 points, iteration 0 and point 5 give
                        // _grayCollectTime + 50 + 90.
                        CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = (int)(_grayCollectTime + 50 + i * 180 + j * 1.0f / bindGrayCollect.Length * 180), Value = grayLineData });
                    }
                }
                // The compensation call may change bind_gray and bind_grarSize, so the next
                // iteration can measure a different set of gray values.
                ColorTempCompsentionCali2(_whiteMeasureList, i, isFirst);
                // Also saves the updated table under W2\Data{i + 1}, beside the per-phase copy
                // saved in ColorTempCompsentionCali2.
                SaveMeasureDataToFile(i + 1);
                LogHelper.WriteLog(new MsgInfo
                {
                    Content = string.Format("第{0}次色温迭代结束时间：{1}", i, DateTime.Now.ToString()),
                    FileNamePath = PathEnum.Base,
                    ErrLevel = ErrLevel.DEBUG
                });
            }
            return true;
        }
        /// <summary>
        /// 第二版色温补偿和色温一体化算法
        /// </summary>
        /// <param name="whiteMeasureList"></param>
        /// <param name="caliNum"></param>
        /// <param name="isFirst"></param>
        unsafe void ColorTempCompsentionCali2(List<MeasureInfo> whiteMeasureList, int caliNum, bool isFirst)
        {
            double[] clx;
            // The last reading, taken at the highest index of the set, gives the white point; it
            // exists because the sweep only ends normally after one reading per gray value.
            var measure = whiteMeasureList.Last();
            // When override is on and override data is present, its X and Y replace the measured
            // chromaticity, but the measured luminance is kept.
            if (_isOverWriteWhite && _WhiteOverData != null)
            {
                clx = new double[] { _WhiteOverData.X, _WhiteOverData.Y, measure.Lum };
            }
            else
            {
                clx = new double[] { measure.X, measure.Y, measure.Lum };
            }
            StringBuilder stringBuilder = new StringBuilder();
            // One text line per point in the form "gray X Y Lum", written to the phase CSV after
            // the native call.
            for (int i = 0; i < bindGrayCollect.Length; i++)
            {
                stringBuilder.AppendLine($"{bindGrayCollect[i]} {whiteMeasureList[i].X} {whiteMeasureList[i].Y} {whiteMeasureList[i].Lum}");
            }
            // Readings are interleaved as X, Y, Lum triples, so n points give 3n doubles; for
            // example, point 2 fills indices 6, 7 and 8.
            double[] alldata = new double[whiteMeasureList.Count * 3];
            for (int i = 0; i < whiteMeasureList.Count; i++)
            {
                alldata[i * 3] = whiteMeasureList[i].X;
                alldata[i * 3 + 1] = whiteMeasureList[i].Y;
                alldata[i * 3 + 2] = whiteMeasureList[i].Lum;
            }
            // All arrays are pinned for the native call; bind_gray is passed as a writable buffer
            // with its count by ref, so the call can replace the next index set.
            fixed (double* _clx = &clx[0], _alldata = &alldata[0])
            {
                fixed (int* _bind_graytr = &bind_gray[0], _firstBindGray = &firstBindGray[0])
                {
                    if (isFirst)
                    {
                        try
                        {
                            // Pre-train algorithm: receives the first index set as reference, a
                            // fixed 0 argument, the full reading list with its length, and the
                            // three judge thresholds.
                            FineGrayDLL_SpeedUp.ColTemComPreColTemCom(intPtr, _clx, caliNum, _bind_graytr, ref bind_grarSize, _firstBindGray, firstBindGrayLength, 0, _alldata, alldata.Length, ImageQualityConstConfigValue.Instance.Tempreture_JudgeX, ImageQualityConstConfigValue.Instance.Tempreture_JudgeY, ImageQualityConstConfigValue.Instance.Tempreture_JudgeZ);
                            // Path.Combine receives one already-joined string, so the file lands
                            // in W1\Data{caliNum} under the speed-up output folder.
                            FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{1}\Data{caliNum}\Data{caliNum}.csv"), stringBuilder.ToString());
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog("ColorManagerDLL.ColTemComPreColTemCom", ex, ErrLevel.FATAL, PathEnum.Base);
                        }
                    }
                    else
                    {
                        try
                        {
                            fixed (int* _bind_graytr2 = &bind_gray2[0])
                            {
                                // Full-pass algorithm: also receives the first-collect bounds, the
                                // low-gray pass settings and the second index set; the reading
                                // array is passed without a length.
                                FineGrayDLL_SpeedUp.ColTemComColTemCom(intPtr, ImageQualityConstConfigValue.Instance.Tempreture_JudgeX, ImageQualityConstConfigValue.Instance.Tempreture_JudgeY, ImageQualityConstConfigValue.Instance.Tempreture_JudgeZ, ImageQualityConstConfigValue.Instance.Tempreture_FirstCollectBot, ImageQualityConstConfigValue.Instance.Tempreture_FirstCollectTop, ImageQualityConstConfigValue.Instance.Tempreture_WhiteLowGrayPassTime, ImageQualityConstConfigValue.Instance.Tempreture_WhiteLowGray_nGray, _bind_graytr2, bind_graySize2, _clx, caliNum, _bind_graytr, ref bind_grarSize, _alldata);
                            }
                            // Writes the full-pass CSV under W3\Data{caliNum}; exceptions from the
                            // native call or the write are only logged.
                            FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{3}\Data{caliNum}\Data{caliNum}.csv"), stringBuilder.ToString());
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog("ColorManagerDLL.ColTemComColTemCom", ex, ErrLevel.FATAL, PathEnum.Base);
                        }
                    }
                }
            }
            // Runs even if the native call threw, so the table, the index set and the uploads
            // reflect whatever the buffer holds.
            lED_Parameters = (LED_parameters)Marshal.PtrToStructure(intPtr, typeof(LED_parameters));
            // The index set may have changed, so the gray values for the next iteration are
            // rebuilt before saving and uploading.
            GetBindGary();
            SaveMeasureDataToFile(caliNum, isFirst);//采集完修正的表
            UploadGrayCoef();
        }
        /// <summary>
        /// 保存色温数据的文件
        /// </summary>
        /// <param name="i"></param>
        /// <param name="isFirst"></param>
        void SaveMeasureDataToFile(int i, bool? isFirst = null)
        {
            try
            {
                // Folder code: null gives W2, true gives W1, false gives W3, matching the
                // per-phase CSV folders.
                int isFirstCollect = 0;
                if (isFirst == null)
                {
                    isFirstCollect = 2;
                }
                else
                {
                    if (isFirst == true)
                    {
                        isFirstCollect = 1;
                    }
                    if (isFirst == false)
                    {
                        isFirstCollect = 3;
                    }
                }
                var rlist = new List<MeasureInfo>();
                var glist = new List<MeasureInfo>();
                var blist = new List<MeasureInfo>();
                // reddata, greendata and bluedata hold X, Y, Lum triples; entry j is read from
                // indices 3j to 3j + 2 for standerlutsize entries.
                for (int j = 0; j < lED_Parameters.standerlutsize; j++)
                {
                    rlist.Add(new MeasureInfo { X = lED_Parameters.reddata[j * 3], Y = lED_Parameters.reddata[j * 3 + 1], Lum = lED_Parameters.reddata[j * 3 + 2] });
                    glist.Add(new MeasureInfo { X = lED_Parameters.greendata[j * 3], Y = lED_Parameters.greendata[j * 3 + 1], Lum = lED_Parameters.greendata[j * 3 + 2] });
                    blist.Add(new MeasureInfo { X = lED_Parameters.bluedata[j * 3], Y = lED_Parameters.bluedata[j * 3 + 1], Lum = lED_Parameters.bluedata[j * 3 + 2] });
                }
                Helper.Instance.SaveMeasureValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\RedBrightColorData.txt"), rlist);
                Helper.Instance.SaveMeasureValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\GreenBrightColorData.txt"), glist);
                Helper.Instance.SaveMeasureValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\BlueBrightColorData.txt"), blist);
                Helper.Instance.WriteMeasureValueToCSVFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\RedBrightColorData.csv"), rlist);
                Helper.Instance.WriteMeasureValueToCSVFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\GreenBrightColorData.csv"), glist);
                Helper.Instance.WriteMeasureValueToCSVFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\BlueBrightColorData.csv"), blist);
                Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\Red_Lum_Targe.txt"), lED_Parameters.redlumtarget);
                Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\Green_Lum_Targe.txt"), lED_Parameters.greenlumtarget);
                Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\Blue_Lum_Targe.txt"), lED_Parameters.bluelumtarget);

                Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\Coef_Cali_Red22bit.txt"), lED_Parameters.coefcalired22bit);
                Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\Coef_Cali_Green22bit.txt"), lED_Parameters.coefcaligreen22bit);
                Helper.Instance.SaveResultValuesToFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\Coef_Cali_Blue22bit.txt"), lED_Parameters.coefcaliblue22bit);

                // Byte tables are written as space-separated two-digit hexadecimal, for example 10
                // becomes "0A".
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\Coef_Cali_Red.txt"), String.Join(" ", lED_Parameters.coefcalired.Select(x => x.ToString("X2"))));
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\Coef_Cali_Green.txt"), String.Join(" ", lED_Parameters.coefcaligreen.Select(x => x.ToString("X2"))));
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\Coef_Cali_Blue.txt"), String.Join(" ", lED_Parameters.coefcaliblue.Select(x => x.ToString("X2"))));
                FileHelper.WriteFile(Path.Combine(ApplicationConstants.FineGraySpeedUpOutputFilePath + $@"\W{isFirstCollect}\Data{i}\CaliLUTSubSecMagBits.txt"), String.Join(" ", lED_Parameters.CaliLUTSubSecMagBits.Select(x => x.ToString("X2"))));
            }
            catch (Exception ex)
            {
                // A failed save is logged with the message and stack trace and never stops the
                // collection.
                LogHelper.WriteLog(new MsgInfo { Content = "日志记录错误" + ex.Message + ex.StackTrace, FileNamePath = PathEnum.Base });
            }
        }
        void UploadGrayCoef()
        {
            // Length is taken from the red table, so the green and blue tables and the three
            // FineGrayInfo arrays must hold at least as many entries.
            for (int i = 0; i < lED_Parameters.coefcalired.Length; i++)
            {
                _colorTemptureCompsention.FineGrayInfo.RGrayCoeffs[i] = (byte)lED_Parameters.coefcalired[i];
                _colorTemptureCompsention.FineGrayInfo.GGrayCoeffs[i] = (byte)lED_Parameters.coefcaligreen[i];
                _colorTemptureCompsention.FineGrayInfo.BGrayCoeffs[i] = (byte)lED_Parameters.coefcaliblue[i];
            }
            _colorTemptureCompsention.FineGrayInfo.Coef_Cali_Red22bit = lED_Parameters.coefcalired22bit;
            _colorTemptureCompsention.FineGrayInfo.Coef_Cali_Green22bit = lED_Parameters.coefcaligreen22bit;
            _colorTemptureCompsention.FineGrayInfo.Coef_Cali_Blue22bit = lED_Parameters.coefcaliblue22bit;
            _colorTemptureCompsention.FineGrayInfo.Red_Lum_Target = lED_Parameters.redlumtarget;
            _colorTemptureCompsention.FineGrayInfo.Green_Lum_Target = lED_Parameters.greenlumtarget;
            _colorTemptureCompsention.FineGrayInfo.Blue_Lum_Target = lED_Parameters.bluelumtarget;
            _colorTemptureCompsention.FineGrayInfo.Magnitudes = lED_Parameters.CaliLUTSubSecMagBits.Select(x => (byte)x).ToArray();

            // Coefficients go to the CBB address only when scan CBB is supported and this is not
            // the cabinet tool; otherwise they go to address 0.
            uint addr = (uint)((ConstValue.Instance.IsCabinetTool == false && ConstFunctionList.Instance.IsSupportScanCbb) ? ConstValue.Instance.GrayCoefficientCBBAddr : 0);
            // A failed coefficient upload reports the error and skips the magnitude upload.
            if (ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayCoefficient(new Tuple<byte[], byte[], byte[]>(lED_Parameters.coefcalired.Select(x => (byte)x).ToArray(),
                    lED_Parameters.coefcaligreen.Select(x => (byte)x).ToArray(), lED_Parameters.coefcaliblue.Select(x => (byte)x).ToArray()), null, false, addr) != ProtocalLibComomon.PackageResult.Success)
            {
                CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("上传精细灰度系数失败！", "img_UpMagicGrayFailed") });
            }
            else
            {
                // Waits 500 ms after a successful coefficient upload before sending magnitudes.
                Thread.Sleep(500);
                // With scan CBB support, magnitudes go through the CBB command (address 0 for the
                // cabinet tool); otherwise they use the plain command at address 0.
                if (ConstFunctionList.Instance.IsSupportScanCbb)
                {
                    addr = ConstValue.Instance.IsCabinetTool ? 0 : ConstValue.Instance.GrayMagnitudeCBBAddr;
                    if (ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitudeCBB(lED_Parameters.CaliLUTSubSecMagBits.Select(x => (byte)x).ToArray(), null, false, addr) != ProtocalLibComomon.PackageResult.Success)
                    {
                        CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed") });
                        return;
                    }
                }
                else
                {
                    if (ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.UpLoadGrayMagnitude(lED_Parameters.CaliLUTSubSecMagBits.Select(x => (byte)x).ToArray(), null, false, 0) != ProtocalLibComomon.PackageResult.Success)
                    {
                        CollectProgress?.Invoke(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("上传Magnitude系数失败！", "img_UpMgDataFailed") });
                        return;
                    }
                }
                // The second 500 ms pause runs only when both uploads succeed, because either
                // failure returns first.
                Thread.Sleep(500);
            }
        }
    }
}

/*
 * Holds the gamut-selection and brightness state of the image-quality view model and pushes
 * colour-gamut and scan-board settings to the selected device. Collected or imported results
 * arrive through ReturnResurt, which sets LedColorGamutInfo (drawing the LED's own triangle),
 * builds or adopts the option list and labels each entry with its coverage. Assigning
 * SelectColourGamut, directly or through SysselectColourGamutIndex, sets the target gamut, uploads
 * the correction matrix, gamut index, gamut coefficients and target colour temperature on a worker
 * task it waits for, and then refreshes the coverage text and the target triangle. The
 * _isReturnReault flag, set after a collection, makes the next selection skip the device upload
 * once. Brightness properties cascade: BrightnessBefore or BrightnessAfter feeds PeakBrightness,
 * which sets Max_Brightness to half the peak, capped at the peak.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Common.ImageQuality.Interface;
using Common.ImageQuality.Enum;
using Common.ImageQuality.CommonData;
using GalaSoft.MvvmLight;
using Common.Public.Models;
using System.Windows;
using System.Windows.Controls;
using Singleton;
using Common.Params;
using Common.Log;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using ImageQuality;
using Commom.Helper;

namespace ImageQualityEngine.MVVM
{
    public partial class ImageQualityRight_VM : ViewModelBase, IDisposable
    {
        #region -------属性
        /// <summary>
        /// Options for the gamut selector. ReturnResurt fills it, either from
        /// InitGolorGamutItemSource or from an imported config, and sets the entry with key 0 or
        /// below to the LED's own measured gamut. Replacing the collection raises a change; editing
        /// items in place, such as their DispalyName labels, does not go through this setter.
        /// </summary>
        public ObservableCollection<KeyAndValue> ColourGamut_ItemSource
        {
            get
            {
                return colourGamut_ItemSource;
            }
            set
            {
                colourGamut_ItemSource = value;
                RaisePropertyChanged("ColourGamut_ItemSource");
            }
        }

        /// <summary>
        /// 选中的色域
        /// </summary>
        public KeyAndValue SelectColourGamut
        {
            get
            {
                return selectColourGamut;
            }
            set
            {
                // The finally block runs on every exit, including the early returns below, so the
                // colour temperature is recomputed and the wait window closed even when the
                // selection is not stored.
                try
                {
                    if (value != null)
                    {
                        // Any non-null selection opens and enables the target gamut display before
                        // validation, so these stay set even if the next check returns early.
                        this.TargetGamutIsOpen = true;
                        this.TargetGamutIsEnable = true;

                        // An entry with no gamut stands for the LED's own gamut; if that is not
                        // known either, the setter returns without storing the selection or
                        // raising a change.
                        if (value.Value == null && (LedColorGamutInfo == null
                            || LedColorGamutInfo.LEDColorGamnut == null)) return;
                        if (value.Value == null)
                        {
                            // Fills the empty entry with the measured LED gamut, so the entry
                            // object itself is changed and keeps this value for later selections.
                            value.Value = LedColorGamutInfo.LEDColorGamnut;
                        }

                        // When Value holds something other than a ColorGamut, its ToString text is
                        // parsed as JSON and the result replaces Value, so the casts below
                        // succeed.
                        if (value.Value != null && value.Value.GetType() != typeof(ColorGamut))
                        {
                            value.Value = JsonHelper.FromJson<ColorGamut>(value.Value.ToString());
                        }
                        if (value.Value != null && LedColorGamutInfo != null)
                        {
                            // A measured gamut with a blank name is given the name "original"
                            // before it is used.
                            if (LedColorGamutInfo.LEDColorGamnut != null && string.IsNullOrEmpty(LedColorGamutInfo.LEDColorGamnut.Name))
                            {
                                LedColorGamutInfo.LEDColorGamnut.Name = "original";
                            }
                            // The target gamut is set before any upload, because the matrix,
                            // coefficient and colour-temperature steps all read it from
                            // LedColorGamutInfo.
                            LedColorGamutInfo.TargetColorGamnut = (ColorGamut)value.Value;
                        }

                        // _isReturnReault is set by ReturnResurt after a collection; the first
                        // selection after that only resets it and sends nothing to the device, and
                        // later selections upload as usual.
                        if (_isReturnReault)
                        {
                            _isReturnReault = false;
                        }
                        else
                        {
                            // Nothing is uploaded when no equipment is selected; the read-back
                            // step below uses the first selected item.
                            if (SelectedEquipmentManager.Instance.SelectedEquipmentList.Count > 0)
                            {
                                // The upload runs on a pool thread, and WaitAll blocks this setter
                                // until it finishes, so the coverage and drawing updates below
                                // happen after the device writes. A return inside the lambda ends
                                // only the upload; the setter carries on.
                                Task.WaitAll(Task.Run(() =>
                                {
                                    if (LedColorGamutInfo != null && LedColorGamutInfo.LEDColorGamnut != null)
                                    {

                                        // While editing is in progress the whole upload, including
                                        // the wait window, is skipped; the finally block also
                                        // leaves the window alone in that case.
                                        if (!ConstValue.Instance.IsEditing)
                                        {
                                            // The wait window is shown from the worker task and
                                            // closed in the setter's finally block.
                                            Nova.Base.SplashToWPF.Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("正在下发色域信息...", "colorChange");
                                            Nova.Base.SplashToWPF.Splasher.Show(typeof(Nova.Base.SplashToWPF.WaitWindow));
                                            // GetICCMatrixCoef derives the colour-management
                                            // matrix from the LED and target gamuts; a null result
                                            // or a missing Item1 ends the upload before anything
                                            // is sent.
                                            var matrixTuple = ColorManagerCoefConvert.GetICCMatrixCoef(LedColorGamutInfo);
                                            if (matrixTuple == null || matrixTuple.Item1 == null) return;
                                            // The matrix is written to the image-debug log at
                                            // error level on every upload, before it is sent.
                                            Common.Log.LogHelper.WriteLog(new MsgInfo
                                            {
                                                Content = $"切换色域时算法输出色彩管理转换矩阵系数:" +
                                                    $"{string.Join(", ", matrixTuple.Item1)}",

                                                FileNamePath = PathEnum.ImageDebug,
                                                ErrLevel = ErrLevel.ERROR
                                            });
                                            // Key 0 turns colour adjustment off by uploading nine
                                            // zero coefficients with the flag false, and marks the
                                            // gamut info as not open. Other keys upload the
                                            // computed matrix with the flag true and mark it open.
                                            // A failed upload is logged and stops the sequence, so
                                            // the gamut index and coefficients are not sent.
                                            if (value.Key == 0)
                                            {
                                                if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(false,
                                                    new short[9]) != ProtocalLibComomon.PackageResult.Success)
                                                {
                                                    LogHelper.WriteLog(new MsgInfo
                                                    {
                                                        Content = "UpLoadClolorGamut >> 上传色彩调整数据失败！",
                                                        FileNamePath = PathEnum.ImageDebug,
                                                        ErrLevel = ErrLevel.ERROR
                                                    });
                                                    return;
                                                }
                                                if (LedColorGamutInfo != null)
                                                    LedColorGamutInfo.IsOpen = false;
                                            }
                                            else
                                            {
                                                if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(true,
                                                    matrixTuple.Item1) != ProtocalLibComomon.PackageResult.Success)
                                                {
                                                    LogHelper.WriteLog(new MsgInfo
                                                    {
                                                        Content = "UpLoadClolorGamut >> 上传色彩调整数据失败！",
                                                        FileNamePath = PathEnum.ImageDebug,
                                                        ErrLevel = ErrLevel.ERROR
                                                    });
                                                    return;
                                                }

                                                if (LedColorGamutInfo != null)
                                                    LedColorGamutInfo.IsOpen = true;

                                            }

                                            // The index is sent after the matrix upload; its
                                            // result is not checked.
                                            ImageQualityCommon.Instance.ImageQualityCommand.SendColorGamutIndex(value.Key);


                                            // Keys of 10 and above are passed to the coefficient
                                            // helper as self-defined gamuts; the same boundary
                                            // makes an entry editable further down.
                                            bool isself = false;
                                            if (value.Key >= 10)
                                            {
                                                isself = true;
                                            }
                                            if (value.Key == 0)
                                            {
                                                // For key 0 the target gamut's name is cleared
                                                // before the coefficients are computed. When target
                                                // and LED gamut are the same object, as after
                                                // ReturnResurt assigns the LED gamut to key 0, this
                                                // also clears the LED gamut's name, which the check
                                                // above refills with "original" on the next
                                                // selection.
                                                LedColorGamutInfo.TargetColorGamnut.Name = "";
                                            }
                                            // Coefficients are computed from the LED gamut to the
                                            // target gamut; a null or empty buffer is logged and
                                            // ends the upload.
                                            var samebuff = ImageQualityEngine.Collection.Helper.Instance
                                                .GetColorGamutCoefficient(LedColorGamutInfo.LEDColorGamnut,
                                                LedColorGamutInfo.TargetColorGamnut,true,true,true, isself);
                                            if(samebuff == null || samebuff.Length == 0)
                                            {
                                                LogHelper.WriteLog(new MsgInfo
                                                {
                                                    Content = "UpLoadClolorGamut >> 获取的色域系数为空！",
                                                    FileNamePath = PathEnum.ImageDebug,
                                                    ErrLevel = ErrLevel.ERROR
                                                });
                                                return;
                                            }
                                            // A failed coefficient upload is logged and skips the
                                            // colour-temperature step.
                                            if (ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorGamutCoefficient(samebuff)
                                                != ProtocalLibComomon.PackageResult.Success)
                                            {
                                                LogHelper.WriteLog(new MsgInfo
                                                {
                                                    Content = "UpLoadClolorGamut >> 上传软件空间色域系数失败！",
                                                    FileNamePath = PathEnum.ImageDebug,
                                                    ErrLevel = ErrLevel.ERROR
                                                });
                                                return;
                                            }

                                            //匹配色温
                                            var readParam = ImageQualityCommon.Instance.ImageQualityCommand
                                                .ReadScanSoftWareSpace(SelectedEquipmentManager.Instance.SelectedEquipmentList[0]);
                                            // The scan-board software-space block is read from the
                                            // first selected equipment, changed and written back
                                            // whole; when the read fails, the colour temperature
                                            // is not sent.
                                            if (readParam.Item1)
                                            {
                                                var buff = readParam.Item2;
                                                // The colour temperature is derived from the target
                                                // white point's x and y. An Item1 below zero is
                                                // treated as a failed conversion, so the displayed
                                                // value is kept, but the bytes are still written
                                                // whenever the tuple is not null.
                                                var intTuple = ColorManagerCoefConvert
                                                        .GetTemperatureFromXY(LedColorGamutInfo.TargetColorGamnut.WhitePoint.X,
                                                        LedColorGamutInfo.TargetColorGamnut.WhitePoint.Y);
                                                if(intTuple!=null && intTuple.Item1 >= 0)
                                                {
                                                    this.ColorTemptureValue = (int)intTuple.Item2;
                                                }
                                                // Bytes 448 and 449 hold the target colour
                                                // temperature as a little-endian 16-bit value. For
                                                // example, 6500 = 0x1964 gives buff[448] = 0x64 and
                                                // buff[449] = 0x19. When intTuple is null, nothing is
                                                // written.
                                                if (intTuple == null) return;
                                                buff[448] = (byte)intTuple.Item2;
                                                buff[449] = (byte)(((int)intTuple.Item2)>>8);
                                                // A failed write is only logged; the earlier uploads
                                                // stay in place.
                                                if(ImageQualityCommon.Instance.ImageQualityCommand.SendDataToScanSoftWareSpace(buff)
                                                    != ProtocalLibComomon.PackageResult.Success)
                                                {
                                                    LogHelper.WriteLog(new MsgInfo
                                                    {
                                                        Content = "UpLoadClolorGamut >> 上传目标色温失败！",
                                                        FileNamePath = PathEnum.ImageDebug,
                                                        ErrLevel = ErrLevel.ERROR
                                                    });
                                                }


                                            }

                                        }
                                    }

                                }));
                            }
                        }
                        // Coverage figures compare the target gamut with the LED gamut and are
                        // computed whether or not the upload ran.
                        if (this.lEDColorGamutInfo != null)
                        {
                            var result = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                            {
                                LEDColorGamnut = this.lEDColorGamutInfo.LEDColorGamnut,
                                TargetColorGamnut = (ColorGamut)value.Value,
                            });
                            if (result != null)
                            {
                                // Item1 and Item2 are fractions shown as percentages with two
                                // decimals; for example 0.85321 becomes "85.32 %". Item1 feeds the
                                // utilisation text and Item2 the coverage text.
                                ColorUtilizationRate = (result.Item1 * 100).ToString("N2") + " %";
                                ColorCoverage = (result.Item2 * 100).ToString("N2") + " %";
                                OneColorPoint s = ((ColorGamut)value.Value).WhitePoint;
                                // The check is on the target white point, but the luminance shown
                                // is the LED gamut's white-point luminance, formatted with two
                                // decimals, such as "512.30 nit".
                                if (s != null)
                                {
                                    WhiteLum = this.lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum;
                                    WhiteLumStr = this.lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum.ToString("f2") + " nit";
                                }
                            }
                        }
                        else
                        {
                            // Without LED gamut data the temperature falls back to 6500 and the
                            // percentage texts are cleared; the finally block does not override
                            // this because it also needs LedColorGamutInfo.
                            ColorTemptureValue = 6500;
                            ColorUtilizationRate = string.Empty;
                            ColorCoverage = string.Empty;
                        }
                        // Same JSON conversion as above, so the drawing code below always gets a
                        // ColorGamut or null.
                        if (value.Value != null && value.Value.GetType() != typeof(ColorGamut))
                        {
                            value.Value = JsonHelper.FromJson<ColorGamut>(value.Value.ToString());
                        }
                        // A value that is not a ColorGamut yields null here, and the target
                        // triangle is left as it was.
                        ColorGamut colorGamut = value.Value as ColorGamut;
                        if (colorGamut != null)
                        {
                            // Chromaticity x and y are multiplied by 400 to place the target
                            // triangle; for example a red point at (0.64, 0.33) is drawn at (256,
                            // 132). The original triangle uses the same scale in the
                            // LedColorGamutInfo setter.
                            R_TargetGamut = new Point(colorGamut.RedPoint.X * 400, colorGamut.RedPoint.Y * 400);
                            G_TargetGamut = new Point(colorGamut.GreenPoint.X * 400, colorGamut.GreenPoint.Y * 400);
                            B_TargetGamut = new Point(colorGamut.BluePoint.X * 400, colorGamut.BluePoint.Y * 400);
                            WhiteDotCoordinatePoint = new Point(colorGamut.WhitePoint.X * 400, colorGamut.WhitePoint.Y * 400);
                            // The label shows x and y on two lines with four decimals each.
                            WhiteDotCoordinate = "x：" + colorGamut.WhitePoint.X.ToString("N4") +
                                "\r\ny：" + colorGamut.WhitePoint.Y.ToString("N4");
                            // Setting false then true raises two change notifications, so bound
                            // views refresh the white point even when it was already shown.
                            IsShowWhitePoint = false;
                            IsShowWhitePoint = true;
                        }
                        // Only keys of 10 and above can be edited; keys up to 9 cannot.
                        if (value.Key > 9)
                        {
                            IsEnbleEdit = true;
                        }
                        else
                        {
                            IsEnbleEdit = false;
                        }
                    }
                    // The selection is stored even when it is null; a null selection skips all the
                    // work above.
                    selectColourGamut = value;
                    if (selectColourGamut != null && ColourGamut_ItemSource != null && ColourGamut_ItemSource.Count > 0)
                    {
                        // Entries are matched by DispalyName, not by key; the first match sets the
                        // global colour index and raises SysSelectColourGamut. With no match the
                        // index is left unchanged and no event is raised.
                        foreach (KeyAndValue keyAndValue in ColourGamut_ItemSource)
                        {
                            if (keyAndValue.DispalyName == selectColourGamut.DispalyName)
                            {
                                ON_OFF_State.Instance.ColorIndex = keyAndValue.Key;
                                SysSelectColourGamut?.Invoke(this, EventArgs.Empty);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A null selection or an empty option list resets the global colour index
                        // to 0.
                        ON_OFF_State.Instance.ColorIndex = 0;
                    }
                    RaisePropertyChanged("SelectColourGamut");
                }
                finally
                {
                    // Recomputes the displayed temperature from the target white point after every
                    // assignment; a conversion with Item1 below zero leaves the value as it was.
                    if (LedColorGamutInfo != null && LedColorGamutInfo.LEDColorGamnut != null)
                    {
                        var colorTemStatus = ColorManagerCoefConvert
                                                .GetTemperatureFromXY(LedColorGamutInfo.TargetColorGamnut.WhitePoint.X,
                                                LedColorGamutInfo.TargetColorGamnut.WhitePoint.Y);
                        if (colorTemStatus != null && colorTemStatus.Item1 >= 0)
                        {
                            this.ColorTemptureValue = (int)colorTemStatus.Item2;
                        }
                    }
                    // The wait window is closed here even when the upload never showed it.
                    if (!ConstValue.Instance.IsEditing)
                        Nova.Base.SplashToWPF.Splasher.Close();
                }
            }
        }
        /// <summary>
        /// 选中的色域
        /// </summary>
        public void SysselectColourGamutIndex(int index, bool collectEnd = false)
        {

            // Re-selecting the current key does nothing unless collectEnd is true, which makes the
            // setter run again. Otherwise every item with this key is assigned in turn, so with
            // duplicate keys the last one wins, and a key not in the list changes nothing.
            // ColourGamut_ItemSource must be set before this runs.
            if (!collectEnd && selectColourGamut?.Key == index)
            {

            }
            else
            {
                foreach (KeyAndValue keyAndValue in ColourGamut_ItemSource)
                {
                    if (keyAndValue.Key == index)
                    {
                        SelectColourGamut = keyAndValue;
                    }
                }
            }


        }
        /// <summary>
        /// 采集后，根据采集到的参数，初始化色域
        /// </summary>
        public void ReturnResurt(ICollectable collectable, object result, string msg)
        {
            try
            {
                // Brightness results are read as LEDBrightInfo. Setting PeakBrightness first also
                // resets Max_Brightness to half the new peak.
                if (collectable.CollectTypeEnum == CollectTypeEnum.Brightness)
                {
                    PeakBrightness = ((LEDBrightInfo)result).PeakBrightness;
                    BrightnessBefore = ((LEDBrightInfo)result).BeforeCorrectBrightness;
                    BrightnessAfter = ((LEDBrightInfo)result).AfterCorrectBrightness;

                    DealBrightnessError();
                }

                if (collectable.CollectTypeEnum == CollectTypeEnum.ColorGamut)
                {
                    // An import clears _isReturnReault, so the selection made during the import
                    // below uploads to the device.
                    if (msg == "导入")
                    {
                        _isReturnReault = false;
                    }
                    // Collected and manual results arrive as an LEDColorGamutInfo; any other
                    // message expects an ImageEngineCollectInfo and takes its ColorGamutInfo.
                    // Assigning through the property also redraws the original triangle.
                    if ((msg == "采集") || (msg == "手动"))
                    {
                        LedColorGamutInfo = result as LEDColorGamutInfo;
                    }
                    else
                    {
                        LedColorGamutInfo = ((ImageEngineCollectInfo)result).ColorGamutInfo;
                    }

                    // The grid source is replaced with an empty list on each gamut result, before
                    // the checks below.
                    ColorGamutGridSource = new List<ColorGamutGrid>();
                    // The option list and labels are rebuilt only when the target gamut and all
                    // three of its primaries are present; otherwise the method stops after the
                    // reset above.
                    if (lEDColorGamutInfo != null && lEDColorGamutInfo.TargetColorGamnut != null &&
                        LedColorGamutInfo.TargetColorGamnut.RedPoint != null && LedColorGamutInfo.TargetColorGamnut.GreenPoint != null
                        && LedColorGamutInfo.TargetColorGamnut.BluePoint != null)
                    {
                        InitLEDColorGamut();
                        // A missing or empty option list is rebuilt with InitGolorGamutItemSource
                        // before any import handling.
                        if (ColourGamut_ItemSource == null || ColourGamut_ItemSource.Count <= 0)
                        {
                            ColourGamut_ItemSource = InitGolorGamutItemSource();
                        }
                        //导入，更新数据源
                        if ((msg != "采集") && (msg != "手动"))
                        {
                            // An import with no config skips this step.
                            if (((ImageEngineCollectInfo)result).ImageQualityConfig != null && ((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource == null)
                            {
                                // The freshly built list is stored both here and in the imported
                                // config, so both refer to the same collection; the next check
                                // then adopts it.
                                ColourGamut_ItemSource = InitGolorGamutItemSource();
                                ((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource = ColourGamut_ItemSource;
                            }
                            if (((ImageEngineCollectInfo)result).ImageQualityConfig != null && ((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource != null)
                            {
                                // A config list with more than one entry is adopted and its key 0
                                // entry selected, which runs the full SelectColourGamut setter; if
                                // there is no key 0 entry, null is assigned and the colour index
                                // resets to 0. A list of one entry or none is replaced locally by
                                // a freshly built one while the config keeps its own.
                                if (((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource.Count > 1)
                                {
                                    ColourGamut_ItemSource = ((ImageEngineCollectInfo)result).ImageQualityConfig.ColourGamut_ItemSource;
                                    SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);
                                }
                                else
                                {
                                    ColourGamut_ItemSource = InitGolorGamutItemSource();
                                }
                            }
                        }
                        // Every entry with a key above 0 is labelled with its name and its
                        // coverage of the LED gamut, so a name X with coverage 0.8532 becomes
                        // "X(85.32%)"; entries at 0 or below get the LED gamut as their value,
                        // which the selection setter then uses. The Console line only writes a
                        // trace.
                        foreach (KeyAndValue keyAndValue in ColourGamut_ItemSource)
                        {
                            if (keyAndValue.Key > 0)
                            {
                                Console.WriteLine(string.Format("item.key {0} item.Value {1} " +
                                    "lEDColorGamutInfo.LEDColorGamnut {2}",
                                    keyAndValue.Key, keyAndValue.Value, lEDColorGamutInfo.LEDColorGamnut));
                                var coverage = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo()
                                {
                                    LEDColorGamnut = this.lEDColorGamutInfo.LEDColorGamnut,
                                    TargetColorGamnut = (ColorGamut)keyAndValue.Value,
                                });
                                // When coverage cannot be computed, the entry keeps its previous
                                // label.
                                if (coverage != null)
                                {
                                    keyAndValue.DispalyName = ((ColorGamut)keyAndValue.Value).Name +
                                    "(" + (coverage.Item2 * 100).ToString("N2") + "%)";
                                }
                            }
                            else
                            {
                                keyAndValue.Value = lEDColorGamutInfo.LEDColorGamnut;
                            }
                        }
                        // After a collection or manual entry the flag makes the next
                        // SelectColourGamut assignment skip the upload once; after an import it
                        // stays false.
                        if (ColourGamut_ItemSource.Count > 0)
                        {
                            _isReturnReault = msg != "导入";
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are logged with message and stack trace, then rethrown to the caller.
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = ex.Message,
                    Content = ex.StackTrace,
                    ErrLevel = ErrLevel.ERROR,
                });
                throw ex;
            }
        }


        /// <summary>
        /// Holds the measured LED gamut and the chosen target gamut, shared by the selection
        /// setter, its upload and the coverage calculations; the setter also updates the
        /// original-triangle points.
        /// </summary>
        public LEDColorGamutInfo LedColorGamutInfo
        {
            get => lEDColorGamutInfo;
            set
            {
                lEDColorGamutInfo = value;
                if (value != null)
                {
                    ColorGamut colorGamut = value.LEDColorGamnut;
                    // The original triangle is redrawn only when all three primaries exist, at the
                    // same 400 scale as the target triangle. OriginalGamutIsSHow is turned on when
                    // the red point has non-zero x and y and is never turned off here, so it stays
                    // on after a later null assignment.
                    if (colorGamut != null && colorGamut.RedPoint != null && colorGamut.GreenPoint != null && colorGamut.BluePoint != null)
                    {
                        R_OriginalGamut = new Point(colorGamut.RedPoint.X * 400, colorGamut.RedPoint.Y * 400);
                        G_OriginalGamut = new Point(colorGamut.GreenPoint.X * 400, colorGamut.GreenPoint.Y * 400);
                        B_OriginalGamut = new Point(colorGamut.BluePoint.X * 400, colorGamut.BluePoint.Y * 400);
                        if (R_OriginalGamut.X != 0 && R_OriginalGamut.Y != 0)
                        {
                            OriginalGamutIsSHow = true;
                        }
                    }
                }
                RaisePropertyChanged("LedColorGamutInfo");
            }
        }
        /// <summary>
        /// 色域网格数据源，用于同时显示用户使用标定生成的色域和手动输入的色域
        /// </summary>
        public List<ColorGamutGrid> ColorGamutGridSource
        {
            get
            {
                return colorGamutGridSource;
            }

            set
            {
                colorGamutGridSource = value;
                RaisePropertyChanged("ColorGamutGridSource");
            }
        }
        /// <summary>
        /// 色域网格数据源，用于同时显示用户使用标定生成的色域和手动输入的色域
        /// </summary>
        public List<ColorGamutGrid> ColorGamutGridSource_Manual
        {
            get
            {
                return colorGamutGridSource_Manual;
            }

            set
            {
                colorGamutGridSource_Manual = value;
                RaisePropertyChanged("ColorGamutGridSource_Manual");
            }
        }
        /// <summary>
        /// 色域覆盖率
        /// </summary>
        public string ColorCoverage
        {
            get
            {
                return colorCoverage;
            }

            set
            {
                colorCoverage = value;
                RaisePropertyChanged("ColorCoverage");
            }
        }
        /// <summary>
        /// 色域利用率
        /// </summary>
        public string ColorUtilizationRate
        {
            get
            {
                return colorUtilizationRate;
            }

            set
            {
                colorUtilizationRate = value;
                RaisePropertyChanged("ColorUtilizationRate");
            }
        }

        /// <summary>
        /// 白点坐标
        /// </summary>
        public string WhiteDotCoordinate
        {
            get
            {
                return whiteDotCoordinate;
            }

            set
            {
                whiteDotCoordinate = value;
                RaisePropertyChanged("WhiteDotCoordinate");
            }
        }

        /// <summary>
        /// Target white point in drawing coordinates, set by the selection setter with the same 400
        /// scale as the triangle points.
        /// </summary>
        public Point WhiteDotCoordinatePoint
        {
            get
            {
                return whiteDotCoordinatePoint;
            }

            set
            {
                whiteDotCoordinatePoint = value;
                RaisePropertyChanged("WhiteDotCoordinatePoint");
            }
        }

        /// <summary>
        /// Set from the LED gamut's white-point luminance when coverage is computed in the
        /// selection setter.
        /// </summary>
        public double WhiteLum
        {
            get
            {
                return whiteLum;
            }

            set
            {
                whiteLum = value;
                RaisePropertyChanged("WhiteLum");
            }
        }

        public string WhiteLumStr
        {
            get
            {
                return whiteLumStr;
            }

            set
            {
                whiteLumStr = value;
                RaisePropertyChanged("WhiteLumStr");
            }
        }
        /// <summary>
        /// 色域添加时间
        /// </summary>
        public string ColorGamutAddDate
        {
            get
            {
                return colorGamutaddDate;
            }

            set
            {
                colorGamutaddDate = value;
                RaisePropertyChanged("ColorGamutAddDate");
            }
        }

        /// <summary>
        /// 灰阶添加时间
        /// </summary>
        public string GrayAddDate
        {
            get
            {
                return grayAddDate;
            }

            set
            {
                grayAddDate = value;
                RaisePropertyChanged("GrayAddDate");
            }
        }

        public string IsColorTempreture
        {
            get
            {
                // Null and false both show the not-calibrated text; only true shows the calibrated
                // text. Both come from the language resources, looked up on every read.
                if (IsColorTempreture2 == null)
                    return LangStrResource.ModeBase.GetLangStrEx("未标定", "img_Nostandardization");
                else
                {
                    if (!IsColorTempreture2.Value)
                    {
                        return LangStrResource.ModeBase.GetLangStrEx("未标定", "img_Nostandardization");
                    }
                    return LangStrResource.ModeBase.GetLangStrEx("已标定", "img_standardization");
                }
            }
            set
            {
                isColorTempreture = value;
            }
        }
        /// <summary>
        /// Setting this raises a change for IsColorTempreture, so the bound text re-reads it.
        /// </summary>
        public bool? IsColorTempreture2
        {
            get
            {
                return isColorTempreture2;
            }
            set
            {
                isColorTempreture2 = value;
                RaisePropertyChanged("IsColorTempreture");
            }
        }
        /// <summary>
        /// 亮度过曝暗、时长
        /// </summary>
        public string IsBrightTime
        {
            get
            {
                return isBrightTime;
            }

            set
            {
                isBrightTime = value;
                RaisePropertyChanged("IsBrightTime");
            }
        }
        /// <summary>
        /// Toggled off and on by the selection setter to force the white point to refresh.
        /// </summary>
        public bool IsShowWhitePoint
        {
            get
            {
                return isShowWhitePoint;
            }

            set
            {
                isShowWhitePoint = value;
                RaisePropertyChanged("IsShowWhitePoint");
            }
        }

        /// <summary>
        /// Target primaries in drawing coordinates (x and y times 400), set by the selection
        /// setter; the Original points below come only from the LED gamut.
        /// </summary>
        public Point R_TargetGamut
        {
            get
            {
                return r_TargetGamut;
            }

            set
            {
                r_TargetGamut = value;
                RaisePropertyChanged("R_TargetGamut");
            }
        }

        public Point G_TargetGamut
        {
            get
            {
                return g_TargetGamut;
            }

            set
            {
                g_TargetGamut = value;
                RaisePropertyChanged("G_TargetGamut");
            }
        }

        public Point B_TargetGamut
        {
            get
            {
                return b_TargetGamut;
            }

            set
            {
                b_TargetGamut = value;
                RaisePropertyChanged("B_TargetGamut");
            }
        }
        /// <summary>
        /// Original primaries, set only by the LedColorGamutInfo setter.
        /// </summary>
        public Point R_OriginalGamut
        {
            get
            {
                return r_OriginalGamut;
            }

            set
            {
                r_OriginalGamut = value;
                RaisePropertyChanged("R_OriginalGamut");
            }
        }

        public Point G_OriginalGamut
        {
            get
            {
                return g_OriginalGamut;
            }

            set
            {
                g_OriginalGamut = value;
                RaisePropertyChanged("G_OriginalGamut");
            }
        }

        public Point B_OriginalGamut
        {
            get
            {
                return b_OriginalGamut;
            }

            set
            {
                b_OriginalGamut = value;
                RaisePropertyChanged("B_OriginalGamut");
            }
        }

        public bool IsOpenMagicGray
        {
            get
            {
                return isOpenMagicGray;
            }

            set
            {
                isOpenMagicGray = value;
                // The global enable flags are only ever raised here: when a flag is already true,
                // turning this switch off leaves it on. This switch drives both the Xbit and
                // gray-coefficient flags; the two switches below each drive one.
                if ((!ON_OFF_State.Instance.IsXbitEN))
                    ON_OFF_State.Instance.IsXbitEN = value;
                if ((!ON_OFF_State.Instance.IsGrayCoefficientEN))
                    ON_OFF_State.Instance.IsGrayCoefficientEN = value;
                RaisePropertyChanged("IsOpenMagicGray");
            }
        }

        public bool IsOpen22bit
        {
            get
            {
                return isOpen22bit;
            }

            set
            {
                isOpen22bit = value;
                // Sets the Xbit flag only while it is false, as in IsOpenMagicGray.
                if ((!ON_OFF_State.Instance.IsXbitEN))
                    ON_OFF_State.Instance.IsXbitEN = value;
                RaisePropertyChanged("IsOpen22bit");
            }
        }

        public bool IsOpenGrayscale
        {
            get
            {
                return isOpenGrayscale;
            }

            set
            {
                isOpenGrayscale = value;
                // Sets the gray-coefficient flag only while it is false.
                if ((!ON_OFF_State.Instance.IsGrayCoefficientEN))
                    ON_OFF_State.Instance.IsGrayCoefficientEN = value;
                RaisePropertyChanged("IsOpenGrayscale");
            }
        }

        public int Max_Brightness
        {
            get
            {
                return max_Brightness;
            }

            set
            {
                try
                {
                    // Values are capped at the peak brightness, rounded to the nearest integer by
                    // Convert.ToInt32; with a peak of 1000.6 a request of 1200 becomes 1001. If
                    // the conversion throws, for example for NaN, the value is not stored but a
                    // change is still raised so bound controls re-read the old value.
                    if (value >= Convert.ToInt32(peakBrightness))
                    {
                        value = Convert.ToInt32(peakBrightness);
                    }
                    max_Brightness = value;
                    RaisePropertyChanged("Max_Brightness");
                }
                catch (Exception ex)
                {
                    RaisePropertyChanged("Max_Brightness");
                }
            }
        }

        public double PeakBrightness
        {
            get
            {
                return peakBrightness;
            }
            set
            {
                peakBrightness = value;
                RaisePropertyChanged("PeakBrightness");
                // The peak is stored before Max_Brightness is set, so the cap uses the new peak;
                // the maximum becomes half the peak, truncated, so 1201.8 gives 600.
                Max_Brightness = (int)(value / 2);
            }
        }

        /// <summary>
        /// 过亮暗修正开关控制
        /// </summary>
        public bool IsBrightnessOverDiveEnable
        {
            get
            {
                return _isBrightnessOverDiveEnable;
            }
            set
            {
                _isBrightnessOverDiveEnable = value;
                RaisePropertyChanged("IsBrightnessOverDiveEnable");
            }
        }
        /// <summary>
        /// 过亮暗修正开关状态
        /// </summary>
        public bool IsBrightnessOverDiveChecked
        {
            get
            {
                return _isBrightnessOverDiveChecked;
            }
            set
            {
                _isBrightnessOverDiveChecked = value;
                // Checked uses the brightness before correction as the peak, unchecked the
                // brightness after; either way Max_Brightness is reset to half of it.
                if (value)
                {
                    PeakBrightness = BrightnessBefore;
                }
                else
                {
                    PeakBrightness = BrightnessAfter;
                }
                RaisePropertyChanged("IsBrightnessOverDiveChecked");
            }
        }


        public bool IsPAMChecked
        {
            get
            {
                return isPAMChecked;
            }
            set
            {
                isPAMChecked = value;
                // The device is written only while the PAM control is visible; the field and
                // change notification update either way. The wait window closes even if SetPAM
                // throws.
                if (this.IsPAMVisibility == Visibility.Visible)
                {
                    try
                    {
                        Nova.Base.SplashToWPF.Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("开始下发...", "Sending");
                        Nova.Base.SplashToWPF.Splasher.Show(typeof(Nova.Base.SplashToWPF.WaitWindow));
                        SetPAM(value);
                    }
                    finally
                    {
                        Nova.Base.SplashToWPF.Splasher.Close();
                    }

                }
                RaisePropertyChanged("IsPAMChecked");
            }
        }

        public bool IsOpenDyEngine
        {
            get
            {
                return isOpenDyEngine;
            }
            set
            {
                isOpenDyEngine = value;
                // Each assignment sends to the device, even when the value is unchanged.
                SendDyEngine(isOpenDyEngine);
                RaisePropertyChanged("IsOpenDyEngine");
            }
        }

        public int StrengLevel
        {
            get
            {
                return strengLevel;
            }

            set
            {
                strengLevel = value;
                RaisePropertyChanged("StrengLevel");
            }
        }

        /// <summary>
        /// Written by the selection setter, from its upload task and from its finally block, and
        /// reset to 6500 when there is no LED gamut data.
        /// </summary>
        public int ColorTemptureValue
        {
            get
            {
                return colorTemptureValue;
            }

            set
            {
                colorTemptureValue = value;
                RaisePropertyChanged("ColorTemptureValue");
            }
        }
        public bool ColorTemptureEnable
        {
            get
            {
                return colorTemptureEnable;
            }

            set
            {
                colorTemptureEnable = value;
                RaisePropertyChanged("ColorTemptureEnable");
            }
        }
        #endregion
        #region----private方法
        private void SetPAM(bool isEnable)
        {
            // Reads one byte at 0x1B000004 from the first selected equipment, so at least one must
            // be selected. Bit 0x02 of that byte is set to enable and cleared with mask 0xFD to
            // disable, keeping the other bits; for example 0x05 becomes 0x07 when enabling, and
            // 0x07 becomes 0x05 when disabling.
            var result = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.ReadData(new ThirdGenProtocolLib.PackageRequestV3
            {
                Length = 1,
                ScanboardAddr = 0x1B000004
            }, false, SelectedEquipmentManager.Instance.SelectedEquipmentList[0], 30000);
            byte setValue = (byte)(result.Data[0] | 0x02);
            byte colseValue = (byte)(result.Data[0] & 0xFD);
            byte[] regValue1;
            byte[] regValue2;
            byte[] regValue3;
            // Enabling first sends the IP parameters and writes 0xE0 and 0x05 to the two other
            // registers; disabling writes zero to both.
            if (isEnable)
            {
                SendIPParams();
                regValue1 = new byte[] { 0xE0 };
                regValue2 = new byte[] { 0x05 };
                regValue3 = new byte[] { setValue };
            }
            else
            {
                regValue1 = new byte[1];
                regValue2 = new byte[1];
                regValue3 = new byte[] { colseValue };
            }

            // The writes happen only for the two network connection modes; other modes still
            // perform the read but send nothing. The three writes go in order and each waits for
            // its result, with the control byte written last.
            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                case EquipmentConnectionMode.NetworkNCard:
                case EquipmentConnectionMode.NetworkTCP:
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3
                    {
                        ScanboardAddr = 0x200017C,
                        DataThree = regValue1
                    }, true, isWaitResult: true);
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3
                    {
                        ScanboardAddr = 0x20001EC,
                        DataThree = regValue2
                    }, true, isWaitResult: true);
                    //开显PAM
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3
                    {
                        ScanboardAddr = 0x1B000004,
                        DataThree = regValue3
                    }, true, isWaitResult: true);
                    break;
            }


        }

        #endregion
    }
}

/*
 * Runs a display calibration collection for the selected frame-rate item and keeps its results.
 * StartCollectFun checks the selections, queues collectors on a new DispatchHelper and runs them.
 * While they run it pushes progress, chart data and messages to the right-hand view model, and
 * each finished collector's result goes into imageEngineCollectInfo. SaveData stores those
 * results, with a snapshot of the settings, as encrypted UTF-8 JSON, and Init reads them back when
 * the saved CollectHz matches. Stop, Pause and GoOn only forward a status to the DispatchHelper,
 * so they need a run to have created it first.
 */
using Common.ImageQuality;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Commom.Helper;
using Common.Log;
using Common.Params;
using Controls.MessageBox;
using GalaSoft.MvvmLight.Command;
using ImageQualityEngine.Collection;
using Nova.Base.SplashToWPF;
using Nova.Codec.KeyCodec;
using Nova.SampleFrameWork.Utilities;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace ImageQualityEngine.MVVM
{
    public class ImageQualityLeft_VM_exe : ImageQualityLeft_VM
    {
        /// <summary>
        /// Collector host for the current run, replaced on each StartCollectFun. StopCollectFun,
        /// Pause and GoOn call it without a null check, so they rely on a run having created it.
        /// </summary>
        DispatchHelper dispatch = null;

        /// <summary>
        /// Shared result store. Collector callbacks fill it, Init replaces it when a matching file
        /// loads, and SaveData serializes it. StartCollectFun reads it to decide which metrics
        /// already have results.
        /// </summary>
        public ImageEngineCollectInfo imageEngineCollectInfo = null;

        /// <summary>
        /// The field starts as null, so the constructor always creates an empty result object. This
        /// lets the checks in StartCollectFun read its members before any file is loaded.
        /// </summary>
        public ImageQualityLeft_VM_exe()
        {
            if (imageEngineCollectInfo == null)
            {
                imageEngineCollectInfo = new ImageEngineCollectInfo();
            }
        }

        /// <summary>
        /// On every exit, including the early returns from validation, the finally block restores
        /// the idle UI state. The elapsed-time box appears only when collectors were actually
        /// started.
        /// </summary>
        public override void StartCollectFun()
        {
            DateTime dateTimeBegin = DateTime.Now;
            // isStartCollect turns true just before dispatch.StartCollect. isAllow turns false
            // when the completion callback reports failure, and finally uses it to pick an error
            // box instead of a success box.
            bool isStartCollect = false;
            bool isAllow = true;
            try
            {
                // This is a deferred LINQ query, so each later Count, Where and Any call reads
                // IsCheck again at that moment.
                var collectList = CollectModels.Where(x => x.IsCheck);
                if (SelectedEquipmentManager.Instance.SelectedEquipmentList == null
                    || SelectedEquipmentManager.Instance.SelectedEquipmentList.Count == 0)
                {
                    NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请先选择设备。", "img_PlsSelectDeviceFirst"), NovaMessageBoxImage.Error);
                    return;
                }
                if (collectList.Count() == 0)
                {
                    NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请至少勾选一个帧频", "img_unlessSelectOne"), NovaMessageBoxImage.Error);
                    return;
                }

                // Asks how to treat frame rates that already have results. Results 0 and 1 abort,
                // and only 2 and 3 continue, each handled below.
                int res = NovaMessageBox.ShowAndViewSelect(LangStrResource.ModeBase.GetLangStrEx("提示", "Lib_tips"),
                        LangStrResource.ModeBase.GetLangStrEx("检测到选择帧频已存在标定结果，请选择操作：", "img_havetFinish"),
                        LangStrResource.ModeBase.GetLangStrEx("确定", "Module_Ok_Str"),
                        LangStrResource.ModeBase.GetLangStrEx("取消", "Module_cancel_Str"),
                        LangStrResource.ModeBase.GetLangStrEx("仅对未采集场频指标标定", "img_noCollect"),
                        LangStrResource.ModeBase.GetLangStrEx("对所有场频指标重新标定", "img_AllCollect"));
                if (res == 0 || res == 1)
                    return;
                if (res == 2)
                {
                    // Option 2 applies to checked items that are already complete. It unticks each
                    // metric whose result already exists, so only the missing metrics are
                    // collected again. Existence is tested on the shared imageEngineCollectInfo,
                    // not per item.
                    foreach (var item in collectList.Where(x => x.IsComplete == true))
                    {

                        imageQualityRight_VM = item.UserControl.DataContext as ImageQualityRight_VM;
                        // A metric counts as already collected in these cases: gamut when its blue
                        // point is set, brightness when BeforeCorrectBrightness is non-zero, gray
                        // when FineGrayInfo exists.
                        if (imageEngineCollectInfo.ColorGamutInfo?.LEDColorGamnut != null
                            && imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.BluePoint != null
                            && imageQualityRight_VM.IsColourGamutSelect)
                        {
                            imageQualityRight_VM.IsColourGamutSelect = false;
                        }
                        if (imageEngineCollectInfo.LEDBrightInfo != null && imageEngineCollectInfo.LEDBrightInfo.BeforeCorrectBrightness != 0 && imageQualityRight_VM.IsBrightnessSelect)
                        {
                            imageQualityRight_VM.IsBrightnessSelect = false;
                        }
                        if (imageEngineCollectInfo.FineGrayInfo != null && imageQualityRight_VM.IsGrayLevelSelect)
                        {
                            imageQualityRight_VM.IsGrayLevelSelect = false;
                        }
                    }
                }

                if (res == 3)
                {
                    // Option 3 keeps the ticks but shows "---" in place of the stored timestamps
                    // for metrics that have results. The gray case also clears IsColorTempreture2,
                    // which the gray result callback sets again when color temperature is ticked.
                    foreach (var item in collectList.Where(x => x.IsComplete == true))
                    {
                        imageQualityRight_VM = item.UserControl.DataContext as ImageQualityRight_VM;
                        if (imageEngineCollectInfo.ColorGamutInfo?.LEDColorGamnut != null
                            && imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.BluePoint != null && imageQualityRight_VM.IsColourGamutSelect)
                        {
                            imageQualityRight_VM.ColorGamutAddDate = "---";
                        }
                        if (imageEngineCollectInfo.LEDBrightInfo != null && imageEngineCollectInfo.LEDBrightInfo.BeforeCorrectBrightness != 0 && imageQualityRight_VM.IsBrightnessSelect)
                        {
                            imageQualityRight_VM.IsBrightTime = "---";
                        }
                        if (imageEngineCollectInfo.FineGrayInfo != null && imageQualityRight_VM.IsGrayLevelSelect)
                        {
                            imageQualityRight_VM.GrayAddDate = "---";
                            imageQualityRight_VM.IsColorTempreture2 = false;
                        }
                    }
                }
                // Each checked item needs at least one of gray, brightness or gamut ticked. The
                // first item with none aborts the run before any running-state UI is set. This
                // local shadows the inherited imageQualityRight_VM field.
                foreach (var item in collectList)
                {
                    ImageQualityRight_VM imageQualityRight_VM = item.UserControl.DataContext as ImageQualityRight_VM;
                    if (!imageQualityRight_VM.IsGrayLevelSelect && !imageQualityRight_VM.IsBrightnessSelect && !imageQualityRight_VM.IsColourGamutSelect)
                    {
                        NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请至少勾选一个采集指标。", "selctAny"), NovaMessageBoxImage.Error);
                        return;
                    }
                }
                // From here on the UI is in the running state. The returns that follow still pass
                // through finally, which puts back the Start text and the Stop status.
                Btn_StartText = LangStrResource.ModeBase.GetLangStrEx("终止", "img_Stop2");
                CollectStatusPro = CollectStatus.Start;
                ReSet();
                // Stays false for the whole run. Pause and GoOn act only while it is false, and
                // finally sets it back to true.
                ConstValue.Instance.ImageQualityIsStart = false;
                // A fresh dispatcher per run, so collectors queued by an earlier run do not carry
                // over.
                dispatch = new DispatchHelper(null);

                // From here on only the currently selected model's view model decides which
                // collectors run. The other checked items take part only in the checks above and
                // the light-gun check below.
                imageQualityRight_VM = SelectCollectModel.UserControl.DataContext as ImageQualityRight_VM_exe;



                // Rejects a gamut selection when the receiving-card function list lacks
                // ColorControl2.
                if (!ConstFunctionList.Instance.ColorControl2 && imageQualityRight_VM.IsColourGamutSelect)
                {
                    NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("该接收卡程序不支持色彩管理，请勿勾选【色域】，请在【自定义】中勾选合适的指标。", "img_noselectColor"), NovaMessageBoxImage.Error);
                    return;
                }

                // Gray and brightness both need FineGrayScale3 in the function list.
                if (!ConstFunctionList.Instance.FineGrayScale3 && (imageQualityRight_VM.IsGrayLevelSelect || imageQualityRight_VM.IsBrightnessSelect))
                {
                    NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("该接收卡程序不支持精细灰度，请勿勾选【灰度】【亮度】，请在【自定义】中勾选合适的指标。", "img_noselectGray"), NovaMessageBoxImage.Error);
                    return;
                }

                // Color temperature is refused when the card reports IsMultiModeHighBitGamma.
                if (ConstFunctionList.Instance.IsMultiModeHighBitGamma && imageQualityRight_VM.IsColorTemperatureSelect)
                {
                    NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请勿勾选【色温】，该接收卡程序不支持", "img_noSelectColorTempreture"), NovaMessageBoxImage.Error);
                    return;
                }
                // If any checked item uses Auto or Advance mode, the light gun must be present and
                // connected. Manual mode alone skips this check.
                if (collectList.Any(x => (x.UserControl.DataContext as ImageQualityRight_VM).IsAutoSelect
                    || (x.UserControl.DataContext as ImageQualityRight_VM).IsAdvanceSelect))
                {
                    if (CA410.LightGunCommon.Instance.LightGunCommand == null || !((ILingtGunable)CA410.LightGunCommon.Instance.LightGunCommand).IsConnected)
                    {
                        NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请先连接光枪。", "img_PlsSelectGunFirst"), NovaMessageBoxImage.Error);
                        return;
                    }
                }
                // Advance mode queues one collector per ticked metric in this order: gamut,
                // brightness, gray, color temperature, then overwrite. The overwrite collector
                // also takes the target X and Y.
                if (imageQualityRight_VM.IsAdvanceSelect)
                {
                    if (imageQualityRight_VM.IsColourGamutSelect)
                    {
                        dispatch.CreateCollect(CollectTypeEnum.ColourGamut);
                    }
                    if (imageQualityRight_VM.IsBrightnessSelect)
                    {
                        dispatch.CreateCollect(CollectTypeEnum.Brightness);
                    }

                    if (imageQualityRight_VM.IsGrayLevelSelect)
                    {
                        dispatch.CreateCollect(CollectTypeEnum.GrayLevel);
                    }
                    if (imageQualityRight_VM.IsColorTemperatureSelect)
                    {
                        dispatch.CreateCollect(CollectTypeEnum.ColorTemperature);
                    }
                    if (imageQualityRight_VM.IsColorTemperatureOverwriteSelect)
                    {
                        dispatch.CreateCollect(CollectTypeEnum.ColorTemperatureOverwrite, imageQualityRight_VM.X, imageQualityRight_VM.Y);
                    }
                }
                // Auto mode queues brightness, gray, gamut and color temperature, whatever the
                // individual ticks are.
                if (imageQualityRight_VM.IsAutoSelect)
                {
                    dispatch.CreateCollect(CollectTypeEnum.Brightness);
                    dispatch.CreateCollect(CollectTypeEnum.GrayLevel);
                    dispatch.CreateCollect(CollectTypeEnum.ColourGamut);
                    dispatch.CreateCollect(CollectTypeEnum.ColorTemperature);
                }

                // Manual mode queues only gamut, seeded with the view model's default gamut. A
                // failure here is logged and the run goes on.
                if (imageQualityRight_VM.IsManualSelect)
                {
                    try
                    {
                        if (imageQualityRight_VM.IsColourGamutSelect)
                        {
                            dispatch.CreateCollect(CollectTypeEnum.ColourGamut, imageQualityRight_VM.O_DefaultColorGamut);
                        }
                    }
                    catch (Exception se)
                    {
                        LogHelper.WriteLog(new MsgInfo() { Content = "手动模式上传系数失败，" + se.Message, FileNamePath = PathEnum.Normal });
                    }
                }

                // Resets the chart to the red channel before any data arrives.
                SelectCollectModel?.UserControl?.SetChat(new GrayLineDataModel { ColorType = LEDColorType.R });

                // Prepares the queued collectors and returns one tuple per collector. Item2 must
                // be true for all of them before collection starts (checked below), and Item3 is
                // summed into the progress maxima. The callback handles each progress update.
                List<Tuple<CollectTypeEnum, bool, int>> initResult = dispatch.InitCollect(value =>
                {
                    // A ProcessValue of -1 means the update carries no progress. tempPro holds the
                    // step total of collectors already finished, and itemProgress holds the
                    // overall value at the last finish. Example: tempPro 120 and ProcessValue 30
                    // give an item bar of 150.
                    if (value.ProcessValue != -1)
                    {
                        SelectCollectModel.ValueProgress = tempPro + value.ProcessValue;
                        ValueProgressTotal = itemProgress + value.ProcessValue;
                        // When fewer than 20 units are left, the maximum grows by 50 and the
                        // remaining-time text is not updated. Example: a maximum of 300 with a
                        // total of 290 becomes 350. Otherwise the remaining units are passed to
                        // sec_to_hms, one unit per second.
                        if (MaxProgressValueTotal - ValueProgressTotal < 20)
                            MaxProgressValueTotal += 50;
                        else
                        {
                            ProgessText = sec_to_hms((long)(MaxProgressValueTotal - ValueProgressTotal));
                        }
                    }
                    // Gray-line data is drawn on the selected item's control as it arrives.
                    if (value.Value is GrayLineDataModel dataModel)
                    {
                        if (SelectCollectModel != null && SelectCollectModel.UserControl is ImageQualityRight uc)
                        {
                            uc.SetChat(dataModel);
                        }
                    }
                    // The message property setter is wrapped so that a failure in it is only
                    // logged and the progress callback keeps running.
                    if (!string.IsNullOrEmpty(value.ProcessMsg))
                    {
                        try
                        {
                            Msg = value.ProcessMsg;
                        }
                        catch (Exception e)
                        {
                            LogHelper.WriteLog(new MsgInfo() { Content = e.Message + e.StackTrace });
                        }
                    }
                }, SelectCollectModel.CollectHz);
                // Color temperature steps are left out of both maxima. The overall maximum is
                // added to the value ReSet set to zero. Example: steps of 100, 200 and 50 (color
                // temperature) give 300.
                SelectCollectModel.MaxProgressValue = initResult.Where(x => x.Item1 != CollectTypeEnum.ColorTemperature).Select(x => x.Item3).Sum();
                MaxProgressValueTotal = MaxProgressValueTotal + initResult.Where(x => x.Item1 != CollectTypeEnum.ColorTemperature).Select(x => x.Item3).Sum();
                ProgessText = sec_to_hms((long)MaxProgressValueTotal);

                var visualModel = (ImageQualityRight_VM)SelectCollectModel.UserControl.DataContext;
                visualModel.SetPhaseValue(new GrayLineDataModel { ColorType = LEDColorType.R });
                // No collector has finished yet, so the item progress base starts at zero.
                tempPro = 0;

                {
                    // isStart is cleared again in finally.
                    if (!isStart) isStart = true;
                    tempPro = 0;
                    // processDataModels is locked because other code also uses it. Clearing it
                    // drops data from any previous run.
                    lock (processDataModels)
                    {
                        processDataModels.Clear();
                    }

                    if (imageEngineCollectInfo == null)
                        imageEngineCollectInfo = new ImageEngineCollectInfo();
                    ImageQualityRight_VM imageQualityRight_VM = SelectCollectModel.UserControl.DataContext as ImageQualityRight_VM;
                    // Switches to tab 1 when a gray collector is queued. The gray result callback
                    // switches back to tab 0.
                    if (initResult.Any(x => x.Item1 == CollectTypeEnum.GrayLevel))
                    {
                        SelectCollectModel.UserControl.SetTabItemIndex(1);
                    }

                    // Starts only if every init tuple's Item2 is true. Otherwise control goes
                    // straight to finally with isStartCollect still false, so no completion box
                    // appears.
                    if (!initResult.Any(x => !x.Item2))
                    {
                        // Result handler for each finished collector. It casts the payload to the
                        // type that matches the collector, stores it in its slot and writes a
                        // timestamp label. A wrong payload type throws into the catch, which shows
                        // and logs the error.
                        Action<ICollectable, object, string> action = (a, b, c) =>
                        {
                            try
                            {
                                if (a.CollectTypeEnum == CollectTypeEnum.Brightness)
                                {
                                    imageEngineCollectInfo.LEDBrightInfo = (LEDBrightInfo)b;
                                    // The brightness label joins the measured pre-correction value
                                    // in nits with the time, on two lines.
                                    imageQualityRight_VM.IsBrightTime = imageEngineCollectInfo.LEDBrightInfo.BeforeCorrectBrightness + " nits\r\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                else if (a.CollectTypeEnum == CollectTypeEnum.ColourGamut)
                                {
                                    imageEngineCollectInfo.ColorGamutInfo = (LEDColorGamutInfo)b;
                                    imageQualityRight_VM.ColorGamutAddDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                else if (a.CollectTypeEnum == CollectTypeEnum.GrayLevel)
                                {
                                    imageEngineCollectInfo.FineGrayInfo = (LEDFineGrayInfo)b;
                                    SelectCollectModel.UserControl.SetTabItemIndex(0);
                                    imageQualityRight_VM.GrayAddDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    if (imageQualityRight_VM.IsColorTemperatureSelect)
                                    {
                                        imageQualityRight_VM.IsColorTempreture2 = true;
                                    }
                                }
                                else if (a.CollectTypeEnum == CollectTypeEnum.LowGrayMG)
                                {
                                    imageEngineCollectInfo.LowGrayMGInfo = (LowGrayMGInfo)b;
                                }

                                // Adds the finished collector's step count to tempPro and records
                                // the overall value, so the next collector's progress starts from
                                // there. Example: a brightness collector of 100 steps moves
                                // tempPro from 0 to 100.
                                tempPro += initResult.FirstOrDefault(x => x.Item1 == a.CollectTypeEnum).Item3;
                                itemProgress = ValueProgressTotal;
                            }
                            catch (Exception e)
                            {
                                NovaMessageBox.ShowError("Error: 0x0000003 " + e.Message);
                                LogHelper.WriteLog("ImageQualityLeft_VM_exe.StartCollectFun", e, ErrLevel.Error, PathEnum.Normal);
                            }
                        };
                        // The right view model's ReturnResurt is chained onto the handler, so it
                        // gets each result after the local handler runs.
                        action += imageQualityRight_VM.ReturnResurt;
                        isStartCollect = true;
                        // The last argument is true in the Auto and Advance modes, the same modes
                        // that required the light gun.
                        dispatch.StartCollect(action, result =>
                        {
                            // IsComplete is cleared and then set to true only when gray B
                            // coefficients and the gamut red point are both present.
                            SelectCollectModel.IsComplete = false;
                            SelectCollectModel.UserControl.IsEnabled = true;
                            if (result)
                            {
                                if (imageEngineCollectInfo.FineGrayInfo != null
                                    && imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs != null && imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs.Count() > 0
                                    && imageEngineCollectInfo.ColorGamutInfo != null
                                    && imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut != null
                                    && imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.RedPoint != null)
                                {
                                    SelectCollectModel.IsComplete = true;
                                }
                                else
                                {
                                    // If the card lacks fine gray, missing gray data still counts
                                    // as complete, and an empty gray info object is stored in its
                                    // place.
                                    if ((imageEngineCollectInfo.FineGrayInfo == null || imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs == null || imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs.Count() == 0) && ConstFunctionList.Instance.FineGrayScale3 == false)
                                    {
                                        SelectCollectModel.IsComplete = true;
                                        if (imageEngineCollectInfo.FineGrayInfo == null)
                                            imageEngineCollectInfo.FineGrayInfo = new LEDFineGrayInfo();
                                    }

                                    // The same fallback applies to gamut on cards without
                                    // ColorControl2, with all four points set to zero. Later null
                                    // checks on the points then find objects.
                                    if ((imageEngineCollectInfo.ColorGamutInfo == null || imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut == null || imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.RedPoint == null) && ConstFunctionList.Instance.ColorControl2 == false)//兼容不支持该功能的盒子
                                    {
                                        SelectCollectModel.IsComplete = true;
                                        if (imageEngineCollectInfo.ColorGamutInfo == null)
                                        {
                                            imageEngineCollectInfo.ColorGamutInfo = new LEDColorGamutInfo();
                                        }
                                        if (imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut == null)
                                        {
                                            imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut =
                                                new ColorGamut
                                                {
                                                    RedPoint = new OneColorPoint { X = 0, Y = 0, Lum = 0 },
                                                    GreenPoint = new OneColorPoint { X = 0, Y = 0, Lum = 0 },
                                                    BluePoint = new OneColorPoint { X = 0, Y = 0, Lum = 0 },
                                                    WhitePoint = new OneColorPoint { X = 0, Y = 0, Lum = 0 }
                                                }
                                                ;
                                        }
                                    }
                                }

                                // Publishes the full result with code 1 and then saves it to disk.
                                ConstValue_ImageQuality.RetrurnResult?.Invoke(new Tuple<int, object, ImageEngineCollectInfo>(1, null, imageEngineCollectInfo));
                                SaveData();
                            }
                            else
                            {
                                // A failed run leaves the results unsaved and turns the final box
                                // into an error box.
                                isAllow = result;
                            }
                            // Progress counters are cleared whether the run succeeded or not.
                            ProgessText = "00:00:00";
                            MaxProgressValueTotal = 0;
                            ValueProgressTotal = 0;
                            itemProgress = 0;
                        }, imageQualityRight_VM.IsAutoSelect || imageQualityRight_VM.IsAdvanceSelect);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo() { Content = ex.Message + ex.StackTrace });
            }
            finally
            {
                // Runs on every exit. It puts back the Start button, clears pause and resume state
                // and closes the splash window. Pause and GoOn are then disabled again through
                // ImageQualityIsStart.
                Btn_StartText = LangStrResource.ModeBase.GetLangStrEx("开始", "img_Start");
                CollectStatusPro = CollectStatus.Stop;
                PauseVisibility = Visibility.Visible;
                GoOnVisibility = Visibility.Collapsed;
                ThreadNewUtils.Delay(1000, 20);
                Splasher.Close();
                isStart = false;
                ConstValue.Instance.ImageQualityIsStart = true;
                if (isStartCollect)
                {
                    DateTime dateTimeEnd = DateTime.Now;
                    // Only hours, minutes and seconds are shown, so whole days are dropped.
                    // Example: 1 h 2 min 5 s shows as 01：02：05, using full-width colons.
                    TimeSpan ts = dateTimeEnd - dateTimeBegin;
                    if (isAllow)
                    {
                        NovaMessageBox.ShowSuccess(LangStrResource.ModeBase.GetLangStrEx("采集已完成，用时： ", "img_collectFinish") + $"{ts.Hours:D2}：{ts.Minutes:D2}：{ts.Seconds:D2}");
                    }
                    else
                    {
                        NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("采集已完成，用时： ", "img_collectFinish") + $"{ts.Hours:D2}：{ts.Minutes:D2}：{ts.Seconds:D2}");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the local status first, then asks the current dispatcher to stop.
        /// </summary>
        public override void StopCollectFun()
        {
            CollectStatusPro = CollectStatus.Stop;
            dispatch.SetCollectStatus(CollectStatus.Stop);
        }

        /// <summary>
        /// Decrypts the stored file and parses it as UTF-8 JSON. It restores state only when the
        /// saved CollectHz equals the selected one, and then sets IsComplete by the same rule the
        /// completion callback uses. A parse error is logged and rethrown. A missing, empty or
        /// non-matching file falls through to a fresh result object, a null published result and
        /// the right view model's own Init.
        /// </summary>
        public override bool Init()
        {
            ImageQualityRight_VM item = (ImageQualityRight_VM)SelectCollectModel.UserControl.DataContext;

            if (DataFileKeyCodec.DecryptFiletoData(ConstPathValue.ImageQualityPath, out byte[] bytes))
            {
                string json = Encoding.UTF8.GetString(bytes);
                if (!string.IsNullOrEmpty(json))
                {
                    try
                    {
                        imageEngineCollectInfo = JsonHelper.FromJson<ImageEngineCollectInfo>(json);
                        // A result saved for another frame rate is ignored, so its data never
                        // loads into this item.
                        if (imageEngineCollectInfo != null && imageEngineCollectInfo.ImageQualityConfig != null
                            && imageEngineCollectInfo.ImageQualityConfig.CollectHz == SelectCollectModel.CollectHz)
                        {
                            item.InitParamsByFile(imageEngineCollectInfo);
                            ConstValue_ImageQuality.RetrurnResult?.Invoke(new Tuple<int, object, ImageEngineCollectInfo>(1, null, imageEngineCollectInfo));
                            if (imageEngineCollectInfo.FineGrayInfo != null
                                && imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs != null && imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs.Count() > 0
                                && imageEngineCollectInfo.ColorGamutInfo != null
                                && imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut != null
                                && imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.RedPoint != null)
                            {
                                SelectCollectModel.IsComplete = true;
                            }
                            else
                                SelectCollectModel.IsComplete = false;
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogHelper.WriteLog("ImageQualityLeft_VM_exe.Init", e, ErrLevel.Error, PathEnum.Normal);
                        throw e;
                    }
                }
            }

            imageEngineCollectInfo = new ImageEngineCollectInfo();
            ConstValue_ImageQuality.RetrurnResult?.Invoke(new Tuple<int, object, ImageEngineCollectInfo>(1, null, null));
            return ((ImageQualityRight_VM)SelectCollectModel.UserControl.DataContext).Init(null, null);
        }

        /// <summary>
        /// Builds a config snapshot from the right view model and the global switch state. It then
        /// replaces LEDBrightInfo with the view model's brightness values and writes everything
        /// encrypted. It returns false when there is no view model or result object, or when the
        /// write fails.
        /// </summary>
        public override bool SaveData()
        {
            if (SelectCollectModel != null)
            {
                imageQualityRight_VM = SelectCollectModel.UserControl.DataContext as ImageQualityRight_VM;
                // When SelectCollectModel is null, the value already stored in the
                // imageQualityRight_VM field is used.
                if (imageQualityRight_VM == null) return false;
            }
            if (imageQualityRight_VM != null && imageEngineCollectInfo != null)
            {


                // ON_OFF_State holds the global switches. IsOMagicGray is true when either the
                // X-bit or the gray-coefficient switch is on.
                ImageQualityConfig imageQualityConfig = new ImageQualityConfig()
                {
                    ColourGamut_ItemSource = imageQualityRight_VM.ColourGamut_ItemSource,
                    IsBrightnessSelect = imageQualityRight_VM.IsBrightnessSelect,
                    IsColorTemperatureOverwriteSelect = imageQualityRight_VM.IsColorTemperatureOverwriteSelect,
                    IsColorTemperatureSelect = imageQualityRight_VM.IsColorTemperatureSelect,
                    IsColourGamutSelect = imageQualityRight_VM.IsColourGamutSelect,
                    IsGrayLevelSelect = imageQualityRight_VM.IsGrayLevelSelect,
                    X = imageQualityRight_VM.X,
                    Y = imageQualityRight_VM.Y,
                    O_DefaultColorGamut = imageQualityRight_VM.O_DefaultColorGamut,
                    IsOMagicGray = ON_OFF_State.Instance.IsXbitEN || ON_OFF_State.Instance.IsGrayCoefficientEN,
                    IsO22bit = ON_OFF_State.Instance.IsXbitEN,
                    IsOGrayscale = ON_OFF_State.Instance.IsGrayCoefficientEN,
                    Is18Bit = ON_OFF_State.Instance.Bit18Switch,
                    IsOpenDyEngine = imageQualityRight_VM.IsOpenDyEngine,
                    StrengLevel = imageQualityRight_VM.StrengLevel,
                    CollectHz = SelectCollectModel.CollectHz,
                    IsColorTempreture2 = imageQualityRight_VM.IsColorTempreture2,
                    ColorGamutAddDate = imageQualityRight_VM.ColorGamutAddDate,
                    GrayAddDate = imageQualityRight_VM.GrayAddDate,
                    IsBrightTime = imageQualityRight_VM.IsBrightTime,
                    IsColorTemperatureSpeedUp = imageQualityRight_VM.IsColourTemperatureSpeedUp,
                    Colorindex = ON_OFF_State.Instance.ColorIndex,
                };
                imageEngineCollectInfo.ImageQualityConfig = imageQualityConfig;

                // Mode precedence is Advance, then Auto. Anything else is saved as Manual.
                if (imageQualityRight_VM.IsAdvanceSelect)
                {
                    imageEngineCollectInfo.ImageQualityConfig.CollectFun = CollectFunEnum.Advance;
                }
                else if (imageQualityRight_VM.IsAutoSelect)
                {
                    imageEngineCollectInfo.ImageQualityConfig.CollectFun = CollectFunEnum.Auto;
                }
                else
                {
                    imageEngineCollectInfo.ImageQualityConfig.CollectFun = CollectFunEnum.Manual;
                }

                // This replaces the collected brightness object, so any of its fields not copied
                // here are lost on save.
                imageEngineCollectInfo.LEDBrightInfo = new LEDBrightInfo()
                {
                    BeforeCorrectBrightness = imageQualityRight_VM.BrightnessBefore,
                    AfterCorrectBrightness = imageQualityRight_VM.BrightnessAfter,
                    PeakBrightness = imageQualityRight_VM.PeakBrightness,
                    MaxBrightness = imageQualityRight_VM.Max_Brightness,
                };
                string json = JsonHelper.ToJson(imageEngineCollectInfo, false);
                // Creates EncryTempDic before the encrypted write.
                FileHelper.CreateDirectory(ConstPathValue.EncryTempDic);
                if (!DataFileKeyCodec.EncryptDatatoFile(Encoding.UTF8.GetBytes(json), ConstPathValue.ImageQualityPath))
                {
                    NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("文件保存失败", "img_saveFileFail"));

                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears overall and item progress for a new run. IsComplete becomes null, a third state
        /// apart from the true and false set after collection. The item maximum is set to 1 and the
        /// gamut grid is emptied.
        /// </summary>
        protected override void ReSet()
        {
            ProgessText = "00:00:00";
            MaxProgressValueTotal = 0;
            ValueProgressTotal = 0;
            itemProgress = 0;
            PauseVisibility = Visibility.Visible;
            SelectCollectModel.ValueProgress = 0;
            SelectCollectModel.MaxProgressValue = 1;
            SelectCollectModel.IsComplete = null;
            ((ImageQualityRight_VM)SelectCollectModel.UserControl.DataContext)?.ColorGamutGridSource?.Clear();
        }

        /// <summary>
        /// Created once and cached in goOn. It acts only during a run, when ImageQualityIsStart is
        /// false: it resumes the dispatcher and shows Pause again instead of GoOn.
        /// </summary>
        public override RelayCommand GoOn
        {
            get
            {
                if (goOn == null)
                {
                    goOn = new RelayCommand(() =>
                    {
                        if (SelectCollectModel != null && !ConstValue.Instance.ImageQualityIsStart)
                        {
                            CollectStatusPro = CollectStatus.GoOn;
                            dispatch.SetCollectStatus(CollectStatus.GoOn);
                            PauseVisibility = Visibility.Visible;
                            GoOnVisibility = Visibility.Collapsed;
                        }
                    });
                }
                return goOn;
            }
        }

        /// <summary>
        /// Mirrors GoOn. During a run it pauses the dispatcher, hides Pause and shows GoOn, so only
        /// one of the two buttons is visible at a time.
        /// </summary>
        public override RelayCommand Pause
        {
            get
            {
                if (pause == null)
                {
                    pause = new RelayCommand(() =>
                    {
                        if (SelectCollectModel != null && !ConstValue.Instance.ImageQualityIsStart)
                        {
                            CollectStatusPro = CollectStatus.Pause;
                            dispatch.SetCollectStatus(CollectStatus.Pause);
                            PauseVisibility = Visibility.Collapsed;
                            GoOnVisibility = Visibility.Visible;
                        }
                    });
                }
                return pause;
            }
        }
    }
}

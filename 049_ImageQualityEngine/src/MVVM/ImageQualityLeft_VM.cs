/*
 * Keeps one calibration entry (CollectModel) for each mode-and-frequency pair, each with its own
 * right-hand panel and panel view model, and adds or removes entries when a messenger notification
 * carries a mode name and a collection-change event. StartCollectFun checks the ticked entries and
 * builds a DispatchHelper for each one. It then walks the entries grouped by mode, switching mode,
 * frame rate and gun through the host's delegates before running each dispatcher. Each
 * dispatcher's results are merged into the receiver card's ChipListImageQuality store. Pause,
 * go-on and stop forward a status to the dispatcher of the selected entry. Import, export and
 * delete work on one entry's stored result, and SaveData brings that store in line with the
 * current entries and snapshots their panel settings.
 */
using CA410;
using ChipCommon.Model;
using Common.Controls;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Log;
using Common.Params;
using Common.Public.Models;
using KeyAndValue = Common.Public.Models.KeyAndValue;
using Commom.Helper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using ImageQuality;
using ImageQualityEngine.Collection;
using LangStrResource;
using Newtonsoft.Json;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Utilities;
using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;
using ProtocalLibComomon;
using ScanBoardAccessor.Opration;
using Singleton;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ThirdGenProtocolLib;
using Controls.MessageBox;

namespace ImageQualityEngine.MVVM
{
    /// <summary>
    /// The view model for the left panel. It owns the list of entries, the per-run dispatcher state
    /// and the progress figures shown for a whole run, and it reaches each entry's settings through
    /// the ImageQualityRight_VM found in that entry's UserControl.DataContext.
    /// </summary>
    public class ImageQualityLeft_VM : ViewModelBase, IImaeQuality, IDisposable
    {
        /// <summary>
        /// Pairs each entry with the AddFrequencyModel that created it. Import, delete and the
        /// end-of-run callback look the frequency model up here to pass it to the RetrurnResult
        /// handlers, so an entry must be added here for as long as it is in CollectModels.
        /// </summary>
        private List<Tuple<CollectModel, AddFrequencyModel>> keyValues = new List<Tuple<CollectModel, AddFrequencyModel>>();

        /// <summary>
        /// The left view. Only the one-argument constructor sets it, and FrequencyCheckSynchrous
        /// searches it for mode checkboxes, so an instance built with the parameterless constructor
        /// has nothing to search.
        /// </summary>
        private ImageQualityLeft _uc;

        /// <summary>
        /// Holds the panel view model of the last entry handled by the dispatcher-building loop in
        /// StartCollectFun, or by SaveData. The finally block of StartCollectFun only tests it for
        /// null before it re-syncs the colour gamut choice.
        /// </summary>
        protected ImageQualityRight_VM imageQualityRight_VM;

        /// <summary>
        /// 处理数据队列
        /// </summary>
        protected Queue<GrayLineDataModel> processDataModels = new Queue<GrayLineDataModel>();

        /// <summary>
        /// 采集完成标识
        /// </summary>
        bool collectEnd = false; 

        /// <summary>
        /// The progress offset inside the current entry. It is set to 0 before each entry and grows
        /// by a collect type's weight (Item3 of its init result) each time that type delivers a
        /// result. The progress callback shows the entry's progress as this offset plus the live
        /// ProcessValue.
        /// </summary>
        protected float tempPro = 0;

        /// <summary>
        /// One DispatchHelper for each ticked entry of the current run. StartCollectFun fills it
        /// and ReSet clears it. Pause, GoOn and StopCollectFun find the dispatcher of
        /// SelectCollectModel here, so they affect only the entry that is selected.
        /// </summary>
        private List<Tuple<CollectModel, DispatchHelper>> dispatchs = new List<Tuple<CollectModel, DispatchHelper>>();

        /// <summary>
        /// For each entry, the list that InitCollect returns: collect type, whether it initialised,
        /// and its progress weight. The weights set the progress maximums, and any false flag means
        /// that entry's dispatcher is never started.
        /// </summary>
        private List<Tuple<CollectModel, List<Tuple<CollectTypeEnum, bool, int>>>> initResults = new List<Tuple<CollectModel, List<Tuple<CollectTypeEnum, bool, int>>>>();

        /// <summary>
        /// Registers two messenger handlers with this object as recipient and hooks both
        /// language-change events; the handlers stay active for as long as the registration lasts.
        /// </summary>
        public ImageQualityLeft_VM()
        {
            CollectModels = new ObservableCollection<CollectModel>();
            // Mirrors one mode's frequency list into CollectModels. Item1 is the mode name and
            // Item2 is the change to that mode's list. For example, adding a fixed 60 Hz frequency
            // to mode "A" creates an entry with ModeName "A" and CollectHz 60, with a new right
            // panel of its own.
            Messenger.Default.Register<Tuple<string, NotifyCollectionChangedEventArgs>>(this, b =>
            {
                // ModelCommonParams is loaded from the receiver card only while it is null or
                // empty. Saved items that are not already Tuple<string, ModelCommonParam> are
                // turned to text and parsed as JSON into that tuple type. If nothing is saved and
                // the list is null, an empty list is created so the Add and Remove branches below
                // always have a list to work on.
                if (ModelCommonParams == null || ModelCommonParams.Count() == 0)
                {
                    var savedParams = CommonConstValue.Instance.ReceiverCardInstance.ModelCommonParams;
                    if (savedParams != null && savedParams.Count > 0)
                    {
                        ModelCommonParams = new List<Tuple<string, ModelCommonParam>>();
                        foreach (var saved in savedParams)
                        {
                            var param = saved as Tuple<string, ModelCommonParam>;
                            if (param != null)
                            {
                                ModelCommonParams.Add(param);
                            }
                            else
                            {
                                ModelCommonParams.Add(JsonConvert.DeserializeObject<Tuple<string, ModelCommonParam>>(saved.ToString()));
                            }
                        }
                    }
                    else if (ModelCommonParams == null)
                        ModelCommonParams = new List<Tuple<string, ModelCommonParam>>();
                }

                switch (b.Item2.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var newItem in b.Item2.NewItems)
                        {
                            var frequency = newItem as AddFrequencyModel;
                            if (frequency != null && !string.IsNullOrEmpty(b.Item1))
                            {
                                // CollectHz is FixedValue when FrequencyType has the enum's
                                // default value, and RangeValueMax otherwise. The Remove and
                                // Replace branches use the same rule to find an entry again,
                                // because mode name plus this number is how an entry is
                                // identified.
                                var collectModel = new CollectModel()
                                {
                                    ModeName = b.Item1,
                                    CollectHz = frequency.FrequencyType == default(FrequencyTypeEnum) ? frequency.FixedValue : frequency.RangeValueMax
                                };
                                // Each entry gets a new right panel. Its DataContext is cast
                                // straight to ImageQualityRight_VM, so that panel must supply that
                                // view model type.
                                collectModel.UserControl = new ImageQualityRight();
                                CollectModels.Add(collectModel);
                                var rightVm = (ImageQualityRight_VM)collectModel.UserControl.DataContext;
                                rightVm.ImageQualityLeft_VM = this;
                                // Unsubscribing before subscribing keeps a handler from being
                                // attached twice if the same view model comes through here more
                                // than once; the same pattern is used for SysSelectColourGamut
                                // below.
                                rightVm.SynSettingEvent -= SynSettingCollectType;
                                rightVm.SynSettingEvent += SynSettingCollectType;
                                // The entry was added to CollectModels two lines earlier, so
                                // GetMaxColourGamut_ItemSource sees at least one entry and returns
                                // a collection rather than null. That collection is the longest
                                // gamut list held by any panel, or an empty one when no panel has
                                // more than 10 items.
                                rightVm.Init(collectModel, GetMaxColourGamut_ItemSource());
                                keyValues.Add(Tuple.Create(collectModel, frequency));
                                // Any property change on an entry makes TempMode_PropertyChanged
                                // work out IsEnable1 again from the IsCheck flags.
                                collectModel.PropertyChanged += TempMode_PropertyChanged;
                                rightVm.SysSelectColourGamut -= SysSelectColourGamutData;
                                rightVm.SysSelectColourGamut += SysSelectColourGamutData;
                            }
                        }
                        // Keeps exactly one ModelCommonParam per mode name. A second Add for a
                        // mode that already has one leaves the existing parameter in place.
                        if (ModelCommonParams.FirstOrDefault(x => x.Item1 == b.Item1) == null)
                        {
                            ModelCommonParams.Add(Tuple.Create(b.Item1, new ModelCommonParam()));
                        }
                        // Assigning a copy goes through the setter, which raises PropertyChanged.
                        // Changing the list in place would not notify the bindings.
                        ModelCommonParams = new List<Tuple<string, ModelCommonParam>>(ModelCommonParams);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var oldItem in b.Item2.OldItems)
                        {
                            var frequency = oldItem as AddFrequencyModel;
                            if (frequency != null)
                            {
                                // Finds the entry by mode name and the CollectHz worked out from
                                // the removed frequency. It is then torn down in order: removed
                                // from the list, its control disposed, its handlers unhooked, and
                                // it is dropped from keyValues and from the stored results before
                                // its bindings and DataContext are cleared.
                                var tempMode = CollectModels.FirstOrDefault(x => x.ModeName == b.Item1 && x.CollectHz == (frequency.FrequencyType == default(FrequencyTypeEnum) ? frequency.FixedValue : frequency.RangeValueMax));
                                CollectModels.Remove(tempMode);
                                ((IDisposable)tempMode.UserControl)?.Dispose();
                                tempMode.PropertyChanged -= TempMode_PropertyChanged;
                                ((ImageQualityRight_VM)tempMode.UserControl.DataContext).SynSettingEvent -= SynSettingCollectType;
                                keyValues.Remove(keyValues.FirstOrDefault(x => x.Item1 == tempMode));
                                // Removing the entry as a key from ChipListImageQuality discards
                                // the calibration result stored for it.
                                CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.Remove(tempMode);
                                BindingOperations.ClearAllBindings(tempMode.UserControl);
                                tempMode.UserControl.DataContext = null;
                                tempMode.UserControl = null;
                            }
                        }
                        // A mode's common parameter is removed only once no entry of that mode is
                        // left in CollectModels.
                        var commonParam = ModelCommonParams.FirstOrDefault(x => x.Item1 == b.Item1);
                        if (commonParam != null && CollectModels.FirstOrDefault(x => x.ModeName == b.Item1) == null)
                        {
                            ModelCommonParams.Remove(commonParam);
                            ModelCommonParams = new List<Tuple<string, ModelCommonParam>>(ModelCommonParams);
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // ToList takes a snapshot, so removing items from CollectModels inside the
                        // loop does not disturb the iteration. Every entry of the named mode has
                        // its panel view model disposed and is removed from all three stores.
                        var temps = CollectModels.Where(x => x.ModeName == b.Item1).ToList();
                        for (int i = 0; i < temps.Count(); i++)
                        {
                            var rightVm = temps[i].UserControl.DataContext as ImageQualityRight_VM;
                            if (rightVm != null)
                            {
                                rightVm.SynSettingEvent -= SynSettingCollectType;
                                rightVm.Dispose();
                            }
                            temps[i].UserControl?.ReleseElement();
                            temps[i].UserControl = null;
                            temps[i].PropertyChanged -= TempMode_PropertyChanged;
                            CollectModels.Remove(temps[i]);
                            keyValues.Remove(keyValues.FirstOrDefault(x => x.Item1 == temps[i]));
                            CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.Remove(temps[i]);
                        }
                        // The common parameters are cleared only when no entry of any mode is left
                        // after the reset.
                        if (CollectModels.Count == 0)
                        {
                            ModelCommonParams.Clear();
                            ModelCommonParams = new List<Tuple<string, ModelCommonParam>>(ModelCommonParams);
                        }
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        // Only the first old item and the first new item of the change are used.
                        // If no entry matches the old frequency, the handler returns before it
                        // reaches the auto-select step at its end.
                        var oldFrequency = b.Item2.OldItems[0] as AddFrequencyModel;
                        if (oldFrequency != null)
                        {
                            var tempMode = CollectModels.FirstOrDefault(x => x.ModeName == b.Item1 && x.CollectHz == (oldFrequency.FrequencyType == default(FrequencyTypeEnum) ? oldFrequency.FixedValue : oldFrequency.RangeValueMax));
                            if (tempMode == null)
                                return;
                            var newFrequency = b.Item2.NewItems[0] as AddFrequencyModel;
                            // The stored-result key is found by the entry's mode and current Hz.
                            // Both that key object and the entry then get the new Hz, so lookups
                            // by mode and Hz keep finding the stored result. For example, a fixed
                            // 50 Hz replaced by a range with maximum 120 moves both from 50 to
                            // 120.
                            var savedKey = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.FirstOrDefault(x => (x.Key as CollectModel).ModeName == tempMode.ModeName && (x.Key as CollectModel).CollectHz == tempMode.CollectHz).Key as CollectModel;
                            savedKey.CollectHz = newFrequency.FrequencyType == default(FrequencyTypeEnum) ? newFrequency.FixedValue : newFrequency.RangeValueMax;
                            tempMode.CollectHz = newFrequency.FrequencyType == default(FrequencyTypeEnum) ? newFrequency.FixedValue : newFrequency.RangeValueMax;
                        }
                        break;
                }
                // After every change the first entry becomes the selection. Through the
                // SelectCollectModel setter this clears IsSelect on the old panel and sets it on
                // the new one.
                if (CollectModels.Count > 0)
                    SelectCollectModel = CollectModels[0];
            });
            // Prefix for the remaining-time text. EventHelper_ChangeLanguage sets it again when
            // the language changes.
            QualityLeft = ModeBase.GetLangStrEx("剩余:", "img_QualityLeft");
            ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
            ConstValue.SwitchLanguage += UpdateSwitchLanguage;
            EventHelper.ChangeLanguage += EventHelper_ChangeLanguage;
            // Any other string message is ignored; only the exact text "SaveData" triggers a save.
            Messenger.Default.Register<string>(this, b =>
            {
                if (!string.IsNullOrEmpty(b) && b == "SaveData")
                {
                    SaveData();
                }
            });
        }

        public ImageQualityLeft_VM(ImageQualityLeft uc) : this()
        {
            _uc = uc;
        }

        private string QualityLeft { get; set; }

        private void EventHelper_ChangeLanguage()
        {
            QualityLeft = ModeBase.GetLangStrEx("剩余:", "img_QualityLeft");
        }

        /// <summary>
        /// Whatever property changed, IsEnable1 becomes true when at least one entry is ticked and
        /// false when none are.
        /// </summary>
        private void TempMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsEnable1 = CollectModels.Any(x => x.IsCheck);
        }

        /// <summary>
        /// A write-only property whose value goes straight to the shared ConstValue flag; nothing
        /// in this class reads it back.
        /// </summary>
        public bool IsEnable1
        {
            set { ConstValue.Instance.IsEnableQualityEnable = value; }
        }

        /// <summary>
        /// Sets the start button text again only for the Ready and Doing states, so in any other
        /// state it keeps its current language until the next state change. It also clears the
        /// status message.
        /// </summary>
        private void UpdateSwitchLanguage()
        {
            if (CollectStatusPro == CollectStatus.Ready)
            {
                Btn_StartText = ModeBase.GetLangStrEx("开始", "img_Start");
            }
            if (CollectStatusPro == CollectStatus.Doing)
            {
                Btn_StartText = ModeBase.GetLangStrEx("终止", "img_Stop2");
            }
            Msg = "";
        }

        public bool IsCollect { get; set; } = false;
        /// <summary>
        /// Hooks the host must supply. SetModeData switches to a mode by name, SetHz switches the
        /// device frame rate, and CollectHz prepares collection at a frame rate. StartCollectFun
        /// goes on only when one of them returns true, so a delegate left null counts as a failure.
        /// ResetModeConfig is invoked without a null check in the finally block of StartCollectFun.
        /// </summary>
        public Action<CollectStatus> CollectStatus_Action { get; set; }
        public Func<float, bool> CollectHz { get; set; } = null;
        public Func<float, bool> SetHz { get; set; } = null;
        public Func<string, bool> SetModeData { get; set; } = null;
        public Action ResetModeConfig { get; set; } = null;
        public Action<int, Object> CollectResultAction { get; set; }

        protected RelayCommand pause;
        protected RelayCommand goOn;

        private Visibility pauseVisibility = Visibility.Visible;
        private Visibility goOnVisibility = Visibility.Collapsed;
        protected bool isStart = false;
        /// <summary>
        /// Ready means idle or stop requested. The loops in StartCollectFun test for Ready before
        /// each mode and each entry and after the frame-rate wait, and leave as soon as they see
        /// it.
        /// </summary>
        public CollectStatus CollectStatusPro = CollectStatus.Ready;
        /// <summary>
        /// The run's total progress at the moment the last collect type finished. The progress
        /// callback adds the live ProcessValue to it to give ValueProgressTotal.
        /// </summary>
        protected float itemProgress = 0;

        /// <summary>
        /// 暂停按钮
        /// </summary>
        public virtual RelayCommand Pause
        {
            // Works only while an entry is selected and ImageQualityIsStart is not true.
            // StartCollectFun sets that flag to false when a run begins and to true in its finally
            // block, so outside a run this command does nothing.
            get
            {
                if (pause == null)
                {
                    pause = new RelayCommand(() =>
                    {
                        if (SelectCollectModel != null)
                        {
                            if (ConstValue.Instance.ImageQualityIsStart != true)
                            {
                                CollectStatusPro = CollectStatus.Pause;
                                // StartCollectFun selects each entry before running it, so the
                                // dispatcher found here is the one currently collecting. If no
                                // dispatcher exists for the selection, only the status and the
                                // buttons change.
                                var selectDispatchHelper = dispatchs.FirstOrDefault(x => x.Item1 == SelectCollectModel)?.Item2;
                                selectDispatchHelper?.SetCollectStatus(CollectStatus.Pause);
                                PauseVisibility = Visibility.Collapsed;
                                GoOnVisibility = Visibility.Visible;
                            }
                        }
                    });
                }
                return pause;
            }
        }

        public Visibility PauseVisibility
        {
            get { return pauseVisibility; }
            set { pauseVisibility = value; RaisePropertyChanged("PauseVisibility"); }
        }

        public Visibility GoOnVisibility
        {
            get { return goOnVisibility; }
            set { goOnVisibility = value; RaisePropertyChanged("GoOnVisibility"); }
        }

        /// <summary>
        /// 继续按钮
        /// </summary>
        public virtual RelayCommand GoOn
        {
            // Mirrors Pause. It sends GoOn to the selected entry's dispatcher and swaps the
            // buttons back; it is subject to the same selection and run-flag checks.
            get
            {
                if (goOn == null)
                {
                    goOn = new RelayCommand(() =>
                    {
                        if (SelectCollectModel != null)
                        {
                            if (ConstValue.Instance.ImageQualityIsStart != true)
                            {
                                CollectStatusPro = CollectStatus.GoOn;
                                var selectDispatchHelper = dispatchs.FirstOrDefault(x => x.Item1 == SelectCollectModel)?.Item2;
                                selectDispatchHelper?.SetCollectStatus(CollectStatus.GoOn);
                                PauseVisibility = Visibility.Visible;
                                GoOnVisibility = Visibility.Collapsed;
                            }
                        }
                    });
                }
                return goOn;
            }
        }

        private RelayCommand<Tuple<string, CollectModel>> _cellLinkLabelCallbackCommand = null;
        public RelayCommand<Tuple<string, CollectModel>> CellLinkLabelCallbackCommand
        {
            get
            {
                if (_cellLinkLabelCallbackCommand == null)
                {
                    _cellLinkLabelCallbackCommand = new RelayCommand<Tuple<string, CollectModel>>(item =>
                    {
                        LinkLabelMessageSelector(item);
                    });
                }
                return _cellLinkLabelCallbackCommand;
            }
        }

        /// <summary>
        /// Item1 picks the action: "Import", "Export" or "delete", and any other text does nothing.
        /// Item2 is the entry whose stored result is read or replaced. The RetrurnResult handlers
        /// get a code of 3 to import, 2 to clear and 1 (from StartCollectFun) to deliver a finished
        /// run.
        /// </summary>
        private void LinkLabelMessageSelector(Tuple<string, CollectModel> item)
        {
            switch (item.Item1)
            {
                case "Import":
                    {
                        try
                        {
                            // 上传数据到光枪
                            var actions = ConstValue_ImageQuality.RetrurnResult.GetInvocationList();
                            // Every handler on RetrurnResult is called one by one with code 3 and
                            // this entry's frequency model, and each reply is kept as (success,
                            // payload). The handlers must match the Func signature used in the
                            // loop.
                            var returns = new List<Tuple<bool, object>>();
                            foreach (Func<Tuple<int, object, ImageEngineCollectInfo>, Tuple<bool, object>> dlg in actions)
                            {
                                returns.Add(dlg(Tuple.Create<int, object, ImageEngineCollectInfo>(3,keyValues.FirstOrDefault(x=>x.Item1 == item.Item2).Item2,default(ImageEngineCollectInfo))));
                            }
                            // When no handler reports success, the only check is for an
                            // LEDFineGrayInfo reply whose red coefficients are all zero, and only
                            // that case shows an error. All is true on an empty sequence, so an
                            // empty coefficient list also counts.
                            if (!returns.Exists(r => r.Item1))
                            {
                                var result = returns.FirstOrDefault(r => 
                                {
                                    var _LEDFineGrayInfo = r.Item2 as LEDFineGrayInfo;
                                    if(_LEDFineGrayInfo != null)
                                    {
                                        return _LEDFineGrayInfo.RGrayCoeffs.All(x=>x ==0);
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                });
                                if (result != null)
                                {
                                    NovaMessageBox.Show(ModeBase.GetLangStrEx("画质文件错误,导入失败", "img_quiltyFileErrorImportFailed"), NovaMessageBoxImage.Warning);
                                }
                            }
                            else
                            {
                                // The first successful reply becomes the entry's stored result and
                                // is treated as an ImageEngineCollectInfo. Each part it contains
                                // (colour gamut, brightness, low-gray MG) is passed to the panel
                                // through ReturnResurt, the entry is marked complete and the
                                // panel's history is loaded again.
                                var ss = returns.FirstOrDefault(r => r.Item1);
                                CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item.Item2] = ss.Item2;
                                if((ss.Item2 as ImageEngineCollectInfo).ColorGamutInfo != null) ((ImageQualityRight_VM)item.Item2.UserControl.DataContext).ReturnResurt(new ColorGamutCollect(), (ImageEngineCollectInfo)ss.Item2, "导入");
                                if ((ss.Item2 as ImageEngineCollectInfo).LEDBrightInfo != null) ((ImageQualityRight_VM)item.Item2.UserControl.DataContext).ReturnResurt(new BrightnessCollect(), (ss.Item2 as ImageEngineCollectInfo).LEDBrightInfo, "");
                                if ((ss.Item2 as ImageEngineCollectInfo).LowGrayMGInfo != null) ((ImageQualityRight_VM)item.Item2.UserControl.DataContext).ReturnResurt(new MGCollect(), (ss.Item2 as ImageEngineCollectInfo).LowGrayMGInfo, "");
                                item.Item2.IsComplete = true;
                                Splasher.Close();
                                ((ImageQualityRight_VM)item.Item2.UserControl.DataContext).InitHisCollect();
                                NovaMessageBox.Show(ModeBase.GetLangStrEx("导入成功", "Burn_ImportSuccess"), NovaMessageBoxImage.Warning);
                            }
                                               
                        }
                        catch (Exception)
                        {
                            // Any exception during import clears the entry the same way delete
                            // does: handlers get code 2, the stored result becomes an empty
                            // ImageEngineCollectInfo, the panel is cleared and IsComplete goes
                            // back to null.
                            ConstValue_ImageQuality.RetrurnResult?.Invoke(Tuple.Create<int, object, ImageEngineCollectInfo>(2, keyValues.FirstOrDefault(x => x.Item1 == item.Item2).Item2, default(ImageEngineCollectInfo)));
                            CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item.Item2] = new ImageEngineCollectInfo();
                            ((ImageQualityRight_VM)item.Item2.UserControl.DataContext).ClearParams();
                            item.Item2.IsComplete = null;
                            NovaMessageBox.Show(ModeBase.GetLangStrEx("画质文件错误,导入失败", "img_quiltyFileErrorImportFailed"), NovaMessageBoxImage.Warning);
                        }
                        finally
                        {
                            // The splash screen is closed on every path, even when the success
                            // branch has already closed it.
                            Splasher.Close();
                        }
                    }
                    break;
                case "Export":
                    {
                        try
                        {
                            string tempInfo = "";
                            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                            sfd.Filter = ModeBase.GetLangStrEx("画质引擎文件", "img_ImageFile") + "(*.vglcx)|*.vglcx";
                            sfd.DefaultExt = ".vglcx";

                            // Cancelling the save dialog returns before any splash screen is
                            // shown; the finally block still runs.
                            if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                            {
                                return;
                            }
                            tempInfo = sfd.FileName;
                            Splasher.Show(typeof(WaitWindow), true);
                            // The steps that follow run only when the entry's stored value is an
                            // ImageEngineCollectInfo. For any other value no file is written, and
                            // the completion message is still shown.
                            Splasher.Status = ModeBase.GetLangStrEx("开始导出", "img_StartExport");
                            //导出数据
                            if (CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item.Item2] is ImageEngineCollectInfo modelInfo)
                            {
                                // Export stops with an error whenever
                                // ImageQualityValueHelper.ImageLuminanceIllegal returns false for
                                // the stored result.
                                if (modelInfo != null && !ImageQualityValueHelper.ImageLuminanceIllegal(modelInfo))
                                {

                                    NovaMessageBox.Show(ModeBase.GetLangStrEx("画质引擎亮度或者色域的亮度存在非法值，请检查。", "ColorNumberLightErr"), NovaMessageBoxImage.Error);
                                    return;
                                }
                                // Export writes changes into the stored object itself: a missing
                                // ImageQualityConfig is created here and given the panel's current
                                // gamut list, and a missing optimisation record is created further
                                // down. Both stay on the entry's result after the file is written.
                                if (modelInfo.ImageQualityConfig == null)
                                    modelInfo.ImageQualityConfig = new ImageQualityConfig();


                                modelInfo.ImageQualityConfig.ColourGamut_ItemSource = ((ImageQualityRight_VM)item.Item2.UserControl.DataContext).ColourGamut_ItemSource;

                                // Maps file names inside the archive to their UTF-8 bytes. Each
                                // part is added only when its data is present.
                                var dict = new Dictionary<string, byte[]>();
                                // The colour gamut part needs a red point. It is written twice:
                                // once as JSON of the gamut info, and once as a tagged text
                                // listing every non-null gamut in the panel's list.
                                if (modelInfo.ColorGamutInfo != null && modelInfo.ColorGamutInfo.LEDColorGamnut != null && modelInfo.ColorGamutInfo.LEDColorGamnut.RedPoint != null)
                                {
                                    var s = JsonHelper.ToJson(modelInfo.ColorGamutInfo);
                                    var ss = ((ImageQualityRight_VM)item.Item2.UserControl.DataContext).ColourGamut_ItemSource;
                                    
                                    StringBuilder niccfile = new StringBuilder("<ColorGamutInfo>\r\n");
                                    foreach (var x in ss)
                                    {
                                        if(x.Value != null)
                                        {
                                            // Each non-null Value is cast to ColorGamut, and its
                                            // Name becomes the enclosing tag. Every point value is
                                            // rounded to 4 decimals; for example, a red Lum of
                                            // 123.456789 is written as <LedLum>123.4568</LedLum>.
                                            niccfile.Append("<" + ((ColorGamut)x.Value).Name + ">\r\n");
                                            niccfile.Append("<RedItem>\r\n");
                                            niccfile.Append("<LedColor>RedLed</LedColor>\r\n");
                                            niccfile.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)x.Value).RedPoint.Lum,4)));
                                            niccfile.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)x.Value).RedPoint.X, 4)));
                                            niccfile.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)x.Value).RedPoint.Y, 4)));
                                            niccfile.Append("</RedItem>\r\n");

                                            niccfile.Append("<GreenItem>\r\n");
                                            niccfile.Append("<LedColor>GreenLed</LedColor>\r\n");
                                            niccfile.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)x.Value).GreenPoint.Lum,4)));
                                            niccfile.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)x.Value).GreenPoint.X,4)));
                                            niccfile.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)x.Value).GreenPoint.Y,4)));
                                            niccfile.Append("</GreenItem>\r\n");

                                            niccfile.Append("<BlueItem>\r\n");
                                            niccfile.Append("<LedColor>BlueLed</LedColor>\r\n");
                                            niccfile.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)x.Value).BluePoint.Lum, 4)));
                                            niccfile.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)x.Value).BluePoint.X, 4)));
                                            niccfile.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round(((ColorGamut)x.Value).BluePoint.Y, 4)));
                                            niccfile.Append("</BlueItem>\r\n");

                                            niccfile.Append("<WhiteItem>\r\n");
                                            niccfile.Append("<LedColor>WhiteLed</LedColor>\r\n");
                                            niccfile.Append(string.Format("<LedLum>{0}</LedLum>\r\n", Math.Round(((ColorGamut)x.Value).WhitePoint.Lum, 4)));
                                            niccfile.Append(string.Format("<LedCx>{0}</LedCx>\r\n", Math.Round(((ColorGamut)x.Value).WhitePoint.X, 4)));
                                            niccfile.Append(string.Format("<LedCy>{0}</LedCy>\r\n", Math.Round( ((ColorGamut)x.Value).WhitePoint.Y, 4)));
                                            niccfile.Append("</WhiteItem>\r\n");
                                            niccfile.Append("</" + ((ColorGamut)x.Value).Name + ">\r\n");
                                        }
                                    }
                                    niccfile.Append("</ColorGamutInfo>");

                                    dict.Add("niccpath.nicc", Encoding.UTF8.GetBytes(s));
                                    dict.Add("colorgamut2.cfg", Encoding.UTF8.GetBytes(niccfile.ToString()));
                                    
                                }
                                // Fine gray data is exported only when it has at least one
                                // magnitude.
                                if (modelInfo.FineGrayInfo != null && modelInfo.FineGrayInfo.Magnitudes != null && modelInfo.FineGrayInfo.Magnitudes.Count() > 0)
                                {
                                    var s = JsonHelper.ToJson(modelInfo.FineGrayInfo, true);
                                    dict.Add("graypath.gray", Encoding.UTF8.GetBytes(s));
                                }
                                if (modelInfo.LEDBrightInfo != null)
                                    dict.Add("brightpath.bright", Encoding.UTF8.GetBytes(JsonHelper.ToJson(modelInfo.LEDBrightInfo)));

                                if(modelInfo.LowGrayMGInfo != null)
                                {
                                    dict.Add("LowGrayMGpath.LowGrayMG", Encoding.UTF8.GetBytes(JsonHelper.ToJson(modelInfo.LowGrayMGInfo)));
                                }

                                // Without an optimisation record, one is built from the config's
                                // bit width, bit depth, start-gray flag and per-colour gray
                                // levels, and that record is always added to the archive.
                                if (modelInfo.ImageEngineOptimizationInfo == null)
                                {
                                    modelInfo.ImageEngineOptimizationInfo = new ImageEngineOptimization();
                                    modelInfo.ImageEngineOptimizationInfo.SelectBitWide = modelInfo.ImageQualityConfig.SelectBitWide;
                                    modelInfo.ImageEngineOptimizationInfo.SelectBitDepth = modelInfo.ImageQualityConfig.SelectBitDepth;
                                    modelInfo.ImageEngineOptimizationInfo.IsCheckStartGrayLevel = modelInfo.ImageQualityConfig.IsCheckStartGrayLevel;
                                    modelInfo.ImageEngineOptimizationInfo.SelectGrayLevelR = modelInfo.ImageQualityConfig.SelectGrayLevelR;
                                    modelInfo.ImageEngineOptimizationInfo.SelectGrayLevelG = modelInfo.ImageQualityConfig.SelectGrayLevelG;
                                    modelInfo.ImageEngineOptimizationInfo.SelectGrayLevelB = modelInfo.ImageQualityConfig.SelectGrayLevelB;
                                }
                                dict.Add("ImageEngineOptimizationInfopath.ImageEngineOptimizationInfo", Encoding.UTF8.GetBytes(JsonHelper.ToJson(modelInfo.ImageEngineOptimizationInfo)));

                                if (modelInfo.ModelCommonParam != null)
                                {
                                    dict.Add("ModelCommonParampath.ModelCommonParam", Encoding.UTF8.GetBytes(JsonHelper.ToJson(modelInfo.ModelCommonParam)));
                                }

                                if (dict.Count() == 0)
                                {
                                    Splasher.Close();
                                    NovaMessageBox.ShowError(ModeBase.GetLangStrEx("导出错误，未做色域或灰度采集。", "img_ExportErrorNoGamautOrGray"));
                                    return;
                                }
                                // ZipUtils packs all parts into one archive, which is written to
                                // the chosen path in a single call.
                                var bytes = ZipUtils.CompressionData(dict, null, 0, Encoding.UTF8);
                                FileHelper.WriteFileFromBytes(tempInfo, bytes);
                            }
                            Splasher.Close();
                            NovaMessageBox.Show(ModeBase.GetLangStrEx("导出完成。", "exportexcel_finish"), NovaMessageBoxImage.Warning);
                        }
                        catch (Exception se)
                        {
                            // The message shown includes the exception text; the finally block
                            // closes the splash screen.
                            NovaMessageBox.ShowError(ModeBase.GetLangStrEx("导出异常：", "img_ExportError") + se.Message);
                        }
                        finally
                        {
                            Splasher.Close();
                        }
                    }
                    break;
                case "delete":
                    {
                        // Only an entry whose IsComplete is true can be cleared. IsComplete is
                        // null for an entry that has been reset or never calibrated, false for a
                        // finished run that did not count as complete, and true otherwise.
                        if (item.Item2.IsComplete == null || !item.Item2.IsComplete.Value)
                        {
                            NovaMessageBox.Show(ModeBase.GetLangStrEx("未做过画质标定，无法清除", "img_noImagecantClear"), NovaMessageBoxImage.Warning);
                            return;
                        }
                        // Handlers are told with code 2 to drop the result for this entry's
                        // frequency. The stored result is then replaced with an empty
                        // ImageEngineCollectInfo rather than removed, so the key stays in the
                        // store.
                        ConstValue_ImageQuality.RetrurnResult?.Invoke(Tuple.Create<int, object, ImageEngineCollectInfo>(2, keyValues.FirstOrDefault(x => x.Item1 == item.Item2).Item2, default(ImageEngineCollectInfo)));
                        CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item.Item2] = new ImageEngineCollectInfo();
                        ((ImageQualityRight_VM)item.Item2.UserControl.DataContext).ClearParams();
                        item.Item2.IsComplete = null;
                    }
                    break;
                default:
                    break;
            }
        }



        public Action<ObservableCollection<CollectModel>> Action { get; set; }

        private ObservableCollection<CollectModel> collectModels;
        public ObservableCollection<CollectModel> CollectModels
        {
            get
            {
                return collectModels;
            }
            set
            {
                collectModels = value; RaisePropertyChanged("CollectModels");
            }
        }

        private RelayCommand<object> _selectItemCommand= null;
        public RelayCommand<object> SelectItemsCommand
        {
            get
            {
                if (_selectItemCommand == null)
                {
                    _selectItemCommand = new RelayCommand<object>(flag =>
                    {
                        OpCheckItems(flag);
                    });
                }
                return _selectItemCommand;
            }
        }

        /// <summary>
        /// 实现左侧所有复用的模式全选/全不选,右侧所有采集指标也全勾选/全不勾选
        /// </summary>
        /// <param name="sender"></param>
        private void OpCheckItems(object sender)
        {

            // The sender must be a CheckBox whose Content is a mode name. Every entry of that mode
            // takes the box's checked state, which ticks or unticks all of that mode's frequencies
            // at once.
            var CheckBoX = sender as CheckBox;
            foreach (CollectModel item in collectModels)
            {
                if (item.ModeName == (string)CheckBoX.Content)
                {
                    item.IsCheck = CheckBoX.IsChecked.Value;
                }
            }
            this.RaisePropertyChanged("OpCheckItems");

        }

        public Action<bool, string> ActionResult { get; set; }

        private RelayCommand<object> _isChecked = null;

        /// <summary>
        /// The parameter is the clicked frequency CheckBox, whose DataContext is the entry.
        /// ActionResult is then told whether the check ran, together with the entry's mode name.
        /// </summary>
        public RelayCommand<object> IsChecked
        {
            get
            {
                if (_isChecked == null)
                {
                    _isChecked = new RelayCommand<object>(flag =>
                    {
                        if (flag != null)
                        {
                            CheckBox checkbox = flag as CheckBox;
                            var modelName = ((CollectModel)checkbox.DataContext).ModeName;
                            var result = OpIsChecked(flag);
                            ActionResult?.Invoke(result, modelName);
                        }
                    });
                }
                return _isChecked;
            }
        }
        /// <summary>
        /// 监控每个复用模式下的帧频是否全勾选，如果全勾选则左侧复用模式的checkbox的
        /// Ischecked和IsThreeStateProperty（默认为false）属性置为true，实现监听的功能
        /// </summary>
        private bool OpIsChecked(object sender)
        {
            // Returns true whenever the sender is a CheckBox, whether or not every frequency is
            // ticked; the all-ticked result goes only to FrequencyCheckSynchrous. For example,
            // mode "A" with three entries of which two are ticked gives false, so the "A" mode box
            // is unticked.
            var checkBoX = sender as CheckBox;

            if (checkBoX != null)
            {
                bool isAll = true;
                var currentModeName = ((CollectModel)checkBoX.DataContext).ModeName;
                var thisCollectModelAll = collectModels.Where(w => w.ModeName == currentModeName)?.ToList();

                foreach (var item in thisCollectModelAll)
                {
                    if (!item.IsCheck)
                    {
                        isAll = false;
                        break;
                    }
                }

                // A mode with no entries never counts as all ticked, because the count must be
                // above zero as well.
                FrequencyCheckSynchrous(_uc, currentModeName, thisCollectModelAll?.Count > 0 & isAll);
                return true;
            }

            return false;

        }

        /// <summary>
        /// IsCheckAll is one property shared by all modes, so it holds the result of the most
        /// recent call. The mode box is found among the visual children of uc as the first CheckBox
        /// named "checks" whose content text equals modeName, so uc must be the view passed to the
        /// one-argument constructor and must contain that box.
        /// </summary>
        private void FrequencyCheckSynchrous(ImageQualityLeft uc, string modeName, bool checkAll)
        {

            IsCheckAll = checkAll;
            var checkboxs = uc.GetVisualChilds<CheckBox>().Where(w => w.Name == "checks" && (w.Content is string tempStr ? string.Intern(tempStr) : string.Intern(w.Content?.ToString())) == modeName)?.FirstOrDefault();
            checkboxs.IsChecked = checkAll;
        }

        private bool isCheckAll;
        public bool IsCheckAll
        {
            get { return isCheckAll; }
            set
            {
                isCheckAll = value;
                RaisePropertyChanged("IsCheckAll");
            }
        }

        private CollectModel selectCollectModel;

        public CollectModel SelectCollectModel
        {
            get { return selectCollectModel; }
            // Switching the selection always keeps exactly one panel marked as selected: IsSelect
            // is cleared on the previous entry's panel and set on the new one. Null, or an entry
            // without a control, is accepted.
            set
            {
                ImageQualityRight_VM cVm = null;
                if (selectCollectModel != null && selectCollectModel.UserControl != null)
                {
                    cVm = selectCollectModel.UserControl.DataContext as ImageQualityRight_VM;
                    if (cVm != null)
                        cVm.IsSelect = false;
                }
                selectCollectModel = value;
                if (selectCollectModel != null && selectCollectModel.UserControl != null)
                {

                    cVm = selectCollectModel.UserControl.DataContext as ImageQualityRight_VM;
                    if (cVm != null)
                    {
                        cVm.IsSelect = true;
                    }

                }
                RaisePropertyChanged("SelectCollectModel");
            }
        }

        private RelayCommand startCollect;
        public RelayCommand StartCollect
        {
            get
            {
                if (startCollect == null)
                {
                    // One button both starts and stops. From Ready it starts a run; in any other
                    // state it asks for confirmation and then calls StopCollectFun, which the
                    // running loops notice at their next check.
                    startCollect = new RelayCommand(() =>
                    {
                        if (CollectStatusPro == CollectStatus.Ready)
                        {
                            StartCollectFun();
                        }
                        else if (CollectStatusPro != CollectStatus.Ready)
                        {
                            if (!NovaMessageBox.ShowTwoLine(ModeBase.GetResource("Lib_tips", "提示"), ModeBase.GetResource("img_sureToStopProcess", "将会终止所有采集流程，是否终止？"), "", ModeBase.GetLangStrEx("确定", "Module_Ok_Str"), ModeBase.GetLangStrEx("取消", "Module_cancel_Str")))
                            {
                                return;
                            }
                            StopCollectFun();
                            if (!isStart)
                                return;
                        }
                    });
                }
                return startCollect;
            }
        }

        /// <summary>
        /// Sets Ready, which the loops in StartCollectFun check in order to stop, and sends Ready
        /// to the selected entry's dispatcher. With no selection nothing changes.
        /// </summary>
        public virtual void StopCollectFun()
        {
            if (SelectCollectModel != null)
            {
                CollectStatusPro = CollectStatus.Ready;
                var selectDispatchHelper = dispatchs.FirstOrDefault(x => x.Item1 == SelectCollectModel)?.Item2;
                selectDispatchHelper?.SetCollectStatus(CollectStatus.Ready);
            }
        }
        /// <summary>
        /// Runs a whole calibration: checks, setup of one dispatcher per ticked entry, then
        /// collection mode by mode and entry by entry. Whatever happens, the finally block restores
        /// the UI, the progress figures, the global flags and the selected chip model index.
        /// </summary>
        public virtual void StartCollectFun()
        {
            var isAllow = true;
            // The selected chip model index is saved here and put back in finally, so a run leaves
            // it as it found it.
            var temModelIndex = CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex;

            var startTime = DateTime.Now;
            bool isShowFinishMsg = false;

            try
            {
                // 获取要采集的数量
                var checkedCollectModels = CollectModels.Where(x => x.IsCheck);
                // checkedCollectModels is a deferred LINQ query, so every count and loop below
                // reads the IsCheck flags again at the moment it is used.
                if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList == null || NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count == 0)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("请先选择设备。", "img_PlsSelectDeviceFirst"), NovaMessageBoxImage.Warning);
                    return;
                }
                if (checkedCollectModels.Count() == 0)
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("请至少勾选一个帧频", "img_unlessSelectOne"), NovaMessageBoxImage.Warning);
                    return;
                }

                // The four-way dialog must return 2 or 3 for the run to go on; 0 or 1 ends it with
                // nothing changed.
                var showActionResult = NovaMessageBox.ShowAndViewSelect(ModeBase.GetLangStrEx("提示", "Lib_tips"), ModeBase.GetLangStrEx("检测到选择帧频已存在标定结果，请选择操作：", "img_havetFinish"),
                    ModeBase.GetLangStrEx("确定", "Module_Ok_Str"), ModeBase.GetLangStrEx("取消", "Module_cancel_Str"), ModeBase.GetLangStrEx("仅对未采集场频指标标定", "img_noCollect"), ModeBase.GetLangStrEx("对所有场频指标重新标定", "img_AllCollect"));

                if (showActionResult == 0 || showActionResult == 1)
                    return;
                if (showActionResult == 2)
                {
                    // Choice 2 collects only what is missing. For entries already complete it
                    // unticks each type that already has data: the gamut when a blue point is
                    // stored, the brightness when BeforeCorrectBrightness is not 0, and the gray
                    // level when any FineGrayInfo exists. An entry with 500 nits already stored
                    // therefore runs without brightness.
                    foreach (var item in checkedCollectModels.Where(x => x.IsComplete == true))
                    {
                        var IECC = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item] as ImageEngineCollectInfo;
                        var controlVm = item.UserControl.DataContext as ImageQualityRight_VM;
                        if ((IECC.ColorGamutInfo?.LEDColorGamnut != null && IECC.ColorGamutInfo.LEDColorGamnut.BluePoint != null) && controlVm.IsColourGamutSelect)
                        {
                            controlVm.IsColourGamutSelect = false;
                        }

                        if ((IECC.LEDBrightInfo != null && IECC.LEDBrightInfo.BeforeCorrectBrightness != 0) && controlVm.IsBrightnessSelect)
                        {
                            controlVm.IsBrightnessSelect = false;
                        }

                        if ((IECC.FineGrayInfo != null) && controlVm.IsGrayLevelSelect)
                        {
                            controlVm.IsGrayLevelSelect = false;
                        }
                    }
                }
                if (showActionResult == 3)
                {
                    // Choice 3 collects again and keeps the ticks, but shows "---" as the date of
                    // every type that will be replaced. A replaced gray level also clears
                    // IsColorTempreture2.
                    foreach (var item in checkedCollectModels.Where(x => x.IsComplete == true))
                    {
                        var IECC = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item] as ImageEngineCollectInfo;
                        var controlVm = item.UserControl.DataContext as ImageQualityRight_VM;
                        if ((IECC.ColorGamutInfo?.LEDColorGamnut != null && IECC.ColorGamutInfo.LEDColorGamnut.BluePoint != null) && controlVm.IsColourGamutSelect)
                        {
                            controlVm.ColorGamutAddDate = "---";
                        }

                        if ((IECC.LEDBrightInfo != null && IECC.LEDBrightInfo.BeforeCorrectBrightness != 0) && controlVm.IsBrightnessSelect)
                        {
                            controlVm.IsBrightTime = "---";
                        }
                        if ((IECC.FineGrayInfo != null) && controlVm.IsGrayLevelSelect)
                        {
                            controlVm.GrayAddDate = "---";
                            controlVm.IsColorTempreture2 = false;
                        }
                    }
                }

                // Capability checks on the receiver card: the gamut needs ColorControl2, gray
                // level and brightness need FineGrayScale3, and colour temperature is refused when
                // IsMultiModeHighBitGamma is set. Any violation stops the run before anything is
                // set up.
                if (!ConstFunctionList.Instance.ColorControl2 && checkedCollectModels.Any(x => ((ImageQualityRight_VM)x.UserControl.DataContext).IsColourGamutSelect))
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("该接收卡程序不支持色彩管理，请勿勾选【色域】，请在【自定义】中勾选合适的指标。", "img_noselectColor"), NovaMessageBoxImage.Warning);
                    return;
                }

                if (!ConstFunctionList.Instance.FineGrayScale3 && (checkedCollectModels.Any(x => ((ImageQualityRight_VM)x.UserControl.DataContext).IsGrayLevelSelect)
                    || checkedCollectModels.Any(x => ((ImageQualityRight_VM)x.UserControl.DataContext).IsBrightnessSelect)))
                {
                    LogHelper.WriteLog(new MsgInfo { Content = JsonConvert.SerializeObject(checkedCollectModels) ?? "" });
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("该接收卡程序不支持精细灰度，请勿勾选【灰度】【亮度】，请在【自定义】中勾选合适的指标。", "img_noselectGray"), NovaMessageBoxImage.Warning);
                    return;
                }

                if (ConstFunctionList.Instance.IsMultiModeHighBitGamma && checkedCollectModels.Any(x => ((ImageQualityRight_VM)x.UserControl.DataContext).IsColorTemperatureSelect))
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("请勿勾选【色温】，该接收卡程序不支持", "img_noSelectColorTempreture"), NovaMessageBoxImage.Warning);
                    return;
                }

                foreach (var item in checkedCollectModels)
                {
                    var IECC = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item] as ImageEngineCollectInfo;
                    var controlVm = item.UserControl.DataContext as ImageQualityRight_VM;
                    // Every ticked entry must still have a type to collect: gray, brightness,
                    // gamut, or low-gray MG when that option is visible. After choice 2 has
                    // unticked everything on a fully calibrated entry, the run stops here.
                    if (!controlVm.IsGrayLevelSelect
                     && !controlVm.IsBrightnessSelect
                     && !controlVm.IsColourGamutSelect
                     && !(controlVm.IsLowGrayMGVisibility == Visibility.Visible && controlVm.IsLowGrayMGSelect))
                    {
                        NovaMessageBox.Show(ModeBase.GetLangStrEx("请至少勾选一个采集指标", "selctAny"), NovaMessageBoxImage.Warning);
                        return;
                    }
                }

                // The light gun must be connected only when some entry uses auto or advanced mode;
                // a run where every entry is manual skips this check.
                var hasGunSelect = checkedCollectModels.Any(x => (x.UserControl.DataContext as ImageQualityRight_VM).IsAutoSelect || (x.UserControl.DataContext as ImageQualityRight_VM).IsAdvanceSelect);
                if (hasGunSelect && (((ILingtGunable)LightGunCommon.Instance.LightGunCommand)?.IsConnected == null || ((ILingtGunable)LightGunCommon.Instance.LightGunCommand).IsConnected == false))
                {
                    NovaMessageBox.Show(ModeBase.GetLangStrEx("请先连接光枪。", "img_PlsSelectGunFirst"), NovaMessageBoxImage.Warning);
                    return;
                }

                // From here the run counts as started. The button shows stop, the status is Doing,
                // ReSet clears the previous dispatchers, init results and progress, and
                // ImageQualityIsStart is cleared so Pause and GoOn respond.
                Btn_StartText = ModeBase.GetLangStrEx("终止", "img_Stop2");
                CollectStatusPro = CollectStatus.Doing;
                ReSet();

                ConstValue.Instance.ImageQualityIsStart = false;

                foreach (var item in checkedCollectModels)
                {
                    // Advanced mode adds each ticked type in this order: gamut, brightness, gray,
                    // colour temperature, colour temperature overwrite at the panel's X and Y, and
                    // low-gray MG. Auto mode always adds brightness, gray, gamut and colour
                    // temperature, plus low-gray MG when ticked. Manual mode adds only the gamut,
                    // with the panel's default gamut.
                    var dispatchHelper = new DispatchHelper(GetSpeedUpList(item));
                    dispatchs.Add(Tuple.Create(item, dispatchHelper));
                    imageQualityRight_VM = item.UserControl.DataContext as ImageQualityRight_VM;
                    if (imageQualityRight_VM.IsAdvanceSelect)
                    {
                        if (imageQualityRight_VM.IsColourGamutSelect)
                            dispatchHelper.CreateCollect(CollectTypeEnum.ColourGamut);
                        if (imageQualityRight_VM.IsBrightnessSelect)
                            dispatchHelper.CreateCollect(CollectTypeEnum.Brightness);
                        if (imageQualityRight_VM.IsGrayLevelSelect)
                            dispatchHelper.CreateCollect(CollectTypeEnum.GrayLevel);
                        if (imageQualityRight_VM.IsColorTemperatureSelect)
                            dispatchHelper.CreateCollect(CollectTypeEnum.ColorTemperature);
                        if (imageQualityRight_VM.IsColorTemperatureOverwriteSelect)
                            dispatchHelper.CreateCollect(CollectTypeEnum.ColorTemperatureOverwrite, imageQualityRight_VM.X, imageQualityRight_VM.Y);

                        if (imageQualityRight_VM.IsLowGrayMGSelect)
                            dispatchHelper.CreateCollect(CollectTypeEnum.LowGrayMG);
                    }
                    if (imageQualityRight_VM.IsAutoSelect)
                    {
                        dispatchHelper.CreateCollect(CollectTypeEnum.Brightness);
                        dispatchHelper.CreateCollect(CollectTypeEnum.GrayLevel);
                        dispatchHelper.CreateCollect(CollectTypeEnum.ColourGamut);
                        dispatchHelper.CreateCollect(CollectTypeEnum.ColorTemperature);

                        if (imageQualityRight_VM.IsLowGrayMGSelect)
                            dispatchHelper.CreateCollect(CollectTypeEnum.LowGrayMG);
                    }
                    if (imageQualityRight_VM.IsManualSelect)
                    {
                        try
                        {
                            if (imageQualityRight_VM.IsColourGamutSelect)
                            {
                                dispatchHelper.CreateCollect(CollectTypeEnum.ColourGamut, imageQualityRight_VM.O_DefaultColorGamut);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while adding the manual gamut is only logged; the entry
                            // still goes through InitCollect.
                            LogHelper.WriteLog(new MsgInfo() { Content = "手动模式上传系数失败，" + ex.Message, FileNamePath = PathEnum.UI });
                        }

                    }
                    // Progress callback. A ProcessValue of -1 means the view is not updated. For
                    // example, with itemProgress 30 and ProcessValue 55 the total becomes 85; if
                    // the maximum is 90, only 5 remain, which is under 20, so the maximum grows to
                    // 140 and the text shows the prefix followed by "00:00:55".
                    var initResult = dispatchHelper.InitCollect(value =>
                      {
                          if (value.ProcessValue != -1)
                          {
                              item.ValueProgress = tempPro + value.ProcessValue;
                              ValueProgressTotal = itemProgress + value.ProcessValue;

                              if (MaxProgressValueTotal - ValueProgressTotal < 20)
                              {
                                  MaxProgressValueTotal = MaxProgressValueTotal + 50f;
                              }

                              ProgessText = QualityLeft + sec_to_hms((long)((MaxProgressValueTotal - ValueProgressTotal)));
                          }



                          // Line data is drawn on the chart of whichever entry is selected at that
                          // moment.
                          var model = value.Value as GrayLineDataModel;
                          if (model != null)
                          {
                              if (SelectCollectModel != null)
                              {
                                  SelectCollectModel.UserControl?.SetChat(model);
                              }
                          }
                          if (!string.IsNullOrEmpty(value.ProcessMsg))
                          {
                              try
                              {
                                  Msg = value.ProcessMsg;
                              }
                              catch (Exception e)
                              {
                                  LogHelper.WriteLog("ImageQualityLeft_VM.StartCollectFun", e);
                              }
                          }
                      }, item.CollectHz);
                    initResults.Add(Tuple.Create(item, initResult));
                    // Colour temperature's weight is left out of both maximums. For weights gamut
                    // 30, gray 60 and colour temperature 10, the entry's maximum is 90 and the run
                    // total grows by 90.
                    item.MaxProgressValue = initResult.Where(x => x.Item1 != CollectTypeEnum.ColorTemperature).Select(x => x.Item3).Sum();
                    MaxProgressValueTotal = MaxProgressValueTotal + initResult.Where(x => x.Item1 != CollectTypeEnum.ColorTemperature).Select(x => x.Item3).Sum();
                }



                // The remaining-time text starts at the whole total, read as seconds; 3725 shows
                // as "01:02:05".
                ProgessText = sec_to_hms((long)MaxProgressValueTotal);

                // The start time is taken again here, so the time reported at the end covers only
                // the collection, not the setup.
                startTime = DateTime.Now;

                // Entries are grouped by mode name, so each mode's data is sent once and all of
                // its frequencies follow.
                var checkedGroup = checkedCollectModels.GroupBy(x => x.ModeName).ToDictionary(x => x.Key, y => y.ToList());
                foreach (var mode in checkedGroup)
                {
                    // Before each mode the run stops if the gun reports it is disconnected, if a
                    // stop was requested, or if an earlier entry failed. That last case returns
                    // with an error message instead of just leaving the loop.
                    var lightGunable = LightGunCommon.Instance.LightGunCommand as ILingtGunable;
                    if (lightGunable != null && !lightGunable.IsConnected)
                    {
                        break;
                    }
                    if (CollectStatusPro == CollectStatus.Ready)
                    {
                        break;
                    }
                    if (!isAllow)
                    {
                        Msg = ModeBase.GetLangStrEx("采集过程中发生异常，中断采集", "img_CollectingError");
                        return;
                    }
                    Splasher.Show(typeof(WaitWindow), true);
                    Splasher.Status = ModeBase.GetLangStrEx("下发模式:", "img_SendMode") + mode.Key.ToString() + ModeBase.GetLangStrEx("数据", "img_Data");
                    // Sending the mode must return true; a false result or a missing delegate ends
                    // the run with a message, and the finally block still runs.
                    if (SetModeData?.Invoke(mode.Key) != true)
                    {
                        Msg = ModeBase.GetLangStrEx("切换多模式失败。", "img_SwitchModeFailed");
                        return;
                    }
                    foreach (var item in mode.Value)
                    {
                        lightGunable = LightGunCommon.Instance.LightGunCommand as ILingtGunable;
                        if (lightGunable != null && !lightGunable.IsConnected)
                        {
                            break;
                        }
                        if (CollectStatusPro == CollectStatus.Ready)
                        {
                            break;
                        }
                        if (!isAllow)
                        {
                            Msg = ModeBase.GetLangStrEx("采集过程中发生异常，中断采集", "img_CollectingError");
                            return;
                        }
                        Splasher.Show(typeof(WaitWindow), true);
                        Splasher.Status = ModeBase.GetLangStrEx("切换设备帧率", "img_SwitchDeviceFerq");

                        // The entry is selected before the frame rate changes, so the chart, Pause
                        // and GoOn already point at it.
                        SelectCollectModel = item;//设置当前选择的项
                        if (SetHz?.Invoke(item.CollectHz) != true)
                        {
                            Msg = ModeBase.GetLangStrEx("切换帧频失败", "img_SwitchFreqFailed");
                            return;
                        }

                        // Waits the configured frame-switch time, then checks again for a stop
                        // request before any collection begins.
                        ThreadNewUtils.Delay(ImageQualityConstConfigValue.Instance.SwitchFrameThreadTime, 20);


                        if (CollectStatusPro == CollectStatus.Ready)
                        {
                            break;
                        }

                        Splasher.Close();
                        // Clears the chart by drawing an empty red line, and sets the entry's
                        // progress offset back to zero.
                        SelectCollectModel?.UserControl?.SetChat(new GrayLineDataModel { ColorType = LEDColorType.Red });
                        tempPro = 0;
                        // CollectHz must return true before collection, except that a manual entry
                        // goes on whatever it returns. Any other failure ends the whole run with
                        // status Ready.
                        var res = CollectHz?.Invoke(SelectCollectModel.CollectHz);
                        if (res == true || ((ImageQualityRight_VM)item.UserControl.DataContext).IsManualSelect)
                        {

                            if (CollectStatusPro == CollectStatus.Ready)
                            {
                                break;
                            }
                            if (!isStart)
                                isStart = true;

                            SelectCollectModel = item;//设置当前选择的项
                            tempPro = 0;
                            lock (processDataModels)
                            {
                                processDataModels.Clear();
                            }
                            // The entry's stored result object. The result action below writes
                            // each new part into it, and the completion callback stores it back
                            // under the entry.
                            var imageEngineCollectInfo = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item] as ImageEngineCollectInfo;
                            var itemRightVm = SelectCollectModel.UserControl.DataContext as ImageQualityRight_VM;

                            var dispatchHelper = dispatchs.FirstOrDefault(x => x.Item1 == item)?.Item2;
                            var initResult = initResults.FirstOrDefault(x => x.Item1 == item)?.Item2;
                            // While a gray-level collection is part of this entry, the panel shows
                            // tab 1; the gray result switches it back to tab 0.
                            if (initResult.Any(x => x.Item1 == CollectTypeEnum.GrayLevel))
                            {
                                SelectCollectModel.UserControl.SetTabItemIndex(1);
                            }
                            // The dispatcher starts only if every collect type initialised.
                            // Otherwise this entry is skipped without a message and the loop moves
                            // to the next one.
                            if (!initResult.Any(x => x.Item2 == false))
                            {
                                // Called once for each finished collect type. It stores the typed
                                // result in the entry's result object and shows the date (plus
                                // nits for brightness). It then adds that type's weight to tempPro
                                // and records the current total as itemProgress, so live progress
                                // goes on from there. For example, after a gamut result of weight
                                // 30, the entry shows 30 plus the live value.
                                Action<ICollectable, object, string> action = (a, b, c) =>
                                 {
                                     try
                                     {
                                         if (a.CollectTypeEnum == CollectTypeEnum.Brightness)
                                         {
                                             imageEngineCollectInfo.LEDBrightInfo = (LEDBrightInfo)b;
                                             itemRightVm.IsBrightTime = imageEngineCollectInfo.LEDBrightInfo.BeforeCorrectBrightness.ToString() + " nits\r\n" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                         }
                                         else if (a.CollectTypeEnum == CollectTypeEnum.ColourGamut)
                                         {
                                             imageEngineCollectInfo.ColorGamutInfo = (LEDColorGamutInfo)b;
                                             itemRightVm.ColorGamutAddDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                         }
                                         else if (a.CollectTypeEnum == CollectTypeEnum.GrayLevel)
                                         {
                                             imageEngineCollectInfo.FineGrayInfo = (LEDFineGrayInfo)b;
                                             SelectCollectModel.UserControl.SetTabItemIndex(0);
                                             itemRightVm.GrayAddDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                             if(itemRightVm.IsColorTemperatureSelect)
                                             {
                                                 itemRightVm.IsColorTempreture2 = true;
                                             }
                                         }
                                         else if (a.CollectTypeEnum == CollectTypeEnum.LowGrayMG)
                                         {
                                             imageEngineCollectInfo.LowGrayMGInfo = (LowGrayMGInfo)b;
                                         }
                                         tempPro = tempPro + initResult.FirstOrDefault(x => x.Item1 == a.CollectTypeEnum).Item3;
                                         itemProgress = ValueProgressTotal;
                                     }
                                     catch (Exception exx)
                                     {
                                         NovaMessageBox.ShowError("Error: 0x0000003 " + exx.Message);
                                     }

                                 };
                                // Delegates added to a multicast delegate run in the order they
                                // were added, so the panel's ReturnResurt sees each result after
                                // this action has stored it.
                                action += itemRightVm.ReturnResurt;
                                isShowFinishMsg = true;
                                // Completion callback. It first marks the entry as not complete
                                // and enables its panel again. On success it fills any part the
                                // new result lacks from the value stored for the entry, stores the
                                // merged result and decides completeness. The last argument tells
                                // the dispatcher whether the entry uses auto or advanced mode.
                                dispatchHelper.StartCollect(action, result =>
                                {
                                    LogHelper.WriteLog("画质引擎采集结束更新状态", $"结果值：{result}，", ErrLevel.Debug);
                                    SelectCollectModel.IsComplete = false;
                                    item.UserControl.IsEnabled = true;
                                    if (result && CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.TryGetValue(item, out object existing) && existing is ImageEngineCollectInfo iec)
                                    {
                                        //之前的标定结果，即为补齐结果
                                        if (imageEngineCollectInfo.LEDBrightInfo == null)
                                        {
                                            imageEngineCollectInfo.LEDBrightInfo = iec.LEDBrightInfo;
                                        }
                                        if (imageEngineCollectInfo.ColorGamutInfo?.LEDColorGamnut == null)
                                        {
                                            imageEngineCollectInfo.ColorGamutInfo = iec.ColorGamutInfo;
                                        }
                                        if (imageEngineCollectInfo.FineGrayInfo?.BGrayCoeffs == null)
                                        {
                                            imageEngineCollectInfo.FineGrayInfo = iec.FineGrayInfo;
                                        }
                                        if (imageEngineCollectInfo.LowGrayMGInfo == null)
                                            imageEngineCollectInfo.LowGrayMGInfo = iec.LowGrayMGInfo;
                                        
                                        CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality[item] = imageEngineCollectInfo;
                                        // Complete requires fine gray B coefficients and a gamut
                                        // red point. Without them, a card that lacks
                                        // FineGrayScale3 or ColorControl2 is still marked complete
                                        // for the missing part and gets placeholder data: an empty
                                        // LEDFineGrayInfo, or a gamut whose four points are all 0.
                                        if (imageEngineCollectInfo.FineGrayInfo != null
                                            && imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs != null
                                            && imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs.Count() > 0
                                            && imageEngineCollectInfo.ColorGamutInfo != null
                                            && imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut != null
                                            && imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.RedPoint != null)
                                        {
                                            Common.Log.LogHelper.WriteLog("画质引擎采集结束更新状态"
                                           , $"精细灰度和色彩管理都不为空"
                                           , ErrLevel.Debug);
                                            SelectCollectModel.IsComplete = true;
                                        }
                                        else
                                        {
                                            //针对不支持精细灰度或者色彩管理的接收卡，点即标定画质引擎，在色彩管理和精细灰度为空时默认发送成功。
                                            if ((imageEngineCollectInfo.FineGrayInfo == null || imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs == null || imageEngineCollectInfo.FineGrayInfo.BGrayCoeffs.Count() == 0)
                                             && !ConstFunctionList.Instance.FineGrayScale3)
                                            {
                                                // For example, a card without fine gray support that
                                                // collected only a gamut ends up marked complete,
                                                // with an empty LEDFineGrayInfo stored.
                                                Common.Log.LogHelper.WriteLog("画质引擎采集结束更新状态"
                                                , $"精细灰度为空--不支持精细灰度"
                                                , ErrLevel.Debug);
                                                SelectCollectModel.IsComplete = true;
                                                if (imageEngineCollectInfo.FineGrayInfo == null)
                                                    imageEngineCollectInfo.FineGrayInfo = new LEDFineGrayInfo();
                                            }
                                            if ((imageEngineCollectInfo.ColorGamutInfo == null || imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut == null || imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.RedPoint == null)
                                                && !Common.Params.ConstFunctionList.Instance.ColorControl2)
                                            {
                                                Common.Log.LogHelper.WriteLog("画质引擎采集结束更新状态"
                                                , $"色彩管理为空--不支持色彩管理"
                                                , ErrLevel.Debug);
                                                SelectCollectModel.IsComplete = true;
                                                if (imageEngineCollectInfo.ColorGamutInfo == null)
                                                {
                                                    imageEngineCollectInfo.ColorGamutInfo = new LEDColorGamutInfo();
                                                }
                                                if (imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut == null)
                                                {
                                                    imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut = new ColorGamut();
                                                    imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.RedPoint = new OneColorPoint() { X = 0, Y = 0, Lum = 0 };
                                                    imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.GreenPoint = new OneColorPoint() { X = 0, Y = 0, Lum = 0 };
                                                    imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.BluePoint = new OneColorPoint() { X = 0, Y = 0, Lum = 0 };
                                                    imageEngineCollectInfo.ColorGamutInfo.LEDColorGamnut.WhitePoint = new OneColorPoint() { X = 0, Y = 0, Lum = 0 };
                                                }
                                            }

                                        }

                                        // Code 1 gives the handlers the merged result for this
                                        // entry's frequency. A failed result instead clears
                                        // isAllow, which stops the remaining modes and entries
                                        // with an error message.
                                        ConstValue_ImageQuality.RetrurnResult.Invoke(Tuple.Create<int, object, ImageEngineCollectInfo>(1, keyValues.FirstOrDefault(x => x.Item1 == item).Item2, imageEngineCollectInfo));
                                    }
                                    else
                                    {
                                        isAllow = result;
                                    }
                                    // Progress figures go back to zero after each entry finishes,
                                    // whether it succeeded or not.
                                    ProgessText = "00:00:00";
                                    MaxProgressValueTotal = 0;
                                    ValueProgressTotal = 0;
                                    itemProgress = 0;

                                }, itemRightVm.IsAutoSelect || itemRightVm.IsAdvanceSelect);

                            }
                        }
                        else
                        {
                            Msg = ModeBase.GetLangStrEx("切换光枪失败", "img_SwitchGunFailed");
                            CollectStatusPro = CollectStatus.Ready;
                            return;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception in the run is only logged with its stack trace; the finally block
                // below still restores the state.
                LogHelper.WriteLog(new MsgInfo() { Content = ex.Message + ex.StackTrace });
            }
            finally
            {
                // Clean-up that always runs: the host's mode configuration is reset, the UI
                // returns to Ready, the screen waits 1000 ms, the splash screen is closed,
                // ImageQualityIsStart is set again (which disables Pause and GoOn), and the saved
                // chip model index is restored.
                ResetModeConfig.Invoke();
                Btn_StartText = ModeBase.GetLangStrEx("开始", "img_Start");
                ProgessText = "00:00:00";
                MaxProgressValueTotal = 0;
                ValueProgressTotal = 0;
                itemProgress = 0;
                CollectStatusPro = CollectStatus.Ready;
                PauseVisibility = Visibility.Visible;
                GoOnVisibility = Visibility.Collapsed;
                ThreadNewUtils.Delay(1000, 20);
                Splasher.Close();
                isStart = false;
                ConstValue.Instance.ImageQualityIsStart = true;
                CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex = temModelIndex;
                // A finish message appears only if at least one dispatcher was started. On success
                // the colour index goes back to 0, and every panel is re-synced with collectEnd
                // briefly set to true. Success and failure show the same duration text, formatted
                // as hours, minutes and seconds of the collection phase.
                if (isShowFinishMsg)
                {
                    var usedTime = DateTime.Now - startTime;
                    if (isAllow)
                    {
                        if (imageQualityRight_VM != null)
                        {
                            ON_OFF_State.Instance.ColorIndex = 0;
                            collectEnd = true;
                            SysSelectColourGamutData(null, null);
                            collectEnd = false;
                        }
                        NovaMessageBox.ShowSuccess(ModeBase.GetLangStrEx("采集已完成，用时： ", "img_collectFinish") + string.Format("{0:D2}：{1:D2}：{2:D2}", usedTime.Hours, usedTime.Minutes, usedTime.Seconds));
                    }
                    else
                    {
                        NovaMessageBox.ShowError(ModeBase.GetLangStrEx("采集已完成，用时： ", "img_collectFinish") + string.Format("{0:D2}：{1:D2}：{2:D2}", usedTime.Hours, usedTime.Minutes, usedTime.Seconds));
                    }
                }
            }

        }

        /// <summary>
        /// Always returns one item: colour temperature together with the entry panel's speed-up
        /// flag.
        /// </summary>
        private List<Tuple<CollectTypeEnum, bool>> GetSpeedUpList(CollectModel collectModel)
        {
            var speedUp = new List<Tuple<CollectTypeEnum, bool>>();
            speedUp.Add(Tuple.Create(CollectTypeEnum.ColorTemperature, ((ImageQualityRight_VM)collectModel.UserControl.DataContext).IsColourTemperatureSpeedUp));
            return speedUp;
        }


        private string msg;
        public string Msg
        {
            get
            {
                return msg;
            }
            set
            {
                msg = value;
                RaisePropertyChanged("Msg");
            }
        }

        private float maxProgressValueTotal = 0;

        /// <summary>
        /// The expected total for the whole run. It grows by 50 each time fewer than 20 units
        /// remain, so the remaining time never reaches zero while progress is still coming in.
        /// </summary>
        public float MaxProgressValueTotal
        {
            get { return maxProgressValueTotal; }
            set { maxProgressValueTotal = value; RaisePropertyChanged("MaxProgressValueTotal"); }
        }

        private float valueProgressTotal = 0;

        public float ValueProgressTotal
        {
            get { return valueProgressTotal; }
            set { valueProgressTotal = value; RaisePropertyChanged("ValueProgressTotal"); }
        }

        /// <summary>
        /// "0/0 min" shows only until the first reset; after that the text always uses the hh:mm:ss
        /// form.
        /// </summary>
        private string progessText = "0/0 min";

        public string ProgessText
        {
            get { return progessText; }
            set { progessText = value; RaisePropertyChanged("ProgessText"); }
        }
        private string btn_StartText = ModeBase.GetLangStrEx("开始", "img_Start");

        public string Btn_StartText
        {
            get { return btn_StartText; }
            set { btn_StartText = value; RaisePropertyChanged("Btn_StartText"); }
        }


        /// <summary>
        /// Clears all per-run state. For ticked entries only, progress goes to 0 of 1, IsComplete
        /// goes to null and the panel's gamut grid is emptied. Unticked entries keep their progress
        /// and status.
        /// </summary>
        protected virtual void ReSet()
        {
            ProgessText = "00:00:00";
            MaxProgressValueTotal = 0;
            ValueProgressTotal = 0;
            itemProgress = 0;
            dispatchs.Clear();
            PauseVisibility = Visibility.Visible;
            GoOnVisibility = Visibility.Collapsed;
            initResults.Clear();
            foreach (var item in CollectModels.Where(x => x.IsCheck))
            {
                item.ValueProgress = 0;
                item.MaxProgressValue = 1;
                item.IsComplete = null;
                ((ImageQualityRight_VM)item.UserControl.DataContext)?.ColorGamutGridSource?.Clear();
            }
        }

        /// <summary>
        /// Clears the per-run state and then every entry along with keyValues. Because ReSet runs
        /// before the clear, the ticked entries being removed also have their progress and gamut
        /// grids cleared. Any exception is logged and reported as false.
        /// </summary>
        public virtual bool Init()
        {
            try
            {
                ReSet();
                CollectStatusPro = CollectStatus.Ready;
                CollectModels.Clear();
                keyValues.Clear();
                GC.Collect();
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("ImageQualityLeft_VM.Init", ex);
                return false;
            }
        }
        public virtual bool SaveData()
        {
            //***********************************
            //判断集合中CollectModels和ChipListImageQuality中的元素个数，如果
            //两者个数不一致，则增加了或者减少了某种复用模式，需要删除ChipListImageQuality中多余的模式，
            //便于定位模式与画质引擎信息
            //此时根据CollectHz找到集合ChipListImageQuality中的数据，
            //赋值到模式，便于查找定位
            //***********************************
            List<object> lst = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.Select(x => x.Key).Except(CollectModels).ToList();
            // Drops every stored result whose key is no longer one of the current entries. Except
            // compares keys with the objects' default equality.
            for (int i = 0; i < lst.Count(); i++)
            {
                CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.Remove(lst[i]);
            }

            foreach (var item in CollectModels)
            {
                // Finds saved data by mode name and the integer part of CollectHz, and the first
                // match wins. Example: 59.94 and 59.5 of one mode both match 59.
                var value = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality.FirstOrDefault(t => (t.Key as CollectModel).ModeName == item.ModeName && (int)(t.Key as CollectModel).CollectHz == (int)item.CollectHz);
                if (value.Value == null)
                    continue;
                else
                {
                    var dic = value.Value as ImageEngineCollectInfo;

                    // The card's common parameter list is rebuilt from ModelCommonParams for each
                    // entry that has a saved value, so the last rebuild wins and no item is
                    // repeated.
                    CommonConstValue.Instance.ReceiverCardInstance.ModelCommonParams = new List<object>();


                    foreach (var modelCommonParam in ModelCommonParams)
                    {
                        CommonConstValue.Instance.ReceiverCardInstance.ModelCommonParams.Add(modelCommonParam);
                    }

                    if (dic != null)
                    {
                        var controlVm = item.UserControl.DataContext as ImageQualityRight_VM;
                        // Snapshots the panel's current choices, together with the shared ON/OFF
                        // switch state, into a new ImageQualityConfig. This replaces any config
                        // stored before.
                        dic.ImageQualityConfig = new ImageQualityConfig()
                        {
                            ColourGamut_ItemSource = controlVm.ColourGamut_ItemSource,
                            IsBrightnessSelect = controlVm.IsBrightnessSelect,
                            IsColorTemperatureOverwriteSelect = controlVm.IsColorTemperatureOverwriteSelect,
                            IsColorTemperatureSelect = controlVm.IsColorTemperatureSelect,
                            IsColourGamutSelect = controlVm.IsColourGamutSelect,
                            IsGrayLevelSelect = controlVm.IsGrayLevelSelect,
                            X = controlVm.X,
                            Y = controlVm.Y,
                            O_DefaultColorGamut = controlVm.O_DefaultColorGamut,
                            IsOMagicGray = ON_OFF_State.Instance.IsXbitEN || ON_OFF_State.Instance.IsGrayCoefficientEN,
                            IsO22bit = ON_OFF_State.Instance.IsXbitEN,
                            IsOGrayscale = ON_OFF_State.Instance.IsGrayCoefficientEN,
                            Is18Bit = ON_OFF_State.Instance.Bit18Switch,
                            IsOpenDyEngine = controlVm.IsOpenDyEngine,
                            StrengLevel = controlVm.StrengLevel,
                            IsColorTempreture2 = controlVm.IsColorTempreture2,
                            ColorGamutAddDate = controlVm.ColorGamutAddDate,
                            GrayAddDate = controlVm.GrayAddDate,
                            IsBrightTime = controlVm.IsBrightTime,
                            IsCheckStartGrayLevel = controlVm.IsCheckStartGrayLevel,
                            SelectBitDepth = controlVm.SelectBitDepth,
                            SelectBitWide = controlVm.SelectBitWide,
                            SelectGrayLevelB = controlVm.SelectGrayLevelB,
                            SelectGrayLevelG = controlVm.SelectGrayLevelG,
                            SelectGrayLevelR = controlVm.SelectGrayLevelR,
                            IsColorTemperatureSpeedUp = controlVm.IsColourTemperatureSpeedUp,
                            Colorindex = ON_OFF_State.Instance.ColorIndex
                        };
                        // Advanced wins over Auto; a panel with neither is stored as Manual.
                        if (controlVm.IsAdvanceSelect)
                        {
                            dic.ImageQualityConfig.CollectFun = CollectFunEnum.Advance;
                        }
                        else if (controlVm.IsAutoSelect)
                        {
                            dic.ImageQualityConfig.CollectFun = CollectFunEnum.Auto;
                        }
                        else
                        {
                            dic.ImageQualityConfig.CollectFun = CollectFunEnum.Manual;
                        }
                        // The brightness info is rebuilt from the panel's fields only, so any
                        // field of the old LEDBrightInfo that is not listed here is not carried
                        // over. The gamut info is replaced by the panel's own object.
                        dic.LEDBrightInfo = new LEDBrightInfo()
                        {
                            BeforeCorrectBrightness = controlVm.BrightnessBefore,
                            AfterCorrectBrightness = controlVm.BrightnessAfter,
                            IsBrightnessOverDive = controlVm.IsBrightnessOverDiveChecked,
                            PeakBrightness = controlVm.PeakBrightness,
                            MaxBrightness = controlVm.Max_Brightness
                        };
                        dic.ColorGamutInfo = controlVm.LedColorGamutInfo;
                    }
                    imageQualityRight_VM = SelectCollectModel?.UserControl.DataContext as ImageQualityRight_VM;
                }
            }

            // Always returns true. An entry with no saved value is skipped rather than treated as
            // an error.
            return true;
        }

        /// <summary>
        /// Sets every panel's SynSetting to isSyn. Only when isSyn is true does it also copy the
        /// collect function, the type list, the colour temperature point and the speed-up list into
        /// each panel.
        /// </summary>
        private void SynSettingCollectType(bool isSyn, CollectFunEnum collectFun, List<CollectTypeEnum> collectTypeList, Point point, Tuple<double, double> brightness, List<Tuple<CollectTypeEnum, bool>> speedUpList)
        {
            foreach (var model in CollectModels)
            {
                var vm = model.UserControl.DataContext as ImageQualityRight_VM;
                if (vm == null)
                    continue;
                vm.SynSetting = isSyn;
                if (isSyn)
                {
                    vm.SynCollectFun(collectFun);
                    vm.SynCollectType(collectTypeList);
                    vm.SynColorTemptureXY(point);
                    vm.SynSpeedUp(speedUpList);
                }
            }
        }

        /// <summary>
        /// Formats seconds as hh:mm:ss from the TimeSpan parts. For example, 3725 gives "01:02:05"
        /// and 125 gives "00:02:05". Hours come from TimeSpan.Hours, which leaves out whole days,
        /// so 90000 seconds shows as "01:00:00".
        /// </summary>
        protected string sec_to_hms(long duration)
        {
            TimeSpan timeForDay = new TimeSpan(0, 0, Convert.ToInt32(duration));
            string durationTime = "";
            if (timeForDay.Hours > 0)
            {
                durationTime = string.Format("{0:00}", timeForDay.Hours) + ":" + string.Format("{0:00}", timeForDay.Minutes) + ":" + string.Format("{0:00}", timeForDay.Seconds);
            }
            if (timeForDay.Hours == 0 && timeForDay.Minutes > 0)
            {
                durationTime = "00:" + string.Format("{0:00}", timeForDay.Minutes) + ":" + string.Format("{0:00}", timeForDay.Seconds);
            } if (timeForDay.Hours == 0 && timeForDay.Minutes == 0)
            {
                durationTime = "00:00:" + string.Format("{0:00}", timeForDay.Seconds);
            }
            return durationTime;
        }

        private bool disposedValue;

        /// <summary>
        /// Disposes each panel view model and then releases its control. Errors are logged for each
        /// entry, so one failure does not stop the rest, and the finally block releases the control
        /// even when disposing fails.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if(CollectModels?.Count > 0)
                {
                    foreach (var model in CollectModels)
                    {
                        try
                        {
                            var vm = model?.UserControl?.DataContext as ImageQualityRight_VM;
                            if (vm != null)
                            {
                                vm.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog("ImageQualityLeft_VM.Dispose", ex, ErrLevel.FatalError, PathEnum.Common);
                        }
                        finally
                        {
                            model?.UserControl?.ReleseElement();
                        }
                        
                    }
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// The finalizer and Dispose() both go through Dispose(bool), and disposedValue makes the
        /// clean-up run only once.
        /// </summary>
        ~ImageQualityLeft_VM()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private List<Tuple<string, ModelCommonParam>> modelCommonParams;

        /// <summary>
        /// Callers replace the whole list rather than changing it in place, because only the setter
        /// raises PropertyChanged.
        /// </summary>
        public List<Tuple<string, ModelCommonParam>> ModelCommonParams
        {
            get
            {
                return modelCommonParams;
            }
            set
            {
                modelCommonParams = value;
                RaisePropertyChanged("ModelCommonParams");
            }
        }

        /// <summary>
        /// Creates the card's list when it is null and fills it. If the list already exists, the
        /// current items are added after whatever it already holds.
        /// </summary>
        private void SavecCardModelParams()
        {
            var modelcs = CommonConstValue.Instance.ReceiverCardInstance.ModelCommonParams;
            if (modelcs == null)
            {
                CommonConstValue.Instance.ReceiverCardInstance.ModelCommonParams = new List<object>();
                foreach (var modelCommonParam in ModelCommonParams)
                {
                    CommonConstValue.Instance.ReceiverCardInstance.ModelCommonParams.Add(modelCommonParam);
                }
            }
            else
            {
                foreach (var modelCommonParam in ModelCommonParams)
                {
                    CommonConstValue.Instance.ReceiverCardInstance.ModelCommonParams.Add(modelCommonParam);
                }

            }
        }

        /// <summary>
        /// The open effect-settings dialog. SetLEDFineGrayInfo reads its view model and closes it.
        /// </summary>
        private BitEffectSetting _22BitEffectSettings;



        private RelayCommand btnEffectSet;
        /// <summary>
        /// 效果参数调整事件
        /// </summary>
        public RelayCommand BtnEffectSet
        {
            get
            {
                if (btnEffectSet == null)
                {
                    btnEffectSet = new RelayCommand(() =>
                    {
                        // The effect settings are offered only for the Three and FourOnlyData
                        // connection modes.
                        if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode != EquipmentConnectionMode.Three
                            && NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode != EquipmentConnectionMode.FourOnlyData)
                        {
                            NovaMessageBox.Show(ModeBase.GetLangStrEx("此功能仅支持3代协议", "Cabinet_ImageEngineNotSupport"), NovaMessageBoxImage.Warning);
                            return;
                        }


                        var imageQualityRight_VM = SelectCollectModel?.UserControl?.DataContext as ImageQualityRight_VM;

                        // In the cabinet tool the dialog uses the first common parameter in
                        // ModelCommonParams. Otherwise that parameter is rebuilt below from data
                        // read from the device.
                        var modelCommonParam = ModelCommonParams?.FirstOrDefault()?.Item2;

                        if (!ConstValue.Instance.IsCabinetTool)
                        {
                            if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList == null || NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count == 0)
                            {
                                NovaMessageBox.Show(ModeBase.GetLangStrEx("请先选择设备。", "img_PlsSelectDeviceFirst"), NovaMessageBoxImage.Warning);
                                return;
                            }
                            //获取模块jitter是否打开
                            var jitter = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList?.ElementAtOrDefault(0), 1280);
                            // Both reads use the first selected device. If either read does not
                            // report success, the command ends without a message and no dialog
                            // opens.
                            var softSpace = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanSoftWareSpace(NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList[0]);

                            if (jitter?.Item1 != true || softSpace?.Item1 != true)
                            {
                                return;
                            }
                            var ba = jitter.Item2;
                            var editBa = softSpace.Item2;
                            imageQualityRight_VM.SelectBitWide = ByteOperation.GetBitsValue(ba[412], 6, 4);
                            // The bit-depth field's value is shown with "bit" added, for example
                            // 12 becomes "12bit".
                            imageQualityRight_VM.SelectBitDepthItem = ByteOperation.GetBitsValue(ba[472], 6, 0) + "bit";
                            imageQualityRight_VM.IsCheckStartGrayLevel = ba[1224] != 0x00;
                            imageQualityRight_VM.SelectGrayLevelR = ByteOperation.GetBitsValue(ba[1225], 3, 0);
                            imageQualityRight_VM.SelectGrayLevelG = ByteOperation.GetBitsValue(ba[1225], 7, 4);
                            imageQualityRight_VM.SelectGrayLevelB = ByteOperation.GetBitsValue(ba[1226], 3, 0);

                            // ModelCommonParams is replaced by a single item for the selected
                            // mode, so items for any other mode are dropped from this list.
                            ModelCommonParams = new List<Tuple<string, ModelCommonParam>>() { Tuple.Create(SelectCollectModel?.ModeName, new ModelCommonParam()
                            {
                                GrayCoefficient = editBa[465],
                                GrayNumber = editBa[466],
                                IsCheckAirspace = ba[1219] == 0x55,
                                PhaseJitter = ba[1220] == 0x55
                            }) };

                            modelCommonParam = ModelCommonParams.First().Item2;
                        }

                        _22BitEffectSettings = new BitEffectSetting(imageQualityRight_VM, modelCommonParam);
                        var vm = _22BitEffectSettings.DataContext as BitEffectSettingVM;
                        if (vm != null)
                        {
                            var selectIndex = 0;
                            // The configs come from the JSON stored on the receiver card. When
                            // none are found, a single-item map is used instead, linking the
                            // selected entry to the imageEngineCollectInfo of
                            // ImageQualityLeft_VM_exe (null when this object is not that type).
                            // The dialog is given the value whose key matches the selected mode
                            // and Hz.
                            var configs = ImageQuiltyHelper.GetConfigByJson(CommonConstValue.Instance?.ReceiverCardInstance)
                            ?? new Dictionary<CollectModelParent, ImageEngineCollectInfo>() { { SelectCollectModel, (this as ImageQualityLeft_VM_exe)?.imageEngineCollectInfo } };

                            var currentKey = SelectCollectModel;
                            var eemodel = configs.FirstOrDefault(w => w.Key.ModeName == currentKey?.ModeName && w.Key.CollectHz == currentKey?.CollectHz).Value;

                            if (configs?.Count > 0 && CommonConstValue.Instance.ReceiverCardInstance != null)
                            {
                                vm.ImageEngineCollectInfo = eemodel;
                                var model = (CommonConstValue.Instance.ReceiverCardInstance.ChipList as List<object>).FirstOrDefault(x => (x as ChipCommon.Interfaces.IChipCommon).ModeName == SelectCollectModel.ModeName) as ChipCommon.Interfaces.IChipCommon;
                                // SelectIndex is the position of the selected Hz among the chip's
                                // FrequencyDefaults, matched on either FixedValue or
                                // RangeValueMax. For example, with defaults fixed 50, fixed 60 and
                                // range maximum 120, a selection of 60 gives 1; no match gives -1.
                                selectIndex = model.FrequencyDefaults.IndexOf(model.FrequencyDefaults.FirstOrDefault(x => x.FixedValue == SelectCollectModel.CollectHz || x.RangeValueMax == SelectCollectModel.CollectHz));

                            }
                            else
                                vm.ImageEngineCollectInfo = (this as ImageQualityLeft_VM_exe)?.imageEngineCollectInfo;

                            // The dialog's result goes to SetLEDFineGrayInfo, and ShowDialog
                            // blocks until the dialog closes.
                            vm.ActionResult = SetLEDFineGrayInfo;
                            vm.SelectIndex = selectIndex;
                        }
                        _22BitEffectSettings.ShowDialog();

                    });
                }
                return btnEffectSet;
            }
        }

        /// <summary>
        /// Copies the returned coefficients into the card's calibration record for the selected
        /// mode and Hz. The dialog is closed on every path, and the callback is detached only after
        /// a successful copy.
        /// </summary>
        private void SetLEDFineGrayInfo(LEDFineGrayInfo lEDFineGrayInfo)
        {
            var vm = _22BitEffectSettings?.DataContext as BitEffectSettingVM;
            var MutiModeCalibrationInfo = CommonConstValue.Instance?.ReceiverCardInstance?.MutiModeCalibrationInfo?.PreciseGrayscaleCoefsList;
            if (MutiModeCalibrationInfo == null || vm == null)
            {
                _22BitEffectSettings?.Close();
                return;
            }

            // The mode record is matched by mode name, and then the frequency record by either
            // FixedValue or RangeValueMax equal to the selected Hz; without a match nothing is
            // written.
            var PreciseGrayscaleCoef = MutiModeCalibrationInfo.FirstOrDefault(x => x.ModeName == SelectCollectModel?.ModeName);
            var PreciseGrayscaleCoefsList = PreciseGrayscaleCoef?.PreciseGrayscaleCoefsList?.FirstOrDefault(x => x?.FixedValue == SelectCollectModel?.CollectHz || x?.RangeValueMax == SelectCollectModel?.CollectHz);
            if (PreciseGrayscaleCoefsList == null)
            {
                _22BitEffectSettings?.Close();
                return;
            }
            PreciseGrayscaleCoefsList.RGrayCoefData =lEDFineGrayInfo.RGrayCoeffs;
            PreciseGrayscaleCoefsList.GGrayCoefData = lEDFineGrayInfo.GGrayCoeffs;
            PreciseGrayscaleCoefsList.BGrayCoefData = lEDFineGrayInfo.BGrayCoeffs;
            PreciseGrayscaleCoefsList.Magnitude = lEDFineGrayInfo.Magnitudes;
            vm.ActionResult = null;
            _22BitEffectSettings?.Close();
        }

        #region 色彩管理

        /// <summary>
        /// Passes the shared colour index and collectEnd to every panel. It serves as the panels'
        /// SysSelectColourGamut handler and is also called directly with null arguments at the end
        /// of a run.
        /// </summary>
        private void SysSelectColourGamutData(object sender, EventArgs e)
        {
            foreach (var model in CollectModels)
            {
                var vm = model.UserControl.DataContext as ImageQualityRight_VM;
                if (vm == null)
                    continue;

                vm.SysselectColourGamutIndex(ON_OFF_State.Instance.ColorIndex, this.collectEnd);
            }
        }

        /// <summary>
        /// The same KeyAndValue instance is added to every panel's list.
        /// </summary>
        public void AddColourGamut_ItemSource(KeyAndValue colorGamut)
        {
            foreach (var model in CollectModels)
            {
                var vm = model.UserControl.DataContext as ImageQualityRight_VM;
                if (vm == null)
                    continue;
                vm.ColourGamut_ItemSource.Add(colorGamut);
            }
        }

        /// <summary>
        /// Each panel loses the first item whose Key matches; a panel without that key is left
        /// unchanged.
        /// </summary>
        public void DeleteColourGamut_ItemSource(KeyAndValue colorGamut)
        {
            foreach (var model in CollectModels)
            {
                var vm = model.UserControl.DataContext as ImageQualityRight_VM;
                if (vm == null)
                    continue;
                vm.ColourGamut_ItemSource.Remove(vm.ColourGamut_ItemSource.FirstOrDefault(x => x.Key == colorGamut.Key));
            }
        }

        /// <summary>
        /// Returns the panel's own collection, not a copy, so changes to the result show up in that
        /// panel. For example, panels with 8, 12 and 15 items give the 15-item list.
        /// </summary>
        public ObservableCollection<KeyAndValue> GetMaxColourGamut_ItemSource()
        {
            if (CollectModels == null || CollectModels.Count == 0)
            {
                return null;
            }
            ObservableCollection<KeyAndValue> OIC = new ObservableCollection<KeyAndValue>();
            // Starting at 10 means a list must have more than 10 items to be chosen; if none has,
            // the result is a new empty collection.
            int maxCount = 10;
            foreach (var model in CollectModels)
            {
                var vm = model.UserControl.DataContext as ImageQualityRight_VM;
                if (vm != null && vm.ColourGamut_ItemSource != null && vm.ColourGamut_ItemSource.Count > maxCount)
                {
                    OIC = vm.ColourGamut_ItemSource;
                    maxCount = vm.ColourGamut_ItemSource.Count;
                }
            }
            return OIC;
        }
        #endregion
    }
}

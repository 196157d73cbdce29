/*
 * Backs the collection-selection side of a right-hand image-quality panel. It copies speed-up
 * flags in and runs the custom colour-gamut dialogs, which add, edit and delete entries. It also
 * keeps a set of checkbox properties whose setters tick or untick each other. The gamut methods
 * share SelectColourGamut, ColourGamut_ItemSource and the measured lEDColorGamutInfo. They change
 * the list only through ImageQualityLeft_VM, and after each modal dialog closes they pick the
 * selection again by key. The checkbox setters cascade: colour temperature needs gray level, the
 * overwrite option needs colour temperature, and the mode flags reset the item flags unless
 * ConstValue.Instance.IsEditing is set.
 */
using Common.ImageQuality;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.Log;
using Common.Params;
using Common.Public;
using Common.Public.Models;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace ImageQualityEngine.MVVM
{
    public partial class ImageQualityRight_VM : GalaSoft.MvvmLight.ViewModelBase, IDisposable
    {
        /// <summary>
        /// Only WhiteGray entries have an effect, and other collect types are skipped. If several
        /// WhiteGray entries are present, the last one decides IsColourTemperatureSpeedUp. A null
        /// or empty list leaves every flag as it was.
        /// </summary>
        public void SynSpeedUp(List<Tuple<CollectTypeEnum, bool>> speedUpList)
        {
            if (speedUpList == null || !speedUpList.Any())
            {
                return;
            }

            foreach (var speedUp in speedUpList)
            {

                switch (speedUp.Item1)
                {
                    case CollectTypeEnum.WhiteGray:
                        IsColourTemperatureSpeedUp = speedUp.Item2;
                        break;
                    default:
                        break;
                }
            }
        }

        #region 色域编辑

        private RelayCommand _editcolorcustom;

        /// <summary>
        /// Gets Editcolorcustom.
        /// </summary>
        public RelayCommand Editcolorcustom
        {
            get
            {
                // The command is built on the first get and then reused, so every binding sees the
                // same instance.
                if (_editcolorcustom == null)
                {
                    _editcolorcustom = new RelayCommand(EditColorCustomOp);
                }
                return _editcolorcustom;
            }
        }

        /// <summary>
        /// Opens the gamut dialog prefilled with the selected entry. A callback is attached that
        /// validates the result and swaps it into the list, and the same key is selected again once
        /// the modal dialog returns.
        /// </summary>
        public void EditColorCustomOp()
        {
            // As on the add path, an entry must be selected: it is the one edited. The original
            // gamut (key 0) holds no points to edit.
            if (!(SelectColourGamut?.Value is ColorGamut))
            {
                Controls.MessageBox.NovaMessageBox.ShowError(ModeBase.GetLangStrEx("请选择目标色域", "img_ChooseColor"));
                return;
            }
            AddCustomColourGamut win = new AddCustomColourGamut();
            // All four measured points must be present before an original gamut is handed over. If
            // any is missing, editing still goes ahead without one; the add path shows a warning
            // and stops instead.
            if (lEDColorGamutInfo != null && lEDColorGamutInfo.LEDColorGamnut != null && lEDColorGamutInfo.LEDColorGamnut.RedPoint != null && lEDColorGamutInfo.LEDColorGamnut.GreenPoint != null && lEDColorGamutInfo.LEDColorGamnut.BluePoint != null && lEDColorGamutInfo.LEDColorGamnut.WhitePoint != null)
            {
                // Builds new OneColorPoint objects from the measured values, so the dialog gets
                // its own point instances under key 0. The edit path passes true as the second
                // argument, the add path passes false.
                win.SetOriginalColorGamut(new KeyAndValue() { Key = 0, Value = new ColorGamut() { RedPoint = new OneColorPoint() { Lum = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Lum, X = lEDColorGamutInfo.LEDColorGamnut.RedPoint.X, Y = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Y }, GreenPoint = new OneColorPoint() { Lum = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Lum, X = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.X, Y = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Y }, BluePoint = new OneColorPoint() { Lum = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Lum, X = lEDColorGamutInfo.LEDColorGamnut.BluePoint.X, Y = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Y }, WhitePoint = new OneColorPoint() { Lum = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum, X = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.X, Y = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Y }, Name = "原始色域" }, DispalyName = ModeBase.GetLangStrEx("以原始色域为基准", "img_BaseOriginalColor") }, true, null);
            }
            (win.DataContext as AddCustomColourGamut_VM).Title = ModeBase.GetLangStrEx("编辑自定义色域", "img_editColor");
            // temp keeps the entry chosen before the dialog opened; the callback and the final
            // reselection use its Key. Each grid row's RetrunResult goes to the dialog's own
            // ManualColorGamutReturn. Target points are scaled by 400, so X 0.69, Y 0.3 becomes
            // (276, 120). Each row is pushed through ManualColorGamutReturn with IsMouseUp false,
            // then IsMouseUp is set back to true and SendColor runs. isEdit is true only while
            // this prefill runs.
            var temp = SelectColourGamut;
            (win.DataContext as AddCustomColourGamut_VM).ColorDisName = temp.DispalyName;
            (win.DataContext as AddCustomColourGamut_VM).isEdit = true;
            (win.DataContext as AddCustomColourGamut_VM).ColorGamutGridSource = new List<ColorGamutGrid>() { new ColorGamutGrid() { ColorName = ModeBase.GetLangStrEx("红", "img_Red"), Lum = (temp.Value as ColorGamut).RedPoint.Lum, Cx = (temp.Value as ColorGamut).RedPoint.X, Cy = (temp.Value as ColorGamut).RedPoint.Y, RetrunResult = (win.DataContext as AddCustomColourGamut_VM).ManualColorGamutReturn }, new ColorGamutGrid() { ColorName = ModeBase.GetLangStrEx("绿", "img_Green"), Lum = (temp.Value as ColorGamut).GreenPoint.Lum, Cx = (temp.Value as ColorGamut).GreenPoint.X, Cy = (temp.Value as ColorGamut).GreenPoint.Y, RetrunResult = (win.DataContext as AddCustomColourGamut_VM).ManualColorGamutReturn }, new ColorGamutGrid() { ColorName = ModeBase.GetLangStrEx("蓝", "img_Blue"), Lum = (temp.Value as ColorGamut).BluePoint.Lum, Cx = (temp.Value as ColorGamut).BluePoint.X, Cy = (temp.Value as ColorGamut).BluePoint.Y, RetrunResult = (win.DataContext as AddCustomColourGamut_VM).ManualColorGamutReturn }, new ColorGamutGrid() { ColorName = ModeBase.GetLangStrEx("白", "img_White"), Lum = (temp.Value as ColorGamut).WhitePoint.Lum, Cx = (temp.Value as ColorGamut).WhitePoint.X, Cy = (temp.Value as ColorGamut).WhitePoint.Y, RetrunResult = (win.DataContext as AddCustomColourGamut_VM).ManualColorGamutReturn } };
            (win.DataContext as AddCustomColourGamut_VM).R_TargetGamut = new Point((temp.Value as ColorGamut).RedPoint.X * 400, (temp.Value as ColorGamut).RedPoint.Y * 400);
            (win.DataContext as AddCustomColourGamut_VM).G_TargetGamut = new Point((temp.Value as ColorGamut).GreenPoint.X * 400, (temp.Value as ColorGamut).GreenPoint.Y * 400);
            (win.DataContext as AddCustomColourGamut_VM).B_TargetGamut = new Point((temp.Value as ColorGamut).BluePoint.X * 400, (temp.Value as ColorGamut).BluePoint.Y * 400);
            (win.DataContext as AddCustomColourGamut_VM).IsMouseUp = false;
            (win.DataContext as AddCustomColourGamut_VM).ManualColorGamutReturn((win.DataContext as AddCustomColourGamut_VM).ColorGamutGridSource[0]);
            (win.DataContext as AddCustomColourGamut_VM).ManualColorGamutReturn((win.DataContext as AddCustomColourGamut_VM).ColorGamutGridSource[1]);
            (win.DataContext as AddCustomColourGamut_VM).ManualColorGamutReturn((win.DataContext as AddCustomColourGamut_VM).ColorGamutGridSource[2]);
            (win.DataContext as AddCustomColourGamut_VM).ManualColorGamutReturn((win.DataContext as AddCustomColourGamut_VM).ColorGamutGridSource[3]);
            (win.DataContext as AddCustomColourGamut_VM).IsMouseUp = true;
            (win.DataContext as AddCustomColourGamut_VM).SendColor();
            (win.DataContext as AddCustomColourGamut_VM).isEdit = false;
            (win.DataContext as AddCustomColourGamut_VM).Action = (KeyValue) =>
            {
                // A result that is null, has no value or whose value is not a ColorGamut is logged
                // and dropped, and the list stays unchanged.
                if (KeyValue == null || KeyValue.Value == null || (KeyValue.Value as ColorGamut) == null)
                {
                    LogHelper.WriteLog(new MsgInfo()
                    {
                        Content = "新增自定义色域数据异常。"
                    });
                    return;
                }
                // The name must take under 16 bytes in UTF-8. Five CJK characters at 3 bytes each
                // make 15 and pass; six make 18 and are rejected. A 16-letter ASCII name is also
                // rejected.
                if (Encoding.UTF8.GetBytes((KeyValue.Value as ColorGamut).Name).Length >= 16)
                {
                    Controls.MessageBox.NovaMessageBox.Show(ModeBase.GetLangStrEx("自定义色域名称过长，请重新填写", "img_CustomGamautNameTooLong"), Controls.MessageBox.NovaMessageBoxImage.Error);
                    return;
                }
                // The duplicate check skips the entry being edited (Key equal to temp.Key), so
                // saving under its current name is accepted.
                if (ColourGamut_ItemSource.Any(x => x.Key != temp.Key && x.Value != null && (x.Value as ColorGamut).Name == (KeyValue.Value as ColorGamut).Name))
                {
                    Controls.MessageBox.NovaMessageBox.Show(ModeBase.GetLangStrEx("自定义色域名称重复", "image_customReName"), Controls.MessageBox.NovaMessageBoxImage.Error);
                    return;
                }
                // The result takes the edited entry's key and is then passed to the left view
                // model's delete and add calls, so the list keeps the same key for it.
                KeyValue.Key = temp.Key;
                ImageQualityLeft_VM?.DeleteColourGamut_ItemSource(KeyValue);
                //计算色域覆盖率
                var tuple = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo() { LEDColorGamnut = lEDColorGamutInfo?.LEDColorGamnut, TargetColorGamnut = (ColorGamut)KeyValue.Value });
                // Coverage is worked out against the measured gamut. If lEDColorGamutInfo is null,
                // the request is built with a null LED gamut.
                if (tuple != null)
                {
                    // With Item2 = 0.8532 and name "A", the label becomes "A(85.32%)". When the
                    // tuple is null, the label the dialog produced is kept.
                    KeyValue.DispalyName = (KeyValue.Value as ColorGamut).Name + "(" + (tuple.Item2 * 100).ToString("N2") + "%)";
                }
                ImageQualityLeft_VM?.AddColourGamut_ItemSource(KeyValue);
            };
            // ShowDialog blocks until the dialog closes. The lookup below then finds the refreshed
            // entry by key, or gives null if no entry has that key.
            win.ShowDialog();
            SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == temp.Key);
        }


        private RelayCommand _delcolorcustom;

        /// <summary>
        /// Gets DelColourCustom.
        /// </summary>
        public RelayCommand Delcolorcustom
        {
            get
            {
                if (_delcolorcustom == null)
                {
                    _delcolorcustom = new RelayCommand(DeleteColorCustom);
                }
                return _delcolorcustom;
            }
        }

        /// <summary>
        /// Removes the selected entry through the left view model. It then rebuilds the list with
        /// keys renumbered 0..n-1 in their existing order and selects key 0.
        /// </summary>
        public void DeleteColorCustom()
        {
            KeyAndValue del = SelectColourGamut;
            ImageQualityLeft_VM?.DeleteColourGamut_ItemSource(del);

            ObservableCollection<KeyAndValue> temp = new ObservableCollection<KeyAndValue>();
            int keyIndex = 0;
            // Renumbering keeps keys contiguous. For example, keys 0,1,3 become 0,1,2, which lets
            // the add path use Count as the next free key.
            foreach (var color in ColourGamut_ItemSource)
            {
                // New KeyAndValue objects are created that carry over Value and DispalyName. The
                // objects that were in the list before are no longer in it.
                temp.Add(new KeyAndValue
                {
                    Key = keyIndex,
                    Value = color.Value,
                    DispalyName = color.DispalyName,
                });
                keyIndex++;
            }
            // The old collection is emptied before the property is replaced. temp already holds
            // its own objects, so clearing does not affect the new list.
            ColourGamut_ItemSource.Clear();
            ColourGamut_ItemSource = temp;
            SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 0);
            RaisePropertyChanged("DeleteColorCustom");
        }

        /// <summary>
        /// targetColor 为导入色域是传参
        /// </summary>
        public void OpColorCustom(KeyAndValue targetColor = null)
        {
            // Adds a new custom gamut. targetColor, when given, is passed through to the dialog
            // with the original gamut. A selection is required, and its key is what gets selected
            // again if nothing is added.
            AddCustomColourGamut win = new AddCustomColourGamut();
            if (SelectColourGamut == null)
            {
                Controls.MessageBox.NovaMessageBox.ShowError(ModeBase.GetLangStrEx("请选择目标色域", "img_ChooseColor"));
                return;
            }
            int keyIndex = SelectColourGamut.Key;
            // A new gamut is only offered once all four measured points exist. Otherwise a warning
            // is shown and no dialog opens.
            if (lEDColorGamutInfo != null && lEDColorGamutInfo.LEDColorGamnut != null && lEDColorGamutInfo.LEDColorGamnut.RedPoint != null && lEDColorGamutInfo.LEDColorGamnut.GreenPoint != null && lEDColorGamutInfo.LEDColorGamnut.BluePoint != null && lEDColorGamutInfo.LEDColorGamnut.WhitePoint != null)
            {
                win.SetOriginalColorGamut(new KeyAndValue() { Key = 0, Value = new ColorGamut() { RedPoint = new OneColorPoint() { Lum = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Lum, X = lEDColorGamutInfo.LEDColorGamnut.RedPoint.X, Y = lEDColorGamutInfo.LEDColorGamnut.RedPoint.Y }, GreenPoint = new OneColorPoint() { Lum = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Lum, X = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.X, Y = lEDColorGamutInfo.LEDColorGamnut.GreenPoint.Y }, BluePoint = new OneColorPoint() { Lum = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Lum, X = lEDColorGamutInfo.LEDColorGamnut.BluePoint.X, Y = lEDColorGamutInfo.LEDColorGamnut.BluePoint.Y }, WhitePoint = new OneColorPoint() { Lum = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Lum, X = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.X, Y = lEDColorGamutInfo.LEDColorGamnut.WhitePoint.Y }, Name = "原始色域" }, DispalyName = ModeBase.GetLangStrEx("以原始色域为基准", "img_BaseOriginalColor") }, false, targetColor);
                // The dialog's own list is set to the entry with the same key as the current
                // selection here.
                win.vm.SelectColourGamut = win.vm.ColourGamut_ItemSource.FirstOrDefault(x => x.Key == SelectColourGamut.Key);
                (win.DataContext as AddCustomColourGamut_VM).Action = (KeyValue) =>
                {
                    // An invalid result is logged and ignored, so keyIndex keeps the previous key.
                    if (KeyValue == null || KeyValue.Value == null || (KeyValue.Value as ColorGamut) == null)
                    {
                        LogHelper.WriteLog(new MsgInfo()
                        {
                            Content = "新增自定义色域数据异常。"
                        });
                        return;
                    }
                    // Unlike the edit path, no entry is excluded here, and the name's byte length
                    // is not checked.
                    if (ColourGamut_ItemSource.Any(x => x.Value != null && (x.Value as ColorGamut).Name == (KeyValue.Value as ColorGamut).Name))
                    {
                        Controls.MessageBox.NovaMessageBox.Show(ModeBase.GetLangStrEx("自定义色域名称重复", "image_customReName"), Controls.MessageBox.NovaMessageBoxImage.Error);
                        return;
                    }
                    // The new key is the current count, which stays unused because
                    // DeleteColorCustom keeps keys contiguous. Key is written before the limit
                    // test, so a rejected result still has its Key changed.
                    KeyValue.Key = ColourGamut_ItemSource.Count();
                    // Keys up to 28 are accepted, so the list holds at most 29 entries including
                    // key 0. With 29 entries the count is 29 and the add is refused.
                    if (KeyValue.Key > 28)
                    {
                        Controls.MessageBox.NovaMessageBox.Show(ModeBase.GetLangStrEx("添加自定义色域过多，请删除后添加", "img_AddColorMore"), Controls.MessageBox.NovaMessageBoxImage.Error);
                        return;
                    }
                    //计算色域覆盖率
                    var tuple = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo() { LEDColorGamnut = lEDColorGamutInfo.LEDColorGamnut, TargetColorGamnut = (ColorGamut)KeyValue.Value });
                    if (tuple != null)
                    {
                        KeyValue.DispalyName = (KeyValue.Value as ColorGamut).Name + "(" + (tuple.Item2 * 100).ToString("N2") + "%)";
                    }
                    ImageQualityLeft_VM?.AddColourGamut_ItemSource(KeyValue);
                    // Recording the new key makes the lookup after ShowDialog select the entry
                    // that was just added.
                    keyIndex = KeyValue.Key;
                };
                win.ShowDialog();
                SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == keyIndex);
            }
            else
            {
                Controls.MessageBox.NovaMessageBox.Show(ModeBase.GetLangStrEx("请先进行色域采集", "img_PlsCollectGamautFirst"), Controls.MessageBox.NovaMessageBoxImage.Warning);
            }
        }

        #endregion

        #region 左侧复选、自动、手动、高级复选框选中后，相关采集项绑定属性


        public bool IsEnbleEdit
        {
            get { return isEnbleEdit; }
            set { isEnbleEdit = value; RaisePropertyChanged("IsEnbleEdit"); }
        }

        private bool targetGamutIsOpen;
        public bool TargetGamutIsOpen
        {
            get => targetGamutIsOpen;
            set { targetGamutIsOpen = value; RaisePropertyChanged("TargetGamutIsOpen"); }
        }

        private bool targetGamutIsEnable = true;
        public bool TargetGamutIsEnable
        {
            get => targetGamutIsEnable;
            set { targetGamutIsEnable = value; RaisePropertyChanged("TargetGamutIsEnable"); }
        }

        /// <summary>
        /// Defaults to true, so the automatic mode starts selected.
        /// </summary>
        private bool isAutoSelect = true;
        public bool IsAutoSelect
        {
            get { return isAutoSelect; }
            // Setting true outside editing ticks every collect item. Setting false, or any set
            // while ConstValue.Instance.IsEditing is true, changes only this flag.
            set
            {
                isAutoSelect = value;
                if (value && !ConstValue.Instance.IsEditing)
                {
                    SelectAllSubCheckBoxes();
                }
                RaisePropertyChanged("IsAutoSelect");
            }
        }

        /// <summary>
        /// IsColourGamutSelect goes through its own setter, so when IsManualSelect is false this
        /// drops the manual default gamut. Ticking colour temperature also re-ticks gray level, and
        /// the overwrite option is always cleared.
        /// </summary>
        private void SelectAllSubCheckBoxes()
        {
            // 自动模式下，子项全选
            IsColourGamutSelect = true;
            IsBrightnessSelect = true;
            IsGrayLevelSelect = true;
            IsColorTemperatureSelect = true;
            IsColorTemperatureOverwriteSelect = false;

            // Only the enabled state is set for low-gray calibration; IsLowGrayMGSelect is not
            // ticked here.
            if (IsLowGrayMGVisibility == System.Windows.Visibility.Visible)
            {
                IsLowGrayMGEnable = true;
            }
        }

        private bool isManualSelect = false;
        public bool IsManualSelect
        {
            get { return isManualSelect; }
            // Outside editing, ticking manual mode clears every item. Clearing gray level also
            // recomputes low-gray enable from the collected data, and clearing the gamut drops
            // O_DefaultColorGamut and its grid, so the user must tick the gamut again to rebuild
            // them.
            set
            {
                isManualSelect = value;
                if (value && !ConstValue.Instance.IsEditing)
                {
                    IsBrightnessSelect = false;
                    IsGrayLevelSelect = false;
                    IsColorTemperatureSelect = false;
                    IsColorTemperatureOverwriteSelect = false;
                    IsColourGamutSelect = false;
                    IsLowGrayMGSelect = false;
                }
                RaisePropertyChanged("IsManualSelect");
            }
        }

        /// <summary>
        /// Applies a typed point to the manual default gamut. O_DefaultColorGamut must already
        /// exist, which ticking the gamut in manual mode ensures.
        /// </summary>
        private void ManualColorGamutReturn(ColorGamutGrid colorGamutGrid)
        {
            bool judgePointValid = false;
            LEDColorType color = default(LEDColorType);
            // A point that BoundaryHelper judges invalid leaves every value unchanged.
            BoundaryHelper.Instance.JudgePointValid(new System.Drawing.PointF((float)colorGamutGrid.Cx, (float)colorGamutGrid.Cy), out judgePointValid, out color);
            if (!judgePointValid)
            {
                return;
            }
            // Rows are matched by their localized colour name, so the names must come from the
            // same lookup used to build the grid. The white row matches no branch and is ignored.
            if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("红", "img_Red"))
            {
                // Scaled by 400 like the target points: Cx 0.69, Cy 0.3 becomes (276, 120). The
                // Lum typed in the row is not used; the fixed value below replaces it.
                R_OriginalGamut = new Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
                O_DefaultColorGamut.RedPoint = new OneColorPoint()
                {
                    X = colorGamutGrid.Cx,
                    Y = colorGamutGrid.Cy,
                    Lum = 809.06
                };
            }
            else if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("绿", "img_Green"))
            {
                G_OriginalGamut = new Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
                O_DefaultColorGamut.GreenPoint = new OneColorPoint()
                {
                    X = colorGamutGrid.Cx,
                    Y = colorGamutGrid.Cy,
                    Lum = 1796.57
                };
            }
            else if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("蓝", "img_Blue"))
            {
                B_OriginalGamut = new Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
                O_DefaultColorGamut.BluePoint = new OneColorPoint()
                {
                    X = colorGamutGrid.Cx,
                    Y = colorGamutGrid.Cy,
                    Lum = 291.38
                };
            }
        }

        private bool isAdvanceSelect = false;
        /// <summary>
        /// Outside editing, this keeps only gray level ticked and enables low-gray calibration when
        /// it is visible. Its selection is left as it was. Clearing the gamut here also drops the
        /// manual default gamut.
        /// </summary>
        public bool IsAdvanceSelect
        {
            get { return isAdvanceSelect; }
            set
            {
                isAdvanceSelect = value;
                if (value && !ConstValue.Instance.IsEditing)
                {
                    IsBrightnessSelect = false;
                    IsGrayLevelSelect = true;
                    IsColorTemperatureSelect = false;
                    IsColorTemperatureOverwriteSelect = false;
                    IsColourGamutSelect = false;
                    if (IsLowGrayMGVisibility == System.Windows.Visibility.Visible)
                    {
                        IsLowGrayMGEnable = true;
                    }
                }

                RaisePropertyChanged("IsAdvanceSelect");
            }
        }

        private bool isColourGamutSelect = false;
        /// <summary>
        /// 色域复选
        /// </summary>
        public bool IsColourGamutSelect
        {
            get { return isColourGamutSelect; }
            set
            {
                // The field is stored first, so the cascade below and any setter it calls see the
                // new value.
                isColourGamutSelect = value;
                // The manual default gamut and its grid are created only when this item is ticked
                // in manual mode. Both are created only when missing, so a tick while they exist
                // keeps their values.
                if (value && IsManualSelect)
                {
                    if (O_DefaultColorGamut == null)
                    {
                        O_DefaultColorGamut = new ColorGamut();
                        O_DefaultColorGamut.RedPoint = new OneColorPoint()
                        {
                            X = 0.69,
                            Y = 0.3,
                            Lum = 809.06
                        };
                        O_DefaultColorGamut.GreenPoint = new OneColorPoint()
                        {
                            X = 0.17,
                            Y = 0.73,
                            Lum = 1796.57
                        };
                        O_DefaultColorGamut.BluePoint = new OneColorPoint()
                        {
                            X = 0.13,
                            Y = 0.08,
                            Lum = 291.38
                        };
                        // The white point starts as the mix of the three points above.
                        O_DefaultColorGamut.WhitePoint = new OneColorPoint()
                        {
                            X = 0.3128,
                            Y = 0.3292,
                            Lum = 2897.01
                        };
                    }
                    // The grid is built from O_DefaultColorGamut whenever there is none; an
                    // untick drops it together with O_DefaultColorGamut, so the two agree.
                    if (ColorGamutGridSource_Manual == null)
                    {
                        // Every row, white included, sends its edits to ManualLEDColorGamutReturn.
                        ColorGamutGridSource_Manual = new List<ColorGamutGrid>
                        {
                            new ColorGamutGrid()
                            {
                                ColorName = ModeBase.GetLangStrEx("红", "img_Red"),
                                Lum = O_DefaultColorGamut.RedPoint.Lum,
                                Cx = O_DefaultColorGamut.RedPoint.X,
                                Cy = O_DefaultColorGamut.RedPoint.Y,
                                RetrunResult = ManualLEDColorGamutReturn,
                            },
                            new ColorGamutGrid()
                            {
                                ColorName = ModeBase.GetLangStrEx("绿", "img_Green"),
                                Lum = O_DefaultColorGamut.GreenPoint.Lum,
                                Cx = O_DefaultColorGamut.GreenPoint.X,
                                Cy = O_DefaultColorGamut.GreenPoint.Y,
                                RetrunResult = ManualLEDColorGamutReturn,
                            },
                              new ColorGamutGrid()
                            {
                                ColorName = ModeBase.GetLangStrEx("蓝", "img_Blue"),
                                Lum = O_DefaultColorGamut.BluePoint.Lum,
                                Cx = O_DefaultColorGamut.BluePoint.X,
                                Cy = O_DefaultColorGamut.BluePoint.Y,
                                RetrunResult = ManualLEDColorGamutReturn,
                            },
                              new ColorGamutGrid()
                            {
                                ColorName = ModeBase.GetLangStrEx("白", "img_White"),
                                Lum = O_DefaultColorGamut.WhitePoint.Lum,
                                Cx = O_DefaultColorGamut.WhitePoint.X,
                                Cy = O_DefaultColorGamut.WhitePoint.Y,
                                RetrunResult = ManualLEDColorGamutReturn,
                            }
                        };
                    }

                }
                else
                {
                    // Unticking, or ticking outside manual mode, drops the manual default gamut and
                    // its grid. A later manual tick recreates both with the default points.
                    O_DefaultColorGamut = null;
                    ColorGamutGridSource_Manual = null;
                }
                // Listeners are notified only after O_DefaultColorGamut and the grid match the new
                // state.
                RaisePropertyChanged("IsColourGamutSelect");
            }
        }
        private bool isBrightnessSelect = false;
        /// <summary>
        /// 亮度复选
        /// </summary>
        public bool IsBrightnessSelect
        {
            get { return isBrightnessSelect; }
            set
            {
                // BrightnessBur always follows this flag, true when ticked and false otherwise.
                isBrightnessSelect = value;
                if (value)
                {
                    BrightnessBur = true;
                }
                else
                {
                    BrightnessBur = false;
                }
                RaisePropertyChanged("IsBrightnessSelect");
            }
        }
        private bool isGrayLevelSelect = false;
        /// <summary>
        /// 灰阶复选
        /// </summary>
        public bool IsGrayLevelSelect
        {
            get { return isGrayLevelSelect; }
            set
            {
                // Clearing gray level also clears colour temperature, and that clears the
                // overwrite option. Ticking gray level never ticks colour temperature back.
                isGrayLevelSelect = value;
                if (!value)
                {
                    IsColorTemperatureSelect = false;
                    // 如果已采集的数据中没有 LowGrayMagnitudes，则 IsLowGrayMGSelect 始终为 false；如果有数据，则取消勾选“灰阶”后，允许用户手动单独勾选“低灰场校准”，否则，将无法选择
                    if (imageEngineCollectInfo != null && imageEngineCollectInfo.FineGrayInfo != null && imageEngineCollectInfo.FineGrayInfo.Magnitudes != null && imageEngineCollectInfo.FineGrayInfo.Magnitudes.Count() > 0 && isLowGrayMGVisibility == System.Windows.Visibility.Visible)
                    {
                        IsLowGrayMGEnable = true;
                    }
                    else
                    {
                        IsLowGrayMGEnable = false;
                        IsLowGrayMGSelect = false;
                    }
                }

                // Ticking only enables low-gray calibration when it is visible. The enable state
                // is computed at this point and not again when the visibility changes later.
                if (value && isLowGrayMGVisibility == Visibility.Visible)
                {
                    IsLowGrayMGEnable = true;
                }
                RaisePropertyChanged("IsGrayLevelSelect");
            }
        }
        private bool isColorTemperatureSelect = false;
        /// <summary>
        /// 色温复选
        /// </summary>
        public bool IsColorTemperatureSelect
        {
            get { return isColorTemperatureSelect; }
            set
            {
                // Ticking sets gray level, whose setter does not call back here when given true,
                // so the cascade ends there. Unticking clears only the overwrite option.
                isColorTemperatureSelect = value;
                if (value)
                {
                    IsGrayLevelSelect = value;
                }
                else
                {
                    IsColorTemperatureOverwriteSelect = false;
                }
                RaisePropertyChanged("IsColorTemperatureSelect");
            }
        }
        private bool isColorTemperatureOverwriteSelect = false;
        /// <summary>
        /// 色温复选
        /// </summary>
        public bool IsColorTemperatureOverwriteSelect
        {
            get { return isColorTemperatureOverwriteSelect; }
            set
            {
                // Ticking the overwrite option ticks colour temperature, and through it gray
                // level. Unticking changes only this flag.
                if (value)
                {
                    IsColorTemperatureSelect = value;
                    isColorTemperatureOverwriteSelect = value;
                }
                isColorTemperatureOverwriteSelect = value;
                RaisePropertyChanged("IsColorTemperatureOverwriteSelect");
            }
        }

        #endregion



        public double X
        {
            get { return x; }
            set { x = value; RaisePropertyChanged("X"); }
        }


        public double Y
        {
            get { return y; }
            set { y = value; RaisePropertyChanged("Y"); }
        }

        private Visibility _isCollectionSpeedUpVisibility = Visibility.Visible;
        public Visibility IsCollectionSpeedUpVisibility
        {
            get => _isCollectionSpeedUpVisibility;
            set { _isCollectionSpeedUpVisibility = value; RaisePropertyChanged("IsCollectionSpeedUpVisibility"); }
        }
        private Visibility _isPAMVisibility = Visibility.Collapsed;
        public Visibility IsPAMVisibility
        {
            get => _isPAMVisibility;
            set { _isPAMVisibility = value; RaisePropertyChanged("IsPAMVisibility"); }
        }
        /// <summary>
        /// Starts hidden, so low-gray calibration stays disabled until the view makes it visible.
        /// </summary>
        private Visibility isLowGrayMGVisibility = Visibility.Hidden;

        public Visibility IsLowGrayMGVisibility
        {
            get => isLowGrayMGVisibility;
            set
            {
                isLowGrayMGVisibility = value;
                RaisePropertyChanged("IsLowGrayMGVisibility");
            }
        }
        private bool isLowGrayMGSelect;

        public bool IsLowGrayMGSelect
        {
            get => isLowGrayMGSelect;
            set
            {
                // The selection is stored without checking IsLowGrayMGEnable; the gray-level and
                // manual setters are what keep the two consistent.
                isLowGrayMGSelect = value;
                RaisePropertyChanged("IsLowGrayMGSelect");
            }
        }
        private bool isLowGrayMGEnable;

        public bool IsLowGrayMGEnable
        {
            get => isLowGrayMGEnable;
            set
            {
                isLowGrayMGEnable = value;
                RaisePropertyChanged("IsLowGrayMGEnable");
            }
        }
    }
}

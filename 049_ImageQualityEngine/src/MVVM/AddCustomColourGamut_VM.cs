/*
 * Backs a dialog for defining a custom colour gamut. The caller supplies a measured gamut, which
 * is listed alongside nine preset targets, and the user edits red, green, blue and white
 * chromaticity and luminance through a four-row grid and three chart points. Grid rows and chart
 * points mirror each other through a factor of 400. Each edit to a primary recomputes the white
 * row, and when the mouse is up the code sends a matrix derived from the original and target
 * gamuts to the selected equipment on a pool thread. SetOriginalColorGamut must run first or
 * nothing is sent, and Affirm hands the named result back through Action.
 */
using Common.ImageQuality.CommonData;
using Common.Log;
using Common.Public.Models;
using ImageQuality;
using LangStrResource;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ImageQualityEngine.MVVM
{
    /// <summary>
    /// View model for the custom-gamut dialog. Grid rows are addressed by position everywhere: 0 is
    /// red, 1 is green, 2 is blue and 3 is white, matching the order built in the SelectColourGamut
    /// setter.
    /// </summary>
    public class AddCustomColourGamut_VM : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// 默认传入的ColorGamut r
        /// </summary>
        public ColorGamut O_DefaultColorGamut;
        private ColorGamut _defaultColorGamut;

        /// <summary>
        /// Fills the gamut list and selects an initial target. If the first argument is null or its
        /// Value is not a ColorGamut, nothing changes, and the list and original gamut stay unset,
        /// so SendColor keeps returning early. An optional targetColor picks the list entry with
        /// the same Key and shows the target's gamut in the grid while that entry keeps its preset
        /// values.
        /// </summary>
        public void SetOriginalColorGamut(KeyAndValue OriginalColorGamut, KeyAndValue targetColor = null)
        {
            // The pattern cast yields null for a null argument or a Value of another type, so one
            // check covers both.
            var colorGamut = OriginalColorGamut?.Value as ColorGamut;
            if (colorGamut != null)
            {
                // The measured gamut is kept as the source side of every matrix that SendColor
                // computes.
                _originalColorGamut = OriginalColorGamut.Value as ColorGamut;
                ColourGamut_ItemSource = new ObservableCollection<KeyAndValue>();
                // The original entry goes in first with whatever Key it already carries; the
                // presets below use keys 1 to 9.
                ColourGamut_ItemSource.Add(OriginalColorGamut);
                // Each preset keeps the original's luminance for every primary and for white, and
                // replaces only the x and y chromaticity. Choosing a preset therefore changes
                // colour coordinates but not brightness targets.
                ColourGamut_ItemSource.Add(new KeyAndValue()
                {
                    Key = 1,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.RedPoint.Lum,
                            X = 0.64,
                            Y = 0.33
                        },
                        GreenPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.GreenPoint.Lum,
                            X = 0.3,
                            Y = 0.6
                        },
                        BluePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.BluePoint.Lum,
                            X = 0.15,
                            Y = 0.06
                        },
                        WhitePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.WhitePoint.Lum,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "Rec.709",
                    },
                    DispalyName = ModeBase.GetLangStrEx("以Rec.709为基准", "img_BaseRec.709"),
                });
                // Same pattern: fixed chromaticity from the named preset, luminance copied from
                // the original gamut.
                ColourGamut_ItemSource.Add(new KeyAndValue()
                {
                    Key = 2,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.RedPoint.Lum,
                            X = 0.708,
                            Y = 0.292
                        },
                        GreenPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.GreenPoint.Lum,
                            X = 0.170,
                            Y = 0.797
                        },
                        BluePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.BluePoint.Lum,
                            X = 0.131,
                            Y = 0.046
                        },
                        WhitePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.WhitePoint.Lum,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "Rec.2020",
                    },
                    DispalyName = ModeBase.GetLangStrEx("以Rec.2020为基准", "img_BaseRec.2020"),
                });
                // Same pattern as the entries above, with key 3.
                ColourGamut_ItemSource.Add(new KeyAndValue()
                {
                    Key = 3,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.RedPoint.Lum,
                            X = 0.630,
                            Y = 0.340
                        },
                        GreenPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.GreenPoint.Lum,
                            X = 0.310,
                            Y = 0.595
                        },
                        BluePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.BluePoint.Lum,
                            X = 0.155,
                            Y = 0.070
                        },
                        WhitePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.WhitePoint.Lum,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "Rec.601-525",
                    },
                    DispalyName = ModeBase.GetLangStrEx("以Rec.601-525为基准", "img_BaseRec.601-525"),
                });
                // Same pattern, key 4.
                ColourGamut_ItemSource.Add(new KeyAndValue()
                {
                    Key = 4,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.RedPoint.Lum,
                            X = 0.640,
                            Y = 0.330
                        },
                        GreenPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.GreenPoint.Lum,
                            X = 0.290,
                            Y = 0.600
                        },
                        BluePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.BluePoint.Lum,
                            X = 0.150,
                            Y = 0.060
                        },
                        WhitePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.WhitePoint.Lum,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "Rec.601-625",
                    },
                    DispalyName = ModeBase.GetLangStrEx("以Rec.601-625为基准", "img_BaseRec.601-625"),
                });
                // Key 5 is the entry selected by default when no targetColor is given.
                ColourGamut_ItemSource.Add(new KeyAndValue()
                {
                    Key = 5,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.RedPoint.Lum,
                            X = 0.680,
                            Y = 0.320
                        },
                        GreenPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.GreenPoint.Lum,
                            X = 0.265,
                            Y = 0.690
                        },
                        BluePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.BluePoint.Lum,
                            X = 0.150,
                            Y = 0.060
                        },
                        WhitePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.WhitePoint.Lum,
                            X = 0.314,
                            Y = 0.351
                        },
                        Name = "DCI-P3",
                    },
                    DispalyName = ModeBase.GetLangStrEx("以DCI-P3为基准", "img_BaseDCI-P3"),
                });
                // Same pattern, key 6; its white point differs from most other entries.
                ColourGamut_ItemSource.Add(new KeyAndValue()
                {
                    Key = 6,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.RedPoint.Lum,
                            X = 0.670,
                            Y = 0.330
                        },
                        GreenPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.GreenPoint.Lum,
                            X = 0.210,
                            Y = 0.710
                        },
                        BluePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.BluePoint.Lum,
                            X = 0.140,
                            Y = 0.080
                        },
                        WhitePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.WhitePoint.Lum,
                            X = 0.310,
                            Y = 0.316
                        },
                        Name = "NTSC",
                    },
                    DispalyName = ModeBase.GetLangStrEx("以NTSC为基准", "img_BaseNTSC"),
                });
                // Same pattern, key 7.
                ColourGamut_ItemSource.Add(new KeyAndValue()
                {
                    Key = 7,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.RedPoint.Lum,
                            X = 0.625,
                            Y = 0.340
                        },
                        GreenPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.GreenPoint.Lum,
                            X = 0.280,
                            Y = 0.595
                        },
                        BluePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.BluePoint.Lum,
                            X = 0.155,
                            Y = 0.070
                        },
                        WhitePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.WhitePoint.Lum,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "PAL",
                    },
                    DispalyName = ModeBase.GetLangStrEx("以PAL为基准", "img_BasePAL"),
                });
                // Same pattern, key 8.
                ColourGamut_ItemSource.Add(new KeyAndValue()
                {
                    Key = 8,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.RedPoint.Lum,
                            X = 0.640,
                            Y = 0.330
                        },
                        GreenPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.GreenPoint.Lum,
                            X = 0.210,
                            Y = 0.710
                        },
                        BluePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.BluePoint.Lum,
                            X = 0.150,
                            Y = 0.060
                        },
                        WhitePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.WhitePoint.Lum,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "AdobeRGB",
                    },
                    DispalyName = ModeBase.GetLangStrEx("以AdobeRGB为基准", "img_BaseAdobeRGB"),
                });
                // Same pattern, key 9, the last preset.
                ColourGamut_ItemSource.Add(new KeyAndValue()
                {
                    Key = 9,
                    Value = new ColorGamut()
                    {
                        RedPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.RedPoint.Lum,
                            X = 0.640,
                            Y = 0.330
                        },
                        GreenPoint = new OneColorPoint()
                        {
                            Lum = colorGamut.GreenPoint.Lum,
                            X = 0.300,
                            Y = 0.600
                        },
                        BluePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.BluePoint.Lum,
                            X = 0.150,
                            Y = 0.060
                        },
                        WhitePoint = new OneColorPoint()
                        {
                            Lum = colorGamut.WhitePoint.Lum,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "sRGB",
                    },
                    DispalyName = ModeBase.GetLangStrEx("以sRGB为基准", "img_BasesRGB"),
                });
                // The collection is rebuilt from its own items and assigned again through the
                // property, which raises the change notification with a new instance.
                ColourGamut_ItemSource = new ObservableCollection<KeyAndValue>(ColourGamut_ItemSource);
                // Both stay null in the default branch, and the restore step further down uses
                // that null to skip putting a preset value back.
                KeyAndValue presetEntry = null;
                ColorGamut presetGamut = null;
                // Assigning SelectColourGamut runs its setter, which rebuilds the grid, moves the
                // chart points and sends the colour once.
                if (targetColor == null)
                    SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == 5);
                else
                {
                    // Matched by Key only, so a target whose Key is not in the list yields null
                    // here.
                    presetEntry = ColourGamut_ItemSource.FirstOrDefault(x => x.Key == targetColor.Key);
                    // The list entry holds the target's gamut while the setter loads and sends it.
                    // The preset value is put back once the chart points below are set.
                    presetGamut = presetEntry.Value as ColorGamut;
                    presetEntry.Value = targetColor.Value;
                    SelectColourGamut = presetEntry;
                }
                // The chart points are set again from the selected entry's value, which still
                // holds the target at this point. X and Y are scaled by 400; for example, a red x
                // of 0.64 and y of 0.33 become the point (256, 132).
                System.Windows.Point pointGamut = new System.Windows.Point
                    (((ColorGamut)SelectColourGamut.Value).RedPoint.X * 400,
                    ((ColorGamut)SelectColourGamut.Value).RedPoint.Y * 400);
                // Through its setter this also writes 256/400 = 0.64 back into grid row 0, so grid
                // and chart agree.
                R_TargetGamut = pointGamut;
                // The FX twin only stores and notifies; it never touches the grid.
                R_TargetGamutFX = pointGamut;
                pointGamut = new System.Windows.Point
                   (((ColorGamut)SelectColourGamut.Value).GreenPoint.X * 400,
                   ((ColorGamut)SelectColourGamut.Value).GreenPoint.Y * 400);
                G_TargetGamut = pointGamut;
                G_TargetGamutFX = pointGamut;
                pointGamut = new System.Windows.Point
                  (((ColorGamut)SelectColourGamut.Value).BluePoint.X * 400,
                  ((ColorGamut)SelectColourGamut.Value).BluePoint.Y * 400);
                B_TargetGamut = pointGamut;
                B_TargetGamutFX = pointGamut;
                // Runs only on the targetColor path, where the entry's value was swapped above.
                if (presetEntry != null)
                    presetEntry.Value = presetGamut;
                // Clearing the name makes the user type one before Affirm passes the empty-name
                // check.
                ColorDisName = null;
            }
        }
        /// <summary>
        /// Highlight brush used to mark a luminance or coordinate cell that fails a check.
        /// </summary>
        SolidColorBrush yellowBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9E2D"));
        /// <summary>
        /// While false, SendColor returns without sending. The selection setter holds it false
        /// across its four row updates so that only one send happens at the end.
        /// </summary>
        public bool IsMouseUp = true;//判断是否鼠标按下状态
        /// <summary>
        /// 传入的原始色域数据
        /// </summary>
        private ColorGamut _originalColorGamut = null;
        /// <summary>
        /// 判断当前是否选择了自定义色域
        /// </summary>
        public bool isEdit = false;
        /// <summary>
        /// 设定输入框的值
        /// </summary>
        public bool isSend = true;

        private string title;
        /// <summary>
        /// 弹框标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged("Title"); }
        }

        /// <summary>
        /// Always four rows once set, in red, green, blue, white order; the chart-point setters,
        /// SendColor, OpColorAssess and GetWhiteColorPoint all index it by position.
        /// </summary>
        private List<ColorGamutGrid> colorGamutGridSource;
        /// <summary>
        /// 色彩调整的四维数据
        /// </summary>
        public List<ColorGamutGrid> ColorGamutGridSource
        {
            get { return colorGamutGridSource; }
            set { colorGamutGridSource = value; RaisePropertyChanged("ColorGamutGridSource"); }
        }

        public AddCustomColourGamut_VM()
        {
        }

        /// <summary>
        /// The list entry currently shown in the grid; its Value is cast to ColorGamut without a
        /// check wherever it is used.
        /// </summary>
        private KeyAndValue selectColourGamut;
        /// <summary>
        /// 当前选中的色域
        /// </summary>
        public KeyAndValue SelectColourGamut
        {
            get { return selectColourGamut; }
            // A null assignment is ignored and keeps the previous selection.
            set
            {
                if (value == null)
                    return;
                selectColourGamut = value;
                // Blocks the white-point recalculation while the four rows are replayed below, so
                // white keeps the value carried by the chosen gamut.
                isEdit = true;
                // Each row gets ManualColorGamutReturn as its callback, so later edits in a row
                // come back through that method with the row itself.
                ColorGamutGridSource = new List<ColorGamutGrid>()
                {
                    new ColorGamutGrid(){ColorName=ModeBase.GetLangStrEx("红","img_Red"),
                        Lum=((ColorGamut)value.Value).RedPoint.Lum,
                        Cx= ((ColorGamut)value.Value).RedPoint.X,
                        Cy= ((ColorGamut)value.Value).RedPoint.Y,RetrunResult=ManualColorGamutReturn },
                     new ColorGamutGrid(){ColorName=ModeBase.GetLangStrEx("绿","img_Green"),
                        Lum=((ColorGamut)value.Value).GreenPoint.Lum,
                     Cx= ((ColorGamut)value.Value).GreenPoint.X,
                        Cy= ((ColorGamut)value.Value).GreenPoint.Y,RetrunResult=ManualColorGamutReturn},
                     new ColorGamutGrid(){ColorName=ModeBase.GetLangStrEx("蓝","img_Blue"),
                        Lum=((ColorGamut)value.Value).BluePoint.Lum,
                        Cx=((ColorGamut)value.Value).BluePoint.X,
                        Cy=((ColorGamut)value.Value).BluePoint.Y,RetrunResult=ManualColorGamutReturn},
                     new ColorGamutGrid(){ColorName=ModeBase.GetLangStrEx("白","img_White"),
                        Lum=((ColorGamut)value.Value).WhitePoint.Lum,
                        Cx= ((ColorGamut)value.Value).WhitePoint.X,
                        Cy=((ColorGamut)value.Value).WhitePoint.Y,RetrunResult=ManualColorGamutReturn},
                };
                // Moves the three chart points to the new gamut; each setter also writes the
                // scaled-back values into the grid just created.
                System.Windows.Point pointGamut = new System.Windows.Point
                    (((ColorGamut)value.Value).RedPoint.X * 400,
                    ((ColorGamut)value.Value).RedPoint.Y * 400);
                R_TargetGamut = pointGamut;
                R_TargetGamutFX = pointGamut;
                pointGamut = new System.Windows.Point
                   (((ColorGamut)value.Value).GreenPoint.X * 400,
                   ((ColorGamut)value.Value).GreenPoint.Y * 400);
                G_TargetGamut = pointGamut;
                G_TargetGamutFX = pointGamut;
                pointGamut = new System.Windows.Point
                  (((ColorGamut)value.Value).BluePoint.X * 400,
                  ((ColorGamut)value.Value).BluePoint.Y * 400);
                B_TargetGamut = pointGamut;
                B_TargetGamutFX = pointGamut;

                // Replaying the four rows validates and colours every cell. SendColor is
                // suppressed during the replay by IsMouseUp and is called once afterwards.
                IsMouseUp = false;
                ManualColorGamutReturn(ColorGamutGridSource[0]);
                ManualColorGamutReturn(ColorGamutGridSource[1]);
                ManualColorGamutReturn(ColorGamutGridSource[2]);
                ManualColorGamutReturn(ColorGamutGridSource[3]);
                IsMouseUp = true;
                // Raised after the grid and points are in place, so bindings read a complete
                // state.
                RaisePropertyChanged("SelectColourGamut");
                // The single send for the whole change, now that IsMouseUp is true again.
                SendColor();
                // Edits made after this point recompute white whenever a primary changes.
                isEdit = false;
            }
        }

        /// <summary>
        /// Name the user gives the custom gamut; OpColorAssess checks it before building the
        /// result.
        /// </summary>
        public string colorDisName;
        /// <summary>
        /// 自定义色域名称
        /// </summary>
        public string ColorDisName
        {
            get { return colorDisName; }
            set { colorDisName = value; RaisePropertyChanged("ColorDisName"); }
        }

        /// <summary>
        /// Entry 0 is the original gamut and entries with keys 1 to 9 are presets; SendColor sends
        /// nothing while it is null or empty.
        /// </summary>
        private ObservableCollection<KeyAndValue> colourGamut_ItemSource;
        /// <summary>
        /// 色域数据源
        /// </summary>
        public ObservableCollection<KeyAndValue> ColourGamut_ItemSource
        {
            get { return colourGamut_ItemSource; }
            set { colourGamut_ItemSource = value; RaisePropertyChanged("ColourGamut_ItemSource"); }
        }

        /// <summary>
        /// 回参带出去的回调函数
        /// </summary>
        public Action<KeyAndValue> Action { get; set; }

        /// <summary>
        /// Created on first read and then reused for the lifetime of the view model.
        /// </summary>
        private GalaSoft.MvvmLight.Command.RelayCommand _affirm;
        /// <summary>
        /// 确认执行命令
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand Affirm
        {
            get
            {
                if (_affirm == null)
                {
                    _affirm = new GalaSoft.MvvmLight.Command.RelayCommand(
                        OpColorAssess);
                }
                return _affirm;
            }
        }

        /// <summary>
        /// Validates the name, then copies the grid into a new entry. A name that is empty or that
        /// takes 16 or more UTF-8 bytes shows a message and stops. For example, 15 ASCII letters
        /// take 15 bytes and pass; five Chinese characters take 15 bytes and pass, but six take 18
        /// and are refused.
        /// </summary>
        public void OpColorAssess()
        {
            if (string.IsNullOrEmpty(ColorDisName))
            {
                Controls.MessageBox.NovaMessageBox.Show(
                    LangStrResource.ModeBase.GetLangStrEx("自定义色域名称为空，请重新填写",
                    "img_CustomGamautNameIsNull"), Controls.MessageBox.NovaMessageBoxImage.Hand);
                return;
            }
            //颜色名称需要判断长度
            if (Encoding.UTF8.GetBytes(ColorDisName).Length >= 16)
            {
                Controls.MessageBox.NovaMessageBox.Show(
                    LangStrResource.ModeBase.GetLangStrEx("自定义色域名称过长，请重新填写",
                    "img_CustomGamautNameTooLong"), Controls.MessageBox.NovaMessageBoxImage.Hand);
                return;
            }
            // The new entry's Key is left at its default; only Value and the display name are
            // filled. Grid rows 0 to 3 map to red, green, blue and white in that order.
            AddItem = new KeyAndValue()
            {
                Value = new ColorGamut()
                {

                    RedPoint = new OneColorPoint()
                    {
                        Lum = ColorGamutGridSource[0].Lum,
                        X = ColorGamutGridSource[0].Cx,
                        Y = ColorGamutGridSource[0].Cy
                    },
                    GreenPoint = new OneColorPoint()
                    {
                        Lum = ColorGamutGridSource[1].Lum,
                        X = ColorGamutGridSource[1].Cx,
                        Y = ColorGamutGridSource[1].Cy
                    },
                    BluePoint = new OneColorPoint()
                    {
                        Lum = ColorGamutGridSource[2].Lum,
                        X = ColorGamutGridSource[2].Cx,
                        Y = ColorGamutGridSource[2].Cy
                    },
                    WhitePoint = new OneColorPoint()
                    {
                        Lum = ColorGamutGridSource[3].Lum,
                        X = ColorGamutGridSource[3].Cx,
                        Y = ColorGamutGridSource[3].Cy
                    },
                    Name = ColorDisName,
                },
                DispalyName = ColorDisName
            };
            // Sends the result to the caller; AddItem also keeps it for bindings.
            Action?.Invoke(AddItem);
        }
        /// <summary>
        /// 设定折线的位置
        /// </summary>
        private System.Windows.Point r_TargetGamut;
        /// <summary>
        /// Chart position of the red point, in units of 400 per chromaticity step. Setting it
        /// writes X/400 and Y/400 into grid row 0 when the grid exists; for example, (272, 128)
        /// gives Cx 0.68 and Cy 0.32.
        /// </summary>
        public System.Windows.Point R_TargetGamut
        {
            get
            {
                return this.r_TargetGamut;
            }
            set
            {
                this.r_TargetGamut = value;
                // Before the first selection there is no grid, so only the point is stored.
                if (ColorGamutGridSource != null)
                {
                    ColorGamutGridSource[0].Cx = R_TargetGamut.X / 400;
                    ColorGamutGridSource[0].Cy = R_TargetGamut.Y / 400;
                }
                base.RaisePropertyChanged(nameof(R_TargetGamut));
            }
        }
        /// <summary>
        /// 设定CIEx的位置
        /// </summary>
        private System.Windows.Point r_TargetGamutFX;
        /// <summary>
        /// Twin of the red point that is stored and announced but never written back to the grid.
        /// </summary>
        public System.Windows.Point R_TargetGamutFX
        {
            get
            {
                return this.r_TargetGamutFX;
            }
            set
            {
                this.r_TargetGamutFX = value;
                base.RaisePropertyChanged(nameof(R_TargetGamutFX));
            }
        }

        /// <summary>
        /// 设定折线位置
        /// </summary>
        private System.Windows.Point g_TargetGamut;
        /// <summary>
        /// Green counterpart of R_TargetGamut, writing into grid row 1 with the same divide by 400.
        /// </summary>
        public System.Windows.Point G_TargetGamut
        {
            get
            {
                return this.g_TargetGamut;
            }
            set
            {
                this.g_TargetGamut = value;
                if (ColorGamutGridSource != null)
                {
                    ColorGamutGridSource[1].Cx = g_TargetGamut.X / 400;
                    ColorGamutGridSource[1].Cy = g_TargetGamut.Y / 400;
                }
                base.RaisePropertyChanged(nameof(G_TargetGamut));
            }
        }

        /// <summary>
        /// 设定CIEx的位置
        /// </summary>
        private System.Windows.Point g_TargetGamutFX;
        /// <summary>
        /// Green twin that only stores and notifies, like R_TargetGamutFX.
        /// </summary>
        public System.Windows.Point G_TargetGamutFX
        {
            get
            {
                return this.g_TargetGamutFX;
            }
            set
            {
                this.g_TargetGamutFX = value;
                base.RaisePropertyChanged(nameof(G_TargetGamutFX));
            }
        }

        /// <summary>
        /// 设定折线位置
        /// </summary>
        private System.Windows.Point b_TargetGamut;
        /// <summary>
        /// Blue counterpart of R_TargetGamut, writing into grid row 2 with the same divide by 400.
        /// </summary>
        public System.Windows.Point B_TargetGamut
        {
            get
            {
                return this.b_TargetGamut;
            }
            set
            {
                this.b_TargetGamut = value;
                if (ColorGamutGridSource != null)
                {
                    ColorGamutGridSource[2].Cx = b_TargetGamut.X / 400;
                    ColorGamutGridSource[2].Cy = b_TargetGamut.Y / 400;
                }
                base.RaisePropertyChanged("B_TargetGamut");
            }
        }

        /// <summary>
        /// 设定CIE的位置
        /// </summary>
        private System.Windows.Point b_TargetGamutFX;
        /// <summary>
        /// Blue twin that only stores and notifies.
        /// </summary>
        public System.Windows.Point B_TargetGamutFX
        {
            get
            {
                return this.b_TargetGamutFX;
            }
            set
            {
                this.b_TargetGamutFX = value;
                base.RaisePropertyChanged("B_TargetGamutFX");
            }
        }

        /// <summary>
        /// Last gamut built by OpColorAssess.
        /// </summary>
        private KeyAndValue _addItem;
        /// <summary>
        /// 加入的数据
        /// </summary>
        public KeyAndValue AddItem
        {
            get { return _addItem; }
            set
            {
                _addItem = value;
                RaisePropertyChanged("AddItem");
            }
        }

        /// <summary>
        /// Runs after any grid row changes and during the selection replay. It asks BoundaryHelper
        /// whether the row's chromaticity is valid, moves the matching chart point, recolours the
        /// cells, recomputes white when a primary changed, and finally tries to send. Rows are told
        /// apart by comparing ColorName with the same localized strings used to build them.
        /// </summary>
        public void ManualColorGamutReturn(ColorGamutGrid colorGamutGrid)
        {
            // Filled by JudgePointValid through its out parameter; the colouring below depends on
            // it.
            bool bl = false;
            Common.ImageQuality.Enum.LEDColorType lEDColor;
            BoundaryHelper.Instance.JudgePointValid(new System.Drawing.PointF((float)colorGamutGrid.Cx, (float)colorGamutGrid.Cy), out bl, out lEDColor);
            // Setting the point runs the setter, which writes Cx*400/400 back into the same row,
            // so the row's values come back unchanged apart from floating-point rounding.
            if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("红", "img_Red"))
            {
                R_TargetGamut = new System.Windows.Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
            }
            else if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("绿", "img_Green"))
            {
                G_TargetGamut = new System.Windows.Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
            }
            else if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("蓝", "img_Blue"))
            {
                B_TargetGamut = new System.Windows.Point(colorGamutGrid.Cx * 400, colorGamutGrid.Cy * 400);
            }
            //设置色度、颜色颜色是否对应
            if (ColorGamutGridSource != null)
            {
                // The white luminance cell turns black when the rounded sum of the three primary
                // luminances reaches the white luminance, and turns yellow otherwise. For example,
                // 0.2 + 0.7 + 0.07 = 0.97 against a white of 1.0 is yellow, while 0.3 + 0.6 + 0.1
                // = 1.0 is black.
                if (ColorGamutGridSource.Count == 4)
                {
                    if (Math.Round(ColorGamutGridSource[0].Lum + ColorGamutGridSource[1].Lum + ColorGamutGridSource[2].Lum, 4) >= ColorGamutGridSource[3].Lum)
                    {
                        ColorGamutGridSource[3].LumForeColor = Brushes.Black;
                    }
                    else
                        ColorGamutGridSource[3].LumForeColor = yellowBrush;
                }
            }
            // For a point judged invalid, each coordinate that differs from the stored chart point
            // is painted yellow. A valid point resets both cells to black except in the white row,
            // whose cells are left as they are.
            if (!bl)
            {
                if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("红", "img_Red"))
                {
                    if (colorGamutGrid.Cx != R_TargetGamut.X)
                    {
                        colorGamutGrid.CxForeColor = yellowBrush;
                    }
                    if (colorGamutGrid.Cy != R_TargetGamut.Y)
                    {
                        colorGamutGrid.CyForeColor = yellowBrush;
                    }
                }
                else if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("绿", "img_Green"))
                {
                    if (colorGamutGrid.Cx != G_TargetGamut.X)
                    {
                        colorGamutGrid.CxForeColor = yellowBrush;
                    }
                    if (colorGamutGrid.Cy != G_TargetGamut.Y)
                    {
                        colorGamutGrid.CyForeColor = yellowBrush;
                    }
                }
                else if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("蓝", "img_Blue"))
                {
                    if (colorGamutGrid.Cx != B_TargetGamut.X)
                    {
                        colorGamutGrid.CxForeColor = yellowBrush;
                    }
                    if (colorGamutGrid.Cy != B_TargetGamut.Y)
                    {
                        colorGamutGrid.CyForeColor = yellowBrush;
                    }
                }
            }
            else
            {
                if (colorGamutGrid.ColorName != ModeBase.GetLangStrEx("白", "img_White"))
                {
                    colorGamutGrid.CxForeColor = Brushes.Black;
                    colorGamutGrid.CyForeColor = Brushes.Black;
                }
            }
            // Only a change to a primary changes the white point. isSend is cleared around the
            // recalculation so that no send happens in the middle, and the send below goes out
            // after white is updated.
            if (colorGamutGrid.ColorName == ModeBase.GetLangStrEx("红", "img_Red") ||
                colorGamutGrid.ColorName == ModeBase.GetLangStrEx("绿", "img_Green") ||
                colorGamutGrid.ColorName == ModeBase.GetLangStrEx("蓝", "img_Blue"))
            {
                isSend = false;
                GetWhiteColorPoint();
                isSend = true;
            }
            //同步数据到控制器
            SendColor();
        }
        /// <summary>
        /// 同步数据到控制器
        /// </summary>
        public void SendColor()
        {
            if (!isSend)
                return;
            try
            {
                if (SelectedEquipmentManager.Instance.SelectedEquipmentList.Count > 0)
                {
                    if (ColourGamut_ItemSource != null && ColourGamut_ItemSource.Count > 0 && _originalColorGamut != null)
                    {
                        ///颜色调整，鼠标抬起后再发送控制器
                        if (!IsMouseUp)
                        {
                            // While a drag is in progress the update is skipped; the next call
                            // with IsMouseUp true sends the latest grid.
                            Console.WriteLine("跳过");
                            return;
                        }
                        Console.WriteLine("进入");
                        // The work runs on a pool thread and reads the grid when it starts, not
                        // when it was scheduled, so it sends whatever the rows hold at that
                        // moment. The surrounding catch covers only the checks and the scheduling.
                        Task.Run(() =>
                        {
                            Console.WriteLine("下发");
                            // The matrix is computed from the original measured gamut as source
                            // and the current grid as target, rows 0 to 3 being red, green, blue
                            // and white.
                            var coef = ColorManagerCoefConvert.GetICCMatrixCoef(new LEDColorGamutInfo()
                            {
                                LEDColorGamnut = _originalColorGamut,
                                TargetColorGamnut = new ColorGamut()
                                {
                                    RedPoint = new OneColorPoint()
                                    {
                                        X = ColorGamutGridSource[0].Cx,
                                        Y = ColorGamutGridSource[0].Cy,
                                        Lum = ColorGamutGridSource[0].Lum
                                    },
                                    GreenPoint = new OneColorPoint()
                                    {
                                        X = ColorGamutGridSource[1].Cx,
                                        Y = ColorGamutGridSource[1].Cy,
                                        Lum = ColorGamutGridSource[1].Lum
                                    },
                                    BluePoint = new OneColorPoint()
                                    {
                                        X = ColorGamutGridSource[2].Cx,
                                        Y = ColorGamutGridSource[2].Cy,
                                        Lum = ColorGamutGridSource[2].Lum
                                    },
                                    WhitePoint = new OneColorPoint()
                                    {
                                        X = ColorGamutGridSource[3].Cx,
                                        Y = ColorGamutGridSource[3].Cy,
                                        Lum = ColorGamutGridSource[3].Lum
                                    },
                                }
                            });
                            // A null result or a null first item means there is nothing to upload,
                            // and the call ends silently.
                            if (coef == null || coef.Item1 == null) { }
                            else
                            {
                                // A non-zero return code is treated as failure and logged as an
                                // error; nothing is retried.
                                int result = (int)ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.UpLoadColorAdjustCoefficient(true, coef.Item1);
                                if (result != 0)
                                {
                                    LogHelper.WriteLog(new MsgInfo()
                                    {
                                        Content = "UpLoadClolorGamut >> 上传色彩调整数据失败！",
                                        FileNamePath = PathEnum.BllLogPath,
                                        ErrLevel = ErrLevel.ERROR
                                    });
                                }
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in the checks or in scheduling are logged at debug level and otherwise
                // swallowed.
                LogHelper.WriteLog("AddCustomColourGamut_VM.SendColor", ex, ErrLevel.DEBUG, PathEnum.BllLogPath);
            }
        }

        /// <summary>
        /// 计算白色的色度点
        /// </summary>
        private void GetWhiteColorPoint()
        {
            if (isEdit)
                return;
            var colorLumR = ColorGamutGridSource[0].Lum;
            var colorCxR = ColorGamutGridSource[0].Cx;
            var colorCyR = ColorGamutGridSource[0].Cy;
            var colorLumG = ColorGamutGridSource[1].Lum;
            var colorCxG = ColorGamutGridSource[1].Cx;
            var colorCyG = ColorGamutGridSource[1].Cy;
            var colorLumB = ColorGamutGridSource[2].Lum;
            var colorCxB = ColorGamutGridSource[2].Cx;
            var colorCyB = ColorGamutGridSource[2].Cy;
            // Worked example with all luminances 1 and primaries (0.64, 0.33), (0.30, 0.60),
            // (0.15, 0.06): X terms 1.9394, 0.5 and 2.5; Z terms 0.0909, 0.1667 and 13.1667.
            var tem1 = (colorCxR / colorCyR) * colorLumR;
            var tem2 = colorLumR;
            var tem3 = ((1 - colorCxR - colorCyR) / colorCyR) * colorLumR;
            var tem4 = (colorCxG / colorCyG) * colorLumG;
            var tem5 = colorLumG;
            var tem6 = ((1 - colorCxG - colorCyG) / colorCyG) * colorLumG;
            var tem7 = (colorCxB / colorCyB) * colorLumB;
            var tem8 = colorLumB;
            var tem9 = ((1 - colorCxB - colorCyB) / colorCyB) * colorLumB;
            // The sums are X = 4.9394, Y = 3 and Z = 13.4242, with a total of 21.3636.
            var tem10 = (tem1 + tem4 + tem7);
            var tem11 = (tem2 + tem5 + tem8);
            var tem12 = (tem3 + tem9 + tem6);
            // The variable names do not match their use: the first holds x = X / total, the second
            // holds y = Y / total, and the third holds the summed luminance Y.
            var colorLumW = tem10 / (tem10 + tem11 + tem12);
            var colorCxW = tem11 / (tem10 + tem11 + tem12);
            var colorCyW = tem11;
            // Rounded to four places; the example gives white Lum 3, Cx 0.2312 and Cy 0.1404.
            ColorGamutGridSource[3].Lum = Math.Round(colorCyW, 4);
            ColorGamutGridSource[3].Cx = Math.Round(colorLumW, 4);
            ColorGamutGridSource[3].Cy = Math.Round(colorCxW, 4);
        }
    }
}

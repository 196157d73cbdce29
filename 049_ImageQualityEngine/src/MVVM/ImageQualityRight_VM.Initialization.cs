/*
 * Holds the image-quality view model's logic for resetting the panel for a collection target,
 * editing the manual colour-gamut table, and sharing panel choices with linked panels. InitParams
 * clears the charts and brightness state, rebuilds the gamut picker list from
 * InitGolorGamutItemSource and restores the stored gamut selection. Each edit of a manual gamut
 * row goes through ManualLEDColorGamutReturn, which flags out-of-range or changed values, stores
 * the row in O_DefaultColorGamut and recomputes the white row with GetWhiteColorPoint.
 * OpColorAssess hands copies of the gamut list, plus the collected LED gamut, to a modal
 * assessment dialog and maps the dialog's choice back by key. SynSettingCommand publishes the
 * current mode, collection types, colour-temperature point and brightness pair through
 * SynSettingEvent, and the Syn* methods apply values of the same kinds to this instance.
 */
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using Common.Params;
using Common.Public.Models;
using Common.Log;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LiveCharts;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Utilities;
using Singleton;
using SI.ControllerMode.Equipment;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ImageQualityEngine.MVVM
{
    public partial class ImageQualityRight_VM : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Handles one edited row of the manual gamut table. It colours the row's coordinates and
        /// stores the point in O_DefaultColorGamut. It then re-checks the white row's luminance,
        /// and for a red, green or blue row it recomputes the white row.
        /// </summary>
        private void ManualLEDColorGamutReturn(ColorGamutGrid colorGamutGrid)
        {
            // Any exception in the body, including an index error inside GetWhiteColorPoint, is
            // swallowed by the empty catch. Steps that already ran, such as colour changes or the
            // stored point, stay in place.
            try
            {
                bool flag = false;
                LEDColorType lEDColorType = default(LEDColorType);
                // JudgePointValid reports through flag whether the (Cx, Cy) point is accepted.
                // When flag is false, the coordinates that differ from the stored point are
                // highlighted below.
                BoundaryHelper.Instance.JudgePointValid(new System.Drawing.PointF((float)colorGamutGrid.Cx, (float)colorGamutGrid.Cy), out flag, out lEDColorType);
                if (!flag)
                {
                    // Rows are matched by their localized display name. A row whose name matches
                    // none of the four colours is neither highlighted nor stored.
                    if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"))
                    {
                        // O_DefaultColorGamut still holds the previous point for this colour here,
                        // because it is overwritten only further down. Only the coordinate that
                        // actually changed, by exact double comparison, turns to the highlight
                        // brush.
                        if (colorGamutGrid.Cx != O_DefaultColorGamut.RedPoint.X)
                        {
                            colorGamutGrid.CxForeColor = (Brush)yellowBrush;
                        }
                        if (colorGamutGrid.Cy != O_DefaultColorGamut.RedPoint.Y)
                        {
                            colorGamutGrid.CyForeColor = (Brush)yellowBrush;
                        }
                    }
                    else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"))
                    {
                        if (colorGamutGrid.Cx != O_DefaultColorGamut.GreenPoint.X)
                        {
                            colorGamutGrid.CxForeColor = (Brush)yellowBrush;
                        }
                        if (colorGamutGrid.Cy != O_DefaultColorGamut.GreenPoint.Y)
                        {
                            colorGamutGrid.CyForeColor = (Brush)yellowBrush;
                        }
                    }
                    else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"))
                    {
                        if (colorGamutGrid.Cx != O_DefaultColorGamut.BluePoint.X)
                        {
                            colorGamutGrid.CxForeColor = (Brush)yellowBrush;
                        }
                        if (colorGamutGrid.Cy != O_DefaultColorGamut.BluePoint.Y)
                        {
                            colorGamutGrid.CyForeColor = (Brush)yellowBrush;
                        }
                    }
                }
                else if (colorGamutGrid.ColorName != LangStrResource.ModeBase.GetLangStrEx("白", "img_White"))
                {
                    colorGamutGrid.CxForeColor = (Brush)Brushes.Black;
                    colorGamutGrid.CyForeColor = (Brush)Brushes.Black;
                }
                // The edited values are stored whether or not the point was valid, so an
                // out-of-range point still reaches O_DefaultColorGamut. The stored point also
                // becomes the reference for the next highlight comparison.
                if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("红", "img_Red"))
                {
                    O_DefaultColorGamut.RedPoint = new OneColorPoint
                    {
                        X = colorGamutGrid.Cx,
                        Y = colorGamutGrid.Cy,
                        Lum = colorGamutGrid.Lum
                    };
                }
                else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green"))
                {
                    O_DefaultColorGamut.GreenPoint = new OneColorPoint
                    {
                        X = colorGamutGrid.Cx,
                        Y = colorGamutGrid.Cy,
                        Lum = colorGamutGrid.Lum
                    };
                }
                else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"))
                {
                    O_DefaultColorGamut.BluePoint = new OneColorPoint
                    {
                        X = colorGamutGrid.Cx,
                        Y = colorGamutGrid.Cy,
                        Lum = colorGamutGrid.Lum
                    };
                }
                else if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("白", "img_White"))
                {
                    O_DefaultColorGamut.WhitePoint = new OneColorPoint
                    {
                        X = colorGamutGrid.Cx,
                        Y = colorGamutGrid.Cy,
                        Lum = colorGamutGrid.Lum
                    };
                }
                // Runs only when the table has exactly four rows. The fourth row's luminance turns
                // to the highlight brush when it exceeds the rounded sum of the first three rows'
                // luminances.
                if (ColorGamutGridSource_Manual != null && ColorGamutGridSource_Manual.Count == 4)
                {
                    // Rounding the sum to four places keeps tiny floating-point remainders from
                    // flagging a white luminance that was itself rounded to four places. Example:
                    // 692.5718 + 2194.3142 + 233.1140 = 3120.0000, which is not below a white of
                    // 3120, so the colour stays black.
                    if (System.Math.Round(ColorGamutGridSource_Manual[0].Lum + ColorGamutGridSource_Manual[1].Lum + ColorGamutGridSource_Manual[2].Lum, 4) >= ColorGamutGridSource_Manual[3].Lum)
                    {
                        ColorGamutGridSource_Manual[3].LumForeColor = (Brush)Brushes.Black;
                    }
                    else
                    {
                        // At this point the white row still holds its value from before this edit,
                        // because GetWhiteColorPoint runs only afterwards.
                        ColorGamutGridSource_Manual[3].LumForeColor = (Brush)yellowBrush;
                    }
                }
                // Only a primary edit recomputes the white row. An edit of the white row itself is
                // stored but is not derived from the primaries.
                if (colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("红", "img_Red") || colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("绿", "img_Green") || colorGamutGrid.ColorName == LangStrResource.ModeBase.GetLangStrEx("蓝", "img_Blue"))
                {
                    GetWhiteColorPoint();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Handles a brightness collection where either reading is zero or below the 1E-45
        /// threshold, which is about the smallest positive float. In that case it disables
        /// over-drive and takes the peak from whichever reading is usable.
        /// </summary>
        private void DealBrightnessError()
        {
            // Example: Before = 800 and After = 0 fails this test, so over-drive is disabled and
            // unchecked, and PeakBrightness becomes 800. Two positive readings leave
            // PeakBrightness unchanged and only re-enable the option.
            if (BrightnessBefore <= 1E-45f || BrightnessAfter <= 1E-45f)
            {
                IsBrightnessOverDiveEnable = false;
                IsBrightnessOverDiveChecked = false;
                // When both readings are near zero, PeakBrightness falls back to BrightnessAfter,
                // which is then also about zero.
                if (BrightnessBefore >= 1E-45f)
                {
                    PeakBrightness = BrightnessBefore;
                }
                else
                {
                    PeakBrightness = BrightnessAfter;
                }
            }
            else
            {
                IsBrightnessOverDiveEnable = true;
            }
        }
        /// <summary>
        /// 更新【色域坐标反算】中的白色色坐标
        /// </summary>
        private void GetWhiteColorPoint()
        {
            // Reads the first three table rows as primaries and writes the result into the fourth
            // row, so the table needs at least four rows. Each Cy is used as a divisor, so a y of
            // zero yields infinite or NaN values.
            double lum = ColorGamutGridSource_Manual[0].Lum;
            double cx = ColorGamutGridSource_Manual[0].Cx;
            double cy = ColorGamutGridSource_Manual[0].Cy;
            double lum2 = ColorGamutGridSource_Manual[1].Lum;
            double cx2 = ColorGamutGridSource_Manual[1].Cx;
            double cy2 = ColorGamutGridSource_Manual[1].Cy;
            double lum3 = ColorGamutGridSource_Manual[2].Lum;
            double cx3 = ColorGamutGridSource_Manual[2].Cx;
            double cy3 = ColorGamutGridSource_Manual[2].Cy;
            // Each primary is converted from chromaticity plus luminance (x, y, Y) to tristimulus
            // values: X = x / y * Y and Z = (1 - x - y) / y * Y. The luminance itself is Y.
            double num = cx / cy * lum;
            double num2 = lum;
            double num3 = (1.0 - cx - cy) / cy * lum;
            double num4 = cx2 / cy2 * lum2;
            double num5 = lum2;
            double num6 = (1.0 - cx2 - cy2) / cy2 * lum2;
            double num7 = cx3 / cy3 * lum3;
            double num8 = lum3;
            double num9 = (1.0 - cx3 - cy3) / cy3 * lum3;
            // The three primaries' X, Y and Z are summed. The mixed white's chromaticity is x = ΣX
            // / (ΣX + ΣY + ΣZ) and y = ΣY / (ΣX + ΣY + ΣZ), and its luminance is ΣY.
            double num10 = num + num4 + num7;
            double num11 = num2 + num5 + num8;
            double num12 = num3 + num9 + num6;
            // Example: (0.64, 0.33, 33) gives X=64, Y=33, Z=3; (0.3, 0.6, 60) gives 30, 60, 10;
            // and (0.15, 0.06, 6) gives 15, 6, 79. The sums are 109, 99 and 92, with a total of
            // 300. So the white row becomes x=0.3633, y=0.33 and Lum=99.
            double num13 = num10 / (num10 + num11 + num12);
            double num14 = num11 / (num10 + num11 + num12);
            double lum4 = num11;
            // Results are rounded to four places. The luminance check in ManualLEDColorGamutReturn
            // compares against this rounded white luminance.
            ColorGamutGridSource_Manual[3].Lum = System.Math.Round(lum4, 4);
            ColorGamutGridSource_Manual[3].Cx = System.Math.Round(num13, 4);
            ColorGamutGridSource_Manual[3].Cy = System.Math.Round(num14, 4);
        }
        /// <summary>
        /// Resets the panel for the collection target temp. The optional extendItemSource supplies
        /// extra gamut entries beyond the built-in ones.
        /// </summary>
        public virtual void InitParams(CollectModel temp, ObservableCollection<KeyAndValue> extendItemSource = null)
        {
            // The chart collections are cleared in place rather than replaced. Their properties
            // raise no change notification, so a new instance would not reach existing bindings.
            PhaseChartValues?.Clear();
            PhaseChartValuesBlue?.Clear();
            PhaseChartValuesGreen?.Clear();
            //初始化列色域还是原始
            ((Dictionary<object, object>)CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality)[temp] = new ImageEngineCollectInfo();
            // A fresh list is built on every call, so selections and display names from an earlier
            // target do not carry over.
            ColourGamut_ItemSource = InitGolorGamutItemSource();
            // Only entries at index 10 and above are appended. The first ten of extendItemSource
            // are taken to correspond to the ten built-in entries and are skipped. In this branch
            // SelectColourGamut is not reset to key 0 before the search below.
            if (extendItemSource != null && ColourGamut_ItemSource.Count < extendItemSource.Count)
            {
                for (int i = 10; i < extendItemSource.Count;  i++)
                {
                    ColourGamut_ItemSource.Add(extendItemSource[i]);
                }
            }
            else
            {
                SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault((KeyAndValue x) => x.Key == 0);
            }
            // A stored ColorIndex overrides the default selection when an entry with that key
            // exists. Otherwise the selection from above stays.
            foreach (KeyAndValue item in ColourGamut_ItemSource)
            {
                if (item.Key == ON_OFF_State.Instance.ColorIndex)
                {
                    SelectColourGamut = item;
                    break;
                }
            }
            // BrightnessBefore is zeroed before BrightnessAfter because the BrightnessAfter setter
            // clamps to BrightnessBefore. In this order both end at 0.
            BrightnessBur = false;
            BrightnessBefore = 0.0;
            BrightnessAfter = 0.0;
            IsEnbleEdit = false;
            IsManualSelect = false;
            IsAdvanceSelect = false;
            IsAutoSelect = true;
            IsColourTemperatureSpeedUp = true;
            LedColorGamutInfo = null;
            ColorGamutGridSource = null;
            ColorCoverage = string.Empty;
            ColorUtilizationRate = string.Empty;
            WhiteDotCoordinate = string.Empty;
            WhiteDotCoordinatePoint = new Point(0.0, 0.0);
            WhiteLum = 0.0;
            WhiteLumStr = "0 nit";
            ColorGamutAddDate = string.Empty;
            if (!ON_OFF_State.Instance.IsXbitEN)
            {
                ON_OFF_State.Instance.IsXbitEN = false;
            }
            if (!ON_OFF_State.Instance.IsGrayCoefficientEN)
            {
                ON_OFF_State.Instance.IsGrayCoefficientEN = false;
            }
            Max_Brightness = 0;
            PeakBrightness = 0.0;
            IsOpenDyEngine = false;
            StrengLevel = 8;
            // The low-gray option is shown only for driver chip type 245, and each reset unchecks
            // it. Any null link in the ReceiverCardInstance chain makes the comparison false,
            // which hides it.
            if (CommonConstValue.Instance.ReceiverCardInstance?.ConstData?.CabinetConstructionInfo?.ModuleDriverChipType == 245)
            {
                IsLowGrayMGVisibility = Visibility.Visible;
                IsLowGrayMGSelect = false;

                // With no fine-gray data collected and gray level not selected, the low-gray
                // option is also disabled. Otherwise its enabled state is left as it was.
                if(imageEngineCollectInfo is null || imageEngineCollectInfo.FineGrayInfo is null)
                {
                    if (!IsGrayLevelSelect)
                    {
                        IsLowGrayMGEnable = false;
                    }
                }               
            }
            else
            {
                IsLowGrayMGVisibility = Visibility.Collapsed;
                IsLowGrayMGSelect = false;
            }

            // The PAM section needs both the cabinet-tool mode and the same chip type 245.
            if (ConstValue.Instance.IsCabinetTool && CommonConstValue.Instance.ReceiverCardInstance?.ConstData?.CabinetConstructionInfo?.ModuleDriverChipType == 245)
            {
                IsPAMVisibility = Visibility.Visible;
            }
            else
            {
                IsPAMVisibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        /// 色彩评估界面，要使用这个颜色源
        /// </summary>
        /// <returns></returns>
        protected ObservableCollection<KeyAndValue> InitGolorGamutItemSource()
        {
            // Key 0 is the original gamut and carries no ColorGamut value. Keys 1 to 9 each carry
            // red, green, blue and white points, a name, and a display name with a 0.00% suffix.
            ObservableCollection<KeyAndValue> colourCollectionItemSource = new ObservableCollection<KeyAndValue>
            {
                new KeyAndValue
                {
                    // Code that reads Value as a ColorGamut must skip key 0, as OpColorAssess
                    // does, because its Value is unset.
                    Key = 0,
                    DispalyName = LangStrResource.ModeBase.GetLangStrEx("原始色域", "img_OriginGamut")
                },
                new KeyAndValue
                {
                    Key = 1,
                    Value = new ColorGamut
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = 692.57184699356,
                            X = 0.64,
                            Y = 0.33
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = 2194.314185390092,
                            X = 0.3,
                            Y = 0.6
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = 233.1139676163,
                            X = 0.15,
                            Y = 0.06
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = 3120.0,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "Rec.709"
                    },
                    DispalyName = "Rec.709(0.00%)"
                },
                new KeyAndValue
                {
                    Key = 2,
                    Value = new ColorGamut
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = 900.0,
                            X = 0.708,
                            Y = 0.292
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = 1900.0,
                            X = 0.17,
                            Y = 0.797
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = 320.0,
                            X = 0.131,
                            Y = 0.046
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = 3120.0,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "Rec.2020"
                    },
                    DispalyName = "Rec.2020(0.00%)"
                },
                new KeyAndValue
                {
                    Key = 3,
                    Value = new ColorGamut
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = 900.0,
                            X = 0.63,
                            Y = 0.34
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = 1900.0,
                            X = 0.31,
                            Y = 0.595
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = 320.0,
                            X = 0.155,
                            Y = 0.07
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = 3120.0,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "Rec.601-525"
                    },
                    DispalyName = "Rec.601-525(0.00%)"
                },
                new KeyAndValue
                {
                    Key = 4,
                    Value = new ColorGamut
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = 900.0,
                            X = 0.64,
                            Y = 0.33
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = 1900.0,
                            X = 0.29,
                            Y = 0.6
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = 320.0,
                            X = 0.15,
                            Y = 0.06
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = 3120.0,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "Rec.601-625"
                    },
                    DispalyName = "Rec.601-625(0.00%)"
                },
                new KeyAndValue
                {
                    Key = 5,
                    Value = new ColorGamut
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = 900.0,
                            X = 0.68,
                            Y = 0.32
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = 1900.0,
                            X = 0.265,
                            Y = 0.69
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = 320.0,
                            X = 0.15,
                            Y = 0.06
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = 3120.0,
                            X = 0.314,
                            Y = 0.351
                        },
                        Name = "DCI-P3"
                    },
                    DispalyName = "DCI-P3(0.00%)"
                },
                new KeyAndValue
                {
                    Key = 6,
                    Value = new ColorGamut
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = 900.0,
                            X = 0.67,
                            Y = 0.33
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = 1900.0,
                            X = 0.21,
                            Y = 0.71
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = 320.0,
                            X = 0.14,
                            Y = 0.08
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = 3120.0,
                            X = 0.31,
                            Y = 0.316
                        },
                        Name = "NTSC"
                    },
                    DispalyName = "NTSC(0.00%)"
                },
                new KeyAndValue
                {
                    Key = 7,
                    Value = new ColorGamut
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = 900.0,
                            X = 0.625,
                            Y = 0.34
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = 1900.0,
                            X = 0.28,
                            Y = 0.595
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = 320.0,
                            X = 0.155,
                            Y = 0.07
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = 3120.0,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "PAL"
                    },
                    DispalyName = "PAL(0.00%)"
                },
                new KeyAndValue
                {
                    Key = 8,
                    Value = new ColorGamut
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = 900.0,
                            X = 0.64,
                            Y = 0.33
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = 1900.0,
                            X = 0.21,
                            Y = 0.71
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = 320.0,
                            X = 0.15,
                            Y = 0.06
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = 3120.0,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "AdobeRGB"
                    },
                    DispalyName = "AdobeRGB(0.00%)"
                },
                new KeyAndValue
                {
                    Key = 9,
                    Value = new ColorGamut
                    {
                        RedPoint = new OneColorPoint
                        {
                            Lum = 900.0,
                            X = 0.64,
                            Y = 0.33
                        },
                        GreenPoint = new OneColorPoint
                        {
                            Lum = 1900.0,
                            X = 0.3,
                            Y = 0.6
                        },
                        BluePoint = new OneColorPoint
                        {
                            Lum = 320.0,
                            X = 0.15,
                            Y = 0.06
                        },
                        WhitePoint = new OneColorPoint
                        {
                            Lum = 3120.0,
                            X = 0.3127,
                            Y = 0.329
                        },
                        Name = "sRGB"
                    },
                    DispalyName = "sRGB(0.00%)"
                }
            };
            // In every entry the three primary luminances add up to the white luminance. For
            // example, 900 + 1900 + 320 = 3120, and key 1's 692.57 + 2194.31 + 233.11 also rounds
            // to 3120.
            return colourCollectionItemSource;
        }
        #region 矫正画面

        /// <summary>
        /// 光枪吸色完后，调用该函数发送给USER_CONTROL
        /// </summary>
        /// <param name="meauureModel"></param>
        public void SetPhaseValue(GrayLineDataModel meauureModel)
        {
            // Broadcasts the measured gray-line point through the default MVVM Light messenger, so
            // only registered receivers of GrayLineDataModel get it.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(meauureModel);
        }
        #endregion

        /// <summary>
        /// 灰度阶段图绑定值
        /// </summary>
        public ChartValues<GrayLineDataModel> PhaseChartValues
        {
            // Plain pass-through with no change notification. Replacing the collection is
            // invisible to existing bindings, while adding to or clearing it is still seen through
            // ChartValues.
            get
            {
                return phaseChartValues;
            }
            set
            {
                phaseChartValues = value;
            }
        }

        /// <summary>
        /// 灰度阶段图绑定值
        /// </summary>
        public ChartValues<GrayLineDataModel> PhaseChartValuesBlue
        {
            get
            {
                return phaseChartValuesBlue;
            }
            set
            {
                phaseChartValuesBlue = value;
            }
        }
        /// <summary>
        /// 灰度阶段图绑定值
        /// </summary>
        public ChartValues<GrayLineDataModel> PhaseChartValuesGreen
        {
            get
            {
                return phaseChartValuesGreen;
            }
            set
            {
                phaseChartValuesGreen = value;
            }
        }

        /// <summary>
        /// 亮度是否采集开始
        /// </summary>
        public bool BrightnessBur
        {
            get
            {
                return brightnessBur;
            }
            set
            {
                brightnessBur = value;
                // Setting this always raises a change notification, even when the value is
                // unchanged.
                RaisePropertyChanged("BrightnessBur");
            }
        }

        /// <summary>
        /// 亮度采集后
        /// </summary>
        public double BrightnessAfter
        {
            get
            {
                return brightnessAfter;
            }
            // Values above BrightnessBefore are clamped to it. For example, with Before = 800,
            // setting 900 stores 800, while setting 750 stores 750. Setting Before later does not
            // re-clamp an existing After.
            set
            {
                if (value <= brightnessBefore)
                {
                    brightnessAfter = value;
                }
                else
                {
                    brightnessAfter = brightnessBefore;
                }
                // The peak update runs with the stored, already-clamped value and before the
                // change notification is raised.
                UpdatePeakBrightness(isManualSelect);
                RaisePropertyChanged("BrightnessAfter");
            }
        }

        /// <summary>
        /// Applies only in manual mode with brightness super-drive off. It copies the
        /// after-collection brightness into PeakBrightness, and Max_Brightness gets half of it
        /// truncated to an int, so 801 becomes 400.
        /// </summary>
        private void UpdatePeakBrightness(bool isMannualSelect)
        {
            if (isMannualSelect)
            {
                if (!ConstFunctionList.Instance.IsBrightnessSuperDrive)
                {
                    PeakBrightness = brightnessAfter;
                    Max_Brightness = (int)(brightnessAfter / 2);
                }
            }
        }

        /// <summary>
        /// 亮度采集前
        /// </summary>
        public double BrightnessBefore
        {
            get
            {
                return brightnessBefore;
            }
            set
            {
                // No clamping or peak update happens here. Only BrightnessAfter is tied to this
                // value.
                brightnessBefore = value;
                RaisePropertyChanged("BrightnessBefore");
            }
        }


        public RelayCommand ColorAssess
        {
            get
            {
                // The command is created on first access and the same instance is reused after
                // that.
                if (_colorAssess == null)
                {
                    _colorAssess = new RelayCommand(OpColorAssess);
                }
                return _colorAssess;
            }
        }

        /// <summary>
        ///色彩评估功能。
        /// </summary>
        public void OpColorAssess()
        {
            // Assessment is refused when the multi-mode high-bit gamma function is on, when no
            // light gun is connected, when no equipment is selected, or when no LED gamut has been
            // collected. The checks run in that order and each shows a warning and returns.
            if (ConstFunctionList.Instance.IsMultiModeHighBitGamma)
            {
                Controls.MessageBox.NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("该接收卡暂不支持色彩评估。", "img_nosupportColor"), Controls.MessageBox.NovaMessageBoxImage.Warning);
                return;
            }
            else
            {
                //光枪是否连接
                if (!(CA410.LightGunCommon.Instance.LightGunCommand != null && CA410.LightGunCommon.Instance.LightGunCommand.IsConnected))
                {
                    Controls.MessageBox.NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请先连接光枪或检查设备连接。", "img_PlsConnGunOrDeviceFirst"), Controls.MessageBox.NovaMessageBoxImage.Warning);
                    return;
                }
                else if (SelectedEquipmentManager.Instance.SelectedEquipmentList.Count <= 0)
                {
                    Controls.MessageBox.NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请先连接光枪或检查设备连接。", "img_PlsConnGunOrDeviceFirst"), Controls.MessageBox.NovaMessageBoxImage.Warning);
                    return;
                }
                else
                {

                    if (LedColorGamutInfo == null || LedColorGamutInfo.LEDColorGamnut == null)
                    {
                        Controls.MessageBox.NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("请先进行色域采集", "img_PlsCollectGamautFirst"), Controls.MessageBox.NovaMessageBoxImage.Warning);
                        return;
                    }
                    else
                    {
                        //打开色彩评估弹窗
                        ColorAssess colorAssess = new ColorAssess();

                        ((ColorAssess_VM)colorAssess.DataContext).ColourGamut_ItemSource = new ObservableCollection<KeyAndValue>();

                        // Entries are copied into new KeyAndValue objects, so renaming them below
                        // leaves this panel's list unchanged. The ColorGamut values are still the
                        // same objects.
                        foreach (var item in ColourGamut_ItemSource)
                        {
                            // Key 0 is skipped because it has no ColorGamut, and the cast and Name
                            // access below would fail on it.
                            if (item.Key != 0)
                                ((ColorAssess_VM)colorAssess.DataContext).ColourGamut_ItemSource.Add(new KeyAndValue
                                {
                                    Key = item.Key,
                                    Value = item.Value,
                                    DispalyName = item.DispalyName
                                });
                        }
                        foreach (KeyAndValue item in ((ColorAssess_VM)colorAssess.DataContext).ColourGamut_ItemSource)
                        {
                            ColorGamut castvalue = (ColorGamut)item.Value;

                            //颜色名称
                            item.DispalyName = castvalue.Name;
                        }
                        ((ColorAssess_VM)colorAssess.DataContext).LedColorGamutInfo = this.LedColorGamutInfo;
                        ((ColorAssess_VM)colorAssess.DataContext).SelectColourGamut = this.SelectColourGamut;

                        // Coverage and utilization strings are passed only when both are non-null.
                        // InitParams sets them to empty strings, which still pass this test.
                        if (ColorUtilizationRate != null && ColorCoverage != null)
                        {
                            ((ColorAssess_VM)colorAssess.DataContext).ColorUtilizationRate = this.ColorUtilizationRate;
                            ((ColorAssess_VM)colorAssess.DataContext).ColorCoverage = ColorCoverage;
                        }

                        ((ColorAssess_VM)colorAssess.DataContext).Action = new Action<KeyAndValue>((keyValue) =>
                        {
                            // The dialog returns one of its copies, so the matching entry is
                            // looked up here by key. If no key matches, the selection becomes
                            // null.
                            this.SelectColourGamut = ColourGamut_ItemSource.FirstOrDefault((KeyAndValue x) => x.Key == keyValue.Key);
                        });

                        // ShowDialog blocks until the dialog closes. Any selection made through
                        // the Action callback is applied before this call returns.
                        colorAssess.ShowDialog();
                    }
                }
            }
        }

        #region 自定义色域
        //自建色域
        public RelayCommand Colorcustom
        {
            get
            {
                if (_colorcustom == null)
                {
                    // The command always passes null to OpColorCustom, and it is created only
                    // once.
                    _colorcustom = new RelayCommand(() =>
                    {
                        OpColorCustom(null);
                    });
                }
                return _colorcustom;
            }
        }
        #endregion

        /// <summary>
        /// 联动设置模块
        /// </summary>
        public bool SynSetting
        {
            // Setting SynSetting only stores the flag. Nothing is published until
            // SynSettingCommand runs.
            get => _synSetting;
            set
            {
                _synSetting = value;
                RaisePropertyChanged("SynSetting");
            }
        }

        public RelayCommand SynSettingCommand
        {
            get
            {
                if (_synSettingCommand == null)
                {
                    _synSettingCommand = new RelayCommand(() =>
                     {
                         // Publishes a snapshot of the current panel state when the command runs.
                         // The payload is the sync flag, the collection mode, the selected
                         // collection types, the (X, Y) point, the before and after brightness
                         // pair, and the speed-up flags. With no subscriber nothing happens.
                         SynSettingEvent?.Invoke(_synSetting, GetCollectFunEnum(), GetCollectTypeList(), new Point(X, Y), new Tuple<double, double>(BrightnessBefore, BrightnessAfter), GetSpeedUpList());
                     });
                }
                return _synSettingCommand;
            }
        }

        private List<Tuple<CollectTypeEnum, bool>> GetSpeedUpList()
        {
            // Currently holds a single entry, the colour-temperature speed-up flag.
            List<Tuple<CollectTypeEnum, bool>> speedUpList = new List<Tuple<CollectTypeEnum, bool>>();
            speedUpList.Add(new Tuple<CollectTypeEnum, bool>(CollectTypeEnum.ColourTemperature, IsColourTemperatureSpeedUp));
            return speedUpList;
        }

        private List<CollectTypeEnum> GetCollectTypeList()
        {
            // Types are added in a fixed order. An empty list means no collection type is
            // selected.
            List<CollectTypeEnum> collectTypeList = new List<CollectTypeEnum>();
            if (IsColourGamutSelect)
            {
                collectTypeList.Add(CollectTypeEnum.ColourGamut);
            }
            if (IsBrightnessSelect)
            {
                collectTypeList.Add(CollectTypeEnum.Brightness);
            }
            if (IsGrayLevelSelect)
            {
                collectTypeList.Add(CollectTypeEnum.GrayLevel);
            }
            if (IsLowGrayMGSelect)
            {
                collectTypeList.Add(CollectTypeEnum.LowGrayMG);
            }
            if (IsColorTemperatureSelect)
            {
                collectTypeList.Add(CollectTypeEnum.ColourTemperature);
            }
            if (IsColorTemperatureOverwriteSelect)
            {
                collectTypeList.Add(CollectTypeEnum.ColorTemperatureOverwrite);
            }
            return collectTypeList;
        }

        private CollectFunEnum GetCollectFunEnum()
        {
            // Manual takes precedence over Advance. Anything else, including no flag set, is
            // reported as Simple, and IsAutoSelect itself is never read.
            if (IsManualSelect)
            {
                return CollectFunEnum.Maunally;
            }
            else if (IsAdvanceSelect)
            {
                return CollectFunEnum.Advance;
            }
            return CollectFunEnum.Simple;
        }

        public void SynCollectFun(CollectFunEnum collectFunEnum)
        {
            // Each flag is written only when it differs from the target, so flags that are already
            // right are not assigned again. Unknown values fall through to Simple.
            switch (collectFunEnum)
            {
                case CollectFunEnum.Maunally:
                    if (IsAutoSelect) IsAutoSelect = false;
                    if (!IsManualSelect) IsManualSelect = true;
                    if (IsAdvanceSelect) IsAdvanceSelect = false;
                    break;
                case CollectFunEnum.Advance:
                    if (IsAutoSelect) IsAutoSelect = false;
                    if (IsManualSelect) IsManualSelect = false;
                    if (!IsAdvanceSelect) IsAdvanceSelect = true;
                    break;
                case CollectFunEnum.Simple:
                default:
                    if (!IsAutoSelect) IsAutoSelect = true;
                    if (IsManualSelect) IsManualSelect = false;
                    if (IsAdvanceSelect) IsAdvanceSelect = false;
                    break;
            }
        }

        /// <summary>
        /// First unchecks every type missing from the list, then checks every type present in it.
        /// Contains is called before the null-conditional count check, so the list must not be
        /// null. Duplicate entries do no harm.
        /// </summary>
        public void SynCollectType(List<CollectTypeEnum> collectTypeList)
        {
            if (!collectTypeList.Contains(CollectTypeEnum.ColourGamut) && IsColourGamutSelect)
                IsColourGamutSelect = false;
            if (!collectTypeList.Contains(CollectTypeEnum.Brightness) && IsBrightnessSelect)
                IsBrightnessSelect = false;
            if (!collectTypeList.Contains(CollectTypeEnum.GrayLevel) && IsGrayLevelSelect)
                IsGrayLevelSelect = false;
            if (!collectTypeList.Contains(CollectTypeEnum.ColourTemperature) && IsColorTemperatureSelect)
                IsColorTemperatureSelect = false;
            if (!collectTypeList.Contains(CollectTypeEnum.ColorTemperatureOverwrite) && IsColorTemperatureOverwriteSelect)
                IsColorTemperatureOverwriteSelect = false;
            if (!collectTypeList.Contains(CollectTypeEnum.LowGrayMG) && IsLowGrayMGSelect)
                IsLowGrayMGSelect = false;

            if (collectTypeList?.Count > 0)
            {
                foreach (var collectType in collectTypeList)
                {
                    switch (collectType)
                    {
                        case CollectTypeEnum.ColourGamut:
                            if (!IsColourGamutSelect)
                                IsColourGamutSelect = true;
                            break;
                        case CollectTypeEnum.Brightness:
                            if (!IsBrightnessSelect)
                                IsBrightnessSelect = true;
                            break;
                        case CollectTypeEnum.GrayLevel:
                            if (!IsGrayLevelSelect)
                                IsGrayLevelSelect = true;
                            break;
                        case CollectTypeEnum.ColourTemperature:
                            if (!IsColorTemperatureSelect)
                                IsColorTemperatureSelect = true;
                            break;
                        case CollectTypeEnum.ColorTemperatureOverwrite:
                            if (!IsColorTemperatureOverwriteSelect)
                                IsColorTemperatureOverwriteSelect = true;
                            break;
                        case CollectTypeEnum.LowGrayMG:
                            // LowGrayMG is selected only while the low-gray option is visible,
                            // which InitParams allows only for chip type 245. On other hardware
                            // the request is ignored.
                            if (!IsLowGrayMGSelect && isLowGrayMGVisibility == Visibility.Visible)
                                IsLowGrayMGSelect = true;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        public void SynColorTemptureXY(Point point)
        {
            // Each coordinate is assigned only when it differs, so an unchanged coordinate is not
            // written again.
            if (X != point.X)
                X = point.X;
            if (Y != point.Y)
                Y = point.Y;
        }
    }
}

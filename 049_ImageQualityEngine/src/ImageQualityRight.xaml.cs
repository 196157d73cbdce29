/*
 * Backs the right-hand image quality panel. It plots up to four curves, one for each LED colour
 * (red, blue, green, white), from models handed to SetChat, and it passes switch, gain and colour
 * temperature edits on to a view model. SetChat only adds to a locked queue, so it can be called
 * from any thread. A background task started in the constructor takes at most one model every 20
 * ms, keeps it in a point list and redraws that colour's line through the dispatcher. The
 * constructor picks the view model from ConstValue.Instance.IsCabinetTool and sets it as the
 * DataContext before the XAML loads. Dispose stops the drawing loop, disposes the view model and
 * drops the language handler.
 */
using ImageQualityEngine.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Messaging;
using Common.Log;
using Nova.DMLayer.Common;
using Common.ImageQuality.CommonData;
using System.Threading;
using System.Threading.Tasks;
using Common.ImageQuality.Enum;
using ImageQuality;
using Common.Params;
using LangStrResource;
using Controls.MessageBox;
using Nova.DMLayer.Object;
using Common.Public.Models;
using Singleton;
using ChipManager = Nova.DMLayer.Object.ChipManager;

namespace ImageQualityEngine
{
    public partial class ImageQualityRight : UserControl, IDisposable
    {
        /// <summary>
        /// Set in the constructor before InitializeComponent, so it already exists when any
        /// XAML-wired handler below runs.
        /// </summary>
        ImageQualityRight_VM viewMode = null;
        /// <summary>
        /// Shared by SetChat callers and the drawing task. Every dequeue or enqueue takes its lock;
        /// only the loop's first Count check reads it without one.
        /// </summary>
        Queue<GrayLineDataModel> quenues = new Queue<GrayLineDataModel>();
        /// <summary>
        /// 拖动动态灵敏度滑条状态
        /// </summary>
        private bool _isDyEngineDragging = false;
        /// <summary>
        /// Keeps the drawing loop alive. Dispose sets it to false, and the loop stops at its next
        /// check, at most about 20 ms later.
        /// </summary>
        private bool isDisposable = true;
        /// <summary>
        /// Makes repeat Dispose calls, including the one from the finalizer, do nothing.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// 绘制曲线
        /// </summary>
        List<GrayLineDataModel> meauureModels = new List<GrayLineDataModel>();

        /// <summary>
        /// A model whose ColorType is None resets the chart. It empties the pending queue and all
        /// four lines, and it is queued so that the drawing task empties the stored points.
        /// </summary>
        public void SetChat(GrayLineDataModel grayLineDataModel)
        {
            try
            {
                if (grayLineDataModel.ColorType == LEDColorType.None)
                {
                    lock (quenues)
                    {
                        quenues.Clear();
                        // The drawing task clears the stored points when it takes this model.
                        quenues.Enqueue(grayLineDataModel);
                    }
                    // Invoke blocks the caller until the UI thread has emptied all four lines, so
                    // the chart is blank when SetChat returns.
                    this.Dispatcher.Invoke(() =>
                    {
                        line1.Plot(new int[] { }, new int[] { });
                        line2.Plot(new int[] { }, new int[] { });
                        line3.Plot(new int[] { }, new int[] { });
                        line4.Plot(new int[] { }, new int[] { });

                    });
                    return;
                }
                // A normal model is only queued here; the drawing task plots it on a later pass.
                lock (quenues)
                {
                    quenues.Enqueue(grayLineDataModel);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Content = "图标绘制错误:" + ex.Message });
            }

        }


        public ImageQualityRight()
        {
            #region 曲线绘制
            // Started before InitializeComponent. It does not touch chart or the lines until a
            // model arrives, and every UI access goes through Dispatcher.Invoke.
            Task.Run(() =>
            {
                try
                {
                    // The catch sits outside this loop, so any exception logs once and ends
                    // drawing for the life of the control.
                    while (isDisposable)
                    {
                        GrayLineDataModel newModel = null;
                        // The unlocked Count check skips the lock when the queue is empty. Count
                        // is checked again inside the lock because SetChat may clear the queue in
                        // between.
                        if (quenues.Count > 0)
                        {
                            lock (quenues)
                            {
                                if (quenues.Count > 0)
                                    newModel = quenues.Dequeue();
                            }
                            if (newModel != null && newModel.ColorType == LEDColorType.None)
                            {
                                // A reset model from SetChat empties the stored points on this thread.
                                this.meauureModels.Clear();
                                newModel = null;
                            }
                            if (newModel != null)
                            {
                                // Points pile up per colour in meauureModels until a reset model
                                // or a zero point removes them, so each redraw plots the whole
                                // series for that colour.
                                this.meauureModels.Add(newModel);
                                if (newModel.ColorType == LEDColorType.Red)
                                {
                                    // These queries are not materialized. They read meauureModels
                                    // when Plot and Max run on the UI thread, which is after the
                                    // RemoveAll below.
                                    var xValue = this.meauureModels.Where(y => y.ColorType == LEDColorType.Red).Select(m => m.RedX);
                                    var yValue = this.meauureModels.Where(y => y.ColorType == LEDColorType.Red).Select(n => n.RedY);
                                    #region
                                    // A point at (0,0) starts a new red series. Red points with
                                    // both coordinates non-zero are dropped; the zero point itself
                                    // stays because it fails that test.
                                    if (newModel.RedX == 0 && newModel.RedY == 0)
                                    {
                                        this.Dispatcher.Invoke(() =>
                                        {
                                            this.meauureModels.RemoveAll(r => r.ColorType == LEDColorType.Red && r.RedX != 0 && r.RedY != 0);
                                            line1.Plot(new int[] { }, new int[] { });
                                        });
                                    }
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        line1.Plot(xValue, yValue);
                                        // The axes follow the colour just drawn. For example, red
                                        // y values 10, 40 and 25 set PlotHeight to 40. The list
                                        // always holds newModel, so Max has at least one value.
                                        chart.PlotHeight = yValue.Max();
                                        chart.PlotWidth = xValue.Max();
                                    });
                                    #endregion
                                }
                                if (newModel.ColorType == LEDColorType.Blue)
                                {
                                    // ToList takes the blue values now, before the RemoveAll below
                                    // runs on the UI thread.
                                    var xValue = this.meauureModels.Where(y => y.ColorType == LEDColorType.Blue).Select(m => m.BlueX).ToList();
                                    var yValue = this.meauureModels.Where(y => y.ColorType == LEDColorType.Blue).Select(n => n.BlueY).ToList();

                                    #region
                                    if (newModel.BlueX == 0 && newModel.BlueY == 0)
                                    {
                                        this.Dispatcher.Invoke(() =>
                                        {
                                            this.meauureModels.RemoveAll(r => r.ColorType == LEDColorType.Blue && r.BlueX != 0 && r.BlueY != 0);
                                            line2.Plot(new int[] { }, new int[] { });
                                        });
                                    }
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        line2.Plot(xValue, yValue);
                                        chart.PlotHeight = yValue.Max();
                                        chart.PlotWidth = xValue.Max();
                                    });
                                    #endregion
                                }
                                if (newModel.ColorType == LEDColorType.Green)
                                {
                                    var xValue = this.meauureModels.Where(y => y.ColorType == LEDColorType.Green).Select(m => m.GreenX);
                                    var yValue = this.meauureModels.Where(y => y.ColorType == LEDColorType.Green).Select(n => n.GreenY);

                                    #region
                                    // Same handling as red: a (0,0) green point drops the earlier
                                    // non-zero green points and clears line3 before the redraw.
                                    if (newModel.GreenX == 0 && newModel.GreenY == 0)
                                    {
                                        this.Dispatcher.Invoke(() =>
                                        {
                                            this.meauureModels.RemoveAll(r => r.ColorType == LEDColorType.Green && r.GreenX != 0 && r.GreenY != 0);
                                            line3.Plot(new int[] { }, new int[] { });
                                        });
                                    }
                                    this.Dispatcher.Invoke(() =>
                                    {
                                        line3.Plot(xValue, yValue);
                                        chart.PlotHeight = yValue.Max();
                                        chart.PlotWidth = xValue.Max();
                                    });
                                    #endregion
                                }
                                if (newModel.ColorType == LEDColorType.White)
                                {
                                    // White values are also taken with ToList before any removal.
                                    var xValue = this.meauureModels.Where(y => y.ColorType == LEDColorType.White).Select(m => m.WhiteX).ToList();
                                    var yValue = this.meauureModels.Where(y => y.ColorType == LEDColorType.White).Select(m => m.WhiteY).ToList();

                                    #region
                                    // Unlike the other colours, a (0,0) white point only clears
                                    // line4 and skips the redraw. The axes keep the values they
                                    // last had.
                                    if (newModel.WhiteX == 0 && newModel.WhiteY == 0)
                                    {
                                        this.Dispatcher.Invoke(() =>
                                        {
                                            this.meauureModels.RemoveAll(r => r.ColorType == LEDColorType.White && r.WhiteX != 0 && r.WhiteY != 0);
                                            line4.Plot(new int[] { }, new int[] { });
                                        });
                                    }
                                    else
                                    {
                                        this.Dispatcher.Invoke(() =>
                                        {
                                            line4.Plot(xValue, yValue);
                                            chart.PlotHeight = yValue.Max();
                                            chart.PlotWidth = xValue.Max();
                                        });
                                    }
                                    #endregion
                                }
                            }
                        }
                        // The 20 ms pause paces the loop, which handles at most one queued model
                        // per pass.
                        Thread.Sleep(20);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(new MsgInfo { Content = "曲线绘制异常:" + ex.Message });
                }
            });
            #endregion
            // ImageQualityRight_VM_exe is used outside the cabinet tool. It must be assignable to
            // ImageQualityRight_VM, since both are stored in viewMode.
            if (ConstValue.Instance.IsCabinetTool)
                viewMode = new ImageQualityRight_VM();
            else
                viewMode = new ImageQualityRight_VM_exe();
            // The DataContext is set before InitializeComponent so the XAML bindings resolve
            // against the view model when the elements are created.
            this.DataContext = viewMode;
            InitializeComponent();
            chart.IsAutoFitEnabled = true;//自适应
            // Removing the handler before adding it ensures this instance is subscribed only once.
            ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
            ConstValue.SwitchLanguage += UpdateSwitchLanguage;
            // A string message with the token "OpenMGToken" calls OpenOpenMG; the message content
            // itself is ignored.
            Messenger.Default.Register<string>(this, "OpenMGToken", OpenOpenMG);
        }

        /// <summary>
        /// Sends the 22bit setting first, then the grayscale setting, and finally marks PAM as
        /// checked in the view model.
        /// </summary>
        private void OpenOpenMG(string obj)
        {
            viewMode.Send22bit.Execute(null);
            viewMode.SendGrayscale.Execute(null);
            viewMode.IsPAMChecked = true;
        }

        /// <summary>
        /// disposing is not read; disposal and finalization do the same work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Stops the drawing task; it finishes its current pass first.
                isDisposable = false;
                _isDisposed = true;
                viewMode?.Dispose();
                ConstValue.SwitchLanguage -= UpdateSwitchLanguage;
            }
        }
        // 析构函数
        ~ImageQualityRight()
        {
            Dispose(false);
        }

        // IDisposable实现
        public void Dispose()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        private void UpdateSwitchLanguage()
        {
            // DataGrid.Columns is an ObservableCollection, so the cast succeeds. Index 1 is the
            // brightness column in both grids, and it gets the text for the current language.
            var column1 = ColorGrid.Columns as ObservableCollection<DataGridColumn>;
            column1[1].Header = ModeBase.GetLangStrEx("亮度", "img_Bright");
            var column2 = Grid2.Columns as ObservableCollection<DataGridColumn>;
            column2[1].Header = ModeBase.GetLangStrEx("亮度", "img_Bright");
            // Re-reads the bound source so the TextBlock text follows the new language.
            BindingExpression be1 = txtIsSupport.GetBindingExpression(TextBlock.TextProperty);
            be1.UpdateTarget();
        }



        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {

            ObservableCollection<KeyAndValue> cdan = comboBox.ItemsSource as ObservableCollection<KeyAndValue>;
            Button b = sender as Button;
            // Each row's delete button has that row's KeyAndValue as its DataContext, which
            // identifies the item to remove.
            cdan.Remove((KeyAndValue)b.DataContext);

            // Renumbers keys to match positions. For example, keys 0, 1, 2 with 1 deleted become
            // 0, 1.
            ObservableCollection<KeyAndValue> kcdan = new ObservableCollection<KeyAndValue>();
            int index = 0;
            foreach (KeyAndValue c in cdan)
            {
                kcdan.Add(new KeyAndValue { Key = index, Value = c.Value, DispalyName = c.DispalyName });
                index++;
            }
            cdan.Clear();

            cdan = new ObservableCollection<KeyAndValue>(kcdan);
            // Assigning a new collection makes the ComboBox rebuild its items, and the first entry
            // is selected afterwards.
            comboBox.ItemsSource = cdan;
            comboBox.SelectedIndex = 0;
        }


        #region  动态灵敏度
        /// <summary>
        /// While dragging, text changes send nothing; the gain is sent once when the drag ends.
        /// </summary>
        private void DyEngine_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            _isDyEngineDragging = false;
            viewMode.SendGain(viewMode.StrengLevel);
        }

        private void DyEngine_LostFocus(object sender, RoutedEventArgs e)
        {
            viewMode.SendGain(viewMode.StrengLevel);
        }


        #endregion


        #region utils

        /// <summary>
        /// Stores the 22bit switch state globally. Turning it off also turns off grayscale and PAM,
        /// sends grayscale with the coefficient disabled, and sets gamma_comp to 0.
        /// </summary>
        private void bit_Click(object sender, RoutedEventArgs e)
        {
            ON_OFF_State.Instance.IsXbitEN = btnBit22.IsChecked.Value;
            if (!btnBit22.IsChecked.Value)
            {
                btnGray.IsChecked = false;
                cb_pam.IsChecked = false;
                ON_OFF_State.Instance.IsGrayCoefficientEN = false;
                viewMode.SendGrayscale.Execute(null);
                ChipManager.NewGammaParam.gamma_comp = 0;
            }
        }

        /// <summary>
        /// Copies cb_mg's state to the 22bit, grayscale and PAM toggles, then sends 22bit before
        /// grayscale.
        /// </summary>
        private void Action()
        {
            btnBit22.IsChecked = cb_mg.IsChecked;
            btnGray.IsChecked = cb_mg.IsChecked;
            cb_pam.IsChecked = cb_mg.IsChecked;
            viewMode.Send22bit.Execute(null);
            viewMode.SendGrayscale.Execute(null);
        }
        private void cb_mg_Checked(object sender, RoutedEventArgs e)
        {
            if (ConstValue.Instance.IsCabinetTool)
            {
                Action();
            }
            else
            {
                //这块主要用到了扫描版支持22bit+的能力，新版的不支持22Bit的灰阶占比系数矩阵和自定义Gamma
                var result = ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(NormalSingleton<SI.ControllerMode.Equipment.SelectedEquipmentManager>.Instance.SelectedEquipmentList[0], 512);
                if (!result.Item1)//表示读取失败
                {
                    //这块的提示是没有支持的，主要目的是设置开关
                    Action();
                }
                else
                {
                    byte[] param = result.Item2;
                    // Only turning the switch on with a first byte of 255 or 254 leads to the custom
                    // Gamma warning. Any other case, or a failed read, applies the switch without asking.
                    if ((param[0] != 255 && param[0] != 254) || cb_mg.IsChecked != true)
                    {
                        Action();
                    }
                    else
                    {
                        if (!NovaMessageBox.Show(ModeBase.GetLangStrEx("开启22bit+后，自定义Gamma会失效。请确认是否开启？（后续可通过关闭22bit+来恢复自定义Gamma）", "open22bitTip"), MessageBoxButton.OKCancel))
                        {
                            // Cancel unchecks the switch without sending any setting.
                            cb_mg.IsChecked = false;
                        }
                        else Action();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the grayscale switch state. The grayscale setting is sent here only while 22bit
        /// is off.
        /// </summary>
        private void Grayscale_Click(object sender, RoutedEventArgs e)
        {
            ON_OFF_State.Instance.IsGrayCoefficientEN = btnGray.IsChecked.Value;
            if (!btnBit22.IsChecked.Value)
            {
                viewMode.SendGrayscale.Execute(null);
            }
        }
        /// <summary>
        /// Mouse capture keeps sending mouse events to the path when the pointer leaves it, until
        /// OperateMouseUp releases it.
        /// </summary>
        private void OperateMouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Shapes.Path p = sender as System.Windows.Shapes.Path;
            p.CaptureMouse();
        }

        private void OperateMouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Shapes.Path p = sender as System.Windows.Shapes.Path;
            p.ReleaseMouseCapture();
        }

        private void chart_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void chart_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Set when Enter has already sent the colour temperature, so the next LostFocus or
        /// DragCompleted skips exactly one duplicate send and clears it.
        /// </summary>
        bool isTrgger = false;

        /// <summary>
        /// Handles the end of a colour temperature slider drag and sends the value unless Enter has
        /// just sent it.
        /// </summary>
        private void ColorTempture_LostFocus(object sender, DragCompletedEventArgs e)
        {
            if (isTrgger)
            {
                isTrgger = false;
                return;
            }
            viewMode.SendColorTempture(viewMode.ColorTemptureValue);
        }

        private void ColorTempture_LostFocus(object sender, RoutedEventArgs e)
        {
            if (isTrgger)
            {
                isTrgger = false;
                return;
            }
            viewMode.SendColorTempture(viewMode.ColorTemptureValue);
        }

        /// <summary>
        /// Uses Invoke so callers on any thread can switch tabs; it returns once the UI thread has
        /// applied the index.
        /// </summary>
        public void SetTabItemIndex(int index)
        {
            this.Dispatcher.Invoke(() =>
            {
                tabItemColor.SelectedIndex = index;
            });


        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Enter sends the value, stops the key from going further and arms isTrgger. For example,
        /// Enter followed by focus leaving sends once, not twice.
        /// </summary>
        private void ColorTempturew_PreviewLeyDowm(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                viewMode.SendColorTempture(viewMode.ColorTemptureValue);
                e.Handled = true;
                isTrgger = true;
            }
        }

        /// <summary>
        /// Passes the edited element to SynSettingCommand whenever it loses focus or gets Enter, as
        /// the handler below does.
        /// </summary>
        private void ColorTemptureOverwriteAxis_LostFocus(object sender, RoutedEventArgs e)
        {
            if (viewMode != null)
            {
                viewMode.SynSettingCommand.Execute(sender);
            }
        }

        private void ColorTemptureOverwriteAxis_PreviewLeyDowm(object sender, KeyEventArgs e)
        {
            if (viewMode != null)
            {
                if (e.Key == Key.Return)
                {
                    viewMode.SynSettingCommand.Execute(sender);
                }
            }
        }

        private void ColorTempture_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (viewMode != null)
            {
                viewMode.SendColorTempture(viewMode.ColorTemptureValue);
            }
        }

        /// <summary>
        /// Copies the global 18-bit switch into the view model, whatever state the sender shows.
        /// </summary>
        private void bit18_Checked(object sender, RoutedEventArgs e)
        {
            viewMode.Send18Bit = ON_OFF_State.Instance.Bit18Switch;
        }

        private void Slider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            viewMode.SendColorTempture(viewMode.ColorTemptureValue);
        }

        /// <summary>
        /// Every text change in the gain field sends the gain, except during a slider drag.
        /// </summary>
        private void NovaNumberField_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_isDyEngineDragging)// 如果拖动动态灵敏度滑条的话则不处理
            {
                return;
            }
            viewMode.SendGain(viewMode.StrengLevel);
        }

        private void DyEngine_DragStarted(object sender, DragStartedEventArgs e)
        {
            _isDyEngineDragging = true;
        }

        /// <summary>
        /// Enter sends the gain at once and marks the key handled.
        /// </summary>
        private void DyEngine_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                viewMode.SendGain(viewMode.StrengLevel);
                e.Handled = true;
            }
        }
    }
}

/*
 * Code-behind for a WPF list of CollectModel items, grouped by ModeName, that passes clicks and
 * menu choices to a view model. The constructor picks the view model: in cabinet-tool mode it uses
 * ImageQualityLeft_VM, sets up grouping and subscribes to multi-mode renames, and otherwise it
 * uses ImageQualityLeft_VM_exe. A mouse-down on the list stores the item under the cursor, and the
 * context-menu handler later needs that item. The checkbox preview handler records the press
 * position, which check_Click reads. A rename clears stale entries, renames the matching models
 * and rebuilds the receiver card's chip dictionary from them.
 */
using ImageQualityEngine.MVVM;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Controls.MessageBox;
using Common.Log;
using Common.Params;
using Common.Controls;
using LangStrResource;


namespace ImageQualityEngine
{
    /// <summary>
    /// Interaction logic for ImageQualityLeft.xaml
    /// </summary>
    public partial class ImageQualityLeft : UserControl, IDisposable
    {
        /// <summary>
        /// Press position relative to the checkbox, recorded by the preview handler before Click
        /// fires so check_Click can test it against the 20x20 box area.
        /// </summary>
        private Point _clickPosition;
        private const double _checkBoxWidth = 20;
        private const double _checkBoxHeight = 20;
        ImageQualityLeft_VM vm = null;
        /// <summary>
        /// Item under the mouse at the last list mouse-down; it stays null until then, so opClick
        /// refuses to act.
        /// </summary>
        CollectModel collectModel;

        public ImageQualityLeft()
        {
            InitializeComponent();
            if (ConstValue.Instance.IsCabinetTool)
            {
                vm = new ImageQualityLeft_VM(this);
                ICollectionView collectionView = CollectionViewSource.GetDefaultView(vm.CollectModels);
                collectionView.GroupDescriptions.Clear();
                collectionView.GroupDescriptions.Add(new PropertyGroupDescription("ModeName"));
                // Removing the handler before adding it keeps this instance from being subscribed
                // twice.
                ConstValue.MutiModeRenameEvent -= UpdateMutiModeName;
                ConstValue.MutiModeRenameEvent += UpdateMutiModeName;
            }
            else
                vm = new ImageQualityLeft_VM_exe();
            DataContext = vm;
        }

        private void TestTextBox_Click(object sender, RoutedEventArgs e)
        {
            var bt = sender as NovaButton;
            if (bt != null)
            {
                // The menu is only opened here, so clicking the button while the menu is open
                // leaves it open.
                if (bt.ContextMenu.IsOpen == false)
                {
                    bt.ContextMenu.IsOpen = true;
                }
            }
        }

        private void opClick(object sender, RoutedEventArgs e)
        {
            if (this.collectModel == null)
            {
                NovaMessageBox.Show(LangStrResource.ModeBase.GetLangStrEx("缺少触发项，请联系开发者。", "img_MissTrigger"), NovaMessageBoxImage.Error);
                return;
            }
            // The clicked MenuItem's Name serves as the action key, paired with the model chosen
            // by the last list mouse-down.
            vm.CellLinkLabelCallbackCommand?.Execute(new Tuple<string, CollectModel>(((MenuItem)sender).Name, this.collectModel));
        }
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            vm.SelectItemsCommand?.Execute(sender);
        }
        private void check_Click(object sender, RoutedEventArgs e)
        {
            CheckBox CheckSelectAll = sender as CheckBox;
            // A press at (12, 8) lands on the box and runs the command, while a press at (35, 8)
            // on the label sets IsChecked back, reverting the toggle the click already made.
            if (_clickPosition.X <= _checkBoxWidth && _clickPosition.Y <= _checkBoxHeight)
            {
                vm.IsChecked?.Execute(sender);
                vm.ActionResult = (result, modename) =>
                {
                    bool res = result;
                    return;
                };
            }
            else CheckSelectAll.IsChecked = !CheckSelectAll.IsChecked;
        }
        private void listview_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The hit test uses the element under the mouse rather than the sender, and a press on
            // empty list space returns without changing the selection.
            ListBoxItem item = UIHelper.GetElementUnderMouse<ListBoxItem>();
            if (item == null)
                return;
            // The same item goes to the view model and to the local field that opClick reads.
            vm.SelectCollectModel = collectModel = this.listview.ItemContainerGenerator.ItemFromContainer(item) as CollectModel;
        }
        /// <summary>
        /// 多模式重命名通知深度到箱体标定界面 多模式重命名触发的方法
        /// </summary>
        /// <param name="orignalName"></param>
        /// <param name="newName"></param>
        private void UpdateMutiModeName(string orignalName, string newName)
        {
            try
            {
                if (vm.CollectModels == null || !vm.CollectModels.Any())
                {
                    return;
                }
                // 清理异常的画质引擎调节数据
                for (int i = vm.CollectModels.Count - 1; i >= 0; i--)
                {
                    if (vm.CollectModels[i].ModeName != newName)
                        continue;
                    LogHelper.WriteLog("ImageQualityLeft.UpdateMutiModeName", "清理异常画质引擎数据vm.CollectModels:" + string.Format("{0}-{1}", vm.CollectModels[i].ModeName, vm.CollectModels[i].CollectHz), ErrLevel.Debug);
                    vm.CollectModels.RemoveAt(i);
                }
                var listChips = CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality;
                if (listChips == null || !listChips.Any())
                {
                    return;
                }
                // Keys are copied to a list so entries can be removed from the dictionary inside
                // the loop.
                var keys = listChips.Keys.ToList();
                for (int i = keys.Count - 1; i >= 0; i--)
                {
                    var item = keys[i] as CollectModel;
                    if (item == null || item.ModeName != newName)
                        continue;
                    LogHelper.WriteLog("ImageQualityLeft.UpdateMutiModeName", "清理异常画质引擎数据ReceiverCard.ChipListImageQuality:" + string.Format("{0}", item), ErrLevel.Debug);
                    // 清理异常的发行数据，导致发送异常 newMode + 画质引擎，panelCount一直在200，不能正常发行画质引擎数据
                    listChips.Remove(item);
                }
                // 修改画质引擎调节数据
                vm.CollectModels?.Where(x => x.ModeName == orignalName).ToList()?.ForEach(x => x.ModeName = newName);
                // 1.修改发行数据
                var dictCollectModel = new Dictionary<object, object>();
                // The dictionary is rebuilt with the view model's models as keys, and each old
                // value is matched by ModeName and CollectHz. A model with no match gets a default
                // pair with a null Value and is left out.
                foreach (var item in vm.CollectModels)
                {
                    var hz = listChips.FirstOrDefault(x => (x.Key as CollectModel).ModeName == item.ModeName && (x.Key as CollectModel).CollectHz == item.CollectHz);
                    if (hz.Value == null)
                        continue;
                    dictCollectModel.Add(item, hz.Value);
                }
                // The receiver card's dictionary is replaced rather than edited in place.
                CommonConstValue.Instance.ReceiverCardInstance.ChipListImageQuality = dictCollectModel;
                // Grouping is applied again so the group headers show the new mode names.
                ICollectionView collectionView = CollectionViewSource.GetDefaultView(vm.CollectModels);
                collectionView.GroupDescriptions.Clear();
                collectionView.GroupDescriptions.Add(new PropertyGroupDescription("ModeName"));
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "多模式重命名通知到箱体标定界面失败：",
                    Content = $"异常类型为：{ex.Message}",
                    ErrLevel = ErrLevel.Error
                });
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The only work here is setting the flag, so repeated calls have no further effect.
            if (!disposedValue)
            {
                if (disposing)
                {

                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ImageQualityLeft"/> class.
        /// </summary>
        ~ImageQualityLeft()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposedValue;

        #endregion

        private void CheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This runs on the tunneling preview event, so the position is ready before the
            // checkbox raises Click.
            _clickPosition = e.GetPosition(sender as CheckBox);
        }
    }
}

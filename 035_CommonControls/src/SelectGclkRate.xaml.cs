/*
 * Centered dialog that lists GclkRateMode entries through SelectGclkRateVM. The user can filter by
 * name, jump to the first entry starting with a letter, and confirm one entry. The chosen name is
 * left in SelectName after the window closes. It stays empty on cancel or when closed through the
 * close button.
 */
using Common.Log;
using Controls;
using Controls.MessageBox;
using Nova.SampleFrameWork.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using GclkRateMode = Nova.SampleFrameWork.Utilities.NcfPackageUtils.GclkRateMode;

namespace Common.Controls
{
    /// <summary>
    /// SelectGclkRate.xaml 的交互逻辑
    /// </summary>
    public partial class SelectGclkRate : Window
    {
        /// <summary>
        /// The result read by the caller after the dialog closes; it is empty unless OK succeeded.
        /// </summary>
        public string SelectName { get; set; } = string.Empty;
        private SelectGclkRateVM _viewModel;
        public SelectGclkRate(List<GclkRateMode> gclkTupleLis, string fromula)
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();

           

            _viewModel = new SelectGclkRateVM(gclkTupleLis, fromula);
            DataContext = _viewModel;
		}
        private void C_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click reuses the OK logic; the null arguments are not read there.
            btnOK_Click(null, null);
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            SelectName = string.Empty;
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            string selName = string.Empty;
            var manfacutreDataGrid = manufactureList;
            // A name is taken only when exactly one item is selected. If several are selected,
            // selName stays empty and the window stays open without a message.
            if (manfacutreDataGrid is  { SelectedItems: {Count :1} })
            {
                var i = manfacutreDataGrid.SelectedItem;
                if (i is GclkRateMode mrg)
                {
                    selName = mrg.gclkRatename;
                }
                
            }
            // With no selection an error is shown. If the selected item has an empty name, nothing
            // happens at all.
            if (manfacutreDataGrid is { SelectedItems: { Count: 0 } })
            {
                NovaMessageBox.ShowError(LangStrResource.ModeBase.GetLangStrEx("请选择一个Gclk频率", "Cabinet_NoSelectManufacture"));
            }
            else if (!string.IsNullOrEmpty(selName))
            {
                SelectName = selName;
                this.Close();
            }
        }

        private void Btn_CloseWindow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }

        // 设置Dock面板 是可以拖动选择器移动位置
        private void DockPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws unless the left button is down. PreviewMouseDown fires for any
                // button, so the exception is logged instead.
                DragMove();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo() { Content = $"Error:\n {ex.Message}\nStackTrace: \n{ex.StackTrace}" });
            }
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.FilterManufacture(tbManufacture.Text);
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Only the text box is cleared; this method itself does not call FilterManufacture.
            tbManufacture.Text = string.Empty;
        }

        private int _firstLetterIndex = 0;
        private void btnScroll_Click(object sender, MouseButtonEventArgs e)
        {
            TextBlock tb = (TextBlock)sender;
            string letter = tb.Text;

            // The result is -1 when no match exists. The index is taken from ManufacturerList and
            // assumes the grid shows items in that order.
            _firstLetterIndex = _viewModel.GetFirstItemStartingWith(letter);

            if ((_firstLetterIndex >= 0) && (_firstLetterIndex < manufactureList.Items.Count))
            {
                manufactureList.ScrollIntoView(manufactureList.Items[_firstLetterIndex]);

                //同时控制滚动条，以便用户可以看到其他项
                var scrollViewer = FindVisualChild<ScrollViewer>(manufactureList);
                if (scrollViewer != null)
                {
                    // The item index is passed as the offset. This lines up with the item when the
                    // ScrollViewer scrolls by items rather than by pixels.
                    scrollViewer.ScrollToVerticalOffset(_firstLetterIndex);
                }
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree. It returns the first match found in pre-order, or
        /// null when there is none.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is T t)
                {
                    return t;
                }

                var childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                {
                    return childOfChild;
                }
            }

            return null;
        }

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The search box starts empty every time the window loads.
			btnReset_Click(null, null);
        }
	}
}

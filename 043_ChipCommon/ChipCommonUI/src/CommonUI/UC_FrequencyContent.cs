using ChipCommon.Enums;
using ChipCommon.Interfaces;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Nova.PDLayer.Plugins.ChipCommon.CommonUI
{
    /// <summary>
    /// A chip's frequency page (the MainFrmDllFullName of every chip plug-in): the frame-rate
    /// presets to choose from and the register panel of the chosen one. Its DataContext is the chip.
    /// </summary>
    public class UC_FrequencyContent : UserControl, IGetFrequencyControl
    {
        private readonly ComboBox _presets = new ComboBox { Name = "FrequencyPresets" };
        private readonly ContentControl _registerPanel = new ContentControl();

        public UC_FrequencyContent()
        {
            var panel = new DockPanel();
            DockPanel.SetDock(_presets, Dock.Top);
            panel.Children.Add(_presets);
            panel.Children.Add(_registerPanel);
            this.Content = panel;
            // The group is ignored. The name is looked up in this control's logical tree, so
            // "FrequencyPresets" finds the preset list.
            this.FindControl = (group, name) => LogicalTreeHelper.FindLogicalNode(this, name) as System.Windows.Controls.Control;
            this.DataContextChanged += (s, e) => ShowChip(e.NewValue as IChipCommon);
            _presets.SelectionChanged += (s, e) => SelectPreset(this.DataContext as IChipCommon, _presets.SelectedIndex);
        }

        public Func<FreqyencyGroupEnum, string, System.Windows.Controls.Control> FindControl { get; set; }

        private void ShowChip(IChipCommon chip)
        {
            // A null chip or a null preset list leaves the list empty with nothing selected.
            _presets.ItemsSource = chip?.FrequencyDefaults?.ToList();
            // Restoring the chip's saved index raises SelectionChanged, which also shows that
            // preset's register panel.
            _presets.SelectedIndex = chip?.SelectIndex ?? -1;
        }

        private void SelectPreset(IChipCommon chip, int index)
        {
            if (chip == null || index < 0)
            {
                return;
            }
            chip.SelectIndex = index;
            // Past the end of Register, ElementAtOrDefault gives null, so the panel is emptied
            // instead of throwing.
            _registerPanel.Content = chip.Register.ElementAtOrDefault(index)?.UC_Resister;
        }
    }
}

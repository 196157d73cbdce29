/*
 * A ComboBox that exposes an IsError flag meaning nothing is chosen. The flag is set from the text
 * at construction and recomputed on every selection change. Dispose detaches that selection
 * handler.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using Common.Public.Enums;
using System.Windows;

namespace Common.Controls
{
    [System.ComponentModel.ToolboxItem(true)]
    public class NovaNullComboBox : ComboBox, IDisposable
    {
        public static readonly DependencyProperty IsErrorProperty;
        static NovaNullComboBox()
        {
            // IsError is registered without metadata, so it defaults to false until the
            // constructor sets it.
            IsErrorProperty = DependencyProperty.Register("IsError", typeof(Boolean), typeof(NovaNullComboBox));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaNullComboBox), new FrameworkPropertyMetadata(typeof(NovaNullComboBox)));
        }
        public NovaNullComboBox()
        {
            // ComboBox.Text defaults to an empty string, so a new box starts with IsError true
            // until a selection is made.
            IsError = Text == null || Text == "";
            // Removing the handler before adding it keeps it subscribed only once, even if this
            // code runs again.
            this.SelectionChanged -= this.NovaNullableComboBox_SelectedHandler;
            this.SelectionChanged += this.NovaNullableComboBox_SelectedHandler;
        }

        public bool IsError
        {
            get { return (Boolean)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }

        protected virtual void Dispose(Boolean disposing)
        {
            this.SelectionChanged -= this.NovaNullableComboBox_SelectedHandler;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void NovaNullableComboBox_SelectedHandler(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index -1 covers a cleared selection; the SelectedItem check also flags a selected
            // entry whose item is null.
            IsError = SelectedIndex == -1 || SelectedItem == null;
        }
    }
}

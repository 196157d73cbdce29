/*
 * A borderless form holding a flow panel that hides the form once the mouse leaves that panel.
 */
using System;
using System.Windows.Forms;

namespace CloudConfigManager
{
    public partial class CustomFilterFrm : Form
    {
        public CustomFilterFrm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 鼠标离开时隐藏窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void flowLayoutPanel_MouseLeave(object sender, EventArgs e)
        {
            // Hide keeps the form alive, so it can be shown again.
            this.Hide();
        }
    }
}

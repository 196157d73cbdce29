/*
 * Edits the detection settings of the SysConfig it is given, in place. Load copies the settings
 * into the controls, OK checks the interval and writes every control back to that same object, and
 * Cancel closes without touching it. The caller tells the two apart by DialogResult.
 */
using System;
using System.Windows.Forms;
using Nova.Windows.Forms;



namespace LCTServerProvider
{
    public partial class FrmDetectConfig : Form
    {
        /// <summary>
        /// The caller's own SysConfig, not a copy, so changes made on OK are visible to the caller
        /// straight away.
        /// </summary>
        private SysConfig _sysInfo = null;
        private readonly string toolTipText = "Selecting this option enhances the efficiency of discovering\r\nmultiple Ethernet-interfaced devices (noticeable speed\r\n improvement for over 10 devices on a local network).\r\nThis feature is disabled for H-series card-based devices.";
        public FrmDetectConfig(SysConfig sysInfo)
        {
            InitializeComponent();
            _sysInfo = sysInfo;
        }

        #region 窗口初始化
        private void FrmDetectConfig_Load(object sender, EventArgs e)
        {
            checkBox_autoDetectController.Checked = _sysInfo.IsAutoDetectController;//控制器自动侦测
            checkBox_enableVirtualController.Checked = _sysInfo.IsEnableVirtualSender;//虚拟控制器
            checkBox_enableNetPortNotCascadedComm.Checked = _sysInfo.IsEnableNetPortNotCascadedComm;

            // When IsExistNoSendCard is true, the auto-detect box is locked at its loaded value,
            // and OK writes that same value back.
            if (_sysInfo.IsExistNoSendCard == true)
            {
                checkBox_autoDetectController.Enabled = false;
            }
            // NumericUpDown throws ArgumentOutOfRangeException if Detect_second falls outside the
            // control's range of 0 to 100000.
            numericUpDown_ConnectInterval.Value = _sysInfo.Detect_second;

            //设置开关状态
            EnableInterval();
        }
        /// <summary>
        /// Runs on load and on every toggle, so the interval box is editable only while auto-detect
        /// is checked.
        /// </summary>
        private void EnableInterval()
        {
            if (checkBox_autoDetectController.Checked)
                numericUpDown_ConnectInterval.Enabled = true;
            else
                numericUpDown_ConnectInterval.Enabled = false;
            
        }
        #endregion

        #region 对话框按钮控制

        private void crystalButton_ok_Click(object sender, EventArgs e)
        {
            if (checkBox_autoDetectController.Checked)
            {
                // The 10-second minimum applies only with auto-detect on: with it off, an interval
                // of 5 passes and is saved as 5.
                if (numericUpDown_ConnectInterval.Value < 10)
                {
                    CustomMessageBox.ShowCustomMessageBox(this, "The detect inteval can not be set to Less than 10 seconds!");
                    return;
                }
            }

            _sysInfo.IsAutoDetectController = checkBox_autoDetectController.Checked;
            // The interval is saved even when auto-detect is off, so it is kept for later use.
            _sysInfo.Detect_second = (int)numericUpDown_ConnectInterval.Value;
            _sysInfo.IsEnableVirtualSender = checkBox_enableVirtualController.Checked;
            _sysInfo.IsEnableNetPortNotCascadedComm = checkBox_enableNetPortNotCascadedComm.Checked;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void crystalButton_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void checkBox_autoDetectController_CheckedChanged(object sender, EventArgs e)
        {
            EnableInterval();
        }

        private void checkBox_AutoDetectPLC_CheckedChanged(object sender, EventArgs e)
        {
            EnableInterval();
        }
        #endregion

        private void pictureBox_OnlySenderTips_Click(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(pictureBox_OnlySenderTips,toolTipText);
        }

        /// <summary>
        /// Hover and click both attach the same text, so the tip is ready whichever happens first.
        /// </summary>
        private void pictureBox_OnlySenderTips_MouseEnter(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(pictureBox_OnlySenderTips, toolTipText);
        }

    }
}

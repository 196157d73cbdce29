namespace SyveTra.GigabitSystem.UI
{
    partial class UC_HWVersionInfo
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox_Info1 = new System.Windows.Forms.GroupBox();
            this.listBoxUserMessage = new System.Windows.Forms.ListBox();
            this.button_Clear1 = new Nova.Control.CrystalButton();
            this.groupBox_Verinfo1 = new System.Windows.Forms.GroupBox();
            this.button_RefreshVer1 = new Nova.Control.CrystalButton();
            this.TreeView_HWVersionInfo = new System.Windows.Forms.TreeView();
            this.label_Port1 = new System.Windows.Forms.Label();
            this.checkBox_ModuleBoardMCU1 = new System.Windows.Forms.CheckBox();
            this.numericUpDown_SenderBo = new System.Windows.Forms.NumericUpDown();
            this.radioButton_RefreshSingle1 = new System.Windows.Forms.RadioButton();
            this.radioButton_RefreshAll1 = new System.Windows.Forms.RadioButton();
            this.numericUpDown_ScanerBo = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Port = new System.Windows.Forms.NumericUpDown();
            this.label_SendBo1 = new System.Windows.Forms.Label();
            this.label_ScanerBo1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.groupBox_Info1.SuspendLayout();
            this.groupBox_Verinfo1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SenderBo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ScanerBo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.AliceBlue;
            this.panel1.Controls.Add(this.groupBox_Info1);
            this.panel1.Controls.Add(this.groupBox_Verinfo1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(734, 362);
            this.panel1.TabIndex = 0;
            // 
            // groupBox_Info1
            // 
            this.groupBox_Info1.BackColor = System.Drawing.Color.AliceBlue;
            this.groupBox_Info1.Controls.Add(this.listBoxUserMessage);
            this.groupBox_Info1.Controls.Add(this.button_Clear1);
            this.groupBox_Info1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox_Info1.Location = new System.Drawing.Point(4, 248);
            this.groupBox_Info1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox_Info1.Name = "groupBox_Info1";
            this.groupBox_Info1.Padding = new System.Windows.Forms.Padding(0);
            this.groupBox_Info1.Size = new System.Drawing.Size(714, 109);
            this.groupBox_Info1.TabIndex = 24;
            this.groupBox_Info1.TabStop = false;
            this.groupBox_Info1.Text = "显示信息";
            // 
            // listBoxUserMessage
            // 
            this.listBoxUserMessage.ForeColor = System.Drawing.Color.Green;
            this.listBoxUserMessage.FormattingEnabled = true;
            this.listBoxUserMessage.ItemHeight = 12;
            this.listBoxUserMessage.Location = new System.Drawing.Point(17, 20);
            this.listBoxUserMessage.Margin = new System.Windows.Forms.Padding(4);
            this.listBoxUserMessage.Name = "listBoxUserMessage";
            this.listBoxUserMessage.Size = new System.Drawing.Size(597, 76);
            this.listBoxUserMessage.TabIndex = 20;
            // 
            // button_Clear1
            // 
            this.button_Clear1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Clear1.AutoEllipsis = true;
            this.button_Clear1.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_Clear1.BottonActivatedColor = System.Drawing.Color.DeepSkyBlue;
            this.button_Clear1.ButtonBusyBorderColor = System.Drawing.Color.LightSlateGray;
            this.button_Clear1.ButtonClickColor = System.Drawing.Color.FromArgb(0, 192, 192);
            this.button_Clear1.ButtonCornorRadius = 3;
            this.button_Clear1.ButtonFreeBorderColor = System.Drawing.Color.LightSlateGray;
            this.button_Clear1.ButtonSelectedColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.button_Clear1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.button_Clear1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_Clear1.IsButtonFoucs = false;
            this.button_Clear1.Location = new System.Drawing.Point(629, 63);
            this.button_Clear1.Margin = new System.Windows.Forms.Padding(4);
            this.button_Clear1.Name = "button_Clear1";
            this.button_Clear1.Size = new System.Drawing.Size(71, 33);
            this.button_Clear1.TabIndex = 19;
            this.button_Clear1.Text = "清空";
            this.button_Clear1.Transparency = 50;
            this.button_Clear1.UseVisualStyleBackColor = false;
            this.button_Clear1.Click += new System.EventHandler(this.Button_Clear_Click);
            // 
            // groupBox_Verinfo1
            // 
            this.groupBox_Verinfo1.BackColor = System.Drawing.Color.AliceBlue;
            this.groupBox_Verinfo1.Controls.Add(this.button_RefreshVer1);
            this.groupBox_Verinfo1.Controls.Add(this.TreeView_HWVersionInfo);
            this.groupBox_Verinfo1.Controls.Add(this.label_Port1);
            this.groupBox_Verinfo1.Controls.Add(this.checkBox_ModuleBoardMCU1);
            this.groupBox_Verinfo1.Controls.Add(this.numericUpDown_SenderBo);
            this.groupBox_Verinfo1.Controls.Add(this.radioButton_RefreshSingle1);
            this.groupBox_Verinfo1.Controls.Add(this.radioButton_RefreshAll1);
            this.groupBox_Verinfo1.Controls.Add(this.numericUpDown_ScanerBo);
            this.groupBox_Verinfo1.Controls.Add(this.numericUpDown_Port);
            this.groupBox_Verinfo1.Controls.Add(this.label_SendBo1);
            this.groupBox_Verinfo1.Controls.Add(this.label_ScanerBo1);
            this.groupBox_Verinfo1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox_Verinfo1.Location = new System.Drawing.Point(4, 5);
            this.groupBox_Verinfo1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox_Verinfo1.Name = "groupBox_Verinfo1";
            this.groupBox_Verinfo1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox_Verinfo1.Size = new System.Drawing.Size(714, 240);
            this.groupBox_Verinfo1.TabIndex = 23;
            this.groupBox_Verinfo1.TabStop = false;
            this.groupBox_Verinfo1.Text = "硬件程序版本信息";
            // 
            // button_RefreshVer1
            // 
            this.button_RefreshVer1.AutoEllipsis = true;
            this.button_RefreshVer1.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_RefreshVer1.BottonActivatedColor = System.Drawing.Color.DeepSkyBlue;
            this.button_RefreshVer1.ButtonBusyBorderColor = System.Drawing.Color.LightSlateGray;
            this.button_RefreshVer1.ButtonClickColor = System.Drawing.Color.FromArgb(0, 192, 192);
            this.button_RefreshVer1.ButtonCornorRadius = 3;
            this.button_RefreshVer1.ButtonFreeBorderColor = System.Drawing.Color.LightSlateGray;
            this.button_RefreshVer1.ButtonSelectedColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.button_RefreshVer1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.button_RefreshVer1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_RefreshVer1.IsButtonFoucs = false;
            this.button_RefreshVer1.Location = new System.Drawing.Point(628, 25);
            this.button_RefreshVer1.Margin = new System.Windows.Forms.Padding(4);
            this.button_RefreshVer1.Name = "button_RefreshVer1";
            this.button_RefreshVer1.Size = new System.Drawing.Size(69, 31);
            this.button_RefreshVer1.TabIndex = 18;
            this.button_RefreshVer1.Text = "刷新";
            this.button_RefreshVer1.Transparency = 50;
            this.button_RefreshVer1.UseVisualStyleBackColor = false;
            this.button_RefreshVer1.Click += new System.EventHandler(this.button_RefreshVer_Click);
            // 
            // TreeView_HWVersionInfo
            // 
            this.TreeView_HWVersionInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TreeView_HWVersionInfo.ItemHeight = 22;
            this.TreeView_HWVersionInfo.Location = new System.Drawing.Point(17, 65);
            this.TreeView_HWVersionInfo.Margin = new System.Windows.Forms.Padding(4);
            this.TreeView_HWVersionInfo.Name = "TreeView_HWVersionInfo";
            this.TreeView_HWVersionInfo.Size = new System.Drawing.Size(683, 162);
            this.TreeView_HWVersionInfo.TabIndex = 52;
            // 
            // label_Port1
            // 
            this.label_Port1.AutoEllipsis = true;
            this.label_Port1.Location = new System.Drawing.Point(285, 32);
            this.label_Port1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Port1.Name = "label_Port1";
            this.label_Port1.Size = new System.Drawing.Size(48, 18);
            this.label_Port1.TabIndex = 49;
            this.label_Port1.Text = "输出口:";
            this.label_Port1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox_ModuleBoardMCU1
            // 
            this.checkBox_ModuleBoardMCU1.AutoEllipsis = true;
            this.checkBox_ModuleBoardMCU1.Location = new System.Drawing.Point(531, 32);
            this.checkBox_ModuleBoardMCU1.Margin = new System.Windows.Forms.Padding(4);
            this.checkBox_ModuleBoardMCU1.Name = "checkBox_ModuleBoardMCU1";
            this.checkBox_ModuleBoardMCU1.Size = new System.Drawing.Size(90, 18);
            this.checkBox_ModuleBoardMCU1.TabIndex = 30;
            this.checkBox_ModuleBoardMCU1.Text = "刷新灯板MCU";
            this.checkBox_ModuleBoardMCU1.UseVisualStyleBackColor = true;
            // 
            // numericUpDown_SenderBo
            // 
            this.numericUpDown_SenderBo.Enabled = false;
            this.numericUpDown_SenderBo.Location = new System.Drawing.Point(225, 31);
            this.numericUpDown_SenderBo.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDown_SenderBo.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDown_SenderBo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_SenderBo.Name = "numericUpDown_SenderBo";
            this.numericUpDown_SenderBo.Size = new System.Drawing.Size(52, 21);
            this.numericUpDown_SenderBo.TabIndex = 15;
            this.numericUpDown_SenderBo.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // radioButton_RefreshSingle1
            // 
            this.radioButton_RefreshSingle1.AutoEllipsis = true;
            this.radioButton_RefreshSingle1.Location = new System.Drawing.Point(90, 33);
            this.radioButton_RefreshSingle1.Margin = new System.Windows.Forms.Padding(4);
            this.radioButton_RefreshSingle1.Name = "radioButton_RefreshSingle1";
            this.radioButton_RefreshSingle1.Size = new System.Drawing.Size(74, 18);
            this.radioButton_RefreshSingle1.TabIndex = 14;
            this.radioButton_RefreshSingle1.Text = "指定刷新";
            this.radioButton_RefreshSingle1.UseVisualStyleBackColor = true;
            this.radioButton_RefreshSingle1.CheckedChanged += new System.EventHandler(this.radioButton_RefreshSingle_CheckedChanged);
            // 
            // radioButton_RefreshAll1
            // 
            this.radioButton_RefreshAll1.AutoEllipsis = true;
            this.radioButton_RefreshAll1.Checked = true;
            this.radioButton_RefreshAll1.Location = new System.Drawing.Point(15, 33);
            this.radioButton_RefreshAll1.Margin = new System.Windows.Forms.Padding(4);
            this.radioButton_RefreshAll1.Name = "radioButton_RefreshAll1";
            this.radioButton_RefreshAll1.Size = new System.Drawing.Size(73, 18);
            this.radioButton_RefreshAll1.TabIndex = 13;
            this.radioButton_RefreshAll1.TabStop = true;
            this.radioButton_RefreshAll1.Text = "刷新所有";
            this.radioButton_RefreshAll1.UseVisualStyleBackColor = true;
            this.radioButton_RefreshAll1.CheckedChanged += new System.EventHandler(this.radioButton_RefreshAll_CheckedChanged);
            // 
            // numericUpDown_ScanerBo
            // 
            this.numericUpDown_ScanerBo.Enabled = false;
            this.numericUpDown_ScanerBo.Location = new System.Drawing.Point(456, 31);
            this.numericUpDown_ScanerBo.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDown_ScanerBo.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDown_ScanerBo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_ScanerBo.Name = "numericUpDown_ScanerBo";
            this.numericUpDown_ScanerBo.Size = new System.Drawing.Size(56, 21);
            this.numericUpDown_ScanerBo.TabIndex = 17;
            this.numericUpDown_ScanerBo.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numericUpDown_Port
            // 
            this.numericUpDown_Port.Enabled = false;
            this.numericUpDown_Port.Location = new System.Drawing.Point(339, 31);
            this.numericUpDown_Port.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDown_Port.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.numericUpDown_Port.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_Port.Name = "numericUpDown_Port";
            this.numericUpDown_Port.Size = new System.Drawing.Size(51, 21);
            this.numericUpDown_Port.TabIndex = 16;
            this.numericUpDown_Port.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label_SendBo1
            // 
            this.label_SendBo1.AutoEllipsis = true;
            this.label_SendBo1.Location = new System.Drawing.Point(171, 33);
            this.label_SendBo1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_SendBo1.Name = "label_SendBo1";
            this.label_SendBo1.Size = new System.Drawing.Size(51, 18);
            this.label_SendBo1.TabIndex = 47;
            this.label_SendBo1.Text = "发送卡:";
            this.label_SendBo1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_ScanerBo1
            // 
            this.label_ScanerBo1.AutoEllipsis = true;
            this.label_ScanerBo1.Location = new System.Drawing.Point(397, 31);
            this.label_ScanerBo1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_ScanerBo1.Name = "label_ScanerBo1";
            this.label_ScanerBo1.Size = new System.Drawing.Size(51, 18);
            this.label_ScanerBo1.TabIndex = 51;
            this.label_ScanerBo1.Text = "接收卡:";
            this.label_ScanerBo1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UC_HWVersionInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_HWVersionInfo";
            this.Size = new System.Drawing.Size(734, 362);
            this.Load += new System.EventHandler(this.UC_HWVersionInfo_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UC_HWVersionInfo_Paint);
            this.panel1.ResumeLayout(false);
            this.groupBox_Info1.ResumeLayout(false);
            this.groupBox_Verinfo1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SenderBo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ScanerBo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox_Verinfo1;
        private System.Windows.Forms.CheckBox checkBox_ModuleBoardMCU1;
        private System.Windows.Forms.NumericUpDown numericUpDown_ScanerBo;
        private System.Windows.Forms.Label label_ScanerBo1;
        private System.Windows.Forms.NumericUpDown numericUpDown_Port;
        private System.Windows.Forms.Label label_Port1;
        private System.Windows.Forms.NumericUpDown numericUpDown_SenderBo;
        private System.Windows.Forms.Label label_SendBo1;
        private System.Windows.Forms.RadioButton radioButton_RefreshSingle1;
        private System.Windows.Forms.RadioButton radioButton_RefreshAll1;
        private Nova.Control.CrystalButton button_RefreshVer1;
        private System.Windows.Forms.GroupBox groupBox_Info1;
        private Nova.Control.CrystalButton button_Clear1;
        private System.Windows.Forms.ListBox listBoxUserMessage;
        private System.Windows.Forms.TreeView TreeView_HWVersionInfo;
    }
}

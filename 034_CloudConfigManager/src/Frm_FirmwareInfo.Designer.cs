namespace CloudConfigManager
{
    partial class Frm_FirmwareInfo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label_Style = new System.Windows.Forms.Label();
            this.label_Type = new System.Windows.Forms.Label();
            this.label_Name = new System.Windows.Forms.Label();
            this.label_band = new System.Windows.Forms.Label();
            this.label_Version = new System.Windows.Forms.Label();
            this.label_LCTVersion = new System.Windows.Forms.Label();
            this.label_Description = new System.Windows.Forms.Label();
            this.label_des = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label_Date = new System.Windows.Forms.Label();
            this.label_package = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_RcfgxInfo = new System.Windows.Forms.Label();
            this.crystalButton_load = new Nova.Control.CrystalButton();
            this.crystalButton_CurrentUpgrade = new Nova.Control.CrystalButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 8;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 6.920904F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.35028F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.062147F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.11299F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.463277F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.26554F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.485876F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.0565F));
            this.tableLayoutPanel1.Controls.Add(this.label_Style, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_Type, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_Name, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_band, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_Version, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_LCTVersion, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_Description, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_des, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this.label11, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_Date, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_package, 1, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(40, 48);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(708, 75);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // label_Style
            // 
            this.label_Style.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_Style.AutoSize = true;
            this.label_Style.Location = new System.Drawing.Point(239, 12);
            this.label_Style.Name = "label_Style";
            this.label_Style.Size = new System.Drawing.Size(11, 12);
            this.label_Style.TabIndex = 26;
            this.label_Style.Text = "-";
            // 
            // label_Type
            // 
            this.label_Type.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_Type.AutoSize = true;
            this.label_Type.Location = new System.Drawing.Point(189, 12);
            this.label_Type.Name = "label_Type";
            this.label_Type.Size = new System.Drawing.Size(41, 12);
            this.label_Type.TabIndex = 2;
            this.label_Type.Text = "型号：";
            // 
            // label_Name
            // 
            this.label_Name.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_Name.AutoSize = true;
            this.label_Name.Location = new System.Drawing.Point(3, 12);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(41, 12);
            this.label_Name.TabIndex = 0;
            this.label_Name.Text = "名称：";
            // 
            // label_band
            // 
            this.label_band.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_band.AutoSize = true;
            this.label_band.Location = new System.Drawing.Point(52, 12);
            this.label_band.Name = "label_band";
            this.label_band.Size = new System.Drawing.Size(11, 12);
            this.label_band.TabIndex = 1;
            this.label_band.Text = "-";
            // 
            // label_Version
            // 
            this.label_Version.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_Version.AutoSize = true;
            this.label_Version.Location = new System.Drawing.Point(346, 12);
            this.label_Version.Name = "label_Version";
            this.label_Version.Size = new System.Drawing.Size(59, 12);
            this.label_Version.TabIndex = 6;
            this.label_Version.Text = "LCT版本：";
            // 
            // label_LCTVersion
            // 
            this.label_LCTVersion.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_LCTVersion.AutoSize = true;
            this.label_LCTVersion.Location = new System.Drawing.Point(413, 12);
            this.label_LCTVersion.Name = "label_LCTVersion";
            this.label_LCTVersion.Size = new System.Drawing.Size(11, 12);
            this.label_LCTVersion.TabIndex = 7;
            this.label_LCTVersion.Text = "-";
            // 
            // label_Description
            // 
            this.label_Description.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_Description.AutoSize = true;
            this.label_Description.Location = new System.Drawing.Point(514, 12);
            this.label_Description.Name = "label_Description";
            this.label_Description.Size = new System.Drawing.Size(41, 12);
            this.label_Description.TabIndex = 8;
            this.label_Description.Text = "描述：";
            // 
            // label_des
            // 
            this.label_des.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_des.AutoSize = true;
            this.label_des.Location = new System.Drawing.Point(567, 12);
            this.label_des.Name = "label_des";
            this.label_des.Size = new System.Drawing.Size(11, 12);
            this.label_des.TabIndex = 24;
            this.label_des.Text = "-";
            // 
            // label11
            // 
            this.label11.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(189, 50);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(0, 12);
            this.label11.TabIndex = 10;
            // 
            // label_Date
            // 
            this.label_Date.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_Date.AutoSize = true;
            this.label_Date.Location = new System.Drawing.Point(3, 44);
            this.label_Date.Name = "label_Date";
            this.label_Date.Size = new System.Drawing.Size(41, 24);
            this.label_Date.TabIndex = 4;
            this.label_Date.Text = "打包日期：";
            this.label_Date.Visible = false;
            // 
            // label_package
            // 
            this.label_package.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_package.AutoSize = true;
            this.label_package.Location = new System.Drawing.Point(52, 50);
            this.label_package.Name = "label_package";
            this.label_package.Size = new System.Drawing.Size(53, 12);
            this.label_package.TabIndex = 29;
            this.label_package.Text = "序列号：";
            this.label_package.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(106, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(656, 1);
            this.panel1.TabIndex = 4;
            // 
            // label_RcfgxInfo
            // 
            this.label_RcfgxInfo.AutoSize = true;
            this.label_RcfgxInfo.Location = new System.Drawing.Point(25, 23);
            this.label_RcfgxInfo.Name = "label_RcfgxInfo";
            this.label_RcfgxInfo.Size = new System.Drawing.Size(53, 12);
            this.label_RcfgxInfo.TabIndex = 3;
            this.label_RcfgxInfo.Text = "固件信息";
            // 
            // crystalButton_load
            // 
            this.crystalButton_load.AutoEllipsis = true;
            this.crystalButton_load.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_load.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_load.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_load.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_load.ButtonCornorRadius = 3;
            this.crystalButton_load.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_load.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_load.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_load.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_load.IsButtonFoucs = false;
            this.crystalButton_load.Location = new System.Drawing.Point(692, 159);
            this.crystalButton_load.Name = "crystalButton_load";
            this.crystalButton_load.Size = new System.Drawing.Size(70, 30);
            this.crystalButton_load.TabIndex = 10;
            this.crystalButton_load.Text = "载入";
            this.crystalButton_load.Transparency = 50;
            this.crystalButton_load.UseVisualStyleBackColor = false;
            this.crystalButton_load.Click += new System.EventHandler(this.CrystalButton_Search_Click);
            // 
            // crystalButton_CurrentUpgrade
            // 
            this.crystalButton_CurrentUpgrade.AutoEllipsis = true;
            this.crystalButton_CurrentUpgrade.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_CurrentUpgrade.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_CurrentUpgrade.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_CurrentUpgrade.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_CurrentUpgrade.ButtonCornorRadius = 3;
            this.crystalButton_CurrentUpgrade.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_CurrentUpgrade.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_CurrentUpgrade.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_CurrentUpgrade.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_CurrentUpgrade.IsButtonFoucs = false;
            this.crystalButton_CurrentUpgrade.Location = new System.Drawing.Point(616, 159);
            this.crystalButton_CurrentUpgrade.Name = "crystalButton_CurrentUpgrade";
            this.crystalButton_CurrentUpgrade.Size = new System.Drawing.Size(70, 30);
            this.crystalButton_CurrentUpgrade.TabIndex = 11;
            this.crystalButton_CurrentUpgrade.Text = "立即升级";
            this.crystalButton_CurrentUpgrade.Transparency = 50;
            this.crystalButton_CurrentUpgrade.UseVisualStyleBackColor = false;
            this.crystalButton_CurrentUpgrade.Click += new System.EventHandler(this.CrystalButton_Search_Click);
            // 
            // Frm_FirmwareInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(793, 217);
            this.Controls.Add(this.crystalButton_CurrentUpgrade);
            this.Controls.Add(this.crystalButton_load);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label_RcfgxInfo);
            this.Name = "Frm_FirmwareInfo";
            this.Text = "固件信息";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label_package;
        private System.Windows.Forms.Label label_Style;
        private System.Windows.Forms.Label label_des;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label_Description;
        private System.Windows.Forms.Label label_LCTVersion;
        private System.Windows.Forms.Label label_Version;
        private System.Windows.Forms.Label label_Date;
        private System.Windows.Forms.Label label_Type;
        private System.Windows.Forms.Label label_Name;
        private System.Windows.Forms.Label label_band;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_RcfgxInfo;
        private Nova.Control.CrystalButton crystalButton_load;
        private Nova.Control.CrystalButton crystalButton_CurrentUpgrade;
    }
}

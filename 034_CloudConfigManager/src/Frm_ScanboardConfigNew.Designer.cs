namespace CloudConfigManager
{
    partial class Frm_ScanboardConfigNew
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.panel_webError = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label_Stat = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lb_FaileTip = new System.Windows.Forms.Label();
            this.pnlLoadFile = new System.Windows.Forms.Panel();
            this.progressIndicator_Wait = new ProgressControls.ProgressIndicator();
            this.label_WaitNote = new System.Windows.Forms.Label();
            this.crystalButton_LoadFromLocation = new Nova.Control.CrystalButton();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.textBox_Keyword = new Nova.Control.WatermarkTextBox.WatermarkTextBox();
            this.treeView = new Nova.Controls.AdvanceTreeView.Tree.TreeViewAdv();
            this.treeColFileName = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.treeColFileSize = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.treeColFileDate = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.treeColNodeID = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.nodeCheckBox = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeCheckBox();
            this.nodeIcon = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeStateIcon();
            this.nodeFileName = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox();
            this.nodeFileSize = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox();
            this.nodeFileDate = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox();
            this.nodeID = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox();
            this.crystalButton_Download = new Nova.Control.CrystalButton();
            this.crystalButton_Filter = new Nova.Control.CrystalButton();
            this.crystalButton_Search = new Nova.Control.CrystalButton();
            this.panel_webError.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.pnlLoadFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_webError
            // 
            this.panel_webError.Controls.Add(this.pictureBox1);
            this.panel_webError.Controls.Add(this.label_Stat);
            this.panel_webError.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_webError.Location = new System.Drawing.Point(10, 620);
            this.panel_webError.Name = "panel_webError";
            this.panel_webError.Size = new System.Drawing.Size(773, 29);
            this.panel_webError.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Image = global::CloudConfigManager.Properties.Resources.error;
            this.pictureBox1.Location = new System.Drawing.Point(3, 1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(25, 25);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // label_Stat
            // 
            this.label_Stat.AutoSize = true;
            this.label_Stat.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Stat.ForeColor = System.Drawing.Color.DarkOrange;
            this.label_Stat.Location = new System.Drawing.Point(34, 5);
            this.label_Stat.Name = "label_Stat";
            this.label_Stat.Size = new System.Drawing.Size(263, 16);
            this.label_Stat.TabIndex = 1;
            this.label_Stat.Text = "当前无网络，已加载本地离线文件";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lb_FaileTip);
            this.panel1.Controls.Add(this.panel_webError);
            this.panel1.Controls.Add(this.pnlLoadFile);
            this.panel1.Controls.Add(this.crystalButton_LoadFromLocation);
            this.panel1.Controls.Add(this.flowLayoutPanel);
            this.panel1.Controls.Add(this.textBox_Keyword);
            this.panel1.Controls.Add(this.treeView);
            this.panel1.Controls.Add(this.crystalButton_Download);
            this.panel1.Controls.Add(this.crystalButton_Filter);
            this.panel1.Controls.Add(this.crystalButton_Search);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(10);
            this.panel1.Size = new System.Drawing.Size(793, 659);
            this.panel1.TabIndex = 0;
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // lb_FaileTip
            // 
            this.lb_FaileTip.AutoEllipsis = true;
            this.lb_FaileTip.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_FaileTip.ForeColor = System.Drawing.Color.Gray;
            this.lb_FaileTip.Location = new System.Drawing.Point(252, 275);
            this.lb_FaileTip.Name = "lb_FaileTip";
            this.lb_FaileTip.Size = new System.Drawing.Size(262, 16);
            this.lb_FaileTip.TabIndex = 50;
            this.lb_FaileTip.Text = "查询失败，请您重新搜索或筛选";
            this.lb_FaileTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlLoadFile
            // 
            this.pnlLoadFile.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlLoadFile.Controls.Add(this.progressIndicator_Wait);
            this.pnlLoadFile.Controls.Add(this.label_WaitNote);
            this.pnlLoadFile.Location = new System.Drawing.Point(172, 294);
            this.pnlLoadFile.Name = "pnlLoadFile";
            this.pnlLoadFile.Size = new System.Drawing.Size(381, 90);
            this.pnlLoadFile.TabIndex = 49;
            // 
            // progressIndicator_Wait
            // 
            this.progressIndicator_Wait.BackColor = System.Drawing.Color.AliceBlue;
            this.progressIndicator_Wait.CircleColor = System.Drawing.Color.Green;
            this.progressIndicator_Wait.Location = new System.Drawing.Point(18, 19);
            this.progressIndicator_Wait.Name = "progressIndicator_Wait";
            this.progressIndicator_Wait.Size = new System.Drawing.Size(47, 47);
            this.progressIndicator_Wait.TabIndex = 49;
            this.progressIndicator_Wait.Text = "progressIndicator1";
            // 
            // label_WaitNote
            // 
            this.label_WaitNote.BackColor = System.Drawing.Color.Transparent;
            this.label_WaitNote.Location = new System.Drawing.Point(71, 20);
            this.label_WaitNote.Name = "label_WaitNote";
            this.label_WaitNote.Size = new System.Drawing.Size(298, 46);
            this.label_WaitNote.TabIndex = 48;
            this.label_WaitNote.Text = "                ";
            this.label_WaitNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // crystalButton_LoadFromLocation
            // 
            this.crystalButton_LoadFromLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.crystalButton_LoadFromLocation.AutoEllipsis = true;
            this.crystalButton_LoadFromLocation.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_LoadFromLocation.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_LoadFromLocation.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_LoadFromLocation.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_LoadFromLocation.ButtonCornorRadius = 3;
            this.crystalButton_LoadFromLocation.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_LoadFromLocation.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_LoadFromLocation.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_LoadFromLocation.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_LoadFromLocation.IsButtonFoucs = false;
            this.crystalButton_LoadFromLocation.Location = new System.Drawing.Point(693, 12);
            this.crystalButton_LoadFromLocation.Name = "crystalButton_LoadFromLocation";
            this.crystalButton_LoadFromLocation.Size = new System.Drawing.Size(88, 30);
            this.crystalButton_LoadFromLocation.TabIndex = 0;
            this.crystalButton_LoadFromLocation.Text = "从本地载入";
            this.crystalButton_LoadFromLocation.Transparency = 50;
            this.crystalButton_LoadFromLocation.UseVisualStyleBackColor = false;
            this.crystalButton_LoadFromLocation.Visible = false;
            this.crystalButton_LoadFromLocation.Click += new System.EventHandler(this.crystalButton_LoadFromLocation_Click);
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoSize = true;
            this.flowLayoutPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel.Location = new System.Drawing.Point(365, 47);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(146, 27);
            this.flowLayoutPanel.TabIndex = 3;
            this.flowLayoutPanel.Visible = false;
            this.flowLayoutPanel.WrapContents = false;
            // 
            // textBox_Keyword
            // 
            this.textBox_Keyword.EmptyTextTip = "请输入文件夹名/文件名进行搜索";
            this.textBox_Keyword.Font = new System.Drawing.Font("宋体", 13F);
            this.textBox_Keyword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.textBox_Keyword.Location = new System.Drawing.Point(10, 13);
            this.textBox_Keyword.Name = "textBox_Keyword";
            this.textBox_Keyword.Size = new System.Drawing.Size(321, 27);
            this.textBox_Keyword.TabIndex = 12;
            this.textBox_Keyword.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox_Keyword_MouseClick);
            this.textBox_Keyword.TextChanged += new System.EventHandler(this.textBox_Keyword_TextChanged);
            // 
            // treeView
            // 
            this.treeView.AllowColumnReorder = true;
            this.treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView.BackColor = System.Drawing.Color.AliceBlue;
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.BottomEdgeSensivity = 0.5F;
            this.treeView.Columns.Add(this.treeColFileName);
            this.treeView.Columns.Add(this.treeColFileSize);
            this.treeView.Columns.Add(this.treeColFileDate);
            this.treeView.Columns.Add(this.treeColNodeID);
            this.treeView.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeView.Deep = 0;
            this.treeView.DefaultToolTipProvider = null;
            this.treeView.DisplayDraggingNodes = true;
            this.treeView.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeView.Font = new System.Drawing.Font("等线", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.treeView.GridLineStyle = Nova.Controls.AdvanceTreeView.Tree.GridLineStyle.HorizontalAndVertical;
            this.treeView.HideSelection = true;
            this.treeView.KeepColumWidth = true;
            this.treeView.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeView.LoadOnDemand = true;
            this.treeView.Location = new System.Drawing.Point(10, 52);
            this.treeView.Model = null;
            this.treeView.Name = "treeView";
            this.treeView.NodeControls.Add(this.nodeCheckBox);
            this.treeView.NodeControls.Add(this.nodeIcon);
            this.treeView.NodeControls.Add(this.nodeFileName);
            this.treeView.NodeControls.Add(this.nodeFileSize);
            this.treeView.NodeControls.Add(this.nodeFileDate);
            this.treeView.NodeControls.Add(this.nodeID);
            this.treeView.RowHeight = 22;
            this.treeView.SearchKey = null;
            this.treeView.SelectedNode = null;
            this.treeView.ShowLines = false;
            this.treeView.Size = new System.Drawing.Size(773, 597);
            this.treeView.TabIndex = 0;
            this.treeView.UseColumns = true;
            this.treeView.Click += new System.EventHandler(this.treeView_Click);
            // 
            // treeColFileName
            // 
            this.treeColFileName.Header = "名称（排名不分先后，按品牌首字母排列）";
            this.treeColFileName.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColFileName.TooltipText = "";
            this.treeColFileName.Width = 550;
            // 
            // treeColFileSize
            // 
            this.treeColFileSize.Header = "文件大小";
            this.treeColFileSize.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColFileSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.treeColFileSize.TooltipText = "";
            this.treeColFileSize.Width = 200;
            // 
            // treeColFileDate
            // 
            this.treeColFileDate.Header = "文件日期";
            this.treeColFileDate.IsVisible = false;
            this.treeColFileDate.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColFileDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeColFileDate.TooltipText = "";
            this.treeColFileDate.Width = 0;
            // 
            // treeColNodeID
            // 
            this.treeColNodeID.Header = "NodeID";
            this.treeColNodeID.IsVisible = false;
            this.treeColNodeID.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColNodeID.TooltipText = null;
            this.treeColNodeID.Width = 0;
            // 
            // nodeCheckBox
            // 
            this.nodeCheckBox.DataPropertyName = "IsChecked";
            this.nodeCheckBox.EditEnabled = true;
            this.nodeCheckBox.LeftMargin = 0;
            this.nodeCheckBox.ParentColumn = this.treeColFileName;
            // 
            // nodeIcon
            // 
            this.nodeIcon.DataPropertyName = "Icon";
            this.nodeIcon.LeftMargin = 1;
            this.nodeIcon.ParentColumn = this.treeColFileName;
            this.nodeIcon.ScaleMode = Nova.Controls.AdvanceTreeView.Tree.ImageScaleMode.Clip;
            // 
            // nodeFileName
            // 
            this.nodeFileName.DataPropertyName = "Name";
            this.nodeFileName.IncrementalSearchEnabled = true;
            this.nodeFileName.LeftMargin = 3;
            this.nodeFileName.ParentColumn = this.treeColFileName;
            this.nodeFileName.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.nodeFileName.UseCompatibleTextRendering = true;
            // 
            // nodeFileSize
            // 
            this.nodeFileSize.DataPropertyName = "Size";
            this.nodeFileSize.IncrementalSearchEnabled = true;
            this.nodeFileSize.LeftMargin = 3;
            this.nodeFileSize.ParentColumn = this.treeColFileSize;
            this.nodeFileSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nodeFileDate
            // 
            this.nodeFileDate.DataPropertyName = "Date";
            this.nodeFileDate.IncrementalSearchEnabled = true;
            this.nodeFileDate.LeftMargin = 3;
            this.nodeFileDate.ParentColumn = this.treeColFileDate;
            this.nodeFileDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeID
            // 
            this.nodeID.DataPropertyName = "NodeID";
            this.nodeID.IncrementalSearchEnabled = true;
            this.nodeID.LeftMargin = 3;
            this.nodeID.ParentColumn = this.treeColNodeID;
            // 
            // crystalButton_Download
            // 
            this.crystalButton_Download.AutoEllipsis = true;
            this.crystalButton_Download.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_Download.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Download.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Download.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_Download.ButtonCornorRadius = 3;
            this.crystalButton_Download.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Download.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Download.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_Download.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_Download.IsButtonFoucs = false;
            this.crystalButton_Download.Location = new System.Drawing.Point(488, 12);
            this.crystalButton_Download.Name = "crystalButton_Download";
            this.crystalButton_Download.Size = new System.Drawing.Size(88, 30);
            this.crystalButton_Download.TabIndex = 11;
            this.crystalButton_Download.Text = "保存离线文件";
            this.crystalButton_Download.Transparency = 50;
            this.crystalButton_Download.UseVisualStyleBackColor = false;
            this.crystalButton_Download.Click += new System.EventHandler(this.crystalButton_Download_Click);
            // 
            // crystalButton_Filter
            // 
            this.crystalButton_Filter.AutoEllipsis = true;
            this.crystalButton_Filter.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_Filter.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Filter.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Filter.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_Filter.ButtonCornorRadius = 3;
            this.crystalButton_Filter.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Filter.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Filter.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_Filter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_Filter.IsButtonFoucs = false;
            this.crystalButton_Filter.Location = new System.Drawing.Point(412, 12);
            this.crystalButton_Filter.Name = "crystalButton_Filter";
            this.crystalButton_Filter.Size = new System.Drawing.Size(70, 30);
            this.crystalButton_Filter.TabIndex = 10;
            this.crystalButton_Filter.Text = "筛选";
            this.crystalButton_Filter.Transparency = 50;
            this.crystalButton_Filter.UseVisualStyleBackColor = false;
            this.crystalButton_Filter.Click += new System.EventHandler(this.crystalButton_Filter_Click);
            // 
            // crystalButton_Search
            // 
            this.crystalButton_Search.AutoEllipsis = true;
            this.crystalButton_Search.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_Search.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Search.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Search.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_Search.ButtonCornorRadius = 3;
            this.crystalButton_Search.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Search.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Search.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_Search.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_Search.IsButtonFoucs = false;
            this.crystalButton_Search.Location = new System.Drawing.Point(336, 12);
            this.crystalButton_Search.Name = "crystalButton_Search";
            this.crystalButton_Search.Size = new System.Drawing.Size(70, 30);
            this.crystalButton_Search.TabIndex = 9;
            this.crystalButton_Search.Text = "搜索";
            this.crystalButton_Search.Transparency = 50;
            this.crystalButton_Search.UseVisualStyleBackColor = false;
            this.crystalButton_Search.Click += new System.EventHandler(this.crystalButton_Search_Click);
            // 
            // Frm_ScanboardConfigNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(793, 659);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.Name = "Frm_ScanboardConfigNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "载入固件包";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_ScanboardConfigNew_FormClosing);
            this.Load += new System.EventHandler(this.Frm_ScanboardConfigNew_Load);
            this.panel_webError.ResumeLayout(false);
            this.panel_webError.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlLoadFile.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private Nova.Control.CrystalButton crystalButton_Download;
        private Nova.Control.CrystalButton crystalButton_Filter;
        private Nova.Control.CrystalButton crystalButton_Search;
        private Nova.Controls.AdvanceTreeView.Tree.TreeViewAdv treeView;
        public Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColFileName;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColFileSize;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColFileDate;
        public Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeCheckBox nodeCheckBox;
        public Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox nodeFileName;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox nodeFileSize;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox nodeFileDate;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeStateIcon nodeIcon;
        private System.Windows.Forms.Label label_Stat;
        private Nova.Control.WatermarkTextBox.WatermarkTextBox textBox_Keyword;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColNodeID;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox nodeID;
        private System.Windows.Forms.Panel panel_webError;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private Nova.Control.CrystalButton crystalButton_LoadFromLocation;
        private System.Windows.Forms.Label label_WaitNote;
        private System.Windows.Forms.Panel pnlLoadFile;
        private ProgressControls.ProgressIndicator progressIndicator_Wait;
        private System.Windows.Forms.Label lb_FaileTip;
    }
}

namespace CloudConfigManager
{
    partial class Frm_DownloadFile
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.crystalButton_Download = new Nova.Control.CrystalButton();
            this.crystalButton_All = new Nova.Control.CrystalButton();
            this.crystalButton_Cancle = new Nova.Control.CrystalButton();
            this.treeView = new Nova.Controls.AdvanceTreeView.Tree.TreeViewAdv();
            this.treeColumnFile = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.treeColumnSize = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.treeColumnDate = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.treeColNodeID = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.nodeCheckBox = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeCheckBox();
            this.nodeIcon = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeIcon();
            this.name = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox();
            this.size = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox();
            this.date = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox();
            this.nodeID = new Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox();
            this.pnlLoadFile = new System.Windows.Forms.Panel();
            this.progressIndicator_Wait = new ProgressControls.ProgressIndicator();
            this.label_WaitNote = new System.Windows.Forms.Label();
            this.lb_faileTip1 = new System.Windows.Forms.Label();
            this.lb_faileLinkTip = new System.Windows.Forms.LinkLabel();
            this.pnlLoadFile.SuspendLayout();
            this.SuspendLayout();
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
            this.crystalButton_Download.Enabled = false;
            this.crystalButton_Download.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_Download.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_Download.IsButtonFoucs = false;
            this.crystalButton_Download.Location = new System.Drawing.Point(88, 12);
            this.crystalButton_Download.Name = "crystalButton_Download";
            this.crystalButton_Download.Size = new System.Drawing.Size(70, 30);
            this.crystalButton_Download.TabIndex = 13;
            this.crystalButton_Download.Text = "下载";
            this.crystalButton_Download.Transparency = 50;
            this.crystalButton_Download.UseVisualStyleBackColor = false;
            this.crystalButton_Download.Click += new System.EventHandler(this.crystalButton_Download_Click);
            // 
            // crystalButton_All
            // 
            this.crystalButton_All.AutoEllipsis = true;
            this.crystalButton_All.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_All.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_All.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_All.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_All.ButtonCornorRadius = 3;
            this.crystalButton_All.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_All.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_All.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_All.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_All.IsButtonFoucs = false;
            this.crystalButton_All.Location = new System.Drawing.Point(12, 12);
            this.crystalButton_All.Name = "crystalButton_All";
            this.crystalButton_All.Size = new System.Drawing.Size(70, 30);
            this.crystalButton_All.TabIndex = 12;
            this.crystalButton_All.Text = "全选";
            this.crystalButton_All.Transparency = 50;
            this.crystalButton_All.UseVisualStyleBackColor = false;
            this.crystalButton_All.Click += new System.EventHandler(this.crystalButton_All_Click);
            // 
            // crystalButton_Cancle
            // 
            this.crystalButton_Cancle.AutoEllipsis = true;
            this.crystalButton_Cancle.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_Cancle.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Cancle.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Cancle.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_Cancle.ButtonCornorRadius = 3;
            this.crystalButton_Cancle.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Cancle.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Cancle.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_Cancle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_Cancle.IsButtonFoucs = false;
            this.crystalButton_Cancle.Location = new System.Drawing.Point(164, 12);
            this.crystalButton_Cancle.Name = "crystalButton_Cancle";
            this.crystalButton_Cancle.Size = new System.Drawing.Size(70, 30);
            this.crystalButton_Cancle.TabIndex = 15;
            this.crystalButton_Cancle.Text = "取消选择";
            this.crystalButton_Cancle.Transparency = 50;
            this.crystalButton_Cancle.UseVisualStyleBackColor = false;
            this.crystalButton_Cancle.Visible = false;
            this.crystalButton_Cancle.Click += new System.EventHandler(this.crystalButton_Cancle_Click);
            // 
            // treeView
            // 
            this.treeView.AllowColumnReorder = true;
            this.treeView.BackColor = System.Drawing.Color.AliceBlue;
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.BottomEdgeSensivity = 0.5F;
            this.treeView.Columns.Add(this.treeColumnFile);
            this.treeView.Columns.Add(this.treeColumnSize);
            this.treeView.Columns.Add(this.treeColumnDate);
            this.treeView.Columns.Add(this.treeColNodeID);
            this.treeView.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeView.DefaultToolTipProvider = null;
            this.treeView.DisplayDraggingNodes = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.treeView.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeView.Font = new System.Drawing.Font("等线", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.treeView.GridLineStyle = Nova.Controls.AdvanceTreeView.Tree.GridLineStyle.HorizontalAndVertical;
            this.treeView.HideSelection = true;
            this.treeView.KeepColumWidth = true;
            this.treeView.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeView.LoadOnDemand = true;
            this.treeView.Location = new System.Drawing.Point(0, 48);
            this.treeView.Model = null;
            this.treeView.Name = "treeView";
            this.treeView.NodeControls.Add(this.nodeCheckBox);
            this.treeView.NodeControls.Add(this.nodeIcon);
            this.treeView.NodeControls.Add(this.name);
            this.treeView.NodeControls.Add(this.size);
            this.treeView.NodeControls.Add(this.date);
            this.treeView.NodeControls.Add(this.nodeID);
            this.treeView.RowHeight = 24;
            this.treeView.SelectedNode = null;
            this.treeView.SelectionMode = Nova.Controls.AdvanceTreeView.Tree.TreeSelectionMode.Multi;
            this.treeView.ShowCheckBox = true;
            this.treeView.ShowLines = false;
            this.treeView.Size = new System.Drawing.Size(793, 649);
            this.treeView.TabIndex = 14;
            this.treeView.UseColumns = true;
            // 
            // treeColumnFile
            // 
            this.treeColumnFile.Header = "名称";
            this.treeColumnFile.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnFile.TooltipText = null;
            this.treeColumnFile.Width = 620;
            // 
            // treeColumnSize
            // 
            this.treeColumnSize.Header = "文件大小";
            this.treeColumnSize.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnSize.TooltipText = null;
            this.treeColumnSize.Width = 150;
            // 
            // treeColumnDate
            // 
            this.treeColumnDate.Header = "修改日期";
            this.treeColumnDate.IsVisible = false;
            this.treeColumnDate.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColumnDate.TooltipText = null;
            this.treeColumnDate.Width = 150;
            // 
            // treeColNodeID
            // 
            this.treeColNodeID.Header = "NodeID";
            this.treeColNodeID.IsVisible = false;
            this.treeColNodeID.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColNodeID.TooltipText = null;
            // 
            // nodeCheckBox
            // 
            this.nodeCheckBox.DataPropertyName = "IsChecked";
            this.nodeCheckBox.EditEnabled = true;
            this.nodeCheckBox.IsVisiable = true;
            this.nodeCheckBox.LeftMargin = 0;
            this.nodeCheckBox.ParentColumn = this.treeColumnFile;
            // 
            // nodeIcon
            // 
            this.nodeIcon.DataPropertyName = "Icon";
            this.nodeIcon.LeftMargin = 1;
            this.nodeIcon.ParentColumn = this.treeColumnFile;
            this.nodeIcon.ScaleMode = Nova.Controls.AdvanceTreeView.Tree.ImageScaleMode.Clip;
            // 
            // name
            // 
            this.name.DataPropertyName = "Name";
            this.name.IncrementalSearchEnabled = true;
            this.name.LeftMargin = 3;
            this.name.ParentColumn = this.treeColumnFile;
            // 
            // size
            // 
            this.size.DataPropertyName = "Size";
            this.size.IncrementalSearchEnabled = true;
            this.size.LeftMargin = 3;
            this.size.ParentColumn = this.treeColumnSize;
            this.size.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // date
            // 
            this.date.DataPropertyName = "Date";
            this.date.IncrementalSearchEnabled = true;
            this.date.LeftMargin = 3;
            this.date.ParentColumn = this.treeColumnDate;
            this.date.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeID
            // 
            this.nodeID.DataPropertyName = "NodeID";
            this.nodeID.IncrementalSearchEnabled = true;
            this.nodeID.LeftMargin = 3;
            this.nodeID.ParentColumn = this.treeColNodeID;
            // 
            // pnlLoadFile
            // 
            this.pnlLoadFile.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlLoadFile.Controls.Add(this.progressIndicator_Wait);
            this.pnlLoadFile.Controls.Add(this.label_WaitNote);
            this.pnlLoadFile.Location = new System.Drawing.Point(206, 303);
            this.pnlLoadFile.Name = "pnlLoadFile";
            this.pnlLoadFile.Size = new System.Drawing.Size(381, 90);
            this.pnlLoadFile.TabIndex = 51;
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
            // lb_faileTip1
            // 
            this.lb_faileTip1.AutoSize = true;
            this.lb_faileTip1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_faileTip1.Location = new System.Drawing.Point(312, 259);
            this.lb_faileTip1.Name = "lb_faileTip1";
            this.lb_faileTip1.Size = new System.Drawing.Size(136, 16);
            this.lb_faileTip1.TabIndex = 53;
            this.lb_faileTip1.Text = "配置文件加载失败";
            this.lb_faileTip1.Visible = false;
            // 
            // lb_faileLinkTip
            // 
            this.lb_faileLinkTip.AutoSize = true;
            this.lb_faileLinkTip.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_faileLinkTip.Location = new System.Drawing.Point(312, 282);
            this.lb_faileLinkTip.Name = "lb_faileLinkTip";
            this.lb_faileLinkTip.Size = new System.Drawing.Size(136, 16);
            this.lb_faileLinkTip.TabIndex = 54;
            this.lb_faileLinkTip.TabStop = true;
            this.lb_faileLinkTip.Text = "点击此处重新加载";
            this.lb_faileLinkTip.Visible = false;
            this.lb_faileLinkTip.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lb_faileLinkTip_LinkClicked);
            // 
            // Frm_DownloadFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(793, 697);
            this.Controls.Add(this.lb_faileLinkTip);
            this.Controls.Add(this.lb_faileTip1);
            this.Controls.Add(this.pnlLoadFile);
            this.Controls.Add(this.crystalButton_Cancle);
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.crystalButton_Download);
            this.Controls.Add(this.crystalButton_All);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Frm_DownloadFile";
            this.Text = "保存到本地";
            this.pnlLoadFile.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Nova.Control.CrystalButton crystalButton_Download;
        private Nova.Control.CrystalButton crystalButton_All;
        private Nova.Controls.AdvanceTreeView.Tree.TreeViewAdv treeView;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeCheckBox nodeCheckBox;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeIcon nodeIcon;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox name;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox size;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox date;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColumnFile;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColumnSize;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColumnDate;
        private Nova.Control.CrystalButton crystalButton_Cancle;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColNodeID;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox nodeID;
        private System.Windows.Forms.Panel pnlLoadFile;
        private ProgressControls.ProgressIndicator progressIndicator_Wait;
        private System.Windows.Forms.Label label_WaitNote;
        private System.Windows.Forms.Label lb_faileTip1;
        private System.Windows.Forms.LinkLabel lb_faileLinkTip;
    }
}

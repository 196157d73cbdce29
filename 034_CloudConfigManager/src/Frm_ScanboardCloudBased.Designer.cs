namespace CloudConfigManager
{
    partial class Frm_ScanboardCloudBased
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_changshang = new System.Windows.Forms.Label();
            this.comboBox_Manufacturer = new Nova.Control.ComboBoxWithTooltip();
            this.label_SeachNoFileTip = new System.Windows.Forms.Label();
            this.listBox_SelectSearch = new System.Windows.Forms.ListBox();
            this.pane_dgv = new System.Windows.Forms.Panel();
            this.label_NoSelectTip = new System.Windows.Forms.Label();
            this.dataGridView_RcfgxList = new System.Windows.Forms.DataGridView();
            this.RcfgxName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Operation = new System.Windows.Forms.DataGridViewLinkColumn();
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
            this.radioButton_RcfgxNameSearch = new System.Windows.Forms.RadioButton();
            this.radioButton_SearchModuleID = new System.Windows.Forms.RadioButton();
            this.lb_FaileTip = new System.Windows.Forms.Label();
            this.pnlLoadFile = new System.Windows.Forms.Panel();
            this.crystalButton_LoadingCancle = new Nova.Control.CrystalButton();
            this.progressIndicator_Wait = new ProgressControls.ProgressIndicator();
            this.label_WaitNote = new System.Windows.Forms.Label();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.textBox_Keyword = new Nova.Control.WatermarkTextBox.WatermarkTextBox();
            this.crystalButton_Search = new Nova.Control.CrystalButton();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewLinkColumn1 = new System.Windows.Forms.DataGridViewLinkColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            this.pane_dgv.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_RcfgxList)).BeginInit();
            this.pnlLoadFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label_changshang);
            this.panel1.Controls.Add(this.comboBox_Manufacturer);
            this.panel1.Controls.Add(this.label_SeachNoFileTip);
            this.panel1.Controls.Add(this.listBox_SelectSearch);
            this.panel1.Controls.Add(this.pane_dgv);
            this.panel1.Controls.Add(this.treeView);
            this.panel1.Controls.Add(this.radioButton_RcfgxNameSearch);
            this.panel1.Controls.Add(this.radioButton_SearchModuleID);
            this.panel1.Controls.Add(this.lb_FaileTip);
            this.panel1.Controls.Add(this.pnlLoadFile);
            this.panel1.Controls.Add(this.flowLayoutPanel);
            this.panel1.Controls.Add(this.textBox_Keyword);
            this.panel1.Controls.Add(this.crystalButton_Search);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(10);
            this.panel1.Size = new System.Drawing.Size(793, 659);
            this.panel1.TabIndex = 0;
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // label_changshang
            // 
            this.label_changshang.AutoEllipsis = true;
            this.label_changshang.Location = new System.Drawing.Point(110, 56);
            this.label_changshang.Name = "label_changshang";
            this.label_changshang.Size = new System.Drawing.Size(66, 20);
            this.label_changshang.TabIndex = 59;
            this.label_changshang.Text = "厂商：";
            this.label_changshang.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBox_Manufacturer
            // 
            this.comboBox_Manufacturer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Manufacturer.FormattingEnabled = true;
            this.comboBox_Manufacturer.Location = new System.Drawing.Point(182, 56);
            this.comboBox_Manufacturer.Name = "comboBox_Manufacturer";
            this.comboBox_Manufacturer.Size = new System.Drawing.Size(114, 20);
            this.comboBox_Manufacturer.TabIndex = 58;
            this.comboBox_Manufacturer.SelectedIndexChanged += new System.EventHandler(this.comboBox_Manufacturer_SelectedIndexChanged);
            // 
            // label_SeachNoFileTip
            // 
            this.label_SeachNoFileTip.AutoSize = true;
            this.label_SeachNoFileTip.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_SeachNoFileTip.ForeColor = System.Drawing.Color.Gray;
            this.label_SeachNoFileTip.Location = new System.Drawing.Point(255, 385);
            this.label_SeachNoFileTip.Name = "label_SeachNoFileTip";
            this.label_SeachNoFileTip.Size = new System.Drawing.Size(311, 16);
            this.label_SeachNoFileTip.TabIndex = 57;
            this.label_SeachNoFileTip.Text = "未查询到符合条件的文件，请重新输入搜索";
            // 
            // listBox_SelectSearch
            // 
            this.listBox_SelectSearch.FormattingEnabled = true;
            this.listBox_SelectSearch.ItemHeight = 12;
            this.listBox_SelectSearch.Location = new System.Drawing.Point(317, 87);
            this.listBox_SelectSearch.Name = "listBox_SelectSearch";
            this.listBox_SelectSearch.Size = new System.Drawing.Size(288, 76);
            this.listBox_SelectSearch.TabIndex = 53;
            this.listBox_SelectSearch.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectSearch_SelectedIndexChanged);
            this.listBox_SelectSearch.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBox_SelectSearch_MouseMove);
            // 
            // pane_dgv
            // 
            this.pane_dgv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pane_dgv.Controls.Add(this.label_NoSelectTip);
            this.pane_dgv.Controls.Add(this.dataGridView_RcfgxList);
            this.pane_dgv.Location = new System.Drawing.Point(310, 101);
            this.pane_dgv.Name = "pane_dgv";
            this.pane_dgv.Size = new System.Drawing.Size(473, 548);
            this.pane_dgv.TabIndex = 54;
            // 
            // label_NoSelectTip
            // 
            this.label_NoSelectTip.AutoEllipsis = true;
            this.label_NoSelectTip.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_NoSelectTip.ForeColor = System.Drawing.Color.Gray;
            this.label_NoSelectTip.Location = new System.Drawing.Point(112, 246);
            this.label_NoSelectTip.Name = "label_NoSelectTip";
            this.label_NoSelectTip.Size = new System.Drawing.Size(270, 16);
            this.label_NoSelectTip.TabIndex = 56;
            this.label_NoSelectTip.Text = "暂无文件，请在左侧选择文件夹";
            // 
            // dataGridView_RcfgxList
            // 
            this.dataGridView_RcfgxList.AllowUserToAddRows = false;
            this.dataGridView_RcfgxList.AllowUserToDeleteRows = false;
            this.dataGridView_RcfgxList.AllowUserToResizeColumns = false;
            this.dataGridView_RcfgxList.AllowUserToResizeRows = false;
            this.dataGridView_RcfgxList.BackgroundColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_RcfgxList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_RcfgxList.ColumnHeadersHeight = 30;
            this.dataGridView_RcfgxList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RcfgxName,
            this.Operation});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView_RcfgxList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_RcfgxList.GridColor = System.Drawing.Color.AliceBlue;
            this.dataGridView_RcfgxList.Location = new System.Drawing.Point(6, 3);
            this.dataGridView_RcfgxList.Name = "dataGridView_RcfgxList";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_RcfgxList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView_RcfgxList.RowHeadersVisible = false;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.Highlight;
            this.dataGridView_RcfgxList.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView_RcfgxList.RowTemplate.Height = 23;
            this.dataGridView_RcfgxList.Size = new System.Drawing.Size(461, 540);
            this.dataGridView_RcfgxList.TabIndex = 55;
            this.dataGridView_RcfgxList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_RcfgxList_CellContentClick);
            // 
            // RcfgxName
            // 
            this.RcfgxName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RcfgxName.DataPropertyName = "RcfgxName";
            this.RcfgxName.FillWeight = 80F;
            this.RcfgxName.HeaderText = "配置文件名";
            this.RcfgxName.Name = "RcfgxName";
            this.RcfgxName.ReadOnly = true;
            // 
            // Operation
            // 
            this.Operation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Operation.DataPropertyName = "Operation";
            this.Operation.FillWeight = 20F;
            this.Operation.HeaderText = "操作";
            this.Operation.Name = "Operation";
            this.Operation.ReadOnly = true;
            this.Operation.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Operation.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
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
            this.treeView.GridLineStyle = ((Nova.Controls.AdvanceTreeView.Tree.GridLineStyle)((Nova.Controls.AdvanceTreeView.Tree.GridLineStyle.Horizontal | Nova.Controls.AdvanceTreeView.Tree.GridLineStyle.Vertical)));
            this.treeView.HideSelection = true;
            this.treeView.KeepColumWidth = true;
            this.treeView.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeView.LoadOnDemand = true;
            this.treeView.Location = new System.Drawing.Point(10, 99);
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
            this.treeView.Size = new System.Drawing.Size(773, 550);
            this.treeView.TabIndex = 0;
            this.treeView.UseColumns = true;
            this.treeView.Click += new System.EventHandler(this.treeView_Click);
            // 
            // treeColFileName
            // 
            this.treeColFileName.Header = "名称（排名不分先后，按品牌首字母排列）";
            this.treeColFileName.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColFileName.TooltipText = "";
            this.treeColFileName.Width = 300;
            // 
            // treeColFileSize
            // 
            this.treeColFileSize.Header = "文件大小";
            this.treeColFileSize.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColFileSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.treeColFileSize.TooltipText = "";
            this.treeColFileSize.Width = 0;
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
            // radioButton_RcfgxNameSearch
            // 
            this.radioButton_RcfgxNameSearch.AutoEllipsis = true;
            this.radioButton_RcfgxNameSearch.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radioButton_RcfgxNameSearch.Location = new System.Drawing.Point(397, 17);
            this.radioButton_RcfgxNameSearch.Name = "radioButton_RcfgxNameSearch";
            this.radioButton_RcfgxNameSearch.Size = new System.Drawing.Size(240, 24);
            this.radioButton_RcfgxNameSearch.TabIndex = 52;
            this.radioButton_RcfgxNameSearch.TabStop = true;
            this.radioButton_RcfgxNameSearch.Text = "配置文件名查询";
            this.radioButton_RcfgxNameSearch.UseVisualStyleBackColor = true;
            this.radioButton_RcfgxNameSearch.CheckedChanged += new System.EventHandler(this.radioButton_RcfgxNameSearch_CheckedChanged);
            // 
            // radioButton_SearchModuleID
            // 
            this.radioButton_SearchModuleID.AutoEllipsis = true;
            this.radioButton_SearchModuleID.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radioButton_SearchModuleID.Location = new System.Drawing.Point(138, 17);
            this.radioButton_SearchModuleID.Name = "radioButton_SearchModuleID";
            this.radioButton_SearchModuleID.Size = new System.Drawing.Size(240, 24);
            this.radioButton_SearchModuleID.TabIndex = 51;
            this.radioButton_SearchModuleID.TabStop = true;
            this.radioButton_SearchModuleID.Text = "灯板唯一标识查询";
            this.radioButton_SearchModuleID.UseVisualStyleBackColor = true;
            this.radioButton_SearchModuleID.CheckedChanged += new System.EventHandler(this.radioButton_SearchModuleID_CheckedChanged);
            // 
            // lb_FaileTip
            // 
            this.lb_FaileTip.AutoEllipsis = true;
            this.lb_FaileTip.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_FaileTip.ForeColor = System.Drawing.Color.Gray;
            this.lb_FaileTip.Location = new System.Drawing.Point(246, 261);
            this.lb_FaileTip.Name = "lb_FaileTip";
            this.lb_FaileTip.Size = new System.Drawing.Size(311, 16);
            this.lb_FaileTip.TabIndex = 50;
            this.lb_FaileTip.Text = "查询失败，请您重新搜索或筛选";
            this.lb_FaileTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlLoadFile
            // 
            this.pnlLoadFile.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pnlLoadFile.Controls.Add(this.crystalButton_LoadingCancle);
            this.pnlLoadFile.Controls.Add(this.progressIndicator_Wait);
            this.pnlLoadFile.Controls.Add(this.label_WaitNote);
            this.pnlLoadFile.Location = new System.Drawing.Point(200, 298);
            this.pnlLoadFile.Name = "pnlLoadFile";
            this.pnlLoadFile.Size = new System.Drawing.Size(381, 96);
            this.pnlLoadFile.TabIndex = 49;
            // 
            // crystalButton_LoadingCancle
            // 
            this.crystalButton_LoadingCancle.AutoEllipsis = true;
            this.crystalButton_LoadingCancle.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_LoadingCancle.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_LoadingCancle.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_LoadingCancle.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_LoadingCancle.ButtonCornorRadius = 3;
            this.crystalButton_LoadingCancle.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_LoadingCancle.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_LoadingCancle.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_LoadingCancle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_LoadingCancle.IsButtonFoucs = false;
            this.crystalButton_LoadingCancle.Location = new System.Drawing.Point(287, 61);
            this.crystalButton_LoadingCancle.Name = "crystalButton_LoadingCancle";
            this.crystalButton_LoadingCancle.Size = new System.Drawing.Size(70, 30);
            this.crystalButton_LoadingCancle.TabIndex = 50;
            this.crystalButton_LoadingCancle.Text = "取消";
            this.crystalButton_LoadingCancle.Transparency = 50;
            this.crystalButton_LoadingCancle.UseVisualStyleBackColor = false;
            this.crystalButton_LoadingCancle.Click += new System.EventHandler(this.crystalButton_LoadingCancle_Click);
            // 
            // progressIndicator_Wait
            // 
            this.progressIndicator_Wait.BackColor = System.Drawing.Color.AliceBlue;
            this.progressIndicator_Wait.CircleColor = System.Drawing.Color.Green;
            this.progressIndicator_Wait.Location = new System.Drawing.Point(18, 9);
            this.progressIndicator_Wait.Name = "progressIndicator_Wait";
            this.progressIndicator_Wait.Size = new System.Drawing.Size(47, 47);
            this.progressIndicator_Wait.TabIndex = 49;
            this.progressIndicator_Wait.Text = "progressIndicator1";
            // 
            // label_WaitNote
            // 
            this.label_WaitNote.BackColor = System.Drawing.Color.Transparent;
            this.label_WaitNote.Location = new System.Drawing.Point(71, 10);
            this.label_WaitNote.Name = "label_WaitNote";
            this.label_WaitNote.Size = new System.Drawing.Size(298, 46);
            this.label_WaitNote.TabIndex = 48;
            this.label_WaitNote.Text = "                ";
            this.label_WaitNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoSize = true;
            this.flowLayoutPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel.Location = new System.Drawing.Point(735, 66);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(45, 27);
            this.flowLayoutPanel.TabIndex = 3;
            this.flowLayoutPanel.Visible = false;
            this.flowLayoutPanel.WrapContents = false;
            // 
            // textBox_Keyword
            // 
            this.textBox_Keyword.EmptyTextTip = "请输入文件夹名/文件名进行搜索";
            this.textBox_Keyword.Font = new System.Drawing.Font("宋体", 13F);
            this.textBox_Keyword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.textBox_Keyword.Location = new System.Drawing.Point(317, 53);
            this.textBox_Keyword.Name = "textBox_Keyword";
            this.textBox_Keyword.Size = new System.Drawing.Size(288, 27);
            this.textBox_Keyword.TabIndex = 12;
            this.textBox_Keyword.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox_Keyword_MouseClick);
            this.textBox_Keyword.TextChanged += new System.EventHandler(this.textBox_Keyword_TextChanged);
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
            this.crystalButton_Search.Location = new System.Drawing.Point(623, 51);
            this.crystalButton_Search.Name = "crystalButton_Search";
            this.crystalButton_Search.Size = new System.Drawing.Size(70, 30);
            this.crystalButton_Search.TabIndex = 9;
            this.crystalButton_Search.Text = "搜索";
            this.crystalButton_Search.Transparency = 50;
            this.crystalButton_Search.UseVisualStyleBackColor = false;
            this.crystalButton_Search.Click += new System.EventHandler(this.crystalButton_Search_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "RcfgxName";
            this.dataGridViewTextBoxColumn1.FillWeight = 80F;
            this.dataGridViewTextBoxColumn1.HeaderText = "配置文件名";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewLinkColumn1
            // 
            this.dataGridViewLinkColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewLinkColumn1.DataPropertyName = "Operation";
            this.dataGridViewLinkColumn1.FillWeight = 20F;
            this.dataGridViewLinkColumn1.HeaderText = "操作";
            this.dataGridViewLinkColumn1.Name = "dataGridViewLinkColumn1";
            this.dataGridViewLinkColumn1.ReadOnly = true;
            this.dataGridViewLinkColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewLinkColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "操作";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.Width = 235;
            // 
            // Frm_ScanboardCloudBased
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(793, 659);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.Name = "Frm_ScanboardCloudBased";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "载入固件包";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_ScanboardCloudBased_FormClosing);
            this.Load += new System.EventHandler(this.Frm_ScanboardCloudBased_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pane_dgv.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_RcfgxList)).EndInit();
            this.pnlLoadFile.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel1;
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
        private Nova.Control.WatermarkTextBox.WatermarkTextBox textBox_Keyword;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColNodeID;
        private Nova.Controls.AdvanceTreeView.Tree.NodeControls.NodeTextBox nodeID;
        private System.Windows.Forms.Label label_WaitNote;
        private System.Windows.Forms.Panel pnlLoadFile;
        private ProgressControls.ProgressIndicator progressIndicator_Wait;
        private System.Windows.Forms.Label lb_FaileTip;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.RadioButton radioButton_RcfgxNameSearch;
        private System.Windows.Forms.RadioButton radioButton_SearchModuleID;
        private System.Windows.Forms.ListBox listBox_SelectSearch;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewLinkColumn dataGridViewLinkColumn1;
        private System.Windows.Forms.Panel pane_dgv;
        private System.Windows.Forms.DataGridView dataGridView_RcfgxList;
        private System.Windows.Forms.Label label_NoSelectTip;
        private System.Windows.Forms.DataGridViewTextBoxColumn RcfgxName;
        private System.Windows.Forms.DataGridViewLinkColumn Operation;
        private System.Windows.Forms.Label label_SeachNoFileTip;
        private Nova.Control.ComboBoxWithTooltip comboBox_Manufacturer;
        private System.Windows.Forms.Label label_changshang;
        private Nova.Control.CrystalButton crystalButton_LoadingCancle;
    }
}

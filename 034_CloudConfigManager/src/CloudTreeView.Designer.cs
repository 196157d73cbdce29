namespace CloudConfigManager
{
    partial class CloudTreeView
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Nova.Controls.AdvanceTreeView.Tree.TreeViewAdv treeView;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColName;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColSize;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColTime;
        private Nova.Controls.AdvanceTreeView.Tree.TreeColumn treeColNodeId;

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

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView = new Nova.Controls.AdvanceTreeView.Tree.TreeViewAdv();
            this.treeColName = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.treeColSize = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.treeColTime = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.treeColNodeId = new Nova.Controls.AdvanceTreeView.Tree.TreeColumn();
            this.SuspendLayout();
            //
            // treeView
            //
            this.treeView.AllowColumnReorder = true;
            this.treeView.BackColor = System.Drawing.Color.AliceBlue;
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.BottomEdgeSensivity = 0.5F;
            this.treeView.Columns.Add(this.treeColName);
            this.treeView.Columns.Add(this.treeColSize);
            this.treeView.Columns.Add(this.treeColTime);
            this.treeView.Columns.Add(this.treeColNodeId);
            this.treeView.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeView.DefaultToolTipProvider = null;
            this.treeView.DisplayDraggingNodes = true;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeView.Font = new System.Drawing.Font("等线", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.treeView.GridLineStyle = Nova.Controls.AdvanceTreeView.Tree.GridLineStyle.HorizontalAndVertical;
            this.treeView.HideSelection = true;
            this.treeView.KeepColumWidth = true;
            this.treeView.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeView.LoadOnDemand = true;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Model = null;
            this.treeView.Name = "treeView";
            this.treeView.RowHeight = 22;
            this.treeView.SelectedNode = null;
            this.treeView.SelectionMode = Nova.Controls.AdvanceTreeView.Tree.TreeSelectionMode.Multi;
            this.treeView.ShowLines = false;
            this.treeView.ShowCheckBox = false;
            this.treeView.Size = new System.Drawing.Size(779, 601);
            this.treeView.TabIndex = 1;
            this.treeView.UseColumns = true;
            //
            // treeColName
            //
            this.treeColName.Header = "名称";
            this.treeColName.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColName.TooltipText = null;
            this.treeColName.Width = 450;
            //
            // treeColSize
            //
            this.treeColSize.Header = "文件大小";
            this.treeColSize.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColSize.TooltipText = null;
            this.treeColSize.Width = 150;
            //
            // treeColTime
            //
            this.treeColTime.Header = "修改时间";
            this.treeColTime.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColTime.TooltipText = null;
            this.treeColTime.Width = 150;
            //
            // treeColNodeId
            //
            this.treeColNodeId.Header = "NodeID";
            this.treeColNodeId.IsVisible = false;
            this.treeColNodeId.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeColNodeId.TooltipText = null;
            //
            // CloudTreeView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Name = "CloudTreeView";
            this.Size = new System.Drawing.Size(779, 601);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * A borderless popup form that shows one grid row per equipment port and keeps those rows in step
 * with FrmMain.CtrllerProcessor.EquipmentTable. UpdateConnectInfo moves itself onto the UI thread
 * and first prunes rows whose port has left the table. It then finds or appends the row for the
 * given port and fills its icon, module id, count and status cells. Clicking a row's Reconnect
 * link checks the speed of a matching network card, then asks the processor to reconnect that
 * port. CreatePath builds one rounded outline that both SetFrmRegion (window shape) and Paint
 * (border) use. The Deactivate handler and the close button hide the form rather than close it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using Nova.IO.Port;
using SyveTra.Message.Server;
using Nova.Windows.Forms;
using Nova.Server.Log;

namespace LCTServerProvider
{
    public class FrmConnectInfo : Form
    {
        /// <summary>
        /// Lets UpdateConnectInfo re-invoke itself on the UI thread when it is called from another
        /// thread.
        /// </summary>
        delegate void UpdateConnectInfoDelegate(string port, FrmMain.ConnectStatus status);

        private Nova.Control.Panel.SeperatePanel seperatePanel_ConnectInfo;
        private System.Windows.Forms.ImageList imageList1;
        private Nova.Control.DoubleBufferControl.DoublebufferDataGridView dataGridView_ConnectInfo;
        private Nova.Control.CrystalButton crystalButton_Close;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Header texts, also used as column names. Entries 3 and 4 are used in swapped order:
        /// column 3 takes "Count" and column 4 takes "Status". So an index into this array does not
        /// always match the column index.
        /// </summary>
        string[] _listHeadNames = new string[] { "Result", "Port", "EquipType", "Status", "Count", "Reconnect" }; 

        public FrmConnectInfo()
        {
            // Styles are set before the designer code runs, so every control it creates sits on a
            // double-buffered, user-painted form.
            SetStyles();
            InitializeComponent();
            // Runs after InitializeComponent, so its grid settings override the designer ones, for
            // example the header height mode AutoSize becoming DisableResizing.
            InitializationDataGridView();
        }

        /// <summary>
        /// Rebuilds the six columns in the order UpdateConnectInfo and the click handler index them
        /// by: 0 icon, 1 port, 2 equipment type, 3 count, 4 status, 5 Reconnect link.
        /// </summary>
        public void InitializationDataGridView()
        {
            this.dataGridView_ConnectInfo.Columns.Clear();

            DataGridViewImageColumn image = new DataGridViewImageColumn();
            image.DataPropertyName = "Result";
            image.HeaderText = _listHeadNames[0];
            image.Name = "Result";
            image.Width = 50;

            this.dataGridView_ConnectInfo.Columns.Add(image);

            DataGridViewTextBoxColumn hostIDCloumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            hostIDCloumn.DataPropertyName = "Port";
            hostIDCloumn.Name = "Port";
            hostIDCloumn.HeaderText = _listHeadNames[1];
            hostIDCloumn.Width = 50;
            
            this.dataGridView_ConnectInfo.Columns.Add(hostIDCloumn);

            DataGridViewTextBoxColumn EquipTypeCloumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            EquipTypeCloumn.DataPropertyName = "EquipType";
            EquipTypeCloumn.Name = "EquipType";
            EquipTypeCloumn.HeaderText = _listHeadNames[2];
            EquipTypeCloumn.Width = 65;
            this.dataGridView_ConnectInfo.Columns.Add(EquipTypeCloumn);

            DataGridViewTextBoxColumn connectCountCloumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            connectCountCloumn.DataPropertyName = "ConnectCount";
            connectCountCloumn.Name = "ConnectCount";
            connectCountCloumn.HeaderText = _listHeadNames[4];
            connectCountCloumn.Width = 40;
            this.dataGridView_ConnectInfo.Columns.Add(connectCountCloumn);

            DataGridViewTextBoxColumn statusCloumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            statusCloumn.DataPropertyName = "Status";
            statusCloumn.Name = "Status";
            statusCloumn.HeaderText = _listHeadNames[3];
            statusCloumn.Width = 65;
            this.dataGridView_ConnectInfo.Columns.Add(statusCloumn);


            DataGridViewLinkColumn linkColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            linkColumn.DataPropertyName = "Reconnect";
            linkColumn.Name = "Reconnect";
            linkColumn.HeaderText = _listHeadNames[5];
            // Added before its Text is set: Mono's DataGridViewLinkColumn.Text repaints the grid it is in.
            this.dataGridView_ConnectInfo.Columns.Add(linkColumn);
            linkColumn.Text = _listHeadNames[5];
            linkColumn.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            linkColumn.TrackVisitedState = true;
            linkColumn.UseColumnTextForLinkValue = true;
            linkColumn.MinimumWidth = 50;
            // Fill gives this column whatever width the fixed columns leave: they total 270
            // pixels, so about 85 of the 355-pixel grid, and never less than 50.
            linkColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            this.dataGridView_ConnectInfo.ReadOnly = true;

            this.dataGridView_ConnectInfo.ColumnHeadersDefaultCellStyle.Font = new Font("宋体", 9);
            this.dataGridView_ConnectInfo.DefaultCellStyle.Font = new Font("宋体", 9);
            this.dataGridView_ConnectInfo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // Without this, assigning a data source would append generated columns and shift the
            // fixed indexes used elsewhere.
            this.dataGridView_ConnectInfo.AutoGenerateColumns = false;
            this.dataGridView_ConnectInfo.AllowUserToAddRows = false;

            this.dataGridView_ConnectInfo.AllowUserToResizeRows = false;
            this.dataGridView_ConnectInfo.AllowUserToResizeColumns = false;
            this.dataGridView_ConnectInfo.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
        }

        /// <summary>
        /// Callers may call this from any thread; an unknown port only prunes stale rows and
        /// changes nothing else.
        /// </summary>
        public void UpdateConnectInfo(string port, FrmMain.ConnectStatus status)
        {
            {
                NovaGlobalLog.Info("FrmConnectInfo->UpdateConnectInfo:", () => "更新" + port + "连接信息");
                if (this.InvokeRequired)
                {
                    UpdateConnectInfoDelegate updateDelegate = new UpdateConnectInfoDelegate(UpdateConnectInfo);

                    // Invoke is synchronous, so the calling thread waits until the UI thread has
                    // finished the update.
                    this.Invoke(updateDelegate, new object[] { port, status });
                }
                else
                {                   
                    // Pruning runs before the lookup so that a row index found below refers to the
                    // grid after removals.
                    RemoveInvalidInfo();
                    if (!FrmMain.CtrllerProcessor.EquipmentTable.ContainsKey(port))
                    {
                        NovaGlobalLog.Info("FrmConnectInfo->RemoveInvalidInfo:", () => port + " " + "is not exist in EquipmentTable");
                        return;
                    }

                    bool isFozundess = false;
                    int index = -1;

                    // Linear search on the port text in column 1; the first match wins.
                    for (int i = 0; i < this.dataGridView_ConnectInfo.RowCount; i++)
                    {
                        // With no columns the indexer below would throw, so the scan stops and a
                        // new row is appended instead.
                        if (this.dataGridView_ConnectInfo.Columns.Count <= 0)
                        {
                            break;
                        }

                        if (this.dataGridView_ConnectInfo[1, i].Value.ToString() == port)
                        {
                            isFozundess = true;
                            index = i;
                            break;
                        }
                    }

                    if (!isFozundess)
                    {
                        // Appends one empty row and selects its first cell; index then points at
                        // it.
                        this.dataGridView_ConnectInfo.Rows.Add(1);
                        index = this.dataGridView_ConnectInfo.RowCount - 1;
                        this.dataGridView_ConnectInfo.CurrentCell = this.dataGridView_ConnectInfo.Rows[index].Cells[0];
                        // Mono's new link cells don't take the column's UseColumnTextForLinkValue: the cell gets the text.
                        this.dataGridView_ConnectInfo[5, index].Value = _listHeadNames[5];
                    }

                    if (FrmMain.CtrllerProcessor.EquipmentTable.ContainsKey(port))
                    {
                        EquipmentInfo equipInfo = FrmMain.CtrllerProcessor.EquipmentTable[port];
                        // Icon rule: any reported equipment count shows Running. With a zero
                        // count, a PortIsOccupy result shows Stop1 and every other result shows
                        // Stop.
                        if (equipInfo.EquipTypeCount > 0)
                        {
                            this.dataGridView_ConnectInfo[0, index].Value = LCTServerProvider.Properties.Resources.Running;
                        }
                        else
                        {
                            if (equipInfo.CommResult == CommResults.PortIsOccupy)
                            {
                                this.dataGridView_ConnectInfo[0, index].Value = LCTServerProvider.Properties.Resources.Stop1;
                            }
                            else
                            {
                                this.dataGridView_ConnectInfo[0, index].Value = LCTServerProvider.Properties.Resources.Stop;
                            }
                            
                        }

                        this.dataGridView_ConnectInfo[1, index].Value = port;
                        // Formatted as four lowercase hex digits, for example 26 becomes "001a".
                        this.dataGridView_ConnectInfo[2, index].Value = equipInfo.ModuleID.ToString("x4");
                        // Goes into the "Count" column because of the column order set in
                        // InitializationDataGridView.
                        this.dataGridView_ConnectInfo[3, index].Value = equipInfo.EquipTypeCount;
                        this.dataGridView_ConnectInfo[4, index].Value = status.ToString();
                     
                        this.dataGridView_ConnectInfo.Rows[index].Height = 20;
                        // The title shows the row count after any pruning and appending, not the
                        // table size.
                        this.seperatePanel_ConnectInfo.Text = "Serial total: " + dataGridView_ConnectInfo.RowCount.ToString();

                        // Debug.WriteLine is compiled only into debug builds.
                        Debug.WriteLine(AppDomain.CurrentDomain.FriendlyName + "--" + "UpdateConnectInfo:"
                            + " >>>>Port:" + port + " EquipType:" + equipInfo.ModuleID.ToString()
                            + " EquipTypeCount:" + equipInfo.EquipTypeCount.ToString() + " status:" + status.ToString());
                    }
                }
            }
        }

        

        /// <summary>
        /// Drops every row whose port text is no longer a key of EquipmentTable.
        /// </summary>
        private void RemoveInvalidInfo()
        {
            List<int> indexList = new List<int>();
            {
                for (int i = 0; i < dataGridView_ConnectInfo.RowCount; i++)
                {
                    if (this.dataGridView_ConnectInfo.Columns.Count <= 0)
                    {
                        break;
                    }
                     NovaGlobalLog.Info("FrmConnectInfo->RemoveInvalidInfo:", () => string.Format("{0}",this.dataGridView_ConnectInfo[1, i].Value));
                    // A row whose port cell holds no value would fail here, so each row is
                    // expected to have been filled by UpdateConnectInfo.
                    if (!FrmMain.CtrllerProcessor.EquipmentTable.ContainsKey(this.dataGridView_ConnectInfo[1, i].Value.ToString()))
                    {
                        indexList.Add(i);
                    }
                }

                // Removes from the highest index down so earlier indexes stay valid. For example,
                // with rows 1 and 3 stale, removing 3 first leaves row 1 where it was.
                for (int i = indexList.Count - 1; i >= 0; i--)
                {
                    if (this.dataGridView_ConnectInfo.RowCount <= i)
                    {
                        break;
                    }

                    // An index that no longer fits the current row count is skipped rather than
                    // removed.
                    if (indexList[i] < this.dataGridView_ConnectInfo.Rows.Count )
                    {
                        this.dataGridView_ConnectInfo.Rows.RemoveAt(indexList[i]);
                        NovaGlobalLog.Info("FrmConnectInfo->RemoveInvalidInfo:", () => string.Format("dataGridView_ConnectInfo.Rows.RemoveAt:{0}", indexList[i]));
                    }
                }
            }
        }

        /// <summary>
        /// Touches the grid directly, so it has to be called on the UI thread.
        /// </summary>
        public void ClearConnectInfo()
        {
            dataGridView_ConnectInfo.Rows.Clear();
            seperatePanel_ConnectInfo.Text = "Serial total: 0";
        }

        private void SetStyles()
        {
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
        }

        /// <summary>
        /// The region is built from the size at call time, so it has to be set again after the form
        /// is resized.
        /// </summary>
        public void SetFrmRegion()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    SetFrmRegion();
                }));
                return;
            }

            GraphicsPath path = CreatePath();
            this.Region = new Region(path);
        }

        /// <summary>
        /// Builds a rounded rectangle from four 10x10 arcs at the corners, which gives a corner
        /// radius of 5. On the 379x172 form the top-right arc box starts at x 369. The arcs go
        /// clockwise from the top-left corner, and AddArc joins each one to the previous with a
        /// straight edge.
        /// </summary>
        GraphicsPath CreatePath()
        {
            GraphicsPath path = new GraphicsPath();

            Rectangle bounds = new Rectangle();
            bounds.X = 0;
            bounds.Y = 0;
            bounds.Width = this.Width;
            bounds.Height = this.Height;
            int miniWidth = 10;
            // Zero keeps the right and bottom arcs flush with the form edges.
            int gapHeight = 0;

            path.AddArc(bounds.X, bounds.Y,
                miniWidth, miniWidth, 180, 90);
            path.AddArc(bounds.Right - miniWidth - gapHeight, bounds.Y,
                miniWidth, miniWidth, 270, 90);
            path.AddArc(bounds.Right - miniWidth - gapHeight, bounds.Bottom - miniWidth - gapHeight,
                miniWidth, miniWidth, 0, 90);
            path.AddArc(bounds.X, bounds.Bottom - miniWidth - gapHeight,
                miniWidth, miniWidth, 90, 90);

            // Adds the left edge from the last arc back to the first.
            path.CloseFigure();

            return path;
        }
        
        /// <summary>
        /// Reacts only to clicks on a data cell of the Reconnect column; header clicks report index
        /// -1 and are ignored.
        /// </summary>
        private void dataGridView_ConnectInfo_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }

            if (this.dataGridView_ConnectInfo.Columns[e.ColumnIndex].Name != _listHeadNames[5])
            {
                return;
            }
            // The port text is compared with network card descriptions, so for an Ethernet port
            // the cell holds the card description.
            string port = this.dataGridView_ConnectInfo[1, e.RowIndex].Value.ToString();

            List<NetworkInterface> netInfList = EthernetDeviceEnumerator.GetValidInterface();
            int nicIndex = -1;
            // Without a break, the last card with a matching description is the one checked.
            for (int i = 0; i < netInfList.Count; ++i)
            {
                if (netInfList[i].Description == port)
                {
                    nicIndex = i;
                }
            }

            if (nicIndex >= 0)
            {
                long speed = netInfList[nicIndex].Speed;

                // NetworkInterface.Speed is in bits per second, so 1000000000 is 1 Gbit/s. A card
                // at 100 Mbit/s warns, and 0 gets the disconnected-or-disabled message.
                if (speed > 0 && speed < 1000000000)
                {
                    CustomMessageBox.ShowCustomMessageBox(null, "the speed of reconnecting network card at the moment is below 1000M, please confirm the network card which is used now is 1000M one");
                }
                else if (speed == 0)
                {
                    CustomMessageBox.ShowCustomMessageBox(null, "The speed of reconnecting network card at the moment is 0, please check the network card is disconnected or disabled");
                }
            }
          
            {
                // Runs whether or not a card matched or a warning was shown.
                FrmMain.CtrllerProcessor.ConnectEquipment(port);
            }
        }

        private void label_Close_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void label_Close_MouseLeave(object sender, EventArgs e)
        {
        }

        private void FrmConnectInfo_Deactivate(object sender, EventArgs e)
        {
            // Losing focus hides the form, so it acts as a popup; its rows survive for the next
            // show.
            Hide();
        }

        private void FrmConnectInfo_Paint(object sender, PaintEventArgs e)
        {
            GraphicsPath path = CreatePath();
            // The pen is centred on the same outline that shapes the window, with a 4-pixel width.
            using (Pen p = new Pen(Color.FromArgb(150, 199, 250), 4))
            {
                e.Graphics.DrawPath(p, path);
            }
        }

        private void crystalButton_Close_Click(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// 0x0014 is the Win32 background-erase message; dropping it skips the erase before
        /// painting, which avoids flicker on the double-buffered form.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0014)
            {
                return;
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. InitializationDataGridView replaces its grid columns and some
        /// grid styles afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConnectInfo));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.seperatePanel_ConnectInfo = new Nova.Control.Panel.SeperatePanel();
            this.dataGridView_ConnectInfo = new Nova.Control.DoubleBufferControl.DoublebufferDataGridView();
            this.crystalButton_Close = new Nova.Control.CrystalButton();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ConnectInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Running.png");
            this.imageList1.Images.SetKeyName(1, "Stop.png");
            // 
            // seperatePanel_ConnectInfo
            // 
            this.seperatePanel_ConnectInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.seperatePanel_ConnectInfo.BackColor = System.Drawing.Color.Transparent;
            this.seperatePanel_ConnectInfo.ColorGradualType = Nova.Control.Panel.GradualColorPanel.GradualType.ForwardDiagonal;
            this.seperatePanel_ConnectInfo.GradualStartColor = System.Drawing.Color.Blue;
            this.seperatePanel_ConnectInfo.GradualStopColor = System.Drawing.Color.LightBlue;
            this.seperatePanel_ConnectInfo.Location = new System.Drawing.Point(12, 9);
            this.seperatePanel_ConnectInfo.Name = "seperatePanel_ConnectInfo";
            this.seperatePanel_ConnectInfo.SeperateLineHeight = 2;
            this.seperatePanel_ConnectInfo.Size = new System.Drawing.Size(335, 19);
            this.seperatePanel_ConnectInfo.TabIndex = 1;
            this.seperatePanel_ConnectInfo.Text = "Connect Info";
            // 
            // dataGridView_ConnectInfo
            // 
            this.dataGridView_ConnectInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_ConnectInfo.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.dataGridView_ConnectInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView_ConnectInfo.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_ConnectInfo.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_ConnectInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView_ConnectInfo.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_ConnectInfo.EnableHeadersVisualStyles = false;
            this.dataGridView_ConnectInfo.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.dataGridView_ConnectInfo.Location = new System.Drawing.Point(12, 34);
            this.dataGridView_ConnectInfo.Name = "dataGridView_ConnectInfo";
            this.dataGridView_ConnectInfo.RowHeadersVisible = false;
            this.dataGridView_ConnectInfo.RowTemplate.Height = 23;
            this.dataGridView_ConnectInfo.Size = new System.Drawing.Size(355, 126);
            this.dataGridView_ConnectInfo.TabIndex = 2;
            this.dataGridView_ConnectInfo.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_ConnectInfo_CellContentClick);
            // 
            // crystalButton_Close
            // 
            this.crystalButton_Close.BackColor = System.Drawing.Color.PaleVioletRed;
            this.crystalButton_Close.BottonActivatedColor = System.Drawing.Color.Crimson;
            this.crystalButton_Close.ButtonBusyBorderColor = System.Drawing.Color.LightSlateGray;
            this.crystalButton_Close.ButtonClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.crystalButton_Close.ButtonCornorRadius = 3;
            this.crystalButton_Close.ButtonFreeBorderColor = System.Drawing.Color.LightSlateGray;
            this.crystalButton_Close.ButtonSelectedColor = System.Drawing.Color.Red;
            this.crystalButton_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.crystalButton_Close.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.crystalButton_Close.ForeColor = System.Drawing.Color.White;
            this.crystalButton_Close.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_Close.IsButtonFoucs = false;
            this.crystalButton_Close.Location = new System.Drawing.Point(354, 2);
            this.crystalButton_Close.Name = "crystalButton_Close";
            this.crystalButton_Close.Size = new System.Drawing.Size(23, 23);
            this.crystalButton_Close.TabIndex = 4;
            this.crystalButton_Close.Text = "×";
            this.crystalButton_Close.Transparency = 50;
            this.crystalButton_Close.UseVisualStyleBackColor = false;
            this.crystalButton_Close.Click += new System.EventHandler(this.crystalButton_Close_Click);
            // 
            // FrmConnectInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(379, 172);
            this.Controls.Add(this.crystalButton_Close);
            this.Controls.Add(this.dataGridView_ConnectInfo);
            this.Controls.Add(this.seperatePanel_ConnectInfo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConnectInfo";
            this.Opacity = 0.9D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "LCT Service Provider";
            this.Deactivate += new System.EventHandler(this.FrmConnectInfo_Deactivate);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmConnectInfo_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ConnectInfo)).EndInit();
            this.ResumeLayout(false);
        }
 }
}

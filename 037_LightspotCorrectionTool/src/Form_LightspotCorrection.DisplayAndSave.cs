/*
 * Lets the user pick pixels in a zoomed scan-board view, choose a screen and scan board in a
 * topology picture, mirror the current view onto a separate display form, and save or solidify
 * edited correction coefficients. Coefficients sit in flat ushort arrays with nine entries per
 * pixel at (row * m_iCols + col) * 9. _coefsNew holds the edits, _coefsDB the last saved copy, and
 * _coefsUpload the baseline for display comparisons. AddPoints and RemovePoints keep
 * _dicSelectedPoint and dataGridView_SelectedPoint in step, then repaint pictureBox_Simulate and
 * call DrawDisplayImage. Save and solidify start their work on another thread, call
 * ShowProcessingTextDialog, and read the shared result flag after that call returns; the worker
 * calls CloseProcessingText when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CorrectionCoefAnalysis;
using Nova.IO.Port;
using SyveTra.GigabitSystem.Common;
using Nova.Resource.Language;
using Nova.Windows.Forms;

namespace LightspotCorrectionTool
{
    public partial class Form_LightspotCorrection : Form, ILCTFunctionForm
    {
 
         #region UI
         //点亮
       #region 点亮---模拟视图
      //（x，y,rgb）
        private void pictureBox_Simulate_MouseClick(object sender, MouseEventArgs e)
        {
            // Only single-select mode toggles a pixel by clicking; in the other modes the pixels
            // come from a drag, whose end point the mouse-move handler records.
            if (_selectType != SelectType.Single) return;
            Rectangle rect = new Rectangle();
            if (!getSimulateRect(ref rect))
                return;
            if (_iSelectedScanBoard < 0 || null == _lstScanBoardRegionInfo || _lstScanBoardRegionInfo.Count <= _iSelectedScanBoard)
                return;
            // Each screen pixel is drawn as an m_iSideLength square, so the picture coordinate
            // divided by the side length gives the offset inside the board, and the region origin
            // turns that into a screen pixel. For example, side 8, region at (64,32) and click at
            // (20,5) give (66,32).
            Point clickPoint = new Point(e.X / m_iSideLength + rect.X, e.Y / m_iSideLength + rect.Y);
            // A click in picture space beyond the board's right or bottom edge falls outside the
            // region and is ignored.
            if (clickPoint.X < rect.X || clickPoint.X >= rect.X + rect.Width || clickPoint.Y < rect.Y || clickPoint.Y >= rect.Y + rect.Height)
                return;
            List<Point> lstPoints = new List<Point>();
            lstPoints.Add(clickPoint);
            // The click toggles the pixel: it is added when not yet selected and removed when it
            // already is. The region origin is passed so that drawing can map the pixel back to
            // picture coordinates.
            AddOrRemovePoints(lstPoints, rect.X, rect.Y, !_dicSelectedPoint.ContainsKey(clickPoint));
        }

        /// <summary>
        /// Copies the selected scan board's region into rect. Returns false without touching rect
        /// when no valid board index is set.
        /// </summary>
        private bool getSimulateRect(ref Rectangle rect) 
        {
            if (_iSelectedScanBoard < 0 || null == _lstScanBoardRegionInfo || _lstScanBoardRegionInfo.Count <= _iSelectedScanBoard)
                return false;
            rect.X = (int)_lstScanBoardRegionInfo[_iSelectedScanBoard].X;
            rect.Y = (int)_lstScanBoardRegionInfo[_iSelectedScanBoard].Y;
            rect.Width = (int)_lstScanBoardRegionInfo[_iSelectedScanBoard].Width;
            rect.Height = (int)_lstScanBoardRegionInfo[_iSelectedScanBoard].Height;
            return true;
        }

        private void AddOrRemovePoints(List<Point> lstPoints, int iBeginCol, int iBeginRow, bool isAdd)
        {
            // isAdd picks between AddPoints and RemovePoints, which take the same arguments.
            if (isAdd) AddPoints(lstPoints, iBeginCol, iBeginRow);
            else RemovePoints(lstPoints, iBeginCol, iBeginRow);
        }
        //增加点亮点
        private void AddPoints(List<Point> lstPoints, int iBeginCol, int iBeginRow)
        {
            // A null or empty list returns before the bitmap, the grid or _isEditData are touched.
            if (null == lstPoints || 0 == lstPoints.Count) return;
            bool isChange = false;
            // The bitmap is created once, at the picture box's size, and reused. Assigning it to
            // Image makes the fills below visible on the next Refresh.
            if (null == _simulateImage) _simulateImage = new Bitmap(pictureBox_Simulate.Width, pictureBox_Simulate.Height);
            pictureBox_Simulate.Image = _simulateImage;
            Graphics g = Graphics.FromImage(pictureBox_Simulate.Image);
            Rectangle rectDraw = new Rectangle();
            // _isEditData is set while rows are filled in from code and is cleared after the loop.
            _isEditData = true;
            // Selected pixels are painted black in the simulate view. RemovePoints repaints them
            // in their coefficient colour.
            m_solidBrush.Color = Color.FromArgb(0, 0, 0);
            SelectedPointChange();
            foreach (Point p in lstPoints)
            {
                // Points that are already selected are skipped, so a pixel never appears twice in
                // the dictionary or the grid.
                if (_dicSelectedPoint.ContainsKey(p))
                    continue;
                // Example: with m_iCols 100, point (3,2) gives (2*100+3)*9 = 1827, so its
                // coefficients are slots 1827 to 1835.
                int iLength = (p.Y * m_iCols + p.X) * 9;
                // A point whose nine slots lie beyond the coefficient array is neither recorded
                // nor drawn.
                if (_coefsNew == null || _coefsNew.Length < iLength + 9) continue;
                // The dictionary stores the pixel's red sub-colour coefficient as it was at
                // selection time.
                _dicSelectedPoint.Add(p, _coefsNew[iLength + m_iSubColorRed]);
                int iRowCount = dataGridView_SelectedPoint.Rows.Add();
                dataGridView_SelectedPoint.Rows[iRowCount].Cells["select"].Value = true;
                // The number column is the 1-based row position. RemovePoints renumbers the rows
                // after deletions.
                dataGridView_SelectedPoint.Rows[iRowCount].Cells["number"].Value = iRowCount + 1;
                dataGridView_SelectedPoint.Rows[iRowCount].Cells["rowNo"].Value = p.Y;
                dataGridView_SelectedPoint.Rows[iRowCount].Cells["colNo"].Value = p.X;
                dataGridView_SelectedPoint.Rows[iRowCount].Cells["rCoef"].Value = _coefsNew[iLength + m_iSubColorRed].ToString();
                dataGridView_SelectedPoint.Rows[iRowCount].Cells["gCoef"].Value = _coefsNew[iLength + m_iSubColorGreen].ToString();
                dataGridView_SelectedPoint.Rows[iRowCount].Cells["bCoef"].Value = _coefsNew[iLength + m_iSubColorBlue].ToString();

                // This is the inverse of the click mapping: the offset from the region origin
                // times the side length gives the square's top-left corner in the picture box.
                rectDraw.X = (p.X - iBeginCol) * m_iSideLength;
                rectDraw.Y = (p.Y - iBeginRow) * m_iSideLength;
                rectDraw.Width = m_iSideLength;
                rectDraw.Height = m_iSideLength;
                g.FillRectangle(m_solidBrush, rectDraw);
                isChange = true;
            }
            // After adding, the current cell moves to column 1 of the first row.
            if (dataGridView_SelectedPoint.Rows.Count > 0)
                dataGridView_SelectedPoint.CurrentCell = dataGridView_SelectedPoint.Rows[0].Cells[1];
            _isEditData = false;
            if (isChange)
            {
                // The simulate view is repainted, and DrawDisplayImage(false) redraws the display
                // form with every selected pixel in black.
                pictureBox_Simulate.Refresh();
                DrawDisplayImage(false);
            }
        }
        //删除点亮点
        private void RemovePoints(List<Point> lstPoints, int iBeginCol, int iBeginRow)
        {
            if (null == lstPoints || 0 == lstPoints.Count) return;
            bool isChange = false;
            _isEditData = true;
            if (null == _simulateImage) _simulateImage = new Bitmap(pictureBox_Simulate.Width, pictureBox_Simulate.Height);
            pictureBox_Simulate.Image = _simulateImage;
            Graphics g = Graphics.FromImage(pictureBox_Simulate.Image);
            Rectangle rectDraw = new Rectangle();
            SelectedPointChange();
            foreach (Point p in lstPoints)
            {
                if (!_dicSelectedPoint.ContainsKey(p))
                    continue;
                // The point leaves the dictionary before the grid is searched. If no matching grid
                // row exists, only the dictionary entry goes.
                _dicSelectedPoint.Remove(p);
                int iRowCount = dataGridView_SelectedPoint.Rows.Count;
                for (int i = 0; i < dataGridView_SelectedPoint.Rows.Count; i++)


                {
                    // Rows are matched by comparing the row and column cells as text, and only the
                    // first matching row is removed.
                    if (dataGridView_SelectedPoint.Rows[i].Cells["rowNo"].Value.ToString().Equals(p.Y.ToString()) 
                        &&
                        dataGridView_SelectedPoint.Rows[i].Cells["colNo"].Value.ToString().Equals(p.X.ToString()))
                    {
                        dataGridView_SelectedPoint.Rows.RemoveAt(i);
                        break;
                    }
                }
               
                int iLength = (p.Y * m_iCols + p.X) * 9;
                // A pixel outside the coefficient array is still removed from the dictionary and
                // the grid, but its square is not repainted.
                if (_coefsNew == null || _coefsNew.Length < iLength + 9) continue;
                rectDraw.X = (p.X - iBeginCol) * m_iSideLength;
                rectDraw.Y = (p.Y - iBeginRow) * m_iSideLength;
                rectDraw.Width = m_iSideLength;
                rectDraw.Height = m_iSideLength;
                // The pixel's square is restored to its coefficient brightness, scaled to 0..255
                // against that sub-colour's maximum. For example, a coefficient of 2048 with a
                // maximum of 4096 gives 127. Slots 0, 4 and 8 are used for red, green and blue.
                byte bLight = (byte)(_coefsNew[iLength + 0] * 255 / m_uMaxCoef[m_iSubColorRed]);
                // In a single-colour mode the square is shown in that channel only. Any other mode
                // shows a grey at the red-based level.
                switch (m_iColor)
                {
                    case (int)ColorIndex.Red: m_solidBrush.Color = Color.FromArgb(bLight, 0, 0);
                        break;
                    case (int)ColorIndex.Green:
                        bLight = (byte)(_coefsNew[iLength + 4] * 255 / m_uMaxCoef[m_iSubColorGreen]);
                        m_solidBrush.Color = Color.FromArgb(0, bLight, 0);
                        break;
                    case (int)ColorIndex.Blue:
                        bLight = (byte)(_coefsNew[iLength + 8] * 255 / m_uMaxCoef[m_iSubColorBlue]);
                        m_solidBrush.Color = Color.FromArgb(0, 0, bLight);
                        break;
                    default: m_solidBrush.Color = Color.FromArgb(bLight, bLight, bLight);
                        break;
                }
                g.FillRectangle(m_solidBrush, rectDraw);
                isChange = true;
            }
            if (isChange)
            {
                // Rows are renumbered after deletions so the number column stays 1, 2, 3 and so on
                // without gaps.
                for (int i = 0; i < dataGridView_SelectedPoint.Rows.Count; i++)
                {
                    dataGridView_SelectedPoint.Rows[i].Cells["number"].Value = i + 1;
                }
                pictureBox_Simulate.Refresh();
                DrawDisplayImage(false);
            }
            _isEditData = false;
 
        }
       #endregion 

        #region pictureBox_Simulate_MouseMove---模拟视图鼠标移动
        /// <summary>
        /// Shows a tooltip with the screen pixel under the cursor and its three coefficients. In
        /// the drag modes it also tracks the drag end point.
        /// </summary>
        private void pictureBox_Simulate_MouseMove(object sender, MouseEventArgs e)
        {
            if (_iSelectedScanBoard < 0 || null == _lstScanBoardRegionInfo || _lstScanBoardRegionInfo.Count <= _iSelectedScanBoard || e.X < 0 || e.Y < 0)
                return;
            int iBeginCol = _lstScanBoardRegionInfo[_iSelectedScanBoard].X;
            int iBeginRow = _lstScanBoardRegionInfo[_iSelectedScanBoard].Y;
            Point p = new Point(e.X / m_iSideLength + iBeginCol, e.Y / m_iSideLength + iBeginRow);
            string strMsg = string.Format("({0},{1})", p.X, p.Y);
            // The tooltip is rebuilt only when the cursor reaches a different pixel. Moving within
            // the same square does not show it again.
            if (!m_strTipMessage.Equals(strMsg))
            {
                // iRow takes the X (column) value and iCol the Y (row) value, so the index is
                // still (row * m_iCols + col) * 9.
                int iRow = Math.Max(0, p.X);
                int iCol = Math.Max(0, p.Y);
                int iIndex = (iCol * m_iCols + iRow) * 9;
                // Requiring the length to exceed iIndex + 8 guarantees all nine slots of the pixel
                // exist.
                if (_coefsNew != null && _coefsNew.Length > iIndex + 8)
                {
                    string strCoef = "({0},{1},{2})";
                    strCoef = string.Format(strCoef, _coefsNew[iIndex + m_iSubColorRed], _coefsNew[iIndex + m_iSubColorGreen], _coefsNew[iIndex + m_iSubColorBlue]);
                    ShowToolTip(strMsg + strCoef);
                    // m_strTipMessage is updated only when coefficients were found, so a pixel
                    // outside the array is checked again on the next move.
                    m_strTipMessage = strMsg;
                }
            }
            if (_selectType == SelectType.Single)
                return;
             // While the left button is held in a drag mode, the latest location becomes
             // _endPoint, and Invalidate makes the picture box repaint with it.
             if (_isSimulateMouseDown && e.Button == MouseButtons.Left)
             {
                 _endPoint = e.Location;
                 pictureBox_Simulate.Invalidate();
                  
             }
          
        }
        #endregion
        #region   拓扑图的选择进程


        /// <summary>
        /// Handles a screen change: it reloads the screen size and scan-board regions and clears
        /// state that belonged to a database loaded for the previous screen.
        /// </summary>
        private void comboBox_SelectScreen_SelectedValueChanged(object sender, EventArgs e)
        {
           // The previous index is kept so that choosing the same screen again does nothing.
           int  iIndex=_iSelectScreen;
            _iSelectScreen=comboBox_SelectScreen.SelectedIndex;

            if(_iSelectScreen < 0|| _allCommPortLedDisplayDic == null || _allCommPortLedDisplayDic.Count == 0||iIndex==_iSelectScreen)
                return;

            // _iSelectScreen has already been updated when these checks return early for a port
            // with no screens, or with fewer screens than the new index needs.
            if (_allCommPortLedDisplayDic[_selectedPortName].Count == 0)
                return;
            if (_allCommPortLedDisplayDic[_selectedPortName].Count < _iSelectScreen+1)
            {
                return;
            }
            // The screen size in pixels becomes the column and row count used by DrawDisplayImage
            // in topology mode.
            Size sSise = _allCommPortLedDisplayDic[_selectedPortName][_iSelectScreen].GetScreenSize();
            _iScreenCols = sSise.Width;
            _iScreenRows = sSise.Height;

            // Scan-board regions are requested for a rectangle covering the whole screen from
            // (0,0).
            _lstScanBoardRegionInfo = _allCommPortLedDisplayDic[_selectedPortName][_iSelectScreen].GetAreaScanBdList(new Rectangle(new Point(0, 0), sSise));
            // The board index falls back to 0 when the list is null or the old index is out of
            // range for the new screen.
            if (_lstScanBoardRegionInfo == null || _iSelectedScanBoard >= _lstScanBoardRegionInfo.Count)
                _iSelectedScanBoard = 0;

            // A database loaded earlier belongs to the previous screen. The user is told, and the
            // path, averages, cabinet list, selection and images are cleared, so a new database
            // must be loaded.
            if (_isLoadDb)
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_ScreenChange, str_Title);
                textBox_DbPath.Text = string.Empty;
                label_AvgCoefRed.Text = "R:---";
                label_AvgCoefGreen.Text = "G:---";
                label_AvgCoefBlue.Text = "B:---";
                comboBox_CabinetSelect.Items.Clear();
                dataGridView_SelectedPoint.Rows.Clear();
                SelectedPointChange();
                _dicSelectedPoint.Clear();
                _simulateImage = null;
                pictureBox_Simulate.Image=null;
                pictureBox_Simulate.BackgroundImage = null;
                pictureBox_Topology.BackgroundImage = null;
                _isLoadDb = false;
            }
            // The topology picture and the display form are redrawn for the new screen.
            DrawTopologyImage();
            DrawDisplayBmp();
        }

        //显示拓扑图行列号开关
        private void checkBox_ShowNo_CheckedChanged(object sender, EventArgs e)
        {
            // Both pictures are redrawn so the row and column numbers appear or disappear.
            DrawTopologyImage();
            DrawDisplayBmp();
        }
        //显示拓扑图边界开关
        private void checkBox_ShowBorder_CheckedChanged(object sender, EventArgs e)
        {
            // Both pictures are redrawn so the board borders appear or disappear.
            DrawTopologyImage();
            DrawDisplayBmp();
        }
        //选择拓扑图的区域
        private void pictureBox_Topology_MouseClick(object sender, MouseEventArgs e)
        {
            if (null == _lstScanBoardRegionInfo || _lstScanBoardRegionInfo.Count == 0)
                return;
            // Picture coordinates are divided by the zoom factor to get screen pixels. For
            // example, a zoom of 0.5 and a click at (100,40) give column 200 and row 80.
            int col = (int)(e.X / _fTopologyZoom);
            int row = (int)(e.Y / _fTopologyZoom);
            // The loop finds the region that contains the pixel. Clicking the board that is
            // already selected returns without redrawing. A click outside every region still
            // redraws with the selection unchanged.
            for (int i = 0; i < _lstScanBoardRegionInfo.Count; i++)
            {
                if (col >= _lstScanBoardRegionInfo[i].X && col < _lstScanBoardRegionInfo[i].X + _lstScanBoardRegionInfo[i].Width
                    && row >= _lstScanBoardRegionInfo[i].Y && row < _lstScanBoardRegionInfo[i].Y + _lstScanBoardRegionInfo[i].Height)
                {
                    if (_iSelectedScanBoard == i)
                    {
                        return;
                    }
                    else
                    {
                        _iSelectedScanBoard = i;
                    }
                }
            }
            DrawTopologyImage();
            DrawDisplayBmp();
        }
        //进入模拟视图
        private void pictureBox_Topology_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (null == _lstScanBoardRegionInfo || _lstScanBoardRegionInfo.Count == 0)
                return;
            // A double click opens the simulate view by calling the simulation button handler with
            // null arguments.
            button_Simulation_Click(null, null); 
        }
        #endregion
        #endregion

        #region 调用亮度矫正界面

        private void comboBox_SelectScreen_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        #endregion
        #region DisplayUI

        /// <summary>
        /// On the extended screen the display is shifted right by the primary working area's width.
        /// For example, a width of 1920 and position (0,0) give (1920,0).
        /// </summary>
        private Point GetScreenDisplayLocation(bool isExpand, Point screenPosition)
        {
            if (isExpand)
            {
                return new Point(SystemInformation.WorkingArea.Width + screenPosition.X, screenPosition.Y);
            }
            return screenPosition;
        }
        /// <summary>
        /// Pushes the current view onto the display form: the whole-screen topology image, or the
        /// selected board's image placed at its region origin.
        /// </summary>
        private void DrawDisplayBmp()
        {
            if (_frmDisplay != null)
            {
                // The display form gets a language file path made by a text replacement on this
                // form's own path.
                if (!string.IsNullOrEmpty(_languageFilePath))
                    _frmDisplay.UpdateLanguage(_languageFilePath.Replace("LightspotCorrectionTool", "Correction"));
                if (!_frmDisplay.Visible)
                    _frmDisplay.Visible = true;
                Point startPoint = new Point(0, 0);
                _frmDisplay.Location = GetScreenDisplayLocation(radioButton_ExtendScreen.Checked, startPoint);
                Size zoomSize = new Size(_iScreenCols, _iScreenRows);
                _frmDisplay.StartPoint = startPoint;
                {
                    // The background is grey 120 in white mode and 120 in a single channel
                    // otherwise. This matches the 120 baseline DrawDisplayImage uses, so unchanged
                    // pixels blend in.
                    Color colorBackground = Color.FromArgb(120, 120, 120);
                    switch (m_iColor)
                    {
                        case (int)ColorIndex.Red:
                            colorBackground = Color.FromArgb(120, 0, 0);
                            break;
                        case (int)ColorIndex.Green:
                            colorBackground = Color.FromArgb(0, 120, 0);
                            break;
                        case (int)ColorIndex.Blue:
                            colorBackground = Color.FromArgb(0, 0, 120);
                            break;
                    }
                    // In topology mode the whole screen is shown from the origin. Otherwise the
                    // form background is black, and the coloured picture is placed at the board's
                    // origin and sized to the board, which needs a valid _iSelectedScanBoard.
                    if (_isTopologyUI)
                    {
                        _frmDisplay.Bmp = _topologyImage;
                        _frmDisplay.setPictureBackImage(colorBackground, startPoint, zoomSize);
                        _frmDisplay.setFormBackImage(colorBackground, zoomSize);
                    }
                    else
                    {
                        _frmDisplay.Bmp = _displayImage;
                        startPoint.X = _lstScanBoardRegionInfo[_iSelectedScanBoard].X;
                        startPoint.Y = _lstScanBoardRegionInfo[_iSelectedScanBoard].Y;
                        _frmDisplay.setFormBackImage(Color.FromArgb(0, 0, 0), zoomSize);
                        zoomSize.Width = _lstScanBoardRegionInfo[_iSelectedScanBoard].Width;
                        zoomSize.Height = _lstScanBoardRegionInfo[_iSelectedScanBoard].Height;
                        _frmDisplay.setPictureBackImage(colorBackground, startPoint, zoomSize);
                    }
                }
            }
        }
        private void radioButton_MainScreen_CheckedChanged(object sender, EventArgs e)
        {
            // The uploader is told which screen to use, and the display form is moved to the main
            // screen.
            _dviUploader.IsUseExtendScreen = false;
            DrawDisplayBmp();
        }

        private void radioButton_ExtendScreen_CheckedChanged(object sender, EventArgs e)
        {
            // The uploader is told which screen to use, and the display form is moved onto the
            // extended screen.
            _dviUploader.IsUseExtendScreen = true;
            DrawDisplayBmp();

        }
        #endregion

        /// <summary>
        /// When the form closes it closes the display form, restores each stored gamma entry,
        /// closes any loaded database and calls the close callback.
        /// </summary>
        private void Form_LightspotCorrection_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_frmDisplay != null)
            {
                _frmDisplay.Close();
                _frmDisplay = null;
            }
            if (_lstGamma != null)
            {
                for (int i = 0; i < _lstGamma.Count; i++)
                {
                    bool isSuccess = SetGammaBright(i, _lstGamma[i], false, false);

                    // On the first gamma restore that fails the handler returns, so the database
                    // is not closed and the callback is not called. The close itself is not
                    // cancelled.
                    if (!isSuccess)
                    {
                        return;
                    }
                }

            }
             
             
            if (_isLoadDb)
            {
                // _isCabinetDb tells the data layer which kind of database to close.
                DataProcess.getInstance().closeDataBase(_isCabinetDb);
            }
            if (CloseCorrectionhandle != null)
            {
                CloseCorrectionhandle();
            }

        }
        #region DisplayImage
        /// <summary>
        /// 绘制界面图片
        /// </summary>
        /// <param name="isCoefChange">是否系数改变</param>
        private void DrawDisplayImage(bool isCoefChange)
        {
            // Nothing is drawn until the coefficient grid has a positive size.
            if (m_iCols <= 0 || m_iRows <= 0)
                return;
            _isCoefChange = isCoefChange;
            int iBeginCol, iBeginRow, iWidth, iHeight;
            // Topology mode covers the whole screen. Otherwise only the selected board's region is
            // drawn, with its origin mapped to (0,0).
            if (_isTopologyUI)
            {
                iBeginRow = 0;
                iBeginCol = 0;
                iWidth = _iScreenCols;
                iHeight = _iScreenRows;
            }
            else
            {
                iBeginCol = _lstScanBoardRegionInfo[_iSelectedScanBoard].X;
                iBeginRow = _lstScanBoardRegionInfo[_iSelectedScanBoard].Y;
                iWidth = _lstScanBoardRegionInfo[_iSelectedScanBoard].Width;
                iHeight = _lstScanBoardRegionInfo[_iSelectedScanBoard].Height;
            }
            // A new bitmap with one pixel per screen pixel replaces the display form's image. Only
            // changed or selected pixels are filled, and the rest shows the form's background.
            _displayImage = new Bitmap(iWidth, iHeight);
            _frmDisplay.Bmp = _displayImage;
            Graphics g = Graphics.FromImage(_displayImage);
            // 120 is the brightness of a pixel whose new coefficient equals its baseline, the same
            // level as the background set in DrawDisplayBmp.
            int iMaxCoef = 120;
            int r = iMaxCoef;
            int G = iMaxCoef;
            int b = iMaxCoef;
            int[] iMask = new int[3];
            iMask[0] = 1;
            iMask[1] = 1;
            iMask[2] = 1;
            switch (m_iColor)
            {
                case (int)ColorIndex.Red:
                    iMask[1] = 0;
                    iMask[2] = 0;
                    break;
                case (int)ColorIndex.Green:
                    iMask[0] = 0;
                    iMask[2] = 0;
                    break;
                case (int)ColorIndex.Blue:
                    iMask[0] = 0;
                    iMask[1] = 0;
                    break;
            }
            Rectangle drawRect = new Rectangle(0, 0, m_iCols, m_iRows);
            // Coefficient-change mode draws only pixels whose R, G or B coefficient differs from
            // _coefsUpload, with a brightness proportional to new over baseline.
            if (isCoefChange)
            {
                for (int iRow = iBeginRow; iRow < iBeginRow + iHeight; iRow++)
                {
                    for (int iCol = iBeginCol; iCol < iBeginCol + iWidth; iCol++)
                    {
                        int iIndex = (iRow * m_iCols + iCol) * 9;

                        if (_coefsNew[iIndex + m_iSubColorRed] == _coefsUpload[iIndex + m_iSubColorRed] &&
                            _coefsNew[iIndex + m_iSubColorGreen] == _coefsUpload[iIndex + m_iSubColorGreen] &&
                            _coefsNew[iIndex + m_iSubColorBlue] == _coefsUpload[iIndex + m_iSubColorBlue])
                            continue;
                        if (m_iColor == (int)ColorIndex.White)
                        {
                            // A zero baseline is skipped so the ratio never divides by zero. In
                            // white mode, new red 3000 over baseline 2000 gives 120 * 1.5 = 180
                            // grey.
                            if (_coefsUpload[iIndex + m_iSubColorRed] == 0)
                                continue;
                            r = (int)(iMaxCoef * (_coefsNew[iIndex + m_iSubColorRed] * 1.0 / _coefsUpload[iIndex + m_iSubColorRed]));
                            G = r;
                            b = r;
                        }
                        else
                        {
                            // In a colour mode all three sub-coefficients are divided by the
                            // baseline's m_iColorIndex slot.
                            if (_coefsUpload[iIndex + m_iColorIndex] == 0)
                                continue;
                            r = (int)(iMaxCoef * (_coefsNew[iIndex + m_iSubColorRed] * 1.0 / _coefsUpload[iIndex + m_iColorIndex]));
                            G = (int)(iMaxCoef * (_coefsNew[iIndex + m_iSubColorGreen] * 1.0 / _coefsUpload[iIndex + m_iColorIndex]));
                            b = (int)(iMaxCoef * (_coefsNew[iIndex + m_iSubColorBlue] * 1.0 / _coefsUpload[iIndex + m_iColorIndex]));
                        }
                        // Ratios above about 2.1 would exceed 255 and are clamped. Values cannot
                        // go negative because the coefficients are unsigned.
                        if (r > 255) r = 255;
                        if (G > 255) G = 255;
                        if (b > 255) b = 255;
                        drawRect.X = iCol - iBeginCol;
                        drawRect.Y = iRow - iBeginRow;
                        drawRect.Width = 1;
                        drawRect.Height = 1;
                        m_solidBrush.Color = Color.FromArgb(r, G, b);
                        g.FillRectangle(m_solidBrush, drawRect);
                    }
                }
            }
            else
            {
                // Otherwise only selected pixels inside the current region are drawn, in black, to
                // mark them on the display.
                foreach (Point p in _dicSelectedPoint.Keys)
                {
                    if (p.X < iBeginCol || p.X >= iBeginCol + iWidth || p.Y < iBeginRow || p.Y >= iBeginRow + iHeight)
                        continue;

                    drawRect.X = p.X - iBeginCol;
                    drawRect.Y = p.Y - iBeginRow;
                    drawRect.Width = 1;
                    drawRect.Height = 1;
                    m_solidBrush.Color = Color.FromArgb(0, 0, 0);
                    g.FillRectangle(m_solidBrush, drawRect);
                }
            }
            _frmDisplay.Refresh();
        }
        #endregion

     
        //保存数据库
        private void button_Save_Click(object sender, EventArgs e)
        {

            // Saving is skipped when no coefficient differs from the database copy.
            if (!isCoefChange(_coefsDB, _coefsNew))
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_NoChange, str_Title);
                return;
            }
            // _lstCoefChange is built here, before the worker thread reads it.
            getCoefChange();
            bool isSucceessed = true;
            if (_isCabinetDb)
            {
                // For a cabinet database, Yes applies the edits to every cabinet in the list, No
                // saves only the current cabinet, and Cancel aborts.
                DialogResult ret = CustomMessageBox.ShowTopMostCustomMessageBox(this, str_ApplyAllCabinets, str_Title, MessageBoxButtons.YesNoCancel, MessageBoxIconType.Question);
                if (ret == DialogResult.Cancel)
                    return;
                        Thread th1 = new Thread(() =>
                        {

                            if (ret == DialogResult.Yes)
                            {
                                // The buffer is sized for the full grid. GetCabinetCoef may return
                                // a different array, which replaces it.
                                ushort[] coefs = new ushort[m_iCols * m_iRows * 9];
                                foreach (object str in comboBox_CabinetSelect.Items)
                                {
                                    coefs = GetCabinetCoef(coefs, str);

                                    foreach (CoefChange change in _lstCoefChange)
                                    {
                                        int iIndex = (change.iRow * m_iCols + change.iCol) * 9;
                                        for (int i = 0; i < change.dZoom.Length; i++)
                                        {
                                            // Slots 0, 4 and 8 of a pixel's 9 coefficients are
                                            // scaled by the edit ratio, so each cabinet keeps its
                                            // own level; the other six slots get the edited value.
                                            if (i == 0 || i == 4 || i == 8)
                                            {
                                                // Example: a cabinet value of 1000 with an edit
                                                // ratio of 2200/2000 = 1.1 becomes 1100. The cast
                                                // truncates any fraction.
                                                coefs[iIndex + i] = (ushort)(coefs[iIndex + i] * change.dZoom[i]);
                                            }
                                            else
                                            {
                                                coefs[iIndex + i] = change.uCoefs[i];
                                            }
                                        }
                                    }
                                    // The loop stops at the first cabinet that fails to save.
                                    // Cabinets saved before it keep their new values.
                                    isSucceessed = SaveCoefToDB(coefs, str);
                                    if (!isSucceessed)
                                        break;
                                }
                            }
                            else
                            {
                                // The current cabinet is saved in either the V4 format or the
                                // older format, depending on _isV4DB.
                                if (_isV4DB)
                                {
                                    isSucceessed = SaveDBNew(_strCabinetName, _coefsNew);
                                }
                                else
                                {
                                    isSucceessed = DataProcess.getInstance().saveCabinetData(textBox_DbPath.Text, _strCabinetName, m_iCols, m_iRows, _coefsNew);
                                }
                            }

                            // The worker closes the processing dialog once the save has finished.
                            CloseProcessingText();
                        });
                th1.Start();
            }
            else
            {
                Thread th = new Thread(() =>
                {
                    if (_isV4DB)
                    {
                        isSucceessed = SaveDBNew(_screenName, _coefsNew);
                    }
                    else
                    {
                        isSucceessed = DataProcess.getInstance().saveScreenData(textBox_DbPath.Text, m_iCols, m_iRows, _coefsNew);
                    }
                    CloseProcessingText();
                });
                th.Start();
            }
            // isSucceessed is read after this call returns, and the worker sets it.
            ShowProcessingTextDialog(str_SavingDb, false);
            if (isSucceessed)
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_SaveDBSuccessful, str_Title);
                // On success the database copy and the display baseline both take the new values,
                // so later change checks and coefficient drawing compare against the saved state.
                _coefsNew.CopyTo(_coefsDB, 0);
                _coefsDB.CopyTo(_coefsUpload, 0);
            }
            else
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_SaveDBFailed, str_Title);
            }
        }
        /// <summary>
        /// Saves one cabinet's coefficients, using the combo item's text as the cabinet name, in
        /// the V4 or older format.
        /// </summary>
        private bool SaveCoefToDB(ushort[] coefs, object str)
        {
            bool isSucceessed;
            if (_isV4DB)
            {
                isSucceessed = SaveDBNew(str.ToString(), coefs);
            }
            else
            {
                isSucceessed = DataProcess.getInstance().saveCabinetData(textBox_DbPath.Text, str.ToString(), m_iCols, m_iRows, coefs);
            }
            return isSucceessed;
        }
        /// <summary>
        /// The V4 path replaces the array through an out parameter. The older path fills it through
        /// ref. Either way the result is returned.
        /// </summary>
        private ushort[] GetCabinetCoef(ushort[] coefs, object str)
        {
            if (_isV4DB)
            {
                GetDBCoefNew(textBox_DbPath.Text, str.ToString(), out coefs);
            }
            else
            {
                DataProcess.getInstance().loadCabinetDataFromDb(textBox_DbPath.Text, str.ToString(), m_iCols, m_iRows, ref coefs);
            }
            return coefs;
        }
        /// <summary>
        /// Opens the V4 database, writes the whole grid from (0,0) as bytes in the 12-bit V4 type,
        /// and closes it. If the open fails it returns false at once.
        /// </summary>
        private bool SaveDBNew(string screenName, ushort[] coef)
        {
            bool flag = CorrectionV4DBOperation.OpenDB(textBox_DbPath.Text);
            if (!flag)
            {
                return false;
            }
            flag = CorrectionV4DBOperation.UpdateCoefs(screenName, 0, 0, m_iCols, m_iRows, Nova.Lct.Framework.Common.CommonHelper.UshortArrayToByteArray(coef), CoefType._12bitsv4);
            CorrectionV4DBOperation.CloseDB();
            return flag;
        }
        /// <summary>
        /// Returns true at the first index where the arrays differ. It walks the length of
        /// coefsOld, so coefsNew must be at least that long.
        /// </summary>
        private bool isCoefChange(ushort[] coefsOld, ushort[] coefsNew)
        {
            bool flag = false;
            for (int i = 0; i < coefsOld.Length; i++)
            {
                if (coefsOld[i] == coefsNew[i])
                    continue;
                flag = true;
                break;
            }
            return flag;
        }
        /// <summary>
        /// Builds one entry per pixel whose R, G or B coefficient differs from the database,
        /// holding the new/old ratio for each of the 9 slots and the new values.
        /// </summary>
        private void getCoefChange()
        {
            // The list is rebuilt from scratch on each save.
            _lstCoefChange.Clear();
            for (int i = 0; i < m_iRows; i++)
            {
                for (int j = 0; j < m_iCols; j++)
                {
                    int iIndex = (i * m_iCols + j) * 9;
                    // Pixels are skipped when their R, G and B are unchanged, or when any of the
                    // three database values is zero.
                    if ((_coefsDB[iIndex + m_iSubColorRed] == _coefsNew[iIndex + m_iSubColorRed] &&
                        _coefsDB[iIndex + m_iSubColorGreen] == _coefsNew[iIndex + m_iSubColorGreen] &&
                        _coefsDB[iIndex + m_iSubColorBlue] == _coefsNew[iIndex + m_iSubColorBlue]) ||
                        (_coefsDB[iIndex + m_iSubColorRed] == 0 || _coefsDB[iIndex + m_iSubColorGreen] == 0 || _coefsDB[iIndex + m_iSubColorBlue] == 0))
                        continue;
                    CoefChange coefChange = new CoefChange();
                    coefChange.iCol = j;
                    coefChange.iRow = i;
                    for (int k = 0; k < coefChange.dZoom.Length; k++)
                    {
                        // A zero database slot gets a ratio of 1.0, so scaling leaves that slot
                        // unchanged in other cabinets.
                        if (_coefsDB[iIndex + k] > 0)
                        {
                            coefChange.dZoom[k] = _coefsNew[iIndex + k] * 1.0 / _coefsDB[iIndex + k];
                        }
                        else
                        {
                            coefChange.dZoom[k] = 1.0;
                        }
                        //new
                        coefChange.uCoefs[k] = _coefsNew[iIndex + k];
                    }
                    _lstCoefChange.Add(coefChange);
                }
            }
        }
        //暂存数据
        private void SaveData()
        {
            // Writes the grid's edited R, G and B values back into _coefsNew. It stops at the
            // first cell that does not parse as a ushort, and rows written before it stay applied.
            _lstSelectedPoint.Clear();
            for (int i = 0; i < dataGridView_SelectedPoint.Rows.Count; i++)
            {
                // AddPoints stores boxed ints in these cells, so the direct casts match.
                int col = (int)dataGridView_SelectedPoint.Rows[i].Cells["colNo"].Value;
                int row = (int)dataGridView_SelectedPoint.Rows[i].Cells["rowNo"].Value;
                ushort r = 0;
                if (!ushort.TryParse(dataGridView_SelectedPoint.Rows[i].Cells["rCoef"].Value.ToString(), out r))
                    return;
                ushort g = 0;
                if (!ushort.TryParse(dataGridView_SelectedPoint.Rows[i].Cells["gCoef"].Value.ToString(), out g))
                    return;
                ushort b = 0;
                if (!ushort.TryParse(dataGridView_SelectedPoint.Rows[i].Cells["bCoef"].Value.ToString(), out b))
                    return;
                // The index uses m_iCols, the same as when the row was added.
                int iIndex = row * m_iCols + col;
                // A row whose pixel lies beyond the coefficient array ends the copy.
                if (_coefsNew.Length < (iIndex + 1) * 9)
                    return;
                _coefsNew[9 * iIndex + m_iSubColorRed] = r;
                _coefsNew[9 * iIndex + m_iSubColorGreen] = g;
                _coefsNew[9 * iIndex + m_iSubColorBlue] = b;
            }
        }

        /// <summary>
        /// Returns the selected screen's position. Any exception, such as an index out of range,
        /// gives (0,0).
        /// </summary>
        private Point GetScreenPoint()
        {

            try
            {
               return _ledDisplayList[_iSelectScreen].GetScreenPosition();


            }
            catch 
            {
                return new Point();
              
            }
            
            
          
        }

        //固化到flash
        private void button_Solidify_Click(object sender, EventArgs e)
        {
            // The selected screen index is read again from the combo box before solidifying.
            _iSelectScreen = comboBox_SelectScreen.SelectedIndex;
            if (_iSelectScreen < 0)
                return;
            if (_ledDisplayList == null || _ledDisplayList.Count <= _iSelectScreen)
                return;
            bool isSucceessed = true;
            // The worker writes the coefficients to flash for each sender and port pair of the
            // screen, in order, and stops at the first failure.
            Task.Factory.StartNew(() =>
            {
                List<ScreenPortAddrInfo> addrInfo;
                _ledDisplayList[_iSelectScreen].GetScreenPortAddrInfo(out addrInfo);
                for (int i = 0; i < addrInfo.Count; i++)
                {
                    bool lastSolidLightInfo = false;
                    // Only the last pair is flagged as the final write.
                    if (i == addrInfo.Count - 1)
                    {
                        lastSolidLightInfo = true;
                    }
                    isSucceessed = SaveCoefsToFlash(addrInfo[i].SenderIndex, addrInfo[i].PortIndex, lastSolidLightInfo);
                    if (!isSucceessed)
                        break;
                }
                CloseProcessingText();
            });
            // The dialog is shown while the worker runs. isSucceessed is read after this call
            // returns.
            ShowProcessingTextDialog(str_SolidifingCoef, false);
            if (isSucceessed)
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_SolidifySuccessful, str_Title);
            }
            else
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_SolidifyFailed, str_Title);
            }
        }

       
    }
}

/*
 * Handles the interactive editing of per-point coefficients on the correction form. The user picks
 * a selection tool, drags a rectangle or ellipse over the simulation picture and confirms it, then
 * adjusts the red, green and blue coefficients of the selected points with sliders, +/- buttons,
 * text boxes and average links. Selected points live in _dicSelectedPoint, keyed by Point, and
 * earlier copies are kept in the bounded list _lstSelectedPoint, which the undo button pops.
 * Slider changes flow into colorSlider_coefChange, which writes clamped values into the checked
 * grid rows and then calls SaveData and DrawDisplayImage(true). The flag _isColorSliderChange
 * stops a text box from writing back into the slider that just set it, and _isEditData is held
 * true while code fills grid cells.
 */
namespace LightspotCorrectionTool
{
    using System;
    using System.Linq;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using Nova.Message.Common;
    using SyveTra.GigabitSystem.Common;
    using System.Collections.Generic;


    public partial class Form_LightspotCorrection:Form, ILCTFunctionForm
    {
        #region 多语言配置

        /// <summary>
        /// 界面加载多语言设定
        /// </summary>
        private void UpdateLanguage()
        {
            // Every key is looked up in lower case. A key absent from the table leaves that
            // field's current text unchanged, and a null _hashtable leaves every field as it is.
            if (_hashtable != null)
            {
                if (_hashtable.Contains("str_Title".ToLower()))
                    str_Title = (string)_hashtable["str_Title".ToLower()];
                if (_hashtable.Contains("str_NoScreen".ToLower()))
                    str_NoScreen = (string)_hashtable["str_NoScreen".ToLower()];
                if (_hashtable.Contains("str_InvalidDB".ToLower()))
                    str_InvalidDB = (string)_hashtable["str_InvalidDB".ToLower()];
                if (_hashtable.Contains("str_ErrScreen".ToLower()))
                    str_ErrScreen = (string)_hashtable["str_ErrScreen".ToLower()];
                if (_hashtable.Contains("str_NoChange".ToLower()))
                    str_NoChange = (string)_hashtable["str_NoChange".ToLower()];
                if (_hashtable.Contains("str_UnloadDB".ToLower()))
                    str_UnloadDB = (string)_hashtable["str_UnloadDB".ToLower()];
                if (_hashtable.Contains("str_IsClearData".ToLower()))
                    str_IsClearData = (string)_hashtable["str_IsClearData".ToLower()];
                if (_hashtable.Contains("str_LoadingDb".ToLower()))
                    str_LoadingDb = (string)_hashtable["str_LoadingDb".ToLower()];

                if (_hashtable.Contains("str_SavingDb".ToLower()))
                    str_SavingDb = (string)_hashtable["str_SavingDb".ToLower()];

                if (_hashtable.Contains("str_SolidifingCoef".ToLower()))
                    str_SolidifingCoef = (string)_hashtable["str_SolidifingCoef".ToLower()];
                if (_hashtable.Contains("str_Uploadding".ToLower()))
                    str_Uploadding = (string)_hashtable["str_Uploadding".ToLower()];
                if (_hashtable.Contains("str_ApplyAllCabinets".ToLower()))
                    str_ApplyAllCabinets = (string)_hashtable["str_ApplyAllCabinets".ToLower()];
                if (_hashtable.Contains("str_ScreenChange".ToLower()))
                    str_ScreenChange = (string)_hashtable["str_ScreenChange".ToLower()];
                if (_hashtable.Contains("str_DbTypeChange".ToLower()))
                    str_DbTypeChange = (string)_hashtable["str_DbTypeChange".ToLower()];
                if (_hashtable.Contains("str_UploadSuccessful".ToLower()))
                    str_UploadSuccessful = (string)_hashtable["str_UploadSuccessful".ToLower()];
                if (_hashtable.Contains("str_UploadFailed".ToLower()))
                    str_UploadFailed = (string)_hashtable["str_UploadFailed".ToLower()];
                if (_hashtable.Contains("str_SolidifySuccessful".ToLower()))
                    str_SolidifySuccessful = (string)_hashtable["str_SolidifySuccessful".ToLower()];
                if (_hashtable.Contains("str_SolidifyFailed".ToLower()))
                    str_SolidifyFailed = (string)_hashtable["str_SolidifyFailed".ToLower()];
                if (_hashtable.Contains("str_SaveDBSuccessful".ToLower()))
                    str_SaveDBSuccessful = (string)_hashtable["str_SaveDBSuccessful".ToLower()];
                if (_hashtable.Contains("str_SaveDBFailed".ToLower()))
                    str_SaveDBFailed = (string)_hashtable["str_SaveDBFailed".ToLower()];

                if (_hashtable.Contains("str_Number".ToLower()))
                    str_Number = (string)_hashtable["str_Number".ToLower()];

                if (_hashtable.Contains("str_ColNo".ToLower()))
                    str_ColNo = (string)_hashtable["str_ColNo".ToLower()];

                if (_hashtable.Contains("str_RowNo".ToLower()))
                    str_RowNo = (string)_hashtable["str_RowNo".ToLower()];

                if (_hashtable.Contains("str_RCoef".ToLower()))
                    str_RCoef = (string)_hashtable["str_RCoef".ToLower()];

                if (_hashtable.Contains("str_GCoef".ToLower()))
                    str_GCoef = (string)_hashtable["str_GCoef".ToLower()];

                if (_hashtable.Contains("str_BCoef".ToLower()))
                    str_BCoef = (string)_hashtable["str_BCoef".ToLower()];
                if (_hashtable.Contains("str_SettingGamma".ToLower()))
                    str_SettingGamma = (string)_hashtable["str_SettingGamma".ToLower()];

                if (_hashtable.Contains("str_SetGammaFailed".ToLower()))
                    str_SetGammaFailed = (string)_hashtable["str_SetGammaFailed".ToLower()];
                // This key has no str_ prefix, unlike the others, yet its value is stored in
                // str_RecoveryFail.
                if (_hashtable.Contains("Recovery_Fail".ToLower()))
                {
                    str_RecoveryFail = (string)_hashtable["Recovery_Fail".ToLower()];
                }
            }
        }
        #endregion 多语言配置

        /// <summary>
        /// Each of the three tool buttons sets _selectType, which the mouse and paint handlers
        /// read, and swaps icons so that only the chosen tool shows its selected image.
        /// </summary>
        private void button_PointSelect_Click(object sender, EventArgs e)
        {
            _selectType = SelectType.Point;
            this.button_PointSelect.BackgroundImage = Properties.Resources.highlight_icon_click_sel;
            this.button_RectSelect.BackgroundImage = Properties.Resources.highlight_icon_frame_normal;
            this.button_CircleSelect.BackgroundImage = Properties.Resources.highlight_icon_oval_normal;
        }

        private void button_RectSelect_Click(object sender, EventArgs e)
        {
            _selectType = SelectType.Rect;
            this.button_PointSelect.BackgroundImage = Properties.Resources.highlight_icon_click_normal;
            this.button_RectSelect.BackgroundImage = Properties.Resources.highlight_icon_frame_sel;
            this.button_CircleSelect.BackgroundImage = Properties.Resources.highlight_icon_oval_normal;
        }

        private void button_CircleSelect_Click(object sender, EventArgs e)
        {
            _selectType = SelectType.Circle;
            this.button_PointSelect.BackgroundImage = Properties.Resources.highlight_icon_click_normal;
            this.button_RectSelect.BackgroundImage = Properties.Resources.highlight_icon_frame_normal;
            this.button_CircleSelect.BackgroundImage = Properties.Resources.highlight_icon_oval_sel;
        }

        private void button_Revocation_Click(object sender, EventArgs e)
        {
            // Restores the normal icon that button_Revocation_MouseDown swapped in, before the
            // early return, so the button looks released even when there is nothing to undo.
            button_Revocation.BackgroundImage = Properties.Resources.highlight_icon_cancel_normal;

            if ((_lstSelectedPoint == null) || (_lstSelectedPoint.Count == 0))
            {
                return;
            }

            // Undo makes the newest snapshot the current selection and removes it from the
            // history. The dictionary object itself is reused, since the list no longer holds it.
            _dicSelectedPoint = _lstSelectedPoint[_lstSelectedPoint.Count - 1];
            _lstSelectedPoint.RemoveAt(_lstSelectedPoint.Count - 1);

            // Redraws the display, the simulation overlay and the grid from the restored
            // selection.
            DrawDisplayImage(false);
            resetSimulateImage(_dicSelectedPoint);
            resetTable(_dicSelectedPoint);
        }

        /// <summary>
        /// Rebuilds the grid with one checked row per selected point, and reads each point's red,
        /// green and blue coefficients from _coefsNew. A null or empty dictionary leaves the grid
        /// cleared.
        /// </summary>
        private void resetTable(Dictionary<Point, int> dic)
        {
            _isEditData = true;

            dataGridView_SelectedPoint.Rows.Clear();
            if ((dic != null) && (dic.Count > 0))
            {
                foreach (Point key in dic.Keys)
                {
                    // Each point owns nine consecutive entries in _coefsNew, and the colour
                    // offsets are added to the block start. For example, with m_iCols = 100, point
                    // (3, 2) starts at (2*100+3)*9 = 1827.
                    int iInedx = (key.Y * m_iCols + key.X) * 9;
                    int iCount = dataGridView_SelectedPoint.Rows.Add();

                    dataGridView_SelectedPoint.Rows[iCount].Cells["select"].Value = true;
                    // The row number shown is 1-based: the first added row, index 0, shows 1.
                    dataGridView_SelectedPoint.Rows[iCount].Cells["number"].Value = iCount + 1;
                    dataGridView_SelectedPoint.Rows[iCount].Cells["rowNo"].Value = key.Y;
                    dataGridView_SelectedPoint.Rows[iCount].Cells["colNo"].Value = key.X;
                    dataGridView_SelectedPoint.Rows[iCount].Cells["rCoef"].Value = _coefsNew[iInedx + m_iSubColorRed].ToString();
                    dataGridView_SelectedPoint.Rows[iCount].Cells["gCoef"].Value = _coefsNew[iInedx + m_iSubColorGreen].ToString();
                    dataGridView_SelectedPoint.Rows[iCount].Cells["bCoef"].Value = _coefsNew[iInedx + m_iSubColorBlue].ToString();
                }
            }

            // The flag is only lowered after all rows are written, so it covers every programmatic
            // cell change made above.
            _isEditData = false;
        }

        /// <summary>
        /// 撤销之后，将被选中点在圈选仿真画面中刷新
        /// </summary>
        /// <param name="dic"></param>
        private void resetSimulateImage(Dictionary<Point, int> dic)
        {
            // Nothing happens unless the picture box already shows an image. The previous overlay
            // bitmap is disposed before a new one, sized to the picture box, replaces it.
            if (pictureBox_Simulate.Image != null)
            {
                //删除掉屏之前的图片
                if (_simulateImage != null)
                {
                    _simulateImage.Dispose();
                }
                _simulateImage = new Bitmap(pictureBox_Simulate.Width, pictureBox_Simulate.Height);
                Graphics graphic = Graphics.FromImage(_simulateImage); // 初始化画布

                Rectangle rectDestDisplay = new Rectangle();
                _isEditData = true;
                // Every selected point is painted with this black brush on the fresh bitmap.
                m_solidBrush.Color = Color.FromArgb(0, 0, 0);

                Rectangle rectSim = new Rectangle();
                // getSimulateRect fills rectSim. Its X and Y act as the origin, in points, of the
                // visible area, and are subtracted from each key below.
                getSimulateRect(ref rectSim);
                if ((dic != null) && (dic.Count > 0))
                {
                    foreach (Point key in dic.Keys)
                    {
                        int iInedx = (key.Y * m_iCols + key.X) * 9;
                        // A point is skipped when there are no coefficients, or when its
                        // nine-entry block would run past the end of _coefsNew.
                        if ((_coefsNew == null) || (_coefsNew.Length < iInedx + 9))
                        {
                            continue;
                        }

                        // Converts point coordinates to pixels. Example: key (12, 7), rectSim
                        // origin (10, 5) and m_iSideLength 4 give a 4x4 square at (8, 8).
                        rectDestDisplay.X = (key.X - rectSim.X) * m_iSideLength;
                        rectDestDisplay.Y = (key.Y - rectSim.Y) * m_iSideLength;
                        rectDestDisplay.Width = m_iSideLength;
                        rectDestDisplay.Height = m_iSideLength;

                        //画背景颜色
                        graphic.FillRectangle(m_solidBrush, rectDestDisplay);
                    }
                }
                // The new bitmap becomes the shown image, and Refresh repaints at once, which also
                // runs pictureBox_Simulate_Paint.
                pictureBox_Simulate.Image = _simulateImage;
                pictureBox_Simulate.Refresh();
            }

        }

        private void button_Revocation_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the pressed icon while the button is held. The click handler puts the normal
            // icon back.
            button_Revocation.BackgroundImage = Properties.Resources.highlight_icon_cancel_pressed;
        }

        private void pictureBox_Simulate_MouseEnter(object sender, EventArgs e)
        {
            // Point mode keeps the arrow cursor. Rectangle and ellipse modes show a cross while
            // the pointer is over the picture.
            if (_selectType == SelectType.Point)
                this.Cursor = Cursors.Arrow;
            else
                this.Cursor = Cursors.Cross;
        }

        private void pictureBox_Simulate_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        private void button_SubtractLum_Click(object sender, EventArgs e)
        {
            // The bounds check keeps Value inside the slider range. Each step raises
            // colorSlider_Lum_ValueChanged.
            if (colorSlider_Lum.Value > colorSlider_Lum.Minimum)
                colorSlider_Lum.Value--;
        }

        private void colorSlider_Lum_ValueChanged(object sender, EventArgs e)
        {
            // The setScreenLum delegate is optional. When it is set, it receives the selected
            // screen index and the new percentage.
            if (setScreenLum != null)
                setScreenLum(_iSelectScreen, colorSlider_Lum.Value);

            // The label always follows the slider, for example "75%", whether or not the delegate
            // is set.
            label_Lum.Text = colorSlider_Lum.Value.ToString() + "%";
        }

        private void button_SubtractAdd_Click(object sender, EventArgs e)
        {
            if (colorSlider_Lum.Value < colorSlider_Lum.Maximum)
                colorSlider_Lum.Value++;
        }

        private void button_CoefSet_Click(object sender, EventArgs e)
        {
            // Simple mode scales averages by (slider + 50) / 100 in colorSlider_coefChange. A
            // slider value of 0 therefore gives 50%, and 50 gives 100% of the average.
            _iMiddleColorSlider = 50;
            _iMaxColorSlider = 100;

            selectColor(3);
            panel_CoefSet.Visible = true;
            panel_Advance.Visible = false;
            panel_ColorSelect.Visible = false;
            button_CoefSet.BackColor = SystemColors.Highlight;
            button_AdvanceSet.BackColor = SystemColors.ControlDark;
        }

        private void button_AdvanceSet_Click(object sender, EventArgs e)
        {
            // Advanced mode uses _maxRowCount as the offset and 512 as the divisor in that same
            // formula. The colour radio buttons pick the channel, and blue is the fallback when
            // neither red nor green is checked.
            _iMiddleColorSlider = _maxRowCount;
            _iMaxColorSlider = 512;

            if (radioButton_Red.Checked)
                selectColor(0);
            else if (radioButton_Green.Checked)
                selectColor(1);
            else
                selectColor(2);

            // Shows the average coefficient of each colour, read from m_uAvgCoef through the
            // colour offsets.
            label_RedCoefAvg.Text = m_uAvgCoef[m_iSubColorRed].ToString();
            label_GreenCoefAvg.Text = m_uAvgCoef[m_iSubColorGreen].ToString();
            label_BlueCoefAvg.Text = m_uAvgCoef[m_iSubColorBlue].ToString();
            panel_CoefSet.Visible = false;
            panel_Advance.Visible = true;
            panel_ColorSelect.Visible = true;

            button_CoefSet.BackColor = SystemColors.ControlDark;
            button_AdvanceSet.BackColor = SystemColors.Highlight;
        }

        private void pictureBox_Simulate_MouseDown(object sender, MouseEventArgs e)
        {
            // With no tool chosen, presses are ignored. Otherwise start and end begin equal, so
            // until they differ the rectangle worked out in Paint has zero width and height.
            if (_selectType == SelectType.None)
                return;

            _startPoint = e.Location;
            _endPoint = e.Location;
            _isSimulateMouseDown = true;
        }

        private void pictureBox_Simulate_MouseUp(object sender, MouseEventArgs e)
        {
            // Point mode returns at once. The rest of the method handles finished rectangle and
            // ellipse drags.
            if (_selectType == SelectType.Point)
                return;
            // A drag that covered no area hides the confirmation box, removes the rectangle from
            // the display form and lowers the mouse-down flag at once.
            if (_selectRect.Width == 0 || _selectRect.Height == 0)
            {//没有圈选到点
                _tabAffirm.Hide();
                _frmDisplay.removeRect();
                _isSimulateMouseDown = false;
                return;
            }
            // The mouse-down flag is lowered about 100 ms later on another thread. Any paint in
            // that window still rebuilds _selectRect from the drag points.
            new Thread(delegate()
            {
                Thread.Sleep(100);
                _isSimulateMouseDown = false;
            }).Start();

            _tabAffirm.Parent = this;
            // Places the confirmation box under the selection with its right edge on the
            // selection's right edge. Example: X = 40, Width = 100 and box width 60 give 80 before
            // the parent offsets are added.
            int controlX = _selectRect.X + _selectRect.Width - _tabAffirm.Width;
            int controlY = _selectRect.Y + _selectRect.Height + 1;
            Control parentControl = pictureBox_Simulate;
            // Adds the Location of each control from the picture box up to, but not including, the
            // form, which turns picture coordinates into form coordinates.
            while (this != parentControl)
            {
                controlX += parentControl.Location.X;
                controlY += parentControl.Location.Y;
                parentControl = parentControl.Parent;
            }
            // Clamps the box to the form's left edge, to the right edge of panel_Background and,
            // on the bottom, to one pixel above that panel's lower edge.
            if (controlX < 0)
            {
                controlX = 0;
            }
            if (controlX + _tabAffirm.Width > this.panel_Background.Location.X + this.panel_Background.Width)
            {
                controlX = this.panel_Background.Location.X + this.panel_Background.Width - _tabAffirm.Width;
            }
            if (controlY + _tabAffirm.Height > this.panel_Background.Location.Y + this.panel_Background.Height)
            {
                controlY = this.panel_Background.Location.Y + this.panel_Background.Height - _tabAffirm.Height-1;
            }
            _tabAffirm.Location = new Point(controlX, controlY);
            _tabAffirm.BringToFront();
            _tabAffirm.Show();
            // While the confirmation box is shown, the simulation panel and the zoom, topology and
            // simulation buttons are disabled.
            AffirmShow(true);
        }

        /// <summary>
        /// Passing true disables these controls and passing false enables them again, so each true
        /// call needs a matching false call.
        /// </summary>
        private void AffirmShow(bool visible)
        {
            panel_Simulation.Enabled = !visible;
            button_ZoomOut.Enabled = !visible;
            button_ZoomIn.Enabled = !visible;
            button_Topology.Enabled = !visible;
            button_Simulation.Enabled = !visible;
        }

        private void pictureBox_Simulate_Paint(object sender, PaintEventArgs e)
        {
            // Drawing needs both an image in the picture box and a chosen tool.
            if (pictureBox_Simulate.Image == null)
                return;

            if (_selectType == SelectType.None)
                return;

            if (_isSimulateMouseDown)
            {//更改有效区域
                // Normalises the drag so that it works in any direction. Example: start (50, 40)
                // and end (20, 70) give location (20, 40) and size (30, 30).
                _selectRect.Location = new Point(Math.Min(_startPoint.X, _endPoint.X), Math.Min(_startPoint.Y, _endPoint.Y));
                _selectRect.Size = new Size(Math.Abs(_startPoint.X - _endPoint.X), Math.Abs(_startPoint.Y - _endPoint.Y));
            }
            if ((_selectRect.Width > 0) && (_selectRect.Height > 0))
            {
                if (_selectType == SelectType.Rect)
                    e.Graphics.DrawRectangle(new Pen(Color.Black, m_iSideLength), _selectRect);
                else
                    e.Graphics.DrawEllipse(new Pen(Color.Black, m_iSideLength), _selectRect);

                // Integer division turns pixels into whole points. Example: X = 37 with
                // m_iSideLength 8 gives 4. Any remainder is dropped, so a selection narrower than
                // one point has width 0.
                _selectLightRect.X = _selectRect.X / m_iSideLength;
                _selectLightRect.Y = _selectRect.Y / m_iSideLength;
                _selectLightRect.Width = _selectRect.Width / m_iSideLength;
                _selectLightRect.Height = _selectRect.Height / m_iSideLength;

                // When the display form has no bitmap yet, one is created with the size of the
                // selected scan board's region.
                if (_frmDisplay.Bmp == null)
                {
                    int iWidth = _lstScanBoardRegionInfo[_iSelectedScanBoard].Width;
                    int iHeight = _lstScanBoardRegionInfo[_iSelectedScanBoard].Height;

                    _displayImage = new Bitmap(iWidth, iHeight);
                    _frmDisplay.Bmp = _displayImage;
                }

                // The selection in points and the tool, as its integer value, go to the display
                // form for drawing.
                _frmDisplay.DrawPicture(_selectLightRect, (int)_selectType);
            }
        }

        /// <summary>
        /// Records an undo snapshot of the current selection. It is meant to be called before the
        /// selection changes, so that a later undo can return to the earlier state.
        /// </summary>
        private void SelectedPointChange()
        {
            if (_lstSelectedPoint == null)
            {
                // The first call only creates the history list and stores no snapshot.
                _lstSelectedPoint = new List<Dictionary<Point, int>>();
            }
            else
            {
                if (_dicSelectedPoint == null)
                {
                    _dicSelectedPoint = new Dictionary<Point, int>();
                }
                // Once the history holds _iMaxReturnTime snapshots, the oldest one is dropped to
                // make room. Only the most recent steps can be undone.
                if (_lstSelectedPoint.Count >= _iMaxReturnTime)
                {
                    _lstSelectedPoint.RemoveAt(0);
                }

                // Stores a copy rather than the live dictionary, because later edits to
                // _dicSelectedPoint would otherwise change the stored snapshot as well.
                Dictionary<Point, int> dic = new Dictionary<Point, int>();
                foreach (var key in _dicSelectedPoint.Keys)
                {
                    dic.Add(key, _dicSelectedPoint[key]);
                }
                _lstSelectedPoint.Add(dic);
            }
        }

        /// <summary>
        /// The body is empty, so grid data errors raised through this handler are not acted on.
        /// </summary>
        private void dataGridView_SelectedPoint_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// The +/- buttons move a colour slider by one step within its range. The ValueChanged
        /// handler then carries the change into the text box and the grid.
        /// </summary>
        private void button_SubtractR_Click(object sender, EventArgs e)
        {
            if (colorSlider_coefR.Value > colorSlider_coefR.Minimum)
                colorSlider_coefR.Value--;
        }

        private void button_AddR_Click(object sender, EventArgs e)
        {
            if (colorSlider_coefR.Value < colorSlider_coefR.Maximum)
                colorSlider_coefR.Value++;
        }

        private void button_SubtractG_Click(object sender, EventArgs e)
        {
            if (colorSlider_coefG.Value > colorSlider_coefG.Minimum)
                colorSlider_coefG.Value--;
        }

        private void button_SubtractB_Click(object sender, EventArgs e)
        {
            if (colorSlider_coefB.Value > colorSlider_coefB.Minimum)
                colorSlider_coefB.Value--;
        }

        private void button_AddG_Click(object sender, EventArgs e)
        {
            if (colorSlider_coefG.Value < colorSlider_coefG.Maximum)
                colorSlider_coefG.Value++;
        }

        private void button_AddB_Click(object sender, EventArgs e)
        {
            if (colorSlider_coefB.Value < colorSlider_coefB.Maximum)
                colorSlider_coefB.Value++;
        }

        private void colorSlider_coefR_ValueChanged(object sender, EventArgs e)
        {
            // In mode 3, the one selectColor(3) sets up for simple mode, the per-colour sliders do
            // nothing.
            if (m_iColor == 3)
                return;

            _iColorSlider[m_iSubColorRed] = colorSlider_coefR.Value;
            // The flag's earlier value is saved and then raised, so the TextChanged event caused
            // by the next line returns without setting the slider again.
            bool isSlider = _isColorSliderChange;

            _isColorSliderChange = true;
            textBox_CoefR.Text = colorSlider_coefR.Value.ToString();

            // If the flag was already raised on entry, only the text box is updated, no
            // coefficients are applied, and the flag stays raised.
            if (isSlider)
                return;

            _isColorSliderChange = false;

            // In the usual path the flag is lowered, and the red value is applied to the checked
            // rows.
            colorSlider_coefChange(0);
        }

        /// <summary>
        /// Writes new coefficients into every checked grid row, then saves and redraws. iColor 0, 1
        /// or 2 changes only that colour's column, and any other value changes all three. An empty
        /// grid skips all of this.
        /// </summary>
        private void colorSlider_coefChange(int iColor)
        {
            if (dataGridView_SelectedPoint.Rows.Count > 0)
            {
                uint r, g, b;
                if (m_iColor == 3)
                {
                    // Example in simple mode: a slider value of 10 with offset 50 and divisor 100
                    // gives 60 / 100 = 0.6. A red average of 1000 then gives r = 600.
                    r = (uint)((colorSlider_coef.Value + _iMiddleColorSlider) / (double)_iMaxColorSlider * m_uAvgCoef[m_iSubColorRed]);
                    g = (uint)((colorSlider_coef.Value + _iMiddleColorSlider) / (double)_iMaxColorSlider * m_uAvgCoef[m_iSubColorGreen]);
                    b = (uint)((colorSlider_coef.Value + _iMiddleColorSlider) / (double)_iMaxColorSlider * m_uAvgCoef[m_iSubColorBlue]);
                }
                else
                {
                    r = (uint)colorSlider_coefR.Value;
                    g = (uint)colorSlider_coefG.Value;
                    b = (uint)colorSlider_coefB.Value;
                }
                // Each colour is capped at 2457 before it is written.
                if (r > 2457) r = 2457;
                if (g > 2457) g = 2457;
                if (b > 2457) b = 2457;

                _isEditData = true;
                for (int i = 0; i < dataGridView_SelectedPoint.Rows.Count; i++)
                {
                    // A row counts as checked when its "select" cell, as lower-case text, equals
                    // "true".
                    bool bIsSelected = (dataGridView_SelectedPoint.Rows[i].Cells["select"].Value.ToString().ToLower() == "true");
                    if (bIsSelected == true)
                    {
                        // The colNo cell supplies Point.X and the rowNo cell supplies Point.Y,
                        // matching how resetTable filled them.
                        int iRowIndex = (Int32)dataGridView_SelectedPoint.Rows[i].Cells["colNo"].Value;
                        int iColIndex = (Int32)dataGridView_SelectedPoint.Rows[i].Cells["rowNo"].Value;
                        Point point = new Point(iRowIndex, iColIndex);
                        // Only points already in the selection are updated, and they store r
                        // whatever colour iColor names.
                        if (_dicSelectedPoint.ContainsKey(point))
                        {
                            _dicSelectedPoint[point] = (int)r;
                        }
                        switch (iColor)
                        {
                            case 0:
                                dataGridView_SelectedPoint.Rows[i].Cells["rCoef"].Value = r;
                                break;
                            case 1:
                                dataGridView_SelectedPoint.Rows[i].Cells["gCoef"].Value = g;
                                break;
                            case 2:
                                dataGridView_SelectedPoint.Rows[i].Cells["bCoef"].Value = b;
                                break;
                            default:
                                dataGridView_SelectedPoint.Rows[i].Cells["rCoef"].Value = r;
                                dataGridView_SelectedPoint.Rows[i].Cells["gCoef"].Value = g;
                                dataGridView_SelectedPoint.Rows[i].Cells["bCoef"].Value = b;
                                break;
                        }
                    }
                }

                _isEditData = false;

                // SaveData and the redraw run once, after all rows are written, and only when the
                // grid has rows.
                SaveData();
                DrawDisplayImage(true);
            }

            // The zoom label shows the scale used in the formula above. Example: slider 10 plus
            // offset 50 shows "60%".
            if (iColor == 3)
            {
                label_CoefZoom.Text = (colorSlider_coef.Value + _iMiddleColorSlider).ToString() + "%";
            }
        }

        private void colorSlider_coefG_ValueChanged(object sender, EventArgs e)
        {
            // Same sequence as the red handler, applied to green with iColor 1.
            if (m_iColor == 3)
                return;

            _iColorSlider[m_iSubColorGreen] = colorSlider_coefG.Value;
            bool isSlider = _isColorSliderChange;

            _isColorSliderChange = true;
            textBox_CoefG.Text = colorSlider_coefG.Value.ToString();

            if (isSlider)
                return;

            _isColorSliderChange = false;

            colorSlider_coefChange(1);
        }

        private void colorSlider_coefB_ValueChanged(object sender, EventArgs e)
        {
            // Same sequence as the red handler, applied to blue with iColor 2.
            if (m_iColor == 3)
                return;

            _iColorSlider[m_iSubColorBlue] = colorSlider_coefB.Value;
            bool isSlider = _isColorSliderChange;

            _isColorSliderChange = true;
            textBox_CoefB.Text = colorSlider_coefB.Value.ToString();

            if (isSlider)
                return;

            _isColorSliderChange = false;

            colorSlider_coefChange(2);
        }

        private void textBox_Coef_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace (8) are accepted. A digit is also blocked once the box
            // holds five or more characters, which caps typed input at five digits.
            if (e.KeyChar != 8 && (!Char.IsDigit(e.KeyChar) || (sender as TextBox).Text.Length > 4))
            {
                e.Handled = true;
            }

            // Enter (13) checks all three boxes. A box that does not parse goes back to its
            // slider's value, and an out-of-range number is replaced by the nearest limit.
            if (e.KeyChar == 13)
            {
                int iValue = 0;
                // The checks are nested: if red does not parse, green and blue are not checked,
                // and if green does not parse, blue is not checked.
                if (!int.TryParse(textBox_CoefR.Text, out iValue))
                {
                    textBox_CoefR.Text = colorSlider_coefR.Value.ToString();
                }
                else
                {
                    if (iValue < colorSlider_coefR.Minimum)
                        textBox_CoefR.Text = (colorSlider_coefR.Minimum).ToString();
                    else if (iValue > colorSlider_coefR.Maximum)
                        textBox_CoefR.Text = (colorSlider_coefR.Maximum).ToString();

                    if (!int.TryParse(textBox_CoefG.Text, out iValue))
                    {
                        textBox_CoefG.Text = colorSlider_coefG.Value.ToString();
                    }
                    else
                    {
                        if (iValue < colorSlider_coefG.Minimum)
                            textBox_CoefG.Text = (colorSlider_coefG.Minimum).ToString();
                        else if (iValue > colorSlider_coefG.Maximum)
                            textBox_CoefG.Text = (colorSlider_coefG.Maximum).ToString();

                        if (!int.TryParse(textBox_CoefB.Text, out iValue))
                        {
                            textBox_CoefB.Text = colorSlider_coefB.Value.ToString();
                        }
                        else
                        {
                            if (iValue < colorSlider_coefB.Minimum)
                                textBox_CoefB.Text = (colorSlider_coefB.Minimum).ToString();
                            else if (iValue > colorSlider_coefB.Maximum)
                                textBox_CoefB.Text = (colorSlider_coefB.Maximum).ToString();
                        }
                    }
                }
            }
        }

        private void linkLabel_AvgCoefR_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Setting the slider to the colour's average raises its ValueChanged handler, which
            // applies the value to the checked rows.
            colorSlider_coefR.Value = (int)m_uAvgCoef[m_iSubColorRed];
        }

        private void linkLabel_AvgCoefG_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            colorSlider_coefG.Value = (int)m_uAvgCoef[m_iSubColorGreen];
        }

        private void linkLabel_AvgCoefB_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            colorSlider_coefB.Value = (int)m_uAvgCoef[m_iSubColorBlue];
        }

        private void textBox_CoefR_TextChanged(object sender, EventArgs e)
        {
            // Ignores text written by the slider's own ValueChanged handler, which would otherwise
            // set the slider again.
            if (_isColorSliderChange)
                return;

            int iValue = 0;
            // Text that is not a number, or is outside the slider range, is left as typed and does
            // not move the slider. The Leave and Enter handlers correct it later.
            if (int.TryParse(textBox_CoefR.Text, out iValue))
            {
                if (iValue > colorSlider_coefR.Maximum || iValue < colorSlider_coefR.Minimum)
                    return;
                colorSlider_coefR.Value = iValue;
            }
        }

        private void textBox_CoefG_TextChanged(object sender, EventArgs e)
        {
            if (_isColorSliderChange)
                return;

            int iValue = 0;
            if (int.TryParse(textBox_CoefG.Text, out iValue))
            {
                if (iValue > colorSlider_coefG.Maximum || iValue < colorSlider_coefG.Minimum)
                    return;

                colorSlider_coefG.Value = iValue;
            }
        }

        private void textBox_CoefB_TextChanged(object sender, EventArgs e)
        {
            if (_isColorSliderChange)
                return;

            int iValue = 0;
            if (int.TryParse(textBox_CoefB.Text, out iValue))
            {
                if (iValue > colorSlider_coefB.Maximum || iValue < colorSlider_coefB.Minimum)
                    return;
                colorSlider_coefB.Value = iValue;
            }
        }

        private void textBox_CoefR_Leave(object sender, EventArgs e)
        {
            ushort iValue = 0;
            // On leaving the box, text that does not parse as an unsigned 16-bit number, such as a
            // negative value or an empty box, goes back to the slider's value. A parsed value
            // outside the range is replaced by the nearest limit.
            if (!ushort.TryParse(textBox_CoefR.Text, out iValue))
            {
                textBox_CoefR.Text = colorSlider_coefR.Value.ToString();
            }
            else
            {
                if (iValue < colorSlider_coefR.Minimum)
                    textBox_CoefR.Text = (colorSlider_coefR.Minimum).ToString();
                else if (iValue > colorSlider_coefR.Maximum)
                    textBox_CoefR.Text = (colorSlider_coefR.Maximum).ToString();
            }
        }

        private void textBox_CoefG_Leave(object sender, EventArgs e)
        {
            ushort iValue = 0;
            // Same correction as the red box, applied to green.
            if (!ushort.TryParse(textBox_CoefG.Text, out iValue))
            {
                textBox_CoefG.Text = colorSlider_coefG.Value.ToString();
            }
            else
            {
                if (iValue < colorSlider_coefG.Minimum)
                    textBox_CoefG.Text = (colorSlider_coefG.Minimum).ToString();
                else if (iValue > colorSlider_coefG.Maximum)
                    textBox_CoefG.Text = (colorSlider_coefG.Maximum).ToString();
            }
        }

        private void textBox_CoefB_Leave(object sender, EventArgs e)
        {
            ushort iValue = 0;
            // Same correction as the red box, applied to blue.
            if (!ushort.TryParse(textBox_CoefB.Text, out iValue))
            {
                textBox_CoefB.Text = colorSlider_coefB.Value.ToString();
            }
            else
            {
                if (iValue < colorSlider_coefB.Minimum)
                    textBox_CoefB.Text = (colorSlider_coefB.Minimum).ToString();
                else if (iValue > colorSlider_coefB.Maximum)
                    textBox_CoefB.Text = (colorSlider_coefB.Maximum).ToString();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit dispose, then lets
            // the base Form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

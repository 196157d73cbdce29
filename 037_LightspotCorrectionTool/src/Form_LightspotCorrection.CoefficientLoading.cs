/*
 * Drives the lightspot-correction form from loading the selected screen to loading coefficient
 * databases and browsing their values. On load it checks the LED displays for the selected port,
 * sets a gamma value on each, and hooks the DVI uploader's events. A .db file, or one cabinet from
 * it, is read on a worker thread into _coefsDB, which holds nine ushort values per pixel. Those
 * values are copied into _coefsNew (the working copy) and _coefsUpload (what the screen last
 * received). The colour and zoom handlers then choose which three of the nine values are shown and
 * at what scale.
 */
namespace LightspotCorrectionTool
{
    using SyveTra.GigabitSystem.Common;
    using SyveTra.GigabitSystem.UI;
    using Nova.Windows.Forms;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public partial class Form_LightspotCorrection : Form, ILCTFunctionForm
    {
        /// <summary>
        /// Runs once when the form loads. The screen check gets true so the gamma step knows it is
        /// the first call. If it fails the form closes before the uploader or the grid are set up.
        /// The uploader is only created and wired once, so its three events have one handler each.
        /// </summary>
        private void Form_Main_Load(object sender, EventArgs e)
        {
            if (StartCorrectionhandle != null)
            {
                StartCorrectionhandle();
            }
            bool complete = true;
            // _isUseLct records whether a usable screen was found, and the rest of the form
            // depends on it.
            _isUseLct = checkScreenInfo(complete);
            if (!_isUseLct)
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_NoScreen, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                Close();
                return;
            }
            string strErrinfo = string.Empty;
            if (_dviUploader == null)
            {
                _dviUploader = new DVICoefficientUpload(_proxy, _selectedPortName);
                _dviUploader.CoefUploadCompleted += new CoefUploadCompletedEventHandler(DviUploader_CoefUploadCompleted);
                _dviUploader.CoefUploadProcessing += new CoefUploadProcessingEventHandler(DviUploader_CoefUploadProcessing);
                _dviUploader.CoefUploadPercentChanged += new CoefUploadPercentChangedEventHandler(DviUploader_CoefUploadPercentChanged);
            }
            // The uploader takes its extend-screen mode from the radio button as it is at load
            // time.
            _dviUploader.IsUseExtendScreen = radioButton_ExtendScreen.Checked;
            dataGridView_SelectedPoint.Columns["number"].HeaderCell.Value = str_Number;
            dataGridView_SelectedPoint.Columns["colNo"].HeaderCell.Value = str_ColNo;
            dataGridView_SelectedPoint.Columns["rowNo"].HeaderCell.Value = str_RowNo;
            dataGridView_SelectedPoint.Columns["rCoef"].HeaderCell.Value = str_RCoef;
            dataGridView_SelectedPoint.Columns["gCoef"].HeaderCell.Value = str_GCoef;
            dataGridView_SelectedPoint.Columns["bCoef"].HeaderCell.Value = str_BCoef;
            // The topology image is drawn before DrawDisplayBmp shows it.
            DrawTopologyImage();
            DrawDisplayBmp();
            if (setScreenLum != null)
            {
                // Sets brightness 30 on the selected screen, which is index 0 after
                // checkScreenInfo.
                setScreenLum(this._iSelectScreen, 30);
            }
        }

        private void DviUploader_CoefUploadPercentChanged(object sender, CoefUploadPercentChangedEventArgs e)
        {
        }

        /// <summary>
        /// Builds a localized status text for the processing stage of the upload: kill-and-upload,
        /// write, or display. Each text is "ScreenText", then the selected screen index, then the
        /// stage word. Other stage types leave it empty.
        /// </summary>
        private void DviUploader_CoefUploadProcessing(object sender, CoefUploadProcessingEventArgs e)
        {
            string textInfo = string.Empty;
            if (e.CoefProcessingType == CoefProcessingType.KillAndUpCoef)
            {
                textInfo = Frm_CorrectionConfig.GetLanguageInfo("ScreenText") + this._iSelectScreen.ToString() + Frm_CorrectionConfig.GetLanguageInfo("Kill");
            }
            else if (e.CoefProcessingType == CoefProcessingType.WriteCoef)
            {
                textInfo = Frm_CorrectionConfig.GetLanguageInfo("ScreenText") + this._iSelectScreen.ToString() + Frm_CorrectionConfig.GetLanguageInfo("Coff");
            }
            else if (e.CoefProcessingType == CoefProcessingType.CorDisplay)
            {
                textInfo = Frm_CorrectionConfig.GetLanguageInfo("ScreenText") + this._iSelectScreen.ToString() + Frm_CorrectionConfig.GetLanguageInfo("Display");
            }
        }

        /// <summary>
        /// Handles the uploader's finish event. The event can arrive on a non-UI thread, so the
        /// handler re-enters itself through Invoke to touch the controls on the form's thread.
        /// </summary>
        private void DviUploader_CoefUploadCompleted(object sender, CoefUploadCompletedEventArgs e)
        {
            if (this.InvokeRequired == false)
            {
                CloseProcessingText();

                if (e.Result == CoefOperationResult.OK)
                {
                    // After a successful upload the edited coefficients become the new uploaded
                    // baseline. DrawDisplayImage(true) redraws against that baseline.
                    _coefsNew.CopyTo(_coefsUpload, 0);
                    DrawDisplayImage(true);
                    CustomMessageBox.ShowTopMostCustomMessageBox(this, str_UploadSuccessful, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                }
                else
                {
                    CustomMessageBox.ShowTopMostCustomMessageBox(this, str_UploadFailed, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                }
            }
            else
            {
                Uploader_CoefUploadCompletedDele d = new Uploader_CoefUploadCompletedDele(DviUploader_CoefUploadCompleted);
                this.Invoke(d, new object[]
                {
                    sender,e
                });
            }
        }

        /// <summary>
        /// Finds the display list for _selectedPortName and returns true when it is usable. It
        /// resets the per-display gamma state and applies gamma to every display. It then waits on
        /// a processing dialog until all gamma sets are counted or one fails, and selects the first
        /// screen.
        /// </summary>
        private bool checkScreenInfo(bool isfirst = false)
        {
            bool isSuccess = false;
            if (_allCommPortLedDisplayDic == null || _allCommPortLedDisplayDic.Count == 0)
            {
                isSuccess = false;
            }
            else
            {
                // Get current LED displays.
                comboBox_SelectScreen.Items.Clear();
                foreach (var temp in _allCommPortLedDisplayDic)
                {
                    // Only the dictionary entry for the currently selected port is processed; the
                    // loop breaks after it.
                    if (temp.Key != _selectedPortName) continue;
                    if (temp.Value.Count == 0)
                    {
                        // A port with no displays is dropped from the selection, so later code
                        // sees no port and no display list.
                        _selectedPortName = String.Empty;
                        _ledDisplayList = null;
                        isSuccess = false;
                        return isSuccess;
                    }

                    _ledDisplayList = temp.Value;
                    // _lastInfoList gets one fresh LastGammaBright per display, so index i matches
                    // display i.
                    _lastInfoList.Clear();
                    for (int i = 0; i < _ledDisplayList.Count; i++)
                    {
                        _lastInfoList.Add(new LastGammaBright());
                    }

                    _selectedPortName = temp.Key;
                    // The screen size, and so _iScreenCols and _iScreenRows, come from the first
                    // display only. A loaded database must match these dimensions.
                    Size sizeLedDisplay = temp.Value[0].GetScreenSize();
                    _iScreenCols = sizeLedDisplay.Width;
                    _iScreenRows = sizeLedDisplay.Height;

                    setBrightCorrection();

                    _lstGamma = new List<byte>();
                    _iCountSetGamma = 0;
                    _isSetGammaSuccessFul = true;
                    for (int i = 0; i < temp.Value.Count; i++)
                    {
                        comboBox_SelectScreen.Items.Add(i + 1);
                        // _iSelectScreen is set to i so the gamma calls below act on display i. It
                        // is reset to 0 after the loop.
                        _iSelectScreen = i;
                        _lstGamma.Add(0);
                        ReadGammaBright(i);

                        // Gamma 10 is applied per display. The first failed set aborts the whole
                        // check with false, leaving the remaining displays untouched.
                        bool isSetSuccessful = SetGammaBright(i, 10, true, isfirst);
                        if (isSetSuccessful == false)
                        {
                            isSuccess = isSetSuccessful;
                            return isSuccess;
                        }
                    }

                    // The watcher polls every 50 ms until _iCountSetGamma reaches the display
                    // count or _isSetGammaSuccessFul turns false. It then closes the processing
                    // dialog that the UI thread opens next.
                    Thread CountThread = new Thread(() =>
                    {
                        while (_iCountSetGamma < temp.Value.Count && _isSetGammaSuccessFul)
                        {
                            Thread.Sleep(50);
                        }

                        CloseProcessingText();
                    });
                    CountThread.Start();
                    ShowProcessingTextDialog(str_SettingGamma, false);
                    // The failure flag is read after the dialog is closed. A gamma failure here
                    // only shows a message and does not make the method return false.
                    if (_isSetGammaSuccessFul == false)
                    {
                        CustomMessageBox.ShowTopMostCustomMessageBox(this, str_SetGammaFailed, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                    }
                    comboBox_SelectScreen.SelectedIndex = 0;
                    _iSelectScreen = 0;
                    // The scan-board regions cover the first display from (0,0) over its full
                    // size. The zoom handler uses them to size the simulation image.
                    _lstScanBoardRegionInfo = temp.Value[0].GetAreaScanBdList(new Rectangle(new Point(0, 0), sizeLedDisplay));

                    break;
                }

                isSuccess = true;
            }

            return isSuccess;
        }

        private void linkLabel_AvgCoef_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Resets the coefficient slider to its middle value, _iMiddleColorSlider.
            colorSlider_coef.Value = _iMiddleColorSlider;
        }

        /// <summary>
        /// Switches to the topology view. _isTopologyUI makes the zoom buttons scale the topology
        /// picture box instead of the simulation cells.
        /// </summary>
        private void button_Topology_Click(object sender, System.EventArgs e)
        {
            _isTopologyUI = true;
            setSimulationControlVisible(false);
            DrawDisplayBmp();
        }

        /// <summary>
        /// Switches to the simulation view. This view needs loaded coefficients, so it is refused
        /// until a database has been loaded. The simulate, background and display images are
        /// redrawn, and the display image uses _isCoefChange.
        /// </summary>
        private void button_Simulation_Click(object sender, System.EventArgs e)
        {
            if (_isLoadDb == false)
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_UnloadDB, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                return;
            }
            _isTopologyUI = false;
            setSimulationControlVisible(true);
            DrawSimulateImage();
            DrawBackgroundImage();
            DrawDisplayBmp();
            DrawDisplayImage(_isCoefChange);
        }

        /// <summary>
        /// Shows either the simulation panel or the topology panel, and highlights the button of
        /// the active one. While simulating, screen selection and the database group are disabled,
        /// so the screen and database cannot change under the view.
        /// </summary>
        private void setSimulationControlVisible(bool visible)
        {
            if (visible == true)
            {
                button_Topology.BackColor = SystemColors.ControlDark;
                button_Simulation.BackColor = SystemColors.Highlight;
            }
            else
            {
                button_Topology.BackColor = SystemColors.Highlight;
                button_Simulation.BackColor = SystemColors.ControlDark;
            }

            panel_Simulation.Visible = visible;
            panel_Topology.Visible = !visible;
            pictureBox_Topology.Visible = !visible;
            pictureBox_Simulate.Visible = visible;
            label1.Visible = visible;
            label7.Visible = visible;
            label8.Visible = visible;
            comboBox_SelectScreen.Enabled = !visible;
            groupBox_DataBase.Enabled = !visible;
        }

        /// <summary>
        /// Loads a whole coefficient database chosen by the user, as a cabinet file or a screen
        /// file depending on the radio button. V4 databases go through GetDBCoef, others through
        /// DataProcess. After validation the data is copied into _coefsNew and _coefsUpload, the
        /// selection is cleared and the editing buttons are enabled.
        /// </summary>
        private void button_Browse_Click(object sender, EventArgs e)
        {
            int iCol;
            int iRow;
            OpenFileDialog opf = new OpenFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                Filter = "(*.db)|*.db",
                CheckPathExists = true,
            };
            if (opf.ShowDialog() != DialogResult.OK) return;

            iCol = 0;
            iRow = 0;
            string strExtension = System.IO.Path.GetExtension(opf.FileName);
            // The V4 test runs on the UI thread before loading. The worker and later cabinet reads
            // use _isV4DB to choose a loader.
            _isV4DB = CorrectionCoefAnalysis.CorrectionV4DBOperation.IsV4DB(opf.FileName);
            if (radioButton_Cabinet.Checked)
            {
                List<Nova.Correct.Application.CainetCorrectInfo> cabinetsNames = null;
                bool bRet = false;

                // The worker writes bRet, iCol, iRow, cabinetsNames and _coefsDB and closes the
                // processing dialog at the end. The checks after the dialog read those values.
                Thread LoadThread = new Thread(() =>
                {
                    if (_isV4DB)
                    {
                        bRet = GetDBCoef(opf.FileName, ref iCol, ref iRow, out cabinetsNames, out _coefsDB);
                    }
                    else
                    {
                        bRet = DataProcess.getInstance().loadCabinetDataFromDb(opf.FileName, out cabinetsNames, ref iCol, ref iRow, ref _coefsDB);
                    }
                    CloseProcessingText();
                });
                LoadThread.Start();
                ShowProcessingTextDialog(str_LoadingDb, false);
                // A valid file holds nine values per pixel, so its length must equal iCol*iRow*9.
                // For example 128 columns by 64 rows need 73728 values. A cabinet file must also
                // list at least one cabinet.
                if (bRet == false || cabinetsNames == null || cabinetsNames.Count == 0 || iCol <= 0 || iRow <= 0 || _coefsDB == null || _coefsDB.Length == 0 || (iCol * iRow * 9 != _coefsDB.Length))
                {
                    CustomMessageBox.ShowTopMostCustomMessageBox(this, str_InvalidDB, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                    return;
                }

                // The database must have the same column and row count as the first display found
                // in checkScreenInfo.
                if ((_iScreenCols != iCol) || (_iScreenRows != iRow))
                {
                    CustomMessageBox.ShowTopMostCustomMessageBox(this, str_ErrScreen, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                    return;
                }

                // _coefsNew is reallocated only when its length differs, then overwritten with the
                // database values.
                if (_coefsNew == null || (_coefsNew.Length != _coefsDB.Length))
                {
                    _coefsNew = new ushort[_coefsDB.Length];
                }
                _coefsDB.CopyTo(_coefsNew, 0);

                comboBox_CabinetSelect.Items.Clear();
                foreach (var temp in cabinetsNames)
                {
                    comboBox_CabinetSelect.Items.Add(temp.CabinetName);
                }

                // The first cabinet is selected, and its name is stored as the current cabinet.
                // Reading a single cabinet is enabled from here on.
                comboBox_CabinetSelect.SelectedIndex = 0;
                _strCabinetName = cabinetsNames[0].CabinetName;
                button_ReadCabinetCoef.Enabled = true;
            }
            else
            {
                bool bRet = false;

                Thread LoadThread = new Thread(() =>
                {
                    if (_isV4DB)
                    {
                        // In screen mode the V4 cabinet list is read but not used.
                        List<Nova.Correct.Application.CainetCorrectInfo> lstCabinetInfo;

                        bRet = GetDBCoef(opf.FileName, ref iCol, ref iRow, out lstCabinetInfo, out _coefsDB);
                    }
                    else
                    {
                        bRet = DataProcess.getInstance().loadScreenDataFromDb(opf.FileName, ref iCol, ref iRow, ref _coefsDB);
                    }
                    CloseProcessingText();
                });
                LoadThread.Start();
                ShowProcessingTextDialog(str_LoadingDb, false);

                if (bRet == false || iCol <= 0 || iRow <= 0 || _coefsDB == null || _coefsDB.Length == 0 || (iCol * iRow * 9 != _coefsDB.Length))
                {
                    CustomMessageBox.ShowTopMostCustomMessageBox(this, str_InvalidDB, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                    return;
                }

                if ((_iScreenCols != iCol) || (_iScreenRows != iRow))
                {
                    CustomMessageBox.ShowTopMostCustomMessageBox(this, str_ErrScreen, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                    return;
                }

                if (_coefsNew == null || (_coefsNew.Length != _coefsDB.Length))
                {
                    _coefsNew = new ushort[_coefsDB.Length];
                }
                _coefsDB.CopyTo(_coefsNew, 0);
            }

            // m_iCols and m_iRows give the stride of the coefficient arrays. The cabinet read and
            // the pixel-index maths in selectColor both depend on them.
            m_iCols = iCol;
            m_iRows = iRow;

            _isCabinetDb = radioButton_Cabinet.Checked;

            // _coefsUpload starts equal to the database, which marks the loaded values as what the
            // screen holds until an upload succeeds.
            if (_coefsUpload == null || (_coefsUpload.Length != _coefsDB.Length))
            {
                _coefsUpload = new ushort[_coefsDB.Length];
            }
            _coefsDB.CopyTo(_coefsUpload, 0);

            _isLoadDb = true;
            textBox_DbPath.Text = opf.FileName;

            // Old point selections refer to the previous data, so they are cleared before
            // coefManage and the redraws.
            clearSelectedPoints();
            coefManage();
            DrawBackgroundImage();
            DrawDisplayBmp();
            groupBox.Enabled = true;
            button_CoefSet.Enabled = true;
            button_AdvanceSet.Enabled = true;
            button_Save.Enabled = true;
            button_Solidify.Enabled = true;
            button_UpLoad.Enabled = true;
        }

        /// <summary>
        /// Reads a V4 database. The first screen's type must be GreenLightCircuit. Its TwoLight
        /// coefficients are read over its full width and height, and every screen name is listed
        /// with its size. The database is closed on every return path once it has been opened. On
        /// failure coef can be null and the list incomplete.
        /// </summary>
        private bool GetDBCoef(string path, ref int iCol, ref int iRow, out List<Nova.Correct.Application.CainetCorrectInfo> cabinetsNames, out ushort[] coef)
        {

            coef = null;
            cabinetsNames = new List<Nova.Correct.Application.CainetCorrectInfo>();
            if (!CorrectionCoefAnalysis.CorrectionV4DBOperation.OpenDB(path))
            {
                return false;
            }

            CorrectionCoefAnalysis.CommonDBInfo info = null;
            // GetDBInfo with an empty name fetches the database-wide info, including ScreenList.
            // Only the first entry of TypeList is checked.
            if (!CorrectionCoefAnalysis.CorrectionV4DBOperation.GetDBInfo(out info, "") || info.TypeList[0] != CoefType.GreenLightCircuit)
            {
                CorrectionCoefAnalysis.CorrectionV4DBOperation.CloseDB();
                return false;
            }

            _screenName = info.ScreenList[0];

            if (!CorrectionCoefAnalysis.CorrectionV4DBOperation.ReadCoefs(info.ScreenList[0], SyveTra.CorrectionProtocol.CoefType2.TwoLight, 0, 0, info.Width, info.Height, out coef))
            {
                CorrectionCoefAnalysis.CorrectionV4DBOperation.CloseDB();
                return false;
            }

            // The reported columns and rows come from the first screen's size, which the caller
            // checks against the coefficient length.
            iCol = info.Width;
            iRow = info.Height;
            cabinetsNames.Add(new Nova.Correct.Application.CainetCorrectInfo() { CabinetName = info.ScreenList[0], Cols = info.Width, Rows = info.Height });
            // Entries from index 1 onward are queried by name one at a time. Any failed query
            // fails the whole read.
            for (int i = 1; i < info.ScreenList.Count; i++)
            {
                CorrectionCoefAnalysis.CommonDBInfo tempInfo;
                if (!CorrectionCoefAnalysis.CorrectionV4DBOperation.GetDBInfo(out tempInfo, info.ScreenList[i]))
                {
                    CorrectionCoefAnalysis.CorrectionV4DBOperation.CloseDB();
                    return false;
                }
                cabinetsNames.Add(new Nova.Correct.Application.CainetCorrectInfo() { CabinetName = tempInfo.ScreenList[i], Cols = tempInfo.Width, Rows = tempInfo.Height });
            }

            CorrectionCoefAnalysis.CorrectionV4DBOperation.CloseDB();
            return true;
        }

        /// <summary>
        /// Moves the coefficient slider down one step and stops at its Minimum.
        /// </summary>
        private void button_Subtract_Click(object sender, EventArgs e)
        {
            if (colorSlider_coef.Value > colorSlider_coef.Minimum)
            {
                colorSlider_coef.Value--;
            }
        }

        /// <summary>
        /// Moves the coefficient slider up one step and stops at its Maximum.
        /// </summary>
        private void button_Add_Click(object sender, EventArgs e)
        {
            if (colorSlider_coef.Value < colorSlider_coef.Maximum)
            {
                colorSlider_coef.Value++;
            }
        }

        /// <summary>
        /// Handles a change of colour radio button. The name labels show the pair shown for that
        /// colour, and selectColor gets 0 for red, 1 for green and 2 for blue. The average labels
        /// are then read from m_uAvgCoef with the sub-colour offsets that selectColor has just set.
        /// </summary>
        private void radioButton_Color_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_Green.Checked)
            {
                label_NameR.Text = "G-R";
                label_NameG.Text = "G-G";
                label_NameB.Text = "G-B";
                selectColor(1);
            }
            else if (radioButton_Blue.Checked)
            {
                label_NameR.Text = "B-R";
                label_NameG.Text = "B-G";
                label_NameB.Text = "B-B";
                selectColor(2);
            }
            else
            {
                label_NameR.Text = "R-R";
                label_NameG.Text = "R-G";
                label_NameB.Text = "R-B";
                selectColor(0);
            }
            label_RedCoefAvg.Text = m_uAvgCoef[m_iSubColorRed].ToString();
            label_GreenCoefAvg.Text = m_uAvgCoef[m_iSubColorGreen].ToString();
            label_BlueCoefAvg.Text = m_uAvgCoef[m_iSubColorBlue].ToString();
            DrawBackgroundImage();
        }

        /// <summary>
        /// Picks which three of the nine per-pixel values are shown. For red the offsets are 0,3,6,
        /// for green 1,4,7 and for blue 2,5,8; any other value, such as 3, uses 0,4,8. iColorIndex
        /// is the selected colour's own entry: 0, 4 or 8. Headers are always updated, but the rest
        /// runs only when the colour actually changes.
        /// </summary>
        private void selectColor(int iColor)
        {
            int iColorIndex = 0;
            switch (iColor)
            {
                case 0:
                    iColorIndex = 0;
                    m_iSubColorRed = 0;
                    m_iSubColorGreen = 3;
                    m_iSubColorBlue = 6;
                    dataGridView_SelectedPoint.Columns["rCoef"].HeaderCell.Value = "R-R";
                    dataGridView_SelectedPoint.Columns["gCoef"].HeaderCell.Value = "R-G";
                    dataGridView_SelectedPoint.Columns["bCoef"].HeaderCell.Value = "R-B";
                    break;
                case 1:
                    iColorIndex = 4;
                    m_iSubColorRed = 1;
                    m_iSubColorGreen = 4;
                    m_iSubColorBlue = 7;
                    dataGridView_SelectedPoint.Columns["rCoef"].HeaderCell.Value = "G-R";
                    dataGridView_SelectedPoint.Columns["gCoef"].HeaderCell.Value = "G-G";
                    dataGridView_SelectedPoint.Columns["bCoef"].HeaderCell.Value = "G-B";
                    break;
                case 2:
                    iColorIndex = 8;
                    m_iSubColorRed = 2;
                    m_iSubColorGreen = 5;
                    m_iSubColorBlue = 8;
                    dataGridView_SelectedPoint.Columns["rCoef"].HeaderCell.Value = "B-R";
                    dataGridView_SelectedPoint.Columns["gCoef"].HeaderCell.Value = "B-G";
                    dataGridView_SelectedPoint.Columns["bCoef"].HeaderCell.Value = "B-B";
                    break;
                default:
                    iColorIndex = 0;
                    m_iSubColorRed = 0;
                    m_iSubColorGreen = 4;
                    m_iSubColorBlue = 8;
                    dataGridView_SelectedPoint.Columns["rCoef"].HeaderCell.Value = str_RCoef;
                    dataGridView_SelectedPoint.Columns["gCoef"].HeaderCell.Value = str_GCoef;
                    dataGridView_SelectedPoint.Columns["bCoef"].HeaderCell.Value = str_BCoef;
                    break;
            }

            // Re-selecting the same colour stops here, so the slider ranges, grid values and
            // images are not rebuilt.
            if (m_iColor == iColor)
            {
                return;
            }

            m_iColor = iColor;
            if (iColor != 3)
            {
                // _isColorSliderChange stays true while the three sliders are set in code and is
                // cleared when they are done.
                _isColorSliderChange = true;
                int beforeR = _iColorSlider[m_iSubColorRed];
                int beforeG = _iColorSlider[m_iSubColorGreen];
                int beforeB = _iColorSlider[m_iSubColorBlue];

                // Maximum is raised to 10000 before the new Minimum is set. This keeps the new
                // Minimum from landing above the previous Maximum while the range is swapped.
                colorSlider_coefR.Maximum = 10000;
                colorSlider_coefG.Maximum = 10000;
                colorSlider_coefB.Maximum = 10000;

                colorSlider_coefR.Minimum = _minColorSlider[m_iSubColorRed];
                colorSlider_coefG.Minimum = _minColorSlider[m_iSubColorGreen];
                colorSlider_coefB.Minimum = _minColorSlider[m_iSubColorBlue];

                colorSlider_coefR.Maximum = _maxColorSlider[m_iSubColorRed];
                colorSlider_coefG.Maximum = _maxColorSlider[m_iSubColorGreen];
                colorSlider_coefB.Maximum = _maxColorSlider[m_iSubColorBlue];

                // The slider positions are restored from _iColorSlider for the new offsets, and
                // the text boxes show the values the sliders accepted.
                colorSlider_coefR.Value = beforeR;
                colorSlider_coefG.Value = beforeG;
                colorSlider_coefB.Value = beforeB;
                textBox_CoefR.Text = colorSlider_coefR.Value.ToString();
                textBox_CoefG.Text = colorSlider_coefG.Value.ToString();
                textBox_CoefB.Text = colorSlider_coefB.Value.ToString();
                _isColorSliderChange = false;
            }

            m_iColorIndex = iColorIndex;

            // _isEditData is held true while grid cells are written in code.
            _isEditData = true;
            for (int i = 0; i < dataGridView_SelectedPoint.Rows.Count; i++)
            {
                bool bSelect = dataGridView_SelectedPoint.Rows[i].Cells["select"].Value.ToString().ToLower() == "true";
                if (bSelect)
                {
                    int iColPos = ((int)dataGridView_SelectedPoint.Rows[i].Cells["colNo"].Value );
                    int iRowPos = ((int)dataGridView_SelectedPoint.Rows[i].Cells["rowNo"].Value );
                    // Each pixel takes nine slots, so its base index is (row*m_iCols+col)*9. For
                    // example col 2, row 1 with 100 columns gives 918, and green then reads 919,
                    // 922 and 925.
                    int index = (iRowPos * m_iCols + iColPos) * 9;
                    dataGridView_SelectedPoint.Rows[i].Cells["rCoef"].Value = _coefsNew[index + m_iSubColorRed];
                    dataGridView_SelectedPoint.Rows[i].Cells["gCoef"].Value = _coefsNew[index + m_iSubColorGreen];
                    dataGridView_SelectedPoint.Rows[i].Cells["bCoef"].Value = _coefsNew[index + m_iSubColorBlue];
                }
            }
            _isEditData = false;

            // When the display shows the topology image only the bitmap is redrawn. Otherwise the
            // coefficient display image is drawn over it as well.
            if (_frmDisplay.Bmp == _topologyImage)
            {
                DrawDisplayBmp();
            }
            else
            {
                DrawDisplayBmp();
                DrawDisplayImage(_isCoefChange);
            }
            DrawBackgroundImage();
            DrawSimulateImage();
        }

        /// <summary>
        /// Enlarges the simulation cells, or the topology picture, by one step. Cell side length is
        /// capped at 10, and the image for the selected scan board must stay within _maxPointCount
        /// pixels.
        /// </summary>
        private void button_ZoomOut_Click(object sender, EventArgs e)
        {
            if (_isTopologyUI == false)
            {
                if (m_iSideLength >= 10) return;
                m_iSideLength++;
                // With no valid selected scan board the size cannot be checked, so the increment
                // is undone.
                if (!(_iSelectedScanBoard >= 0 && _lstScanBoardRegionInfo != null
                    && _lstScanBoardRegionInfo.Count > _iSelectedScanBoard))
                {
                    m_iSideLength--;
                    return;
                }
                var cols = _lstScanBoardRegionInfo[_iSelectedScanBoard].Width;
                var rows = _lstScanBoardRegionInfo[_iSelectedScanBoard].Height;
                // Each cell is m_iSideLength pixels with a 10-pixel margin. At side 5 a 64x64
                // board gives 330x330 = 108900 pixels, and a step is undone if the total passes
                // _maxPointCount.
                var imagecols = m_iSideLength * cols + 10;
                var imagerows = m_iSideLength * rows + 10;
                if (imagecols * imagerows > _maxPointCount)
                {
                    m_iSideLength--;
                    return;
                }
                DrawBackgroundImage();
                DrawSimulateImage();
            }
            else
            {
                // Topology zoom grows by 0.1 up to 2, and the picture box becomes screen size
                // times zoom plus 2. For example 256 columns at 1.5 gives a width of 386.
                if (_fTopologyZoom >= 2) return;
                _fTopologyZoom += 0.1f;
                pictureBox_Topology.Width = (int)(_iScreenCols * _fTopologyZoom) + 2;
                pictureBox_Topology.Height = (int)(_iScreenRows * _fTopologyZoom) + 2;
            }
        }

        /// <summary>
        /// Shrinks the simulation cells down to a side of 3, or the topology zoom down to 0.5, one
        /// step at a time. The picture box is resized the same way as when zooming out.
        /// </summary>
        private void button_ZoomIn_Click(object sender, EventArgs e)
        {
            if (_isTopologyUI == false)
            {
                if (m_iSideLength <= 3) return;
                m_iSideLength--;
                DrawBackgroundImage();
                DrawSimulateImage();
            }
            else
            {
                if (_fTopologyZoom <= 0.5) return;
                _fTopologyZoom -= 0.1f;
                pictureBox_Topology.Width = (int)(_iScreenCols * _fTopologyZoom) + 2;
                pictureBox_Topology.Height = (int)(_iScreenRows * _fTopologyZoom) + 2;
            }
        }

        /// <summary>
        /// Shows the cabinet picker. If a database is already loaded it was read for the other file
        /// type. Its path, averages, cabinet list, selected points and images are then all
        /// discarded, and the topology view is redrawn.
        /// </summary>
        private void radioButton_Cabinet_CheckedChanged(object sender, EventArgs e)
        {
            panel_CabinetSelect.Visible = true;
            if (_isLoadDb)
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_DbTypeChange, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                textBox_DbPath.Text = String.Empty;
                label_AvgCoefRed.Text = "R:---";
                label_AvgCoefGreen.Text = "G:---";
                label_AvgCoefBlue.Text = "B:---";
                comboBox_CabinetSelect.Items.Clear();
                dataGridView_SelectedPoint.Rows.Clear();
                _dicSelectedPoint.Clear();
                _simulateImage = null;
                pictureBox_Simulate.Image = null;
                pictureBox_Simulate.BackgroundImage = null;
                pictureBox_Topology.BackgroundImage = null;
                _isLoadDb = false;
                DrawTopologyImage();
                DrawDisplayBmp();
            }
        }

        private void radioButton_Screen_CheckedChanged(object sender, EventArgs e)
        {
            panel_CabinetSelect.Visible = false;
        }

        /// <summary>
        /// Reloads coefficients for the cabinet picked in the combo box from the database path in
        /// the text box. The load uses the column and row counts stored by the last Browse. It does
        /// nothing when the path is empty or the file no longer exists.
        /// </summary>
        private void button_ReadCabinetCoef_Click(object sender, EventArgs e)
        {
            string dbPath = textBox_DbPath.Text;
            if (string.IsNullOrEmpty(dbPath))
            {
                return;
            }

            if (File.Exists(dbPath) == false)
            {
                return;
            }

            String strCabinetName = comboBox_CabinetSelect.SelectedItem.ToString();
            if (string.IsNullOrEmpty(strCabinetName))
            {
                return;
            }
            
            bool bRet = false;

            // The worker sets bRet and _coefsDB and closes the processing dialog. The checks below
            // read those values after the dialog returns.
            Thread LoadThread = new Thread(() =>
            {
                if (_isV4DB)
                {
                    bRet = GetDBCoefNew(dbPath, strCabinetName, out _coefsDB);
                }
                else
                {
                    bRet = DataProcess.getInstance().loadCabinetDataFromDb(dbPath, strCabinetName, m_iCols, m_iRows, ref _coefsDB);
                }
                CloseProcessingText();
            });
            LoadThread.Start();
            ShowProcessingTextDialog(str_LoadingDb, false);

            if (bRet == false || m_iCols <= 0 || m_iRows <= 0 || _coefsDB == null || _coefsDB.Length == 0)
            {
                CustomMessageBox.ShowTopMostCustomMessageBox(this, str_InvalidDB, str_Title, MessageBoxButtons.OK, MessageBoxIconType.Information);
                return;
            }

            // As in Browse, the cabinet's values replace both the working copy and the uploaded
            // baseline.
            if (_coefsNew == null || (_coefsNew.Length != _coefsDB.Length))
            {
                _coefsNew = new ushort[_coefsDB.Length];
            }
            _coefsDB.CopyTo(_coefsNew, 0);

            if (_coefsUpload == null || (_coefsUpload.Length != _coefsDB.Length))
            {
                _coefsUpload = new ushort[_coefsDB.Length];
            }
            _coefsDB.CopyTo(_coefsUpload, 0);

            _strCabinetName = strCabinetName;

            clearSelectedPoints();
            coefManage();
            DrawBackgroundImage();
            DrawDisplayBmp();
        }

        /// <summary>
        /// Opens a V4 database, reads the named cabinet's TwoLight coefficients over m_iCols by
        /// m_iRows starting at (0,0), and closes it. It returns the read result, and coef may be
        /// null on failure.
        /// </summary>
        private bool GetDBCoefNew(string path, string strCabinetName, out ushort[] coef)
        {

            coef = null;
            if (!CorrectionCoefAnalysis.CorrectionV4DBOperation.OpenDB(path))
            {
                return false;
            }

            bool bRet = CorrectionCoefAnalysis.CorrectionV4DBOperation.ReadCoefs(strCabinetName, SyveTra.CorrectionProtocol.CoefType2.TwoLight, 0, 0, m_iCols, m_iRows, out coef);

            CorrectionCoefAnalysis.CorrectionV4DBOperation.CloseDB();

            return bRet;
        }

        /// <summary>
        /// Sets the simulation picture's tooltip and makes it show even when the form is not
        /// active.
        /// </summary>
        private void ShowToolTip(string strMessage)
        {
            m_toolTip.SetToolTip(pictureBox_Simulate, strMessage);
            m_toolTip.ShowAlways = true;
        }

        /// <summary>
        /// Passes 3 to the shared slider handler; in selectColor that value uses the 0,4,8 offsets.
        /// </summary>
        private void colorSlider_coef_ValueChanged(object sender, EventArgs e)
        {
            colorSlider_coefChange(3);
        }

        /// <summary>
        /// Asks before clearing. Yes clears the selected points, the grid and the highlight,
        /// redraws the background, and empties _lstSelectedPoint.
        /// </summary>
        private void button_Clear_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = CustomMessageBox.ShowTopMostCustomMessageBox(this, str_IsClearData, str_Title, MessageBoxButtons.YesNo, MessageBoxIconType.Information);
            if (dialogResult == DialogResult.Yes)
            {
                clearSelectedPoints();
                DrawBackgroundImage();
                _lstSelectedPoint.Clear();
            }
        }

        /// <summary>
        /// Removes all point selections. The simulate image is replaced with a blank bitmap of the
        /// picture box's size, but only when one is shown, and the old one is disposed. The
        /// selection dictionary and grid rows are emptied and the display image is redrawn with
        /// false.
        /// </summary>
        private void clearSelectedPoints()
        {
            if (pictureBox_Simulate.Image != null)
            {
                if (_simulateImage != null)
                {
                    _simulateImage.Dispose();
                }
                _simulateImage = new Bitmap(pictureBox_Simulate.Width, pictureBox_Simulate.Height);
                pictureBox_Simulate.Image = _simulateImage;
                pictureBox_Simulate.Refresh();
            }

            _dicSelectedPoint.Clear();
            dataGridView_SelectedPoint.Rows.Clear();
            DrawDisplayImage(false);
        }
    }
}

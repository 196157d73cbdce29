using MB.Controls;
namespace LightspotCorrectionTool
{
    partial class Form_LightspotCorrection
    {
        // InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_LightspotCorrection));
            this.panel_Background = new System.Windows.Forms.Panel();
            this.pictureBox_Topology = new PictureBox_doubleBuffer(this.components);
            this.pictureBox_Simulate = new PictureBox_doubleBuffer(this.components);
            this.groupBox_DataBase = new System.Windows.Forms.GroupBox();
            this.panel_CabinetSelect = new System.Windows.Forms.Panel();
            this.label_CabinetSelect = new System.Windows.Forms.Label();
            this.button_ReadCabinetCoef = new Nova.Control.CrystalButton();
            this.comboBox_CabinetSelect = new System.Windows.Forms.ComboBox();
            this.crystalButton_Browse = new Nova.Control.CrystalButton();
            this.label_LoadDb = new System.Windows.Forms.Label();
            this.label_DbType = new System.Windows.Forms.Label();
            this.radioButton_Screen = new System.Windows.Forms.RadioButton();
            this.radioButton_Cabinet = new System.Windows.Forms.RadioButton();
            this.textBox_DbPath = new System.Windows.Forms.TextBox();
            this.button_Reset = new Nova.Control.CrystalButton();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.panel_Advance = new System.Windows.Forms.Panel();
            this.textBox_CoefB = new System.Windows.Forms.TextBox();
            this.textBox_CoefG = new System.Windows.Forms.TextBox();
            this.textBox_CoefR = new System.Windows.Forms.TextBox();
            this.label_BlueCoefAvg = new System.Windows.Forms.Label();
            this.label_GreenCoefAvg = new System.Windows.Forms.Label();
            this.label_RedCoefAvg = new System.Windows.Forms.Label();
            this.label_NameB = new System.Windows.Forms.Label();
            this.label_NameG = new System.Windows.Forms.Label();
            this.label_NameR = new System.Windows.Forms.Label();
            this.button_SubtractB = new System.Windows.Forms.Button();
            this.button_SubtractG = new System.Windows.Forms.Button();
            this.button_SubtractR = new System.Windows.Forms.Button();
            this.colorSlider_coefB = new MB.Controls.ColorSlider();
            this.button_AddB = new System.Windows.Forms.Button();
            this.colorSlider_coefG = new MB.Controls.ColorSlider();
            this.button_AddG = new System.Windows.Forms.Button();
            this.linkLabel_AvgCoefB = new System.Windows.Forms.LinkLabel();
            this.colorSlider_coefR = new MB.Controls.ColorSlider();
            this.linkLabel_AvgCoefG = new System.Windows.Forms.LinkLabel();
            this.button_AddR = new System.Windows.Forms.Button();
            this.linkLabel_AvgCoefR = new System.Windows.Forms.LinkLabel();
            this.panel_CoefSet = new System.Windows.Forms.Panel();
            this.label_CoefZoom = new System.Windows.Forms.Label();
            this.colorSlider_coef = new MB.Controls.ColorSlider();
            this.linkLabel_AvgCoef = new System.Windows.Forms.LinkLabel();
            this.label_AvgCoefRed = new System.Windows.Forms.Label();
            this.label_AvgCoefGreen = new System.Windows.Forms.Label();
            this.button_Add = new System.Windows.Forms.Button();
            this.label_AvgCoefBlue = new System.Windows.Forms.Label();
            this.button_Subtract = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.label_SelectedPoint = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dataGridView_SelectedPoint = new System.Windows.Forms.DataGridView();
            this.select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rowNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rCoef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gCoef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bCoef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel_ColorSelect = new System.Windows.Forms.Panel();
            this.radioButton_Blue = new System.Windows.Forms.RadioButton();
            this.radioButton_Red = new System.Windows.Forms.RadioButton();
            this.radioButton_Green = new System.Windows.Forms.RadioButton();
            this.groupBox_ScreenSelect = new System.Windows.Forms.GroupBox();
            this.label_Lum = new System.Windows.Forms.Label();
            this.label_ScreenLum = new System.Windows.Forms.Label();
            this.colorSlider_Lum = new MB.Controls.ColorSlider();
            this.label_ScreenLoation = new System.Windows.Forms.Label();
            this.label_Screen = new System.Windows.Forms.Label();
            this.comboBox_SelectScreen = new System.Windows.Forms.ComboBox();
            this.button_SubtractAdd = new System.Windows.Forms.Button();
            this.radioButton_MainScreen = new System.Windows.Forms.RadioButton();
            this.button_SubtractLum = new System.Windows.Forms.Button();
            this.radioButton_ExtendScreen = new System.Windows.Forms.RadioButton();
            this.button_Topology = new System.Windows.Forms.Button();
            this.button_Simulation = new System.Windows.Forms.Button();
            this.checkBox_ShowNo = new System.Windows.Forms.CheckBox();
            this.checkBox_ShowBorder = new System.Windows.Forms.CheckBox();
            this.button_UpLoad = new Nova.Control.CrystalButton();
            this.button_Solidify = new Nova.Control.CrystalButton();
            this.button_Save = new Nova.Control.CrystalButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button_CoefSet = new System.Windows.Forms.Button();
            this.button_AdvanceSet = new System.Windows.Forms.Button();
            this.panel_Simulation = new System.Windows.Forms.Panel();
            this.button_RectSelect = new System.Windows.Forms.Button();
            this.button_PointSelect = new System.Windows.Forms.Button();
            this.button_Clear = new System.Windows.Forms.Button();
            this.button_Revocation = new System.Windows.Forms.Button();
            this.button_CircleSelect = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel_Topology = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.button_ZoomIn = new System.Windows.Forms.Button();
            this.button_ZoomOut = new System.Windows.Forms.Button();
            this.panel_Background.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Topology)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Simulate)).BeginInit();
            this.groupBox_DataBase.SuspendLayout();
            this.panel_CabinetSelect.SuspendLayout();
            this.groupBox.SuspendLayout();
            this.panel_Advance.SuspendLayout();
            this.panel_CoefSet.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_SelectedPoint)).BeginInit();
            this.panel_ColorSelect.SuspendLayout();
            this.groupBox_ScreenSelect.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel_Simulation.SuspendLayout();
            this.panel_Topology.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Background
            // 
            this.panel_Background.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Background.AutoScroll = true;
            this.panel_Background.BackColor = System.Drawing.Color.Black;
            this.panel_Background.Controls.Add(this.pictureBox_Topology);
            this.panel_Background.Controls.Add(this.pictureBox_Simulate);
            this.panel_Background.Location = new System.Drawing.Point(0, 39);
            this.panel_Background.Name = "panel_Background";
            this.panel_Background.Size = new System.Drawing.Size(991, 668);
            this.panel_Background.TabIndex = 0;
            // 
            // pictureBox_Topology
            // 
            this.pictureBox_Topology.BackColor = System.Drawing.Color.Black;
            this.pictureBox_Topology.Location = new System.Drawing.Point(20, 20);
            this.pictureBox_Topology.Name = "pictureBox_Topology";
            this.pictureBox_Topology.Size = new System.Drawing.Size(100, 206);
            this.pictureBox_Topology.TabIndex = 3;
            this.pictureBox_Topology.TabStop = false;
            this.pictureBox_Topology.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Topology_MouseClick);
            this.pictureBox_Topology.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Topology_MouseDoubleClick);
            // 
            // pictureBox_Simulate
            // 
            this.pictureBox_Simulate.Location = new System.Drawing.Point(20, 20);
            this.pictureBox_Simulate.Name = "pictureBox_Simulate";
            this.pictureBox_Simulate.Size = new System.Drawing.Size(304, 83);
            this.pictureBox_Simulate.TabIndex = 2;
            this.pictureBox_Simulate.TabStop = false;
            this.pictureBox_Simulate.Visible = false;
            this.pictureBox_Simulate.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Simulate_Paint);
            this.pictureBox_Simulate.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Simulate_MouseClick);
            this.pictureBox_Simulate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Simulate_MouseDown);
            this.pictureBox_Simulate.MouseEnter += new System.EventHandler(this.pictureBox_Simulate_MouseEnter);
            this.pictureBox_Simulate.MouseLeave += new System.EventHandler(this.pictureBox_Simulate_MouseLeave);
            this.pictureBox_Simulate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Simulate_MouseMove);
            this.pictureBox_Simulate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Simulate_MouseUp);
            // 
            // groupBox_DataBase
            // 
            this.groupBox_DataBase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_DataBase.Controls.Add(this.panel_CabinetSelect);
            this.groupBox_DataBase.Controls.Add(this.crystalButton_Browse);
            this.groupBox_DataBase.Controls.Add(this.label_LoadDb);
            this.groupBox_DataBase.Controls.Add(this.label_DbType);
            this.groupBox_DataBase.Controls.Add(this.radioButton_Screen);
            this.groupBox_DataBase.Controls.Add(this.radioButton_Cabinet);
            this.groupBox_DataBase.Controls.Add(this.textBox_DbPath);
            this.groupBox_DataBase.Location = new System.Drawing.Point(5, 87);
            this.groupBox_DataBase.Name = "groupBox_DataBase";
            this.groupBox_DataBase.Size = new System.Drawing.Size(339, 141);
            this.groupBox_DataBase.TabIndex = 1;
            this.groupBox_DataBase.TabStop = false;
            this.groupBox_DataBase.Text = "数据库导入";
            // 
            // panel_CabinetSelect
            // 
            this.panel_CabinetSelect.Controls.Add(this.label_CabinetSelect);
            this.panel_CabinetSelect.Controls.Add(this.button_ReadCabinetCoef);
            this.panel_CabinetSelect.Controls.Add(this.comboBox_CabinetSelect);
            this.panel_CabinetSelect.Location = new System.Drawing.Point(6, 68);
            this.panel_CabinetSelect.Name = "panel_CabinetSelect";
            this.panel_CabinetSelect.Size = new System.Drawing.Size(327, 67);
            this.panel_CabinetSelect.TabIndex = 164;
            // 
            // label_CabinetSelect
            // 
            this.label_CabinetSelect.AutoEllipsis = true;
            this.label_CabinetSelect.Location = new System.Drawing.Point(10, 11);
            this.label_CabinetSelect.Name = "label_CabinetSelect";
            this.label_CabinetSelect.Size = new System.Drawing.Size(65, 12);
            this.label_CabinetSelect.TabIndex = 7;
            this.label_CabinetSelect.Text = "箱体选择：";
            // 
            // button_ReadCabinetCoef
            // 
            this.button_ReadCabinetCoef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_ReadCabinetCoef.AutoEllipsis = true;
            this.button_ReadCabinetCoef.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_ReadCabinetCoef.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.button_ReadCabinetCoef.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.button_ReadCabinetCoef.ButtonClickColor = System.Drawing.Color.Green;
            this.button_ReadCabinetCoef.ButtonCornorRadius = 5;
            this.button_ReadCabinetCoef.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.button_ReadCabinetCoef.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.button_ReadCabinetCoef.Enabled = false;
            this.button_ReadCabinetCoef.ForeColor = System.Drawing.Color.Black;
            this.button_ReadCabinetCoef.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_ReadCabinetCoef.IsButtonFoucs = false;
            this.button_ReadCabinetCoef.Location = new System.Drawing.Point(221, 34);
            this.button_ReadCabinetCoef.Name = "button_ReadCabinetCoef";
            this.button_ReadCabinetCoef.Size = new System.Drawing.Size(100, 30);
            this.button_ReadCabinetCoef.TabIndex = 163;
            this.button_ReadCabinetCoef.Text = "读取系数";
            this.button_ReadCabinetCoef.Transparency = 50;
            this.button_ReadCabinetCoef.UseVisualStyleBackColor = false;
            this.button_ReadCabinetCoef.Click += new System.EventHandler(this.button_ReadCabinetCoef_Click);
            // 
            // comboBox_CabinetSelect
            // 
            this.comboBox_CabinetSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_CabinetSelect.FormattingEnabled = true;
            this.comboBox_CabinetSelect.Location = new System.Drawing.Point(103, 5);
            this.comboBox_CabinetSelect.Name = "comboBox_CabinetSelect";
            this.comboBox_CabinetSelect.Size = new System.Drawing.Size(195, 20);
            this.comboBox_CabinetSelect.TabIndex = 3;
            // 
            // crystalButton_Browse
            // 
            this.crystalButton_Browse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.crystalButton_Browse.AutoEllipsis = true;
            this.crystalButton_Browse.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_Browse.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Browse.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Browse.ButtonClickColor = System.Drawing.Color.Green;
            this.crystalButton_Browse.ButtonCornorRadius = 5;
            this.crystalButton_Browse.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.crystalButton_Browse.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.crystalButton_Browse.ForeColor = System.Drawing.Color.Black;
            this.crystalButton_Browse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_Browse.IsButtonFoucs = false;
            this.crystalButton_Browse.Location = new System.Drawing.Point(274, 40);
            this.crystalButton_Browse.Name = "crystalButton_Browse";
            this.crystalButton_Browse.Size = new System.Drawing.Size(61, 23);
            this.crystalButton_Browse.TabIndex = 162;
            this.crystalButton_Browse.Text = "浏览";
            this.crystalButton_Browse.Transparency = 50;
            this.crystalButton_Browse.UseVisualStyleBackColor = false;
            this.crystalButton_Browse.Click += new System.EventHandler(this.button_Browse_Click);
            // 
            // label_LoadDb
            // 
            this.label_LoadDb.AutoEllipsis = true;
            this.label_LoadDb.Location = new System.Drawing.Point(16, 47);
            this.label_LoadDb.Name = "label_LoadDb";
            this.label_LoadDb.Size = new System.Drawing.Size(65, 12);
            this.label_LoadDb.TabIndex = 7;
            this.label_LoadDb.Text = "导入路径：";
            // 
            // label_DbType
            // 
            this.label_DbType.AutoEllipsis = true;
            this.label_DbType.Location = new System.Drawing.Point(16, 22);
            this.label_DbType.Name = "label_DbType";
            this.label_DbType.Size = new System.Drawing.Size(77, 12);
            this.label_DbType.TabIndex = 6;
            this.label_DbType.Text = "数据库类型：";
            // 
            // radioButton_Screen
            // 
            this.radioButton_Screen.AutoEllipsis = true;
            this.radioButton_Screen.Location = new System.Drawing.Point(200, 20);
            this.radioButton_Screen.Name = "radioButton_Screen";
            this.radioButton_Screen.Size = new System.Drawing.Size(80, 16);
            this.radioButton_Screen.TabIndex = 5;
            this.radioButton_Screen.Text = "全屏";
            this.radioButton_Screen.UseVisualStyleBackColor = true;
            this.radioButton_Screen.CheckedChanged += new System.EventHandler(this.radioButton_Screen_CheckedChanged);
            // 
            // radioButton_Cabinet
            // 
            this.radioButton_Cabinet.AutoEllipsis = true;
            this.radioButton_Cabinet.Checked = true;
            this.radioButton_Cabinet.Location = new System.Drawing.Point(100, 20);
            this.radioButton_Cabinet.Name = "radioButton_Cabinet";
            this.radioButton_Cabinet.Size = new System.Drawing.Size(80, 16);
            this.radioButton_Cabinet.TabIndex = 5;
            this.radioButton_Cabinet.TabStop = true;
            this.radioButton_Cabinet.Text = "箱体";
            this.radioButton_Cabinet.UseVisualStyleBackColor = true;
            this.radioButton_Cabinet.CheckedChanged += new System.EventHandler(this.radioButton_Cabinet_CheckedChanged);
            // 
            // textBox_DbPath
            // 
            this.textBox_DbPath.Location = new System.Drawing.Point(100, 42);
            this.textBox_DbPath.Name = "textBox_DbPath";
            this.textBox_DbPath.ReadOnly = true;
            this.textBox_DbPath.Size = new System.Drawing.Size(170, 21);
            this.textBox_DbPath.TabIndex = 1;
            // 
            // button_Reset
            // 
            this.button_Reset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Reset.AutoEllipsis = true;
            this.button_Reset.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_Reset.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.button_Reset.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.button_Reset.ButtonClickColor = System.Drawing.Color.Green;
            this.button_Reset.ButtonCornorRadius = 5;
            this.button_Reset.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.button_Reset.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.button_Reset.ForeColor = System.Drawing.Color.Black;
            this.button_Reset.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_Reset.IsButtonFoucs = false;
            this.button_Reset.Location = new System.Drawing.Point(269, 12);
            this.button_Reset.Name = "button_Reset";
            this.button_Reset.Size = new System.Drawing.Size(61, 23);
            this.button_Reset.TabIndex = 162;
            this.button_Reset.Text = "重置";
            this.button_Reset.Transparency = 50;
            this.button_Reset.UseVisualStyleBackColor = false;
            this.button_Reset.Click += new System.EventHandler(this.button_Reset_Click);
            // 
            // groupBox
            // 
            this.groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox.Controls.Add(this.panel_Advance);
            this.groupBox.Controls.Add(this.button_Reset);
            this.groupBox.Controls.Add(this.panel_CoefSet);
            this.groupBox.Controls.Add(this.button1);
            this.groupBox.Controls.Add(this.label_SelectedPoint);
            this.groupBox.Controls.Add(this.panel1);
            this.groupBox.Controls.Add(this.panel_ColorSelect);
            this.groupBox.Enabled = false;
            this.groupBox.Location = new System.Drawing.Point(999, 251);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(339, 418);
            this.groupBox.TabIndex = 2;
            this.groupBox.TabStop = false;
            // 
            // panel_Advance
            // 
            this.panel_Advance.Controls.Add(this.textBox_CoefB);
            this.panel_Advance.Controls.Add(this.textBox_CoefG);
            this.panel_Advance.Controls.Add(this.textBox_CoefR);
            this.panel_Advance.Controls.Add(this.label_BlueCoefAvg);
            this.panel_Advance.Controls.Add(this.label_GreenCoefAvg);
            this.panel_Advance.Controls.Add(this.label_RedCoefAvg);
            this.panel_Advance.Controls.Add(this.label_NameB);
            this.panel_Advance.Controls.Add(this.label_NameG);
            this.panel_Advance.Controls.Add(this.label_NameR);
            this.panel_Advance.Controls.Add(this.button_SubtractB);
            this.panel_Advance.Controls.Add(this.button_SubtractG);
            this.panel_Advance.Controls.Add(this.button_SubtractR);
            this.panel_Advance.Controls.Add(this.colorSlider_coefB);
            this.panel_Advance.Controls.Add(this.button_AddB);
            this.panel_Advance.Controls.Add(this.colorSlider_coefG);
            this.panel_Advance.Controls.Add(this.button_AddG);
            this.panel_Advance.Controls.Add(this.linkLabel_AvgCoefB);
            this.panel_Advance.Controls.Add(this.colorSlider_coefR);
            this.panel_Advance.Controls.Add(this.linkLabel_AvgCoefG);
            this.panel_Advance.Controls.Add(this.button_AddR);
            this.panel_Advance.Controls.Add(this.linkLabel_AvgCoefR);
            this.panel_Advance.Location = new System.Drawing.Point(6, 276);
            this.panel_Advance.Name = "panel_Advance";
            this.panel_Advance.Size = new System.Drawing.Size(327, 134);
            this.panel_Advance.TabIndex = 0;
            this.panel_Advance.Visible = false;
            // 
            // textBox_CoefB
            // 
            this.textBox_CoefB.Location = new System.Drawing.Point(268, 89);
            this.textBox_CoefB.Name = "textBox_CoefB";
            this.textBox_CoefB.Size = new System.Drawing.Size(48, 21);
            this.textBox_CoefB.TabIndex = 165;
            this.textBox_CoefB.TextChanged += new System.EventHandler(this.textBox_CoefB_TextChanged);
            this.textBox_CoefB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_Coef_KeyPress);
            this.textBox_CoefB.Leave += new System.EventHandler(this.textBox_CoefB_Leave);
            // 
            // textBox_CoefG
            // 
            this.textBox_CoefG.Location = new System.Drawing.Point(268, 48);
            this.textBox_CoefG.Name = "textBox_CoefG";
            this.textBox_CoefG.Size = new System.Drawing.Size(48, 21);
            this.textBox_CoefG.TabIndex = 165;
            this.textBox_CoefG.TextChanged += new System.EventHandler(this.textBox_CoefG_TextChanged);
            this.textBox_CoefG.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_Coef_KeyPress);
            this.textBox_CoefG.Leave += new System.EventHandler(this.textBox_CoefG_Leave);
            // 
            // textBox_CoefR
            // 
            this.textBox_CoefR.Location = new System.Drawing.Point(268, 7);
            this.textBox_CoefR.Name = "textBox_CoefR";
            this.textBox_CoefR.Size = new System.Drawing.Size(48, 21);
            this.textBox_CoefR.TabIndex = 165;
            this.textBox_CoefR.TextChanged += new System.EventHandler(this.textBox_CoefR_TextChanged);
            this.textBox_CoefR.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_Coef_KeyPress);
            this.textBox_CoefR.Leave += new System.EventHandler(this.textBox_CoefR_Leave);
            // 
            // label_BlueCoefAvg
            // 
            this.label_BlueCoefAvg.AutoSize = true;
            this.label_BlueCoefAvg.Location = new System.Drawing.Point(181, 112);
            this.label_BlueCoefAvg.Name = "label_BlueCoefAvg";
            this.label_BlueCoefAvg.Size = new System.Drawing.Size(23, 12);
            this.label_BlueCoefAvg.TabIndex = 164;
            this.label_BlueCoefAvg.Text = "---";
            // 
            // label_GreenCoefAvg
            // 
            this.label_GreenCoefAvg.AutoSize = true;
            this.label_GreenCoefAvg.Location = new System.Drawing.Point(181, 71);
            this.label_GreenCoefAvg.Name = "label_GreenCoefAvg";
            this.label_GreenCoefAvg.Size = new System.Drawing.Size(23, 12);
            this.label_GreenCoefAvg.TabIndex = 164;
            this.label_GreenCoefAvg.Text = "---";
            // 
            // label_RedCoefAvg
            // 
            this.label_RedCoefAvg.AutoSize = true;
            this.label_RedCoefAvg.Location = new System.Drawing.Point(181, 30);
            this.label_RedCoefAvg.Name = "label_RedCoefAvg";
            this.label_RedCoefAvg.Size = new System.Drawing.Size(23, 12);
            this.label_RedCoefAvg.TabIndex = 164;
            this.label_RedCoefAvg.Text = "---";
            // 
            // label_NameB
            // 
            this.label_NameB.AutoSize = true;
            this.label_NameB.Location = new System.Drawing.Point(10, 92);
            this.label_NameB.Name = "label_NameB";
            this.label_NameB.Size = new System.Drawing.Size(29, 12);
            this.label_NameB.TabIndex = 164;
            this.label_NameB.Text = "R-B:";
            // 
            // label_NameG
            // 
            this.label_NameG.AutoSize = true;
            this.label_NameG.Location = new System.Drawing.Point(10, 51);
            this.label_NameG.Name = "label_NameG";
            this.label_NameG.Size = new System.Drawing.Size(29, 12);
            this.label_NameG.TabIndex = 164;
            this.label_NameG.Text = "R-G:";
            // 
            // label_NameR
            // 
            this.label_NameR.AutoSize = true;
            this.label_NameR.Location = new System.Drawing.Point(10, 10);
            this.label_NameR.Name = "label_NameR";
            this.label_NameR.Size = new System.Drawing.Size(29, 12);
            this.label_NameR.TabIndex = 164;
            this.label_NameR.Text = "R-R:";
            // 
            // button_SubtractB
            // 
            this.button_SubtractB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_SubtractB.BackgroundImage")));
            this.button_SubtractB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_SubtractB.FlatAppearance.BorderSize = 0;
            this.button_SubtractB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_SubtractB.Location = new System.Drawing.Point(46, 88);
            this.button_SubtractB.Name = "button_SubtractB";
            this.button_SubtractB.Size = new System.Drawing.Size(20, 20);
            this.button_SubtractB.TabIndex = 160;
            this.button_SubtractB.UseVisualStyleBackColor = true;
            this.button_SubtractB.Click += new System.EventHandler(this.button_SubtractB_Click);
            // 
            // button_SubtractG
            // 
            this.button_SubtractG.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_SubtractG.BackgroundImage")));
            this.button_SubtractG.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_SubtractG.FlatAppearance.BorderSize = 0;
            this.button_SubtractG.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_SubtractG.Location = new System.Drawing.Point(46, 47);
            this.button_SubtractG.Name = "button_SubtractG";
            this.button_SubtractG.Size = new System.Drawing.Size(20, 20);
            this.button_SubtractG.TabIndex = 160;
            this.button_SubtractG.UseVisualStyleBackColor = true;
            this.button_SubtractG.Click += new System.EventHandler(this.button_SubtractG_Click);
            // 
            // button_SubtractR
            // 
            this.button_SubtractR.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_SubtractR.BackgroundImage")));
            this.button_SubtractR.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_SubtractR.FlatAppearance.BorderSize = 0;
            this.button_SubtractR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_SubtractR.Location = new System.Drawing.Point(46, 6);
            this.button_SubtractR.Name = "button_SubtractR";
            this.button_SubtractR.Size = new System.Drawing.Size(20, 20);
            this.button_SubtractR.TabIndex = 160;
            this.button_SubtractR.UseVisualStyleBackColor = true;
            this.button_SubtractR.Click += new System.EventHandler(this.button_SubtractR_Click);
            // 
            // colorSlider_coefB
            // 
            this.colorSlider_coefB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.colorSlider_coefB.BackColor = System.Drawing.Color.Transparent;
            this.colorSlider_coefB.BarInnerColor = System.Drawing.Color.LightSkyBlue;
            this.colorSlider_coefB.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.colorSlider_coefB.ElapsedInnerColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_coefB.ElapsedOuterColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_coefB.LargeChange = ((uint)(1u));
            this.colorSlider_coefB.Location = new System.Drawing.Point(70, 86);
            this.colorSlider_coefB.Maximum = 512;
            this.colorSlider_coefB.MouseWheelBarPartitions = 40;
            this.colorSlider_coefB.Name = "colorSlider_coefB";
            this.colorSlider_coefB.Size = new System.Drawing.Size(166, 24);
            this.colorSlider_coefB.SmallChange = ((uint)(1u));
            this.colorSlider_coefB.TabIndex = 163;
            this.colorSlider_coefB.Text = "colorSlider1";
            this.colorSlider_coefB.ThumbRoundRectSize = new System.Drawing.Size(6, 8);
            this.colorSlider_coefB.ThumbSize = 10;
            this.colorSlider_coefB.Value = _maxRowCount;
            this.colorSlider_coefB.ValueChanged += new System.EventHandler(this.colorSlider_coefB_ValueChanged);
            // 
            // button_AddB
            // 
            this.button_AddB.BackColor = System.Drawing.SystemColors.Control;
            this.button_AddB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_AddB.BackgroundImage")));
            this.button_AddB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_AddB.FlatAppearance.BorderSize = 0;
            this.button_AddB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_AddB.Location = new System.Drawing.Point(242, 88);
            this.button_AddB.Name = "button_AddB";
            this.button_AddB.Size = new System.Drawing.Size(20, 20);
            this.button_AddB.TabIndex = 162;
            this.button_AddB.UseVisualStyleBackColor = false;
            this.button_AddB.Click += new System.EventHandler(this.button_AddB_Click);
            // 
            // colorSlider_coefG
            // 
            this.colorSlider_coefG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.colorSlider_coefG.BackColor = System.Drawing.Color.Transparent;
            this.colorSlider_coefG.BarInnerColor = System.Drawing.Color.LightSkyBlue;
            this.colorSlider_coefG.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.colorSlider_coefG.ElapsedInnerColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_coefG.ElapsedOuterColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_coefG.LargeChange = ((uint)(1u));
            this.colorSlider_coefG.Location = new System.Drawing.Point(70, 45);
            this.colorSlider_coefG.Maximum = 512;
            this.colorSlider_coefG.MouseWheelBarPartitions = 40;
            this.colorSlider_coefG.Name = "colorSlider_coefG";
            this.colorSlider_coefG.Size = new System.Drawing.Size(166, 24);
            this.colorSlider_coefG.SmallChange = ((uint)(1u));
            this.colorSlider_coefG.TabIndex = 163;
            this.colorSlider_coefG.Text = "colorSlider1";
            this.colorSlider_coefG.ThumbRoundRectSize = new System.Drawing.Size(6, 8);
            this.colorSlider_coefG.ThumbSize = 10;
            this.colorSlider_coefG.Value = _maxRowCount;
            this.colorSlider_coefG.ValueChanged += new System.EventHandler(this.colorSlider_coefG_ValueChanged);
            // 
            // button_AddG
            // 
            this.button_AddG.BackColor = System.Drawing.SystemColors.Control;
            this.button_AddG.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_AddG.BackgroundImage")));
            this.button_AddG.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_AddG.FlatAppearance.BorderSize = 0;
            this.button_AddG.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_AddG.Location = new System.Drawing.Point(242, 47);
            this.button_AddG.Name = "button_AddG";
            this.button_AddG.Size = new System.Drawing.Size(20, 20);
            this.button_AddG.TabIndex = 162;
            this.button_AddG.UseVisualStyleBackColor = false;
            this.button_AddG.Click += new System.EventHandler(this.button_AddG_Click);
            // 
            // linkLabel_AvgCoefB
            // 
            this.linkLabel_AvgCoefB.AutoEllipsis = true;
            this.linkLabel_AvgCoefB.Location = new System.Drawing.Point(94, 111);
            this.linkLabel_AvgCoefB.Name = "linkLabel_AvgCoefB";
            this.linkLabel_AvgCoefB.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.linkLabel_AvgCoefB.Size = new System.Drawing.Size(81, 12);
            this.linkLabel_AvgCoefB.TabIndex = 2;
            this.linkLabel_AvgCoefB.TabStop = true;
            this.linkLabel_AvgCoefB.Text = "平均值";
            this.linkLabel_AvgCoefB.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_AvgCoefB_LinkClicked);
            // 
            // colorSlider_coefR
            // 
            this.colorSlider_coefR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.colorSlider_coefR.BackColor = System.Drawing.Color.Transparent;
            this.colorSlider_coefR.BarInnerColor = System.Drawing.Color.LightSkyBlue;
            this.colorSlider_coefR.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.colorSlider_coefR.ElapsedInnerColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_coefR.ElapsedOuterColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_coefR.LargeChange = ((uint)(1u));
            this.colorSlider_coefR.Location = new System.Drawing.Point(70, 4);
            this.colorSlider_coefR.Maximum = 512;
            this.colorSlider_coefR.MouseWheelBarPartitions = 40;
            this.colorSlider_coefR.Name = "colorSlider_coefR";
            this.colorSlider_coefR.Size = new System.Drawing.Size(166, 24);
            this.colorSlider_coefR.SmallChange = ((uint)(1u));
            this.colorSlider_coefR.TabIndex = 163;
            this.colorSlider_coefR.Text = "colorSlider1";
            this.colorSlider_coefR.ThumbRoundRectSize = new System.Drawing.Size(6, 8);
            this.colorSlider_coefR.ThumbSize = 10;
            this.colorSlider_coefR.Value = _maxRowCount;
            this.colorSlider_coefR.ValueChanged += new System.EventHandler(this.colorSlider_coefR_ValueChanged);
            // 
            // linkLabel_AvgCoefG
            // 
            this.linkLabel_AvgCoefG.AutoEllipsis = true;
            this.linkLabel_AvgCoefG.Location = new System.Drawing.Point(94, 70);
            this.linkLabel_AvgCoefG.Name = "linkLabel_AvgCoefG";
            this.linkLabel_AvgCoefG.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.linkLabel_AvgCoefG.Size = new System.Drawing.Size(81, 12);
            this.linkLabel_AvgCoefG.TabIndex = 2;
            this.linkLabel_AvgCoefG.TabStop = true;
            this.linkLabel_AvgCoefG.Text = "平均值";
            this.linkLabel_AvgCoefG.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_AvgCoefG_LinkClicked);
            // 
            // button_AddR
            // 
            this.button_AddR.BackColor = System.Drawing.SystemColors.Control;
            this.button_AddR.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_AddR.BackgroundImage")));
            this.button_AddR.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_AddR.FlatAppearance.BorderSize = 0;
            this.button_AddR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_AddR.Location = new System.Drawing.Point(242, 6);
            this.button_AddR.Name = "button_AddR";
            this.button_AddR.Size = new System.Drawing.Size(20, 20);
            this.button_AddR.TabIndex = 162;
            this.button_AddR.UseVisualStyleBackColor = false;
            this.button_AddR.Click += new System.EventHandler(this.button_AddR_Click);
            // 
            // linkLabel_AvgCoefR
            // 
            this.linkLabel_AvgCoefR.AutoEllipsis = true;
            this.linkLabel_AvgCoefR.Location = new System.Drawing.Point(94, 29);
            this.linkLabel_AvgCoefR.Name = "linkLabel_AvgCoefR";
            this.linkLabel_AvgCoefR.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.linkLabel_AvgCoefR.Size = new System.Drawing.Size(81, 12);
            this.linkLabel_AvgCoefR.TabIndex = 2;
            this.linkLabel_AvgCoefR.TabStop = true;
            this.linkLabel_AvgCoefR.Text = "平均值";
            this.linkLabel_AvgCoefR.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_AvgCoefR_LinkClicked);
            // 
            // panel_CoefSet
            // 
            this.panel_CoefSet.Controls.Add(this.label_CoefZoom);
            this.panel_CoefSet.Controls.Add(this.colorSlider_coef);
            this.panel_CoefSet.Controls.Add(this.linkLabel_AvgCoef);
            this.panel_CoefSet.Controls.Add(this.label_AvgCoefRed);
            this.panel_CoefSet.Controls.Add(this.label_AvgCoefGreen);
            this.panel_CoefSet.Controls.Add(this.button_Add);
            this.panel_CoefSet.Controls.Add(this.label_AvgCoefBlue);
            this.panel_CoefSet.Controls.Add(this.button_Subtract);
            this.panel_CoefSet.Location = new System.Drawing.Point(6, 276);
            this.panel_CoefSet.Name = "panel_CoefSet";
            this.panel_CoefSet.Size = new System.Drawing.Size(327, 134);
            this.panel_CoefSet.TabIndex = 22;
            // 
            // label_CoefZoom
            // 
            this.label_CoefZoom.AutoSize = true;
            this.label_CoefZoom.Location = new System.Drawing.Point(293, 44);
            this.label_CoefZoom.Name = "label_CoefZoom";
            this.label_CoefZoom.Size = new System.Drawing.Size(29, 12);
            this.label_CoefZoom.TabIndex = 164;
            this.label_CoefZoom.Text = "100%";
            // 
            // colorSlider_coef
            // 
            this.colorSlider_coef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.colorSlider_coef.BackColor = System.Drawing.Color.Transparent;
            this.colorSlider_coef.BarInnerColor = System.Drawing.Color.LightSkyBlue;
            this.colorSlider_coef.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.colorSlider_coef.ElapsedInnerColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_coef.ElapsedOuterColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_coef.LargeChange = ((uint)(1u));
            this.colorSlider_coef.Location = new System.Drawing.Point(30, 35);
            this.colorSlider_coef.MouseWheelBarPartitions = 40;
            this.colorSlider_coef.Name = "colorSlider_coef";
            this.colorSlider_coef.Size = new System.Drawing.Size(231, 24);
            this.colorSlider_coef.SmallChange = ((uint)(1u));
            this.colorSlider_coef.TabIndex = 163;
            this.colorSlider_coef.Text = "colorSlider1";
            this.colorSlider_coef.ThumbRoundRectSize = new System.Drawing.Size(6, 8);
            this.colorSlider_coef.ThumbSize = 10;
            this.colorSlider_coef.ValueChanged += new System.EventHandler(this.colorSlider_coef_ValueChanged);
            // 
            // linkLabel_AvgCoef
            // 
            this.linkLabel_AvgCoef.AutoEllipsis = true;
            this.linkLabel_AvgCoef.Location = new System.Drawing.Point(83, 68);
            this.linkLabel_AvgCoef.Name = "linkLabel_AvgCoef";
            this.linkLabel_AvgCoef.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.linkLabel_AvgCoef.Size = new System.Drawing.Size(81, 12);
            this.linkLabel_AvgCoef.TabIndex = 2;
            this.linkLabel_AvgCoef.TabStop = true;
            this.linkLabel_AvgCoef.Text = "平均值";
            this.linkLabel_AvgCoef.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_AvgCoef_LinkClicked);
            // 
            // label_AvgCoefRed
            // 
            this.label_AvgCoefRed.AutoSize = true;
            this.label_AvgCoefRed.Location = new System.Drawing.Point(81, 90);
            this.label_AvgCoefRed.Name = "label_AvgCoefRed";
            this.label_AvgCoefRed.Size = new System.Drawing.Size(35, 12);
            this.label_AvgCoefRed.TabIndex = 6;
            this.label_AvgCoefRed.Text = "R:---";
            // 
            // label_AvgCoefGreen
            // 
            this.label_AvgCoefGreen.AutoSize = true;
            this.label_AvgCoefGreen.Location = new System.Drawing.Point(126, 90);
            this.label_AvgCoefGreen.Name = "label_AvgCoefGreen";
            this.label_AvgCoefGreen.Size = new System.Drawing.Size(35, 12);
            this.label_AvgCoefGreen.TabIndex = 6;
            this.label_AvgCoefGreen.Text = "G:---";
            // 
            // button_Add
            // 
            this.button_Add.BackColor = System.Drawing.SystemColors.Control;
            this.button_Add.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_Add.BackgroundImage")));
            this.button_Add.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_Add.FlatAppearance.BorderSize = 0;
            this.button_Add.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_Add.Location = new System.Drawing.Point(267, 40);
            this.button_Add.Name = "button_Add";
            this.button_Add.Size = new System.Drawing.Size(20, 20);
            this.button_Add.TabIndex = 162;
            this.button_Add.UseVisualStyleBackColor = false;
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // label_AvgCoefBlue
            // 
            this.label_AvgCoefBlue.AutoSize = true;
            this.label_AvgCoefBlue.Location = new System.Drawing.Point(171, 90);
            this.label_AvgCoefBlue.Name = "label_AvgCoefBlue";
            this.label_AvgCoefBlue.Size = new System.Drawing.Size(35, 12);
            this.label_AvgCoefBlue.TabIndex = 6;
            this.label_AvgCoefBlue.Text = "B:---";
            // 
            // button_Subtract
            // 
            this.button_Subtract.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_Subtract.BackgroundImage")));
            this.button_Subtract.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_Subtract.FlatAppearance.BorderSize = 0;
            this.button_Subtract.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_Subtract.Location = new System.Drawing.Point(8, 38);
            this.button_Subtract.Name = "button_Subtract";
            this.button_Subtract.Size = new System.Drawing.Size(20, 20);
            this.button_Subtract.TabIndex = 160;
            this.button_Subtract.UseVisualStyleBackColor = true;
            this.button_Subtract.Click += new System.EventHandler(this.button_Subtract_Click);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.Control;
            this.button1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button1.BackgroundImage")));
            this.button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(447, 315);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(20, 20);
            this.button1.TabIndex = 161;
            this.button1.UseVisualStyleBackColor = false;
            // 
            // label_SelectedPoint
            // 
            this.label_SelectedPoint.AutoEllipsis = true;
            this.label_SelectedPoint.Location = new System.Drawing.Point(10, 23);
            this.label_SelectedPoint.Name = "label_SelectedPoint";
            this.label_SelectedPoint.Size = new System.Drawing.Size(53, 12);
            this.label_SelectedPoint.TabIndex = 1;
            this.label_SelectedPoint.Text = "已选灯点";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.dataGridView_SelectedPoint);
            this.panel1.Location = new System.Drawing.Point(6, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(327, 232);
            this.panel1.TabIndex = 0;
            // 
            // dataGridView_SelectedPoint
            // 
            this.dataGridView_SelectedPoint.AllowUserToAddRows = false;
            this.dataGridView_SelectedPoint.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_SelectedPoint.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView_SelectedPoint.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView_SelectedPoint.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.select,
            this.number,
            this.colNo,
            this.rowNo,
            this.rCoef,
            this.gCoef,
            this.bCoef});
            this.dataGridView_SelectedPoint.Location = new System.Drawing.Point(3, 2);
            this.dataGridView_SelectedPoint.Name = "dataGridView_SelectedPoint";
            this.dataGridView_SelectedPoint.RowHeadersVisible = false;
            this.dataGridView_SelectedPoint.RowTemplate.Height = 23;
            this.dataGridView_SelectedPoint.Size = new System.Drawing.Size(321, 225);
            this.dataGridView_SelectedPoint.TabIndex = 0;
            this.dataGridView_SelectedPoint.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_SelectedPoint_CellValueChanged);
            this.dataGridView_SelectedPoint.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_SelectedPoint_DataError);
            // 
            // select
            // 
            this.select.FillWeight = 79.35548F;
            this.select.HeaderText = "";
            this.select.Name = "select";
            this.select.TrueValue = "True";
            // 
            // number
            // 
            this.number.FillWeight = 124.7033F;
            this.number.HeaderText = "序号";
            this.number.Name = "number";
            this.number.ReadOnly = true;
            // 
            // colNo
            // 
            this.colNo.FillWeight = 97.20342F;
            this.colNo.HeaderText = "列号";
            this.colNo.Name = "colNo";
            this.colNo.ReadOnly = true;
            // 
            // rowNo
            // 
            this.rowNo.FillWeight = 98.66631F;
            this.rowNo.HeaderText = "行号";
            this.rowNo.Name = "rowNo";
            this.rowNo.ReadOnly = true;
            // 
            // rCoef
            // 
            this.rCoef.FillWeight = 99.49239F;
            this.rCoef.HeaderText = "红";
            this.rCoef.Name = "rCoef";
            this.rCoef.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // gCoef
            // 
            this.gCoef.FillWeight = 99.55334F;
            this.gCoef.HeaderText = "绿";
            this.gCoef.Name = "gCoef";
            this.gCoef.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // bCoef
            // 
            this.bCoef.FillWeight = 101.0258F;
            this.bCoef.HeaderText = "蓝";
            this.bCoef.Name = "bCoef";
            this.bCoef.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel_ColorSelect
            // 
            this.panel_ColorSelect.Controls.Add(this.radioButton_Blue);
            this.panel_ColorSelect.Controls.Add(this.radioButton_Red);
            this.panel_ColorSelect.Controls.Add(this.radioButton_Green);
            this.panel_ColorSelect.Location = new System.Drawing.Point(124, 12);
            this.panel_ColorSelect.Name = "panel_ColorSelect";
            this.panel_ColorSelect.Size = new System.Drawing.Size(138, 25);
            this.panel_ColorSelect.TabIndex = 4;
            this.panel_ColorSelect.Visible = false;
            // 
            // radioButton_Blue
            // 
            this.radioButton_Blue.BackColor = System.Drawing.Color.AliceBlue;
            this.radioButton_Blue.Image = global::LightspotCorrectionTool.Properties.Resources.B;
            this.radioButton_Blue.Location = new System.Drawing.Point(94, 2);
            this.radioButton_Blue.Name = "radioButton_Blue";
            this.radioButton_Blue.Size = new System.Drawing.Size(35, 20);
            this.radioButton_Blue.TabIndex = 4;
            this.radioButton_Blue.Text = "  ";
            this.radioButton_Blue.UseVisualStyleBackColor = false;
            this.radioButton_Blue.CheckedChanged += new System.EventHandler(this.radioButton_Color_CheckedChanged);
            // 
            // radioButton_Red
            // 
            this.radioButton_Red.BackColor = System.Drawing.Color.AliceBlue;
            this.radioButton_Red.Checked = true;
            this.radioButton_Red.Image = global::LightspotCorrectionTool.Properties.Resources.R;
            this.radioButton_Red.Location = new System.Drawing.Point(4, 2);
            this.radioButton_Red.Name = "radioButton_Red";
            this.radioButton_Red.Size = new System.Drawing.Size(35, 20);
            this.radioButton_Red.TabIndex = 4;
            this.radioButton_Red.TabStop = true;
            this.radioButton_Red.Text = "  ";
            this.radioButton_Red.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_Red.UseVisualStyleBackColor = false;
            this.radioButton_Red.CheckedChanged += new System.EventHandler(this.radioButton_Color_CheckedChanged);
            // 
            // radioButton_Green
            // 
            this.radioButton_Green.BackColor = System.Drawing.Color.AliceBlue;
            this.radioButton_Green.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radioButton_Green.Image = global::LightspotCorrectionTool.Properties.Resources.G;
            this.radioButton_Green.Location = new System.Drawing.Point(49, 2);
            this.radioButton_Green.Name = "radioButton_Green";
            this.radioButton_Green.Size = new System.Drawing.Size(35, 20);
            this.radioButton_Green.TabIndex = 4;
            this.radioButton_Green.Text = "  ";
            this.radioButton_Green.UseVisualStyleBackColor = false;
            this.radioButton_Green.CheckedChanged += new System.EventHandler(this.radioButton_Color_CheckedChanged);
            // 
            // groupBox_ScreenSelect
            // 
            this.groupBox_ScreenSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_ScreenSelect.Controls.Add(this.label_Lum);
            this.groupBox_ScreenSelect.Controls.Add(this.label_ScreenLum);
            this.groupBox_ScreenSelect.Controls.Add(this.colorSlider_Lum);
            this.groupBox_ScreenSelect.Controls.Add(this.label_ScreenLoation);
            this.groupBox_ScreenSelect.Controls.Add(this.label_Screen);
            this.groupBox_ScreenSelect.Controls.Add(this.comboBox_SelectScreen);
            this.groupBox_ScreenSelect.Controls.Add(this.button_SubtractAdd);
            this.groupBox_ScreenSelect.Controls.Add(this.radioButton_MainScreen);
            this.groupBox_ScreenSelect.Controls.Add(this.button_SubtractLum);
            this.groupBox_ScreenSelect.Controls.Add(this.radioButton_ExtendScreen);
            this.groupBox_ScreenSelect.Location = new System.Drawing.Point(5, 0);
            this.groupBox_ScreenSelect.Name = "groupBox_ScreenSelect";
            this.groupBox_ScreenSelect.Size = new System.Drawing.Size(339, 84);
            this.groupBox_ScreenSelect.TabIndex = 3;
            this.groupBox_ScreenSelect.TabStop = false;
            this.groupBox_ScreenSelect.Text = "显示屏设置";
            // 
            // label_Lum
            // 
            this.label_Lum.AutoSize = true;
            this.label_Lum.Location = new System.Drawing.Point(279, 62);
            this.label_Lum.Name = "label_Lum";
            this.label_Lum.Size = new System.Drawing.Size(23, 12);
            this.label_Lum.TabIndex = 164;
            this.label_Lum.Text = "30%";
            // 
            // label_ScreenLum
            // 
            this.label_ScreenLum.AutoEllipsis = true;
            this.label_ScreenLum.Location = new System.Drawing.Point(17, 62);
            this.label_ScreenLum.Name = "label_ScreenLum";
            this.label_ScreenLum.Size = new System.Drawing.Size(65, 12);
            this.label_ScreenLum.TabIndex = 7;
            this.label_ScreenLum.Text = "打屏亮度：";
            // 
            // colorSlider_Lum
            // 
            this.colorSlider_Lum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.colorSlider_Lum.BackColor = System.Drawing.Color.Transparent;
            this.colorSlider_Lum.BarInnerColor = System.Drawing.Color.LightSkyBlue;
            this.colorSlider_Lum.BorderRoundRectSize = new System.Drawing.Size(8, 8);
            this.colorSlider_Lum.ElapsedInnerColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_Lum.ElapsedOuterColor = System.Drawing.SystemColors.Highlight;
            this.colorSlider_Lum.LargeChange = ((uint)(1u));
            this.colorSlider_Lum.Location = new System.Drawing.Point(116, 56);
            this.colorSlider_Lum.MouseWheelBarPartitions = 40;
            this.colorSlider_Lum.Name = "colorSlider_Lum";
            this.colorSlider_Lum.Size = new System.Drawing.Size(135, 24);
            this.colorSlider_Lum.SmallChange = ((uint)(1u));
            this.colorSlider_Lum.TabIndex = 163;
            this.colorSlider_Lum.Text = "colorSlider1";
            this.colorSlider_Lum.ThumbRoundRectSize = new System.Drawing.Size(6, 8);
            this.colorSlider_Lum.ThumbSize = 10;
            this.colorSlider_Lum.Value = 30;
            this.colorSlider_Lum.ValueChanged += new System.EventHandler(this.colorSlider_Lum_ValueChanged);
            // 
            // label_ScreenLoation
            // 
            this.label_ScreenLoation.AutoEllipsis = true;
            this.label_ScreenLoation.Location = new System.Drawing.Point(17, 38);
            this.label_ScreenLoation.Name = "label_ScreenLoation";
            this.label_ScreenLoation.Size = new System.Drawing.Size(65, 12);
            this.label_ScreenLoation.TabIndex = 7;
            this.label_ScreenLoation.Text = "打屏位置：";
            // 
            // label_Screen
            // 
            this.label_Screen.AutoEllipsis = true;
            this.label_Screen.Location = new System.Drawing.Point(17, 16);
            this.label_Screen.Name = "label_Screen";
            this.label_Screen.Size = new System.Drawing.Size(53, 12);
            this.label_Screen.TabIndex = 7;
            this.label_Screen.Text = "显示屏：";
            // 
            // comboBox_SelectScreen
            // 
            this.comboBox_SelectScreen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_SelectScreen.FormattingEnabled = true;
            this.comboBox_SelectScreen.Location = new System.Drawing.Point(97, 13);
            this.comboBox_SelectScreen.Name = "comboBox_SelectScreen";
            this.comboBox_SelectScreen.Size = new System.Drawing.Size(215, 20);
            this.comboBox_SelectScreen.TabIndex = 3;
            this.comboBox_SelectScreen.SelectedValueChanged += new System.EventHandler(this.comboBox_SelectScreen_SelectedValueChanged);
            // 
            // button_SubtractAdd
            // 
            this.button_SubtractAdd.BackColor = System.Drawing.SystemColors.Control;
            this.button_SubtractAdd.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_SubtractAdd.BackgroundImage")));
            this.button_SubtractAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_SubtractAdd.FlatAppearance.BorderSize = 0;
            this.button_SubtractAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_SubtractAdd.Location = new System.Drawing.Point(254, 58);
            this.button_SubtractAdd.Name = "button_SubtractAdd";
            this.button_SubtractAdd.Size = new System.Drawing.Size(20, 20);
            this.button_SubtractAdd.TabIndex = 162;
            this.button_SubtractAdd.UseVisualStyleBackColor = false;
            this.button_SubtractAdd.Click += new System.EventHandler(this.button_SubtractAdd_Click);
            // 
            // radioButton_MainScreen
            // 
            this.radioButton_MainScreen.AutoEllipsis = true;
            this.radioButton_MainScreen.Checked = true;
            this.radioButton_MainScreen.Location = new System.Drawing.Point(97, 38);
            this.radioButton_MainScreen.Name = "radioButton_MainScreen";
            this.radioButton_MainScreen.Size = new System.Drawing.Size(90, 16);
            this.radioButton_MainScreen.TabIndex = 5;
            this.radioButton_MainScreen.TabStop = true;
            this.radioButton_MainScreen.Text = "主显示器";
            this.radioButton_MainScreen.UseVisualStyleBackColor = true;
            this.radioButton_MainScreen.CheckedChanged += new System.EventHandler(this.radioButton_MainScreen_CheckedChanged);
            // 
            // button_SubtractLum
            // 
            this.button_SubtractLum.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_SubtractLum.BackgroundImage")));
            this.button_SubtractLum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.button_SubtractLum.FlatAppearance.BorderSize = 0;
            this.button_SubtractLum.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_SubtractLum.Location = new System.Drawing.Point(95, 58);
            this.button_SubtractLum.Name = "button_SubtractLum";
            this.button_SubtractLum.Size = new System.Drawing.Size(20, 20);
            this.button_SubtractLum.TabIndex = 160;
            this.button_SubtractLum.UseVisualStyleBackColor = true;
            this.button_SubtractLum.Click += new System.EventHandler(this.button_SubtractLum_Click);
            // 
            // radioButton_ExtendScreen
            // 
            this.radioButton_ExtendScreen.AutoEllipsis = true;
            this.radioButton_ExtendScreen.Location = new System.Drawing.Point(198, 38);
            this.radioButton_ExtendScreen.Name = "radioButton_ExtendScreen";
            this.radioButton_ExtendScreen.Size = new System.Drawing.Size(90, 16);
            this.radioButton_ExtendScreen.TabIndex = 5;
            this.radioButton_ExtendScreen.Text = "扩展显示器";
            this.radioButton_ExtendScreen.UseVisualStyleBackColor = true;
            this.radioButton_ExtendScreen.CheckedChanged += new System.EventHandler(this.radioButton_ExtendScreen_CheckedChanged);
            // 
            // button_Topology
            // 
            this.button_Topology.AutoEllipsis = true;
            this.button_Topology.BackColor = System.Drawing.SystemColors.Highlight;
            this.button_Topology.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Topology.Location = new System.Drawing.Point(2, 16);
            this.button_Topology.Name = "button_Topology";
            this.button_Topology.Size = new System.Drawing.Size(90, 23);
            this.button_Topology.TabIndex = 15;
            this.button_Topology.Text = "拓扑图";
            this.button_Topology.UseVisualStyleBackColor = false;
            this.button_Topology.Click += new System.EventHandler(this.button_Topology_Click);
            // 
            // button_Simulation
            // 
            this.button_Simulation.AutoEllipsis = true;
            this.button_Simulation.BackColor = System.Drawing.SystemColors.ControlDark;
            this.button_Simulation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Simulation.Location = new System.Drawing.Point(92, 16);
            this.button_Simulation.Name = "button_Simulation";
            this.button_Simulation.Size = new System.Drawing.Size(90, 23);
            this.button_Simulation.TabIndex = 15;
            this.button_Simulation.Text = "仿真图";
            this.button_Simulation.UseVisualStyleBackColor = false;
            this.button_Simulation.Click += new System.EventHandler(this.button_Simulation_Click);
            // 
            // checkBox_ShowNo
            // 
            this.checkBox_ShowNo.AutoEllipsis = true;
            this.checkBox_ShowNo.Checked = true;
            this.checkBox_ShowNo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_ShowNo.Location = new System.Drawing.Point(12, 8);
            this.checkBox_ShowNo.Name = "checkBox_ShowNo";
            this.checkBox_ShowNo.Size = new System.Drawing.Size(72, 16);
            this.checkBox_ShowNo.TabIndex = 0;
            this.checkBox_ShowNo.Text = "显示编号";
            this.checkBox_ShowNo.UseVisualStyleBackColor = true;
            this.checkBox_ShowNo.CheckedChanged += new System.EventHandler(this.checkBox_ShowNo_CheckedChanged);
            // 
            // checkBox_ShowBorder
            // 
            this.checkBox_ShowBorder.AutoEllipsis = true;
            this.checkBox_ShowBorder.Checked = true;
            this.checkBox_ShowBorder.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_ShowBorder.Location = new System.Drawing.Point(90, 8);
            this.checkBox_ShowBorder.Name = "checkBox_ShowBorder";
            this.checkBox_ShowBorder.Size = new System.Drawing.Size(72, 16);
            this.checkBox_ShowBorder.TabIndex = 0;
            this.checkBox_ShowBorder.Text = "显示边框";
            this.checkBox_ShowBorder.UseVisualStyleBackColor = true;
            this.checkBox_ShowBorder.CheckedChanged += new System.EventHandler(this.checkBox_ShowBorder_CheckedChanged);
            // 
            // button_UpLoad
            // 
            this.button_UpLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_UpLoad.AutoEllipsis = true;
            this.button_UpLoad.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_UpLoad.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.button_UpLoad.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.button_UpLoad.ButtonClickColor = System.Drawing.Color.Green;
            this.button_UpLoad.ButtonCornorRadius = 5;
            this.button_UpLoad.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.button_UpLoad.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.button_UpLoad.Enabled = false;
            this.button_UpLoad.ForeColor = System.Drawing.Color.Black;
            this.button_UpLoad.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_UpLoad.IsButtonFoucs = false;
            this.button_UpLoad.Location = new System.Drawing.Point(36, 669);
            this.button_UpLoad.Name = "button_UpLoad";
            this.button_UpLoad.Size = new System.Drawing.Size(75, 30);
            this.button_UpLoad.TabIndex = 164;
            this.button_UpLoad.Text = "上传";
            this.button_UpLoad.Transparency = 50;
            this.button_UpLoad.UseVisualStyleBackColor = false;
            this.button_UpLoad.Click += new System.EventHandler(this.button_UpLoad_Click);
            // 
            // button_Solidify
            // 
            this.button_Solidify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Solidify.AutoEllipsis = true;
            this.button_Solidify.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_Solidify.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.button_Solidify.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.button_Solidify.ButtonClickColor = System.Drawing.Color.Green;
            this.button_Solidify.ButtonCornorRadius = 5;
            this.button_Solidify.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.button_Solidify.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.button_Solidify.Enabled = false;
            this.button_Solidify.ForeColor = System.Drawing.Color.Black;
            this.button_Solidify.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_Solidify.IsButtonFoucs = false;
            this.button_Solidify.Location = new System.Drawing.Point(142, 669);
            this.button_Solidify.Name = "button_Solidify";
            this.button_Solidify.Size = new System.Drawing.Size(75, 30);
            this.button_Solidify.TabIndex = 165;
            this.button_Solidify.Text = "固化";
            this.button_Solidify.Transparency = 50;
            this.button_Solidify.UseVisualStyleBackColor = false;
            this.button_Solidify.Click += new System.EventHandler(this.button_Solidify_Click);
            // 
            // button_Save
            // 
            this.button_Save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Save.AutoEllipsis = true;
            this.button_Save.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_Save.BottonActivatedColor = System.Drawing.Color.LimeGreen;
            this.button_Save.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
            this.button_Save.ButtonClickColor = System.Drawing.Color.Green;
            this.button_Save.ButtonCornorRadius = 5;
            this.button_Save.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
            this.button_Save.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
            this.button_Save.Enabled = false;
            this.button_Save.ForeColor = System.Drawing.Color.Black;
            this.button_Save.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_Save.IsButtonFoucs = false;
            this.button_Save.Location = new System.Drawing.Point(252, 669);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(75, 30);
            this.button_Save.TabIndex = 166;
            this.button_Save.Text = "保存数据库";
            this.button_Save.Transparency = 50;
            this.button_Save.UseVisualStyleBackColor = false;
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.button_Save);
            this.panel2.Controls.Add(this.button_Solidify);
            this.panel2.Controls.Add(this.button_UpLoad);
            this.panel2.Controls.Add(this.groupBox_ScreenSelect);
            this.panel2.Controls.Add(this.groupBox_DataBase);
            this.panel2.Location = new System.Drawing.Point(997, 5);
            this.panel2.Name = "panel2";
            this.panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.panel2.Size = new System.Drawing.Size(350, 702);
            this.panel2.TabIndex = 21;
            // 
            // button_CoefSet
            // 
            this.button_CoefSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_CoefSet.AutoEllipsis = true;
            this.button_CoefSet.BackColor = System.Drawing.SystemColors.Highlight;
            this.button_CoefSet.Enabled = false;
            this.button_CoefSet.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_CoefSet.Location = new System.Drawing.Point(1003, 236);
            this.button_CoefSet.Name = "button_CoefSet";
            this.button_CoefSet.Size = new System.Drawing.Size(75, 23);
            this.button_CoefSet.TabIndex = 15;
            this.button_CoefSet.Text = "系数调整";
            this.button_CoefSet.UseVisualStyleBackColor = false;
            this.button_CoefSet.Click += new System.EventHandler(this.button_CoefSet_Click);
            // 
            // button_AdvanceSet
            // 
            this.button_AdvanceSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_AdvanceSet.AutoEllipsis = true;
            this.button_AdvanceSet.BackColor = System.Drawing.SystemColors.ControlDark;
            this.button_AdvanceSet.Enabled = false;
            this.button_AdvanceSet.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_AdvanceSet.Location = new System.Drawing.Point(1078, 236);
            this.button_AdvanceSet.Name = "button_AdvanceSet";
            this.button_AdvanceSet.Size = new System.Drawing.Size(75, 23);
            this.button_AdvanceSet.TabIndex = 15;
            this.button_AdvanceSet.Text = "高级调整";
            this.button_AdvanceSet.UseVisualStyleBackColor = false;
            this.button_AdvanceSet.Click += new System.EventHandler(this.button_AdvanceSet_Click);
            // 
            // panel_Simulation
            // 
            this.panel_Simulation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Simulation.Controls.Add(this.button_RectSelect);
            this.panel_Simulation.Controls.Add(this.button_PointSelect);
            this.panel_Simulation.Controls.Add(this.button_Clear);
            this.panel_Simulation.Controls.Add(this.button_Revocation);
            this.panel_Simulation.Controls.Add(this.button_CircleSelect);
            this.panel_Simulation.Controls.Add(this.label1);
            this.panel_Simulation.Controls.Add(this.label7);
            this.panel_Simulation.Controls.Add(this.label8);
            this.panel_Simulation.Location = new System.Drawing.Point(735, 6);
            this.panel_Simulation.Name = "panel_Simulation";
            this.panel_Simulation.Size = new System.Drawing.Size(191, 33);
            this.panel_Simulation.TabIndex = 22;
            this.panel_Simulation.Visible = false;
            // 
            // button_RectSelect
            // 
            this.button_RectSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_RectSelect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_RectSelect.BackgroundImage")));
            this.button_RectSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_RectSelect.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_RectSelect.ForeColor = System.Drawing.Color.SteelBlue;
            this.button_RectSelect.Location = new System.Drawing.Point(43, 1);
            this.button_RectSelect.Name = "button_RectSelect";
            this.button_RectSelect.Size = new System.Drawing.Size(30, 30);
            this.button_RectSelect.TabIndex = 20;
            this.button_RectSelect.UseVisualStyleBackColor = true;
            this.button_RectSelect.Click += new System.EventHandler(this.button_RectSelect_Click);
            // 
            // button_PointSelect
            // 
            this.button_PointSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_PointSelect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_PointSelect.BackgroundImage")));
            this.button_PointSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_PointSelect.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_PointSelect.ForeColor = System.Drawing.Color.SteelBlue;
            this.button_PointSelect.Location = new System.Drawing.Point(7, 1);
            this.button_PointSelect.Name = "button_PointSelect";
            this.button_PointSelect.Size = new System.Drawing.Size(30, 30);
            this.button_PointSelect.TabIndex = 20;
            this.button_PointSelect.UseVisualStyleBackColor = true;
            this.button_PointSelect.Click += new System.EventHandler(this.button_PointSelect_Click);
            // 
            // button_Clear
            // 
            this.button_Clear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Clear.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_Clear.BackgroundImage")));
            this.button_Clear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_Clear.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_Clear.ForeColor = System.Drawing.Color.SteelBlue;
            this.button_Clear.Location = new System.Drawing.Point(153, 1);
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.Size = new System.Drawing.Size(30, 30);
            this.button_Clear.TabIndex = 20;
            this.button_Clear.UseVisualStyleBackColor = true;
            this.button_Clear.Click += new System.EventHandler(this.button_Clear_Click);
            // 
            // button_Revocation
            // 
            this.button_Revocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Revocation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_Revocation.BackgroundImage")));
            this.button_Revocation.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_Revocation.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_Revocation.ForeColor = System.Drawing.Color.SteelBlue;
            this.button_Revocation.Location = new System.Drawing.Point(117, 1);
            this.button_Revocation.Name = "button_Revocation";
            this.button_Revocation.Size = new System.Drawing.Size(30, 30);
            this.button_Revocation.TabIndex = 20;
            this.button_Revocation.UseVisualStyleBackColor = true;
            this.button_Revocation.Click += new System.EventHandler(this.button_Revocation_Click);
            this.button_Revocation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_Revocation_MouseDown);
            // 
            // button_CircleSelect
            // 
            this.button_CircleSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_CircleSelect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_CircleSelect.BackgroundImage")));
            this.button_CircleSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_CircleSelect.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_CircleSelect.ForeColor = System.Drawing.Color.SteelBlue;
            this.button_CircleSelect.Location = new System.Drawing.Point(79, 1);
            this.button_CircleSelect.Name = "button_CircleSelect";
            this.button_CircleSelect.Size = new System.Drawing.Size(30, 30);
            this.button_CircleSelect.TabIndex = 20;
            this.button_CircleSelect.UseVisualStyleBackColor = true;
            this.button_CircleSelect.Click += new System.EventHandler(this.button_CircleSelect_Click);
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(924, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(2, 20);
            this.label1.TabIndex = 26;
            // 
            // label7
            // 
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label7.Location = new System.Drawing.Point(850, 10);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(2, 20);
            this.label7.TabIndex = 28;
            // 
            // label8
            // 
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label8.Location = new System.Drawing.Point(887, 10);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(2, 20);
            this.label8.TabIndex = 29;
            // 
            // label5
            // 
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.Location = new System.Drawing.Point(163, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(2, 20);
            this.label5.TabIndex = 25;
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(82, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(2, 20);
            this.label2.TabIndex = 27;
            // 
            // panel_Topology
            // 
            this.panel_Topology.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Topology.Controls.Add(this.checkBox_ShowBorder);
            this.panel_Topology.Controls.Add(this.label10);
            this.panel_Topology.Controls.Add(this.checkBox_ShowNo);
            this.panel_Topology.Controls.Add(this.label2);
            this.panel_Topology.Controls.Add(this.checkBox2);
            this.panel_Topology.Controls.Add(this.label5);
            this.panel_Topology.Controls.Add(this.label9);
            this.panel_Topology.Location = new System.Drawing.Point(758, 8);
            this.panel_Topology.Name = "panel_Topology";
            this.panel_Topology.Size = new System.Drawing.Size(169, 31);
            this.panel_Topology.TabIndex = 30;
            // 
            // label10
            // 
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label10.Location = new System.Drawing.Point(82, 4);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(2, 20);
            this.label10.TabIndex = 27;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox2.Location = new System.Drawing.Point(12, 8);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(72, 16);
            this.checkBox2.TabIndex = 0;
            this.checkBox2.Text = "显示编号";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox_ShowNo_CheckedChanged);
            // 
            // label9
            // 
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label9.Location = new System.Drawing.Point(163, 4);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(2, 20);
            this.label9.TabIndex = 25;
            // 
            // button_ZoomIn
            // 
            this.button_ZoomIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_ZoomIn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_ZoomIn.BackgroundImage")));
            this.button_ZoomIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_ZoomIn.Location = new System.Drawing.Point(961, 6);
            this.button_ZoomIn.Name = "button_ZoomIn";
            this.button_ZoomIn.Size = new System.Drawing.Size(30, 30);
            this.button_ZoomIn.TabIndex = 19;
            this.button_ZoomIn.UseVisualStyleBackColor = true;
            this.button_ZoomIn.Click += new System.EventHandler(this.button_ZoomIn_Click);
            // 
            // button_ZoomOut
            // 
            this.button_ZoomOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_ZoomOut.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_ZoomOut.BackgroundImage")));
            this.button_ZoomOut.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_ZoomOut.Location = new System.Drawing.Point(929, 6);
            this.button_ZoomOut.Name = "button_ZoomOut";
            this.button_ZoomOut.Size = new System.Drawing.Size(30, 30);
            this.button_ZoomOut.TabIndex = 18;
            this.button_ZoomOut.UseVisualStyleBackColor = true;
            this.button_ZoomOut.Click += new System.EventHandler(this.button_ZoomOut_Click);
            // 
            // Form_LightspotCorrection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(1350, 710);
            this.Controls.Add(this.button_AdvanceSet);
            this.Controls.Add(this.button_CoefSet);
            this.Controls.Add(this.panel_Simulation);
            this.Controls.Add(this.button_ZoomIn);
            this.Controls.Add(this.button_ZoomOut);
            this.Controls.Add(this.button_Simulation);
            this.Controls.Add(this.button_Topology);
            this.Controls.Add(this.groupBox);
            this.Controls.Add(this.panel_Background);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel_Topology);
            this.Name = "Form_LightspotCorrection";
            this.Text = "亮点修正";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_LightspotCorrection_FormClosing);
            this.Load += new System.EventHandler(this.Form_Main_Load);
            this.panel_Background.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Topology)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Simulate)).EndInit();
            this.groupBox_DataBase.ResumeLayout(false);
            this.groupBox_DataBase.PerformLayout();
            this.panel_CabinetSelect.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            this.panel_Advance.ResumeLayout(false);
            this.panel_Advance.PerformLayout();
            this.panel_CoefSet.ResumeLayout(false);
            this.panel_CoefSet.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_SelectedPoint)).EndInit();
            this.panel_ColorSelect.ResumeLayout(false);
            this.groupBox_ScreenSelect.ResumeLayout(false);
            this.groupBox_ScreenSelect.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel_Simulation.ResumeLayout(false);
            this.panel_Topology.ResumeLayout(false);
            this.panel_Topology.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}

/*
 * Implements a window for correcting individual LED lamps. It keeps per-lamp correction
 * coefficients in a flat ushort array with nine values per lamp, where slots 0, 4 and 8 serve as
 * the red, green and blue main values. coefManage derives per-slot maxima and trimmed averages
 * from that array, and these set the adjustment sliders and the colour scale of the simulation
 * picture. DrawTopologyImage outlines and numbers the cabinets of the screen. DrawBackgroundImage
 * paints the chosen cabinet's coefficients one square per lamp, and DrawSimulateImage overlays the
 * selected lamps in black. A rectangle or ellipse selection is applied only after the Tab_Affirm
 * callback reports confirmation. coefManage has to run before DrawBackgroundImage, because drawing
 * divides by m_uMaxCoef, which starts at all zeros.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.UI;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using SyveTra.GigabitSystem.SupperDisplayConstruct;
using System.Threading;
using Nova.Control;
using HardwareFunctionManager;
using SyveTra.GigabitSystem.Log;
using MB.Controls;
using Nova.Drawing;
using SyveTra.GigabitSystem.MonitorClientManager;
using Nova.Resource.Language;
using Nova.Message;
using SyveTra.Message.Client;
using System.Collections;
using SyveTra.CorrectionProtocol;
using System.Runtime.InteropServices;
using SyveTra.GigabitSystem.Correction;
using SyveTra.Message;
using Nova.IO.Port;
using SyveTra.GigabitSystem;

namespace LightspotCorrectionTool
{
    /// <summary>
    /// 亮点校正主窗口
    /// </summary>
    public partial class Form_LightspotCorrection : Form, SyveTra.GigabitSystem.Common.ILCTFunctionForm
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Form_LightspotCorrection()
        {
            // Only builds the controls, so the proxy, display lists and coefficient manager stay
            // null and the confirmation callback of _tabAffirm is not wired.
            InitializeComponent();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Form_LightspotCorrection(ILCTServerBaseProxy proxy, Dictionary<string, List<ILEDDisplayInfo>> allCommPortLedDisplayDic,
            List<PhysicalDisplayInfo> phyDisplayInfoList, string selectedPortName)
        {
            // The caller's collections are stored as references before the designer code runs, so
            // they are already set when InitializeComponent attaches any handlers.
            _proxy = proxy;
            _allCommPortLedDisplayDic = allCommPortLedDisplayDic;
            _phyDisplayInfoList = phyDisplayInfoList;
            _selectedPortName = selectedPortName;
            InitializeComponent();
            // Runs after InitializeComponent, so the form's controls already exist when the
            // adjuster is attached to the form.
            _fontAdjuster = new FontAdjuster();
            _fontAdjuster.Attach(this);
            // Routes the confirm or cancel answer of the selection panel to onAffirmRect; without
            // it a drawn rectangle or ellipse would never turn into selected lamps.
            _tabAffirm.onAffirmEvent = new AffirmEvent(onAffirmRect);
            // The confirmation panel starts hidden; onAffirmRect hides it again through
            // AffirmShow(false) after each answer.
            _tabAffirm.Hide();
            // The coefficient manager shares the same server proxy that was passed in, so both
            // talk to the same connection.
            _coefManger = new CorrectionManager(proxy);
        }

        #region [私有字段]

        #region [自定义字段]

        /// <summary>
        /// 显示屏行数的最大值
        /// </summary>
        private const int _maxRowCount = 256;
        /// <summary>
        /// 点坐标和系数（序数）的对应关系
        /// </summary>
        private System.Collections.Hashtable _hashtable;

        /// <summary>
        /// Kept alongside _endPoint as a pair of points on the form; no method in this section
        /// reads or writes either one.
        /// </summary>
        private System.Drawing.Point _startPoint;

        private System.Drawing.Point _endPoint;

        /// <summary>
        /// 最大系数
        /// </summary>
        private const ushort U_MAX_COEF = 2457;
        /// <summary>
        /// 屏体名称
        /// </summary>
        private string _screenName;
        #endregion

        #region [设计器自动生成字段]
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel_Background;
        private System.Windows.Forms.GroupBox groupBox_DataBase;
        private System.Windows.Forms.TextBox textBox_DbPath;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.LinkLabel linkLabel_AvgCoef;
        private System.Windows.Forms.Label label_SelectedPoint;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dataGridView_SelectedPoint;
        private System.Windows.Forms.ComboBox comboBox_CabinetSelect;
        private System.Windows.Forms.GroupBox groupBox_ScreenSelect;
        private System.Windows.Forms.RadioButton radioButton_Red;
        private System.Windows.Forms.RadioButton radioButton_Green;
        private System.Windows.Forms.RadioButton radioButton_Blue;
        private System.Windows.Forms.Button button_Topology;
        private System.Windows.Forms.Button button_Simulation;
        private System.Windows.Forms.Label label_DbType;
        private System.Windows.Forms.RadioButton radioButton_Screen;
        private System.Windows.Forms.RadioButton radioButton_Cabinet;
        private System.Windows.Forms.Label label_CabinetSelect;
        private System.Windows.Forms.Label label_LoadDb;
        private System.Windows.Forms.Label label_AvgCoefRed;
        private System.Windows.Forms.Label label_ScreenLoation;
        private System.Windows.Forms.Label label_Screen;
        private System.Windows.Forms.ComboBox comboBox_SelectScreen;
        private System.Windows.Forms.RadioButton radioButton_MainScreen;
        private System.Windows.Forms.RadioButton radioButton_ExtendScreen;
        private ColorSlider colorSlider_coef;
        private System.Windows.Forms.Button button_Add;
        private System.Windows.Forms.Button button_Subtract;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button_Clear;
        private System.Windows.Forms.Button button_ZoomIn;
        private System.Windows.Forms.Button button_ZoomOut;
        private System.Windows.Forms.CheckBox checkBox_ShowBorder;
        private System.Windows.Forms.CheckBox checkBox_ShowNo;
        private Nova.Control.CrystalButton button_ReadCabinetCoef;
        private Nova.Control.CrystalButton button_Reset;
        private Nova.Control.CrystalButton button_UpLoad;
        private Nova.Control.CrystalButton button_Solidify;
        private Nova.Control.CrystalButton button_Save;
        private System.Windows.Forms.Panel panel_CabinetSelect;
        private PictureBox_doubleBuffer pictureBox_Simulate;
        private PictureBox_doubleBuffer pictureBox_Topology;
        private System.Windows.Forms.Label label_AvgCoefBlue;
        private System.Windows.Forms.Label label_AvgCoefGreen;
        private  System.Windows.Forms.Label label_CoefZoom;
        private CrystalButton crystalButton_Browse;
        private Button button_PointSelect;
        private Button button_RectSelect;
        private Button button_CircleSelect;
        private Button button_Revocation;
        private Panel panel2;
        private Label label_ScreenLum;
        private Label label_Lum;
        private ColorSlider colorSlider_Lum;
        private Button button_SubtractAdd;
        private Button button_SubtractLum;
        private Button button_CoefSet;
        private Button button_AdvanceSet;
        private Panel panel_CoefSet;
        private Panel panel_Advance;
        private TextBox textBox_CoefB;
        private TextBox textBox_CoefG;
        private TextBox textBox_CoefR;
        private Label label_BlueCoefAvg;
        private Label label_GreenCoefAvg;
        private Label label_RedCoefAvg;
        private Label label_NameB;
        private Label label_NameG;
        private Label label_NameR;
        private Button button_SubtractB;
        private Button button_SubtractG;
        private Button button_SubtractR;
        private ColorSlider colorSlider_coefB;
        private Button button_AddB;
        private ColorSlider colorSlider_coefG;
        private Button button_AddG;
        private LinkLabel linkLabel_AvgCoefB;
        private ColorSlider colorSlider_coefR;
        private LinkLabel linkLabel_AvgCoefG;
        private Button button_AddR;
        private LinkLabel linkLabel_AvgCoefR;
        private Panel panel_ColorSelect;
        private Panel panel_Simulation;
        private Label label5;
        private Label label1;
        private Label label2;
        private Label label7;
        private Label label8;
        private Panel panel_Topology;
        private Label label10;
        private CheckBox checkBox2;
        private Label label9;
        private DataGridViewCheckBoxColumn select;
        private DataGridViewTextBoxColumn number;
        private DataGridViewTextBoxColumn colNo;
        private DataGridViewTextBoxColumn rowNo;
        private DataGridViewTextBoxColumn rCoef;
        private DataGridViewTextBoxColumn gCoef;
        private DataGridViewTextBoxColumn bCoef;
        #endregion
        #endregion

        #region [私有成员]

        /// <summary>
        /// Server proxy handed in by the caller; the form keeps the reference and passes it on to
        /// the CorrectionManager.
        /// </summary>
        private ILCTServerBaseProxy _proxy = null;
        /// <summary>
        /// 字典<串口名，显示屏列表>
        /// </summary>
        private Dictionary<string, List<ILEDDisplayInfo>> _allCommPortLedDisplayDic = null;
        /// <summary>
        /// 物理屏列表
        /// </summary>
        private List<PhysicalDisplayInfo> _phyDisplayInfoList = null;
        /// <summary>
        /// 显示屏列表
        /// </summary>
        private List<ILEDDisplayInfo> _ledDisplayList = null;
        /// <summary>
        /// 箱体系数参数信息列表，GridView已经加载的信息
        /// </summary>
        private List<LastGammaBright> _lastInfoList = new List<LastGammaBright>();
        /// <summary>
        /// 选中的串口名称
        /// </summary>
        private string _selectedPortName = string.Empty;

        private bool _isUseLct = false;

        /// <summary>
        /// 已加载数据库
        /// </summary>
        private bool _isLoadDb = false;

        /// <summary>
        /// 箱体拓扑列表
        /// </summary>
        private List<ScanBoardRegionInfo> _lstScanBoardRegionInfo = null;
        /// <summary>
        /// 已选择要校正的箱体
        /// </summary>
        int _iSelectedScanBoard = 0;

        /// <summary>
        /// 已选择的屏
        /// </summary>
        int _iSelectScreen = 0;

        /// <summary>
        /// 系数数据
        /// </summary>
        private ushort[] _coefsDB = null;
        /// <summary>
        /// 系数数据
        /// </summary>
        private ushort[] _coefsNew = null;
        /// <summary>
        /// 上传系数数据
        /// </summary>
        private ushort[] _coefsUpload = null;
        /// <summary>
        /// 颜色
        /// </summary>
        private SolidBrush m_solidBrush = new SolidBrush(Color.Red);
        /// <summary>
        /// 每个灯电，模拟图上所占的边长
        /// </summary>
        private int m_iSideLength = 3;
        /// <summary>
        /// 图片缩放比率
        /// </summary>
        private float _fTopologyZoom = 1f;
        /// <summary>
        /// 显示屏每行对应的系数个数
        /// </summary>
        private int m_iRows = 0;
        /// <summary>
        /// 显示屏每列对应的系数个数
        /// </summary>
        private int m_iCols = 0;
        /// <summary>
        /// 提示信息
        /// </summary>
        private ToolTip m_toolTip = new ToolTip();
        /// <summary>
        /// 提示信息内容
        /// </summary>
        private string m_strTipMessage = string.Empty;
        /// <summary>
        /// 红绿蓝三色的最大系数
        /// </summary>
        private ushort[] m_uMaxCoef = new ushort[9];
        /// <summary>
        /// 红绿蓝三色的平均系数
        /// </summary>
        private ushort[] m_uAvgCoef = new ushort[9];
        /// <summary>
        /// 系数改变记录
        /// </summary>
        private List<CoefChange> _lstCoefChange = new List<CoefChange>();
        /// <summary>
        /// 选择颜色
        /// </summary>
        private int m_iColor = 3;
        /// <summary>
        /// 选中颜色索引
        /// </summary>
        private int m_iColorIndex = 0;

        /// <summary>
        /// 选中红色
        /// </summary>
        private int m_iSubColorRed = 0;
        /// <summary>
        /// 选中绿色
        /// </summary>
        private int m_iSubColorGreen = 4;
        /// <summary>
        /// 选中蓝色
        /// </summary>
        private int m_iSubColorBlue = 8;
        /// <summary>
        /// 选中点坐标[行号，结点数量]
        /// </summary>
        Dictionary<Point, int> _dicSelectedPoint = new Dictionary<Point, int>();

        /// <summary>
        /// 选中点坐标[箱体序列号[行号，结点数量]]
        /// </summary>
        List<Dictionary<Point, int>> _lstSelectedPoint = new List<Dictionary<Point, int>>();
        /// <summary>
        /// 最大返回时间
        /// </summary>
        private int _iMaxReturnTime = 6;
        /// <summary>
        /// 屏的列数
        /// </summary>
        private int _iScreenCols = 0;
        /// <summary>
        /// 屏的行数
        /// </summary>
        private int _iScreenRows = 0;
        /// <summary>
        /// 拓扑图
        /// </summary>
        private Bitmap _topologyImage = null;
        /// <summary>
        /// 模拟图
        /// </summary>
        private Bitmap _simulateImage = null;

        /// <summary>
        /// 窗口拓扑图
        /// </summary>
        private Bitmap _displayImage = null;

        /// <summary>
        /// 拓扑图
        /// </summary>
        private bool _isTopologyUI = true;

        /// <summary>
        /// 是否显示cabinet的数据 true：cabinet false 屏体
        /// </summary>
        private bool _isCabinetDb = true;

        /// <summary>
        /// 显示窗体
        /// </summary>
        private Form_Display _frmDisplay = new Form_Display();

        /// <summary>
        /// 箱体name 用于显示提示
        /// </summary>
        private string _strCabinetName = string.Empty;

        /// <summary>
        /// DVI校正系数上传器对象
        /// </summary>
        private DVICoefficientUpload _dviUploader = null;

        /// <summary>
        /// 进度条窗体
        /// </summary>
        private Form_Processing _frmProcessing = null;

        /// <summary>
        /// 消息出路完成信号
        /// </summary>
        private AutoResetEvent _autoResetEvent = new AutoResetEvent(false);

        /// <summary>Gamma值</summary>
        private List<byte> _lstGamma = null;
        /// <summary>系数是否编辑过</summary>
        private bool _isEditData = false;
        /// <summary> 1366*768分辨率font自处理 </summary>
        private FontAdjuster _fontAdjuster = null;
        /// <summary> 多语言资源文件路径 </summary>
        private string _languageFilePath = string.Empty;

        /// <summary>
        /// 设置gamma是否成功
        /// </summary>
        private bool _isSetGammaSuccessFul = true;

        /// <summary>
        /// 执行操作次数
        /// </summary>
        private int _iCountSetGamma = 0;

        /// <summary>
        /// 选择类型
        /// </summary>
        private SelectType _selectType = SelectType.Point;

        /// <summary>
        /// 是否正在框选
        /// </summary>
        private bool _isSimulateMouseDown = false;

        /// <summary>
        /// 选择确认对象
        /// </summary>
        private Tab_Affirm _tabAffirm = new Tab_Affirm();

        /// <summary>
        /// 选择框
        /// </summary>
        private Rectangle _selectRect = new Rectangle();

        /// <summary>
        /// Selection rectangle in lamp units, relative to the simulation region; rectSelect clamps
        /// it to that region and then shifts it by the region's X and Y into screen coordinates.
        /// </summary>
        private Rectangle _selectLightRect = new Rectangle();
        #endregion
        #region [调节相关]

        /// <summary>
        /// 颜色调节条初始值
        /// </summary>
        private int[] _iColorSlider = new int[] { 256, -1, -1, -1, 256, -1, -1, -1, 256 };

        /// <summary>
        /// 红绿蓝三色的最大系数
        /// </summary>
        private int[] _maxColorSlider = new int[] { 2457, 512, 512, 512, 2457, 512, 512, 512, 2457 };

        /// <summary>
        /// 红绿蓝三色的最小系数
        /// </summary>
        private int[] _minColorSlider = new int[9];
        /// <summary>
        /// 最大提升系数
        /// </summary>
        private int _iMaxColorSlider = 100;

        /// <summary>
        /// 中间点
        /// </summary>
        private int _iMiddleColorSlider = 50;

        /// <summary>
        /// 系数是否发生变化
        /// </summary>
        private bool _isCoefChange = false;

        /// <summary>
        /// 系数是否为die,兼容之前版本的数据库
        /// </summary>
        private bool _isV4DB = false;

        /// <summary>
        /// 记录读取到的亮度
        /// </summary>
        private byte _tempReadBright = 255;

        /// <summary>
        /// 校正系数管理
        /// </summary>
        private CorrectionManager _coefManger = null;

        /// <summary>
        /// 最大点数
        /// </summary>
        private int _maxPointCount = 4194304;

        #endregion

        #region [翻译相关]
        /// <summary>
        /// Message texts with their default values, used by the message boxes and progress
        /// captions; str_Title and str_RecoveryFail are the pair shown when drawing the simulation
        /// throws.
        /// </summary>
        private string str_Title = "提示";
        private string str_NoScreen = "未检测到显示屏信息，请先配屏！";
        private string str_InvalidDB = "加载数据库失败，可能原因：&#x000A;1.无效的数据库文件；&#x000A;2.数据库文件被占用；&#x000A;3.校正系数缺失；&#x000A;4.数据库类型不匹配。";
        private string str_ErrScreen = "数据库与屏体数据不一致！";
        private string str_NoChange = "没有系数发生改变！";
        private string str_UnloadDB = "请先加载数据库！";
        private string str_IsClearData = "所有已选择的灯点将会取消选择，但不会重置系数，请确认！";
        private string str_LoadingDb = "正在加载数据库...";
        private string str_SavingDb = "正在保存数据...";
        private string str_SolidifingCoef = "正在固化系数...";
        private string str_Uploadding = "正在上传系数...";

        private string str_ApplyAllCabinets = "应用到所有箱体？";

        private string str_ScreenChange = "已载入的数据将被清除，请重新加载数据库！";
        private string str_DbTypeChange = "已载入的数据将被清除，请重新加载数据库！";

        private string str_UploadSuccessful = "上传系数成功！";
        private string str_UploadFailed = "上传系数失败！";

        private string str_RecoveryFail = "操作失败!";

        /// <summary>
        /// 固化成功
        /// </summary>
        private string str_SolidifySuccessful = "固化成功！";
        
        /// <summary>
        /// 固化失败
        /// </summary>
        private string str_SolidifyFailed = "固化失败！";

        /// <summary>
        /// 保存数据库成功
        /// </summary>
        private string str_SaveDBSuccessful = "数据库保存成功！";
        
        /// <summary>
        /// 保存数据库失败
        /// </summary>
        private string str_SaveDBFailed = "数据库保存失败！";

        /// <summary>
        /// Default captions for the coefficient columns of the selected-point grid: number, column,
        /// row and the three colour coefficients.
        /// </summary>
        private string str_Number = "Number";
        private string str_ColNo = "Col";
        private string str_RowNo = "Row";
        private string str_RCoef = "Red";
        private string str_GCoef = "Green";
        private string str_BCoef = "Blue";

        /// <summary>
        /// Texts for setting the gamma value: one is shown while it runs, the other warns that
        /// real-time adjustment is affected when it fails.
        /// </summary>
        private string str_SettingGamma = "正在设置Gamma值...";
        private string str_SetGammaFailed = "gamma值设置失败，将影响亮点实时调节效果！";
        #endregion
        #region [公开成员]
        /// <summary>
        /// Public hooks the owner assigns; they start as null, so the owner has to set them before
        /// they are invoked.
        /// </summary>
        public delegate int SetScreenLum(int screenIndex, int lumLevel);
        public delegate void StartLightspotCorrection();

        public delegate void CloseLightspotCorrection();


        /// <summary>
        /// 设置屏体亮度
        /// </summary>
        public SetScreenLum setScreenLum = null;

        /// <summary>
        /// 发送开启亮点校正命令
        /// </summary>
        public StartLightspotCorrection StartCorrectionhandle = null;

        /// <summary>
        /// 发送关闭亮点校正命令
        /// </summary>
        public CloseLightspotCorrection CloseCorrectionhandle = null;

        /// <summary>是否调节了滑块</summary>
        private bool _isColorSliderChange = false;
        #endregion

        #region Dll导入
        /// <summary>
        /// 打开Gamma文件
        /// </summary>
        /// <param name="GammaOutput">Gamma输出内容</param>
        /// <param name="nRefreshRate">刷新率</param>
        /// <returns></returns>
        [DllImport("IcnGamma.dll", CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int CalibrationGamma(int* GammaOutput, int nRefreshRate);
        #endregion

        #region [选择相关]
        /// <summary>
        /// 框选确认回调
        /// </summary>
        /// <param name="isAffirm">是否确认</param>
        private void onAffirmRect(bool isAffirm)
        {
            // The callback can arrive from another thread, so it re-posts itself with BeginInvoke
            // onto the UI thread and returns at once; the rest then runs later on the form's own
            // thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new AffirmEvent(onAffirmRect), isAffirm);
                return;
            }
            // The rectangle drawn on the display form is removed whether the selection was
            // confirmed or cancelled.
            if (_frmDisplay != null)
            {
                _frmDisplay.removeRect();
            }
            // Lamps are added only on confirmation; a cancelled selection just clears the drawn
            // frame.
            if (isAffirm)
            {
                rectSelect();
            }
            // Zeroing the size hides the rubber-band frame on the next repaint that Invalidate
            // triggers.
            _selectRect.Width = 0;
            _selectRect.Height = 0;
            pictureBox_Simulate.Invalidate();
            AffirmShow(false);
        }

        /// <summary>
        /// 按矩形或椭圆选择灯点
        /// </summary>
        private void rectSelect()
        {
            // A zero width or height means a click rather than a drag, so no area selection is
            // made.
            if (_selectLightRect.Width == 0 || _selectLightRect.Height == 0)
            {
                return;
            }
            Rectangle simulateRect = new Rectangle();
            // getSimulateRect supplies the simulation region in screen lamp coordinates; without
            // it the selection cannot be mapped, so nothing is selected.
            if (!getSimulateRect(ref simulateRect))
            {
                return;
            }
            // The loops below include both ends (x <= Width), so the width is capped at the region
            // width minus X minus 1 to keep the last column inside. Example: region width 64, X =
            // 60 and Width = 10 give min(10, 3) = 3, and x runs 0..3, which covers columns 60..63.
            _selectLightRect.Width = Math.Min(_selectLightRect.Width, simulateRect.Width - _selectLightRect.X - 1);
            _selectLightRect.Height = Math.Min(_selectLightRect.Height, simulateRect.Height - _selectLightRect.Y - 1);
            // After clamping, the rectangle is shifted from region-relative to whole-screen lamp
            // coordinates by the region's origin.
            _selectLightRect.X += simulateRect.X;
            _selectLightRect.Y += simulateRect.Y;
            List<Point> points = new List<Point>();
            // A rectangle selection takes every lamp inside the inclusive bounds, (Width + 1) *
            // (Height + 1) points; a 2 by 3 rectangle yields 12.
            if (_selectType == SelectType.Rect)
            {
                for (int x = 0; x <= _selectLightRect.Width; x++)
                {
                    for (int y = 0; y <= _selectLightRect.Height; y++)
                    {
                        points.Add(new Point(_selectLightRect.X + x, _selectLightRect.Y + y));
                    }
                }
            }
            else if (_selectType == SelectType.Circle)
            {
                // The centre uses integer halves, so an odd size rounds down. Width 7 starting at
                // X = 10 gives centreX = 13 and a horizontal radius of 3.
                int centreX = _selectLightRect.X + _selectLightRect.Width / 2;
                int centreY = _selectLightRect.Y + _selectLightRect.Height / 2;
                for (int x = 0; x <= _selectLightRect.Width; x++)
                {
                    for (int y = 0; y <= _selectLightRect.Height; y++)
                    {
                        // Each lamp in the bounding box is kept only if it passes the integer
                        // ellipse test against the half-width and half-height radii.
                        if (IsPixelInEllipse(_selectLightRect.X + x, _selectLightRect.Y + y, centreX, centreY,
                            _selectLightRect.Width / 2, _selectLightRect.Height / 2))
                        {
                            points.Add(new Point(_selectLightRect.X + x, _selectLightRect.Y + y));
                        }
                    }
                }
                // Trims single-lamp spikes at the four extremes that make a small ellipse look
                // pointed.
                removeEdge(_selectLightRect, ref points);
            }
            // Points are passed in screen coordinates together with the region origin, so
            // AddPoints gets both the absolute positions and the offset used to make them.
            AddPoints(points, simulateRect.X, simulateRect.Y);
        }

        /// <summary>
        /// 去掉椭圆四个边上单独的点
        /// </summary>
        private void removeEdge(Rectangle rect, ref List<Point> list)
        {
            // Ellipses of 5 lamps or less in either direction are left untouched; there a lone
            // edge lamp is a real part of the shape.
            if (rect.Width <= 5 || rect.Height <= 5)
            {
                return;
            }
            // Each of the four passes counts the points on one extreme row or column and removes
            // the point only when exactly one is found, which is the single apex where the ellipse
            // just touches that edge.
            Point lastPoint = new Point();
            int count = 0;
            foreach (Point point in list)
            {
                if (point.Y == rect.Y)
                {
                    count++;
                    lastPoint = point;
                }
            }
            if (count == 1)
            {
                list.Remove(lastPoint);
            }
            count = 0;
            foreach (Point point in list)
            {
                // The far edge is Y + Height / 2 * 2, which is twice the vertical radius and so
                // the lowest row the ellipse can reach. Height 7 gives Y + 6 (centre Y + 3, radius
                // 3); Height 8 gives Y + 8.
                if (point.Y == rect.Y + rect.Height / 2 * 2)
                {
                    count++;
                    lastPoint = point;
                }
            }
            if (count == 1)
            {
                list.Remove(lastPoint);
            }
            count = 0;
            foreach (Point point in list)
            {
                // The same single-point check is done for the left column at rect.X.
                if (point.X == rect.X)
                {
                    count++;
                    lastPoint = point;
                }
            }
            if (count == 1)
            {
                list.Remove(lastPoint);
            }
            count = 0;
            foreach (Point point in list)
            {
                // The right edge uses Width / 2 * 2 for the same reason as the bottom edge, so an
                // odd width does not probe a column the ellipse never reaches.
                if (point.X == rect.X + rect.Width / 2 * 2)
                {
                    count++;
                    lastPoint = point;
                }
            }
            if (count == 1)
            {
                list.Remove(lastPoint);
            }
        }

        /// <summary>
        /// 判断点是否在椭圆内
        /// </summary>
        private bool IsPixelInEllipse(int iPointX, int iPointY, int iCentreX, int iCentreY, int iHRadius, int iVRadius)
        {
            // The ellipse rule dx²/a² + dy²/b² <= 1 is multiplied through by a²b² so it stays in
            // integers. Example: radii a = 4 and b = 2 with dx = 2 and dy = 1 give 4*4 + 16*1 = 32
            // <= 64, so the point is inside. A zero horizontal radius accepts only points with dx
            // = 0.
            int dx = iPointX - iCentreX;
            int dy = iPointY - iCentreY;
            int hSquare = iHRadius * iHRadius;
            int vSquare = iVRadius * iVRadius;
            return vSquare * (dx * dx) + hSquare * (dy * dy) <= hSquare * vSquare;
        }
        #endregion

        #region [系数与绘图]
        /// <summary>
        /// 统计最大系数和平均系数，并刷新调节控件
        /// </summary>
        private void coefManage()
        {
            // The array must hold exactly nine coefficients for every lamp of the m_iRows by
            // m_iCols grid. Because an empty array already returns here, pointCount below is never
            // zero when the averages divide by it.
            if (_coefsNew == null || _coefsNew.Length == 0 || _coefsNew.Length != m_iRows * m_iCols * 9)
            {
                return;
            }
            int pointCount = m_iRows * m_iCols;
            long sum;
            // The first pass finds the maximum and the plain mean of each of the nine slots over
            // all lamps; slot k of lamp p sits at p * 9 + k.
            for (int coefIndex = 0; coefIndex < m_uMaxCoef.Length; coefIndex++)
            {
                sum = 0;
                m_uMaxCoef[coefIndex] = 0;
                for (int point = 0; point < pointCount; point++)
                {
                    ushort coef = _coefsNew[point * 9 + coefIndex];
                    sum += coef;
                    if (m_uMaxCoef[coefIndex] < coef)
                    {
                        m_uMaxCoef[coefIndex] = coef;
                    }
                }
                // A maximum of 1 replaces 0 so that DrawBackgroundImage, which divides by these
                // maxima, never divides by zero when a slot is all zeros.
                if (m_uMaxCoef[coefIndex] == 0)
                {
                    m_uMaxCoef[coefIndex] = 1;
                }
                m_uAvgCoef[coefIndex] = (ushort)(sum / pointCount);
            }
            // 红绿蓝主系数去掉过小的值后重新求平均
            for (int coefIndex = 0; coefIndex < m_uMaxCoef.Length; coefIndex++)
            {
                // Only the main red, green and blue slots (0, 4, 8) get the trimmed average; the
                // six cross slots keep their plain mean.
                if (coefIndex != 0 && coefIndex != 4 && coefIndex != 8)
                {
                    continue;
                }
                int count = 0;
                sum = 0;
                for (int point = 0; point < pointCount; point++)
                {
                    // Keeps a value only if it is above one third of the first mean. With a mean
                    // of 300, values of 100 or less are dropped, so dark or dead lamps do not pull
                    // the average down. If none are kept, the plain mean stays.
                    if (_coefsNew[point * 9 + coefIndex] * 3 > m_uAvgCoef[coefIndex])
                    {
                        sum += _coefsNew[point * 9 + coefIndex];
                        count++;
                    }
                }
                if (count > 0)
                {
                    m_uAvgCoef[coefIndex] = (ushort)(sum / count);
                }
            }
            // The averages become the slider start values and replace the initial 256/-1 defaults.
            for (int i = 0; i < m_uAvgCoef.Length; i++)
            {
                _iColorSlider[i] = m_uAvgCoef[i];
            }
            try
            {
                label_AvgCoefRed.Text = "R:" + m_uAvgCoef[0].ToString();
                label_AvgCoefGreen.Text = "G:" + m_uAvgCoef[4].ToString();
                label_AvgCoefBlue.Text = "B:" + m_uAvgCoef[8].ToString();
                // The slider maximum is 1.5 times the average, rounded half up and capped at
                // U_MAX_COEF; an average of 301 gives (903 + 1) / 2 = 452. The minimum is half the
                // average, rounded down, so 150.
                _maxColorSlider[0] = Math.Min(U_MAX_COEF, (m_uAvgCoef[0] * 3 + 1) / 2);
                _maxColorSlider[4] = Math.Min(U_MAX_COEF, (m_uAvgCoef[4] * 3 + 1) / 2);
                _maxColorSlider[8] = Math.Min(U_MAX_COEF, (m_uAvgCoef[8] * 3 + 1) / 2);
                _minColorSlider[0] = m_uAvgCoef[0] / 2;
                _minColorSlider[4] = m_uAvgCoef[4] / 2;
                _minColorSlider[8] = m_uAvgCoef[8] / 2;
                // The sliders read their limits through m_iSubColorRed/Green/Blue, which start at
                // the main slots 0, 4 and 8.
                colorSlider_coefR.Maximum = _maxColorSlider[m_iSubColorRed];
                colorSlider_coefG.Maximum = _maxColorSlider[m_iSubColorGreen];
                colorSlider_coefB.Maximum = _maxColorSlider[m_iSubColorBlue];
                colorSlider_coefR.Minimum = _minColorSlider[m_iSubColorRed];
                colorSlider_coefG.Minimum = _minColorSlider[m_iSubColorGreen];
                colorSlider_coefB.Minimum = _minColorSlider[m_iSubColorBlue];
                label_RedCoefAvg.Text = m_uAvgCoef[m_iSubColorRed].ToString();
                label_GreenCoefAvg.Text = m_uAvgCoef[m_iSubColorGreen].ToString();
                label_BlueCoefAvg.Text = m_uAvgCoef[m_iSubColorBlue].ToString();
                textBox_CoefR.Text = m_uAvgCoef[m_iSubColorRed].ToString();
                textBox_CoefG.Text = m_uAvgCoef[m_iSubColorGreen].ToString();
                textBox_CoefB.Text = m_uAvgCoef[m_iSubColorBlue].ToString();
            }
            catch (Exception ex)
            {
                // Errors while updating the controls are only logged; the statistics computed
                // above stay in place.
                SystemLogCtrl.Error(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 绘制模拟图背景（系数分布）
        /// </summary>
        private void DrawBackgroundImage()
        {
            try
            {
                // Nothing is drawn before coefficients and grid dimensions are known, or when the
                // selected cabinet index does not match the topology list.
                if (m_iCols == 0 || m_iRows == 0 || _coefsNew == null || _coefsNew.Length == 0)
                {
                    return;
                }
                if (_iSelectedScanBoard < 0 || _lstScanBoardRegionInfo == null || _lstScanBoardRegionInfo.Count <= _iSelectedScanBoard)
                {
                    return;
                }
                int startX = _lstScanBoardRegionInfo[_iSelectedScanBoard].X;
                int startY = _lstScanBoardRegionInfo[_iSelectedScanBoard].Y;
                int width = _lstScanBoardRegionInfo[_iSelectedScanBoard].Width;
                int height = _lstScanBoardRegionInfo[_iSelectedScanBoard].Height;
                // The picture is sized at m_iSideLength pixels per lamp plus a 10-pixel margin; a
                // 64 by 32 cabinet at side length 3 gives 202 by 106.
                pictureBox_Simulate.Width = m_iSideLength * width + 10;
                pictureBox_Simulate.Height = m_iSideLength * height + 10;
                // The background bitmap is reused when its size already matches, and a new one is
                // made only after a resize.
                if (pictureBox_Simulate.BackgroundImage == null
                    || pictureBox_Simulate.BackgroundImage.Width != pictureBox_Simulate.Width
                    || pictureBox_Simulate.BackgroundImage.Height != pictureBox_Simulate.Height)
                {
                    pictureBox_Simulate.BackgroundImage = new Bitmap(pictureBox_Simulate.Width, pictureBox_Simulate.Height);
                }
                Graphics graphics = Graphics.FromImage(pictureBox_Simulate.BackgroundImage);
                for (int y = startY; y < startY + height; y++)
                {
                    for (int x = startX; x < width + startX; x++)
                    {
                        Rectangle rect = new Rectangle(m_iSideLength * (x - startX), m_iSideLength * (y - startY), m_iSideLength, m_iSideLength);
                        // x and y are screen lamp coordinates, because the loop starts at the
                        // cabinet's origin, so the index is taken in the whole-screen coefficient
                        // array while the rectangle is drawn relative to the cabinet.
                        int coefIndex = (y * m_iCols + x) * 9;
                        // The coefficient is scaled against its slot maximum into 0..255. A
                        // coefficient of 300 with a maximum of 600 gives 127; only the maximum
                        // itself reaches 255.
                        byte value = (byte)(_coefsNew[coefIndex] * 255 / m_uMaxCoef[m_iSubColorRed]);
                        // m_iColor picks the channel: 0, 1 and 2 paint red, green or blue from
                        // their own main slots, and any other value, such as the initial 3, paints
                        // grey from the red coefficient.
                        switch (m_iColor)
                        {
                            case 0:
                                m_solidBrush.Color = Color.FromArgb(value, 0, 0);
                                break;
                            case 1:
                                value = (byte)(_coefsNew[coefIndex + 4] * 255 / m_uMaxCoef[m_iSubColorGreen]);
                                m_solidBrush.Color = Color.FromArgb(0, value, 0);
                                break;
                            case 2:
                                value = (byte)(_coefsNew[coefIndex + 8] * 255 / m_uMaxCoef[m_iSubColorBlue]);
                                m_solidBrush.Color = Color.FromArgb(0, 0, value);
                                break;
                            default:
                                m_solidBrush.Color = Color.FromArgb(value, value, value);
                                break;
                        }
                        graphics.FillRectangle(m_solidBrush, rect);
                    }
                }
                // The picture is refreshed so the new coefficient map appears; the overlay of
                // selected lamps lives separately in the Image drawn by DrawSimulateImage.
                pictureBox_Simulate.Refresh();
                pictureBox_Simulate.BackgroundImageLayout = ImageLayout.Tile;
            }
            catch (Exception ex)
            {
                // A failure while drawing is both shown to the user and logged.
                Nova.Windows.Forms.CustomMessageBox.ShowTopMostCustomMessageBox(this, str_RecoveryFail, str_Title,
                    MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.Alert);
                SystemLogCtrl.Error(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 绘制模拟图（选中的灯点）
        /// </summary>
        private void DrawSimulateImage()
        {
            try
            {
                if (m_iCols == 0 || m_iRows == 0 || _coefsNew == null || _coefsNew.Length == 0)
                {
                    return;
                }
                int startX = _lstScanBoardRegionInfo[_iSelectedScanBoard].X;
                int startY = _lstScanBoardRegionInfo[_iSelectedScanBoard].Y;
                int width = _lstScanBoardRegionInfo[_iSelectedScanBoard].Width;
                int height = _lstScanBoardRegionInfo[_iSelectedScanBoard].Height;
                // A fresh transparent bitmap is created on every call, so lamps that were
                // deselected disappear without having to be erased.
                _simulateImage = new Bitmap(pictureBox_Simulate.Width, pictureBox_Simulate.Height);
                pictureBox_Simulate.Image = _simulateImage;
                Graphics graphics = Graphics.FromImage(pictureBox_Simulate.Image);
                m_solidBrush.Color = Color.FromArgb(0, 0, 0);
                Rectangle rect = new Rectangle(0, 0, 0, 0);
                // Selected points are kept in screen coordinates; only those inside the current
                // cabinet are drawn, shifted by its origin and scaled by m_iSideLength.
                foreach (Point point in _dicSelectedPoint.Keys)
                {
                    if (point.X >= startX && point.X < startX + width && point.Y >= startY && point.Y < startY + height)
                    {
                        rect.X = m_iSideLength * (point.X - startX);
                        rect.Y = m_iSideLength * (point.Y - startY);
                        rect.Width = m_iSideLength;
                        rect.Height = m_iSideLength;
                        graphics.FillRectangle(m_solidBrush, rect);
                    }
                }
            }
            catch (Exception ex)
            {
                Nova.Windows.Forms.CustomMessageBox.ShowTopMostCustomMessageBox(this, str_RecoveryFail, str_Title,
                    MessageBoxButtons.OK, Nova.Windows.Forms.MessageBoxIconType.Alert);
                SystemLogCtrl.Error(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 绘制箱体拓扑图
        /// </summary>
        private void DrawTopologyImage()
        {
            // With no cabinet list, or with a screen smaller than 8 lamps in either direction, no
            // topology is drawn.
            if (_lstScanBoardRegionInfo == null || _lstScanBoardRegionInfo.Count == 0)
            {
                pictureBox_Topology.Image = null;
                return;
            }
            if (_iScreenCols < 8 || _iScreenRows < 8)
            {
                pictureBox_Topology.Image = null;
                return;
            }
            // The bitmap is one pixel per lamp plus a 10-pixel margin, and the control is sized by
            // _fTopologyZoom with a stretched background, so zooming only changes the control size
            // and not the drawing.
            _topologyImage = new Bitmap(_iScreenCols + 10, _iScreenRows + 10);
            pictureBox_Topology.BackgroundImage = _topologyImage;
            pictureBox_Topology.Width = (int)(_iScreenCols * _fTopologyZoom);
            pictureBox_Topology.Height = (int)(_iScreenRows * _fTopologyZoom);
            pictureBox_Topology.BackgroundImageLayout = ImageLayout.Stretch;
            Graphics graphics = Graphics.FromImage(_topologyImage);
            Pen normalPen = new Pen(Color.FromArgb(175, 0, 175));
            Pen selectedPen = new Pen(Color.FromArgb(255, 0, 255));
            Rectangle rect = new Rectangle(0, 0, 0, 0);
            // An out-of-range selection, for example after the cabinet list changed, falls back to
            // the first cabinet.
            if (_iSelectedScanBoard >= _lstScanBoardRegionInfo.Count)
            {
                _iSelectedScanBoard = 0;
            }
            for (int i = 0; i < _lstScanBoardRegionInfo.Count; i++)
            {
                rect.X = _lstScanBoardRegionInfo[i].X;
                rect.Y = _lstScanBoardRegionInfo[i].Y;
                // Width and Height are reduced by 1 because DrawRectangle covers width + 1 pixels;
                // a 128-wide cabinet at X = 0 is outlined on columns 0..127.
                rect.Width = _lstScanBoardRegionInfo[i].Width - 1;
                rect.Height = _lstScanBoardRegionInfo[i].Height - 1;
                if (checkBox_ShowBorder.Checked)
                {
                    if (i == _iSelectedScanBoard)
                    {
                        graphics.DrawRectangle(selectedPen, rect);
                    }
                    else
                    {
                        graphics.DrawRectangle(normalPen, rect);
                    }
                }
                // Cabinet numbers start at 1 and are centred using the normal font's size. A
                // 128-wide cabinet at X = 0 with a 20-pixel-wide label gives textX = 64 - 10 = 54.
                // The selected cabinet is drawn at that same spot in the larger font.
                if (checkBox_ShowNo.Checked)
                {
                    string text = (i + 1).ToString();
                    Font normalFont = new Font("宋体", 12f);
                    Font selectedFont = new Font("宋体", 16f);
                    Size textSize = TextRenderer.MeasureText(text, normalFont);
                    double textX = _lstScanBoardRegionInfo[i].X + _lstScanBoardRegionInfo[i].Width / 2d - textSize.Width / 2d;
                    double textY = _lstScanBoardRegionInfo[i].Y + _lstScanBoardRegionInfo[i].Height / 2d - textSize.Height / 2d;
                    if (i == _iSelectedScanBoard)
                    {
                        textSize = TextRenderer.MeasureText(text, selectedFont);
                        graphics.DrawString(text, selectedFont, new SolidBrush(selectedPen.Color), (float)textX, (float)textY);
                    }
                    else
                    {
                        graphics.DrawString(text, normalFont, new SolidBrush(normalPen.Color), (float)textX, (float)textY);
                    }
                }
            }
        }
        #endregion
    }
}

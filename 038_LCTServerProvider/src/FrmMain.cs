using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Stubs.Device;

namespace LCTServerProvider
{
    /// <summary>
    /// The service provider's window. It holds the controller links (CtrllerProcessor), detects
    /// them at the start and, with automatic detection on, every Detect_second seconds; it opens
    /// the connection list (FrmConnectInfo) and the detection settings (FrmDetectConfig).
    /// </summary>
    public class FrmMain : Form
    {
        public enum ConnectStatus
        {
            Connected,
            Disconnected
        }

        public static CtrllerProcessor CtrllerProcessor { get; private set; }

        private readonly SysConfig _sysConfig = SysConfig.Load();
        private readonly FrmConnectInfo _frmConnectInfo = new FrmConnectInfo();
        private readonly System.Threading.Timer _detectTimer;
        private readonly Button button_ConnectInfo = new Button { Text = "Connect Info", Location = new Point(12, 12), Size = new Size(120, 28) };
        private readonly Button button_DetectConfig = new Button { Text = "Detect Config", Location = new Point(144, 12), Size = new Size(120, 28) };

        public FrmMain()
        {
            Text = "LCT Service Provider";
            ClientSize = new Size(276, 52);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Controls.Add(button_ConnectInfo);
            Controls.Add(button_DetectConfig);
            button_ConnectInfo.Click += button_ConnectInfo_Click;
            button_DetectConfig.Click += button_DetectConfig_Click;

            CtrllerProcessor = new CtrllerProcessor(DeviceStore.Instance);
            CtrllerProcessor.ConnectStatusChanged += _frmConnectInfo.UpdateConnectInfo;
            _detectTimer = new System.Threading.Timer(_ => CtrllerProcessor.DetectEquipment());
            Load += FrmMain_Load;
            FormClosed += (s, e) => _detectTimer.Dispose();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            // The list is updated from the detection thread through Invoke, which needs its handle.
            IntPtr handle = _frmConnectInfo.Handle;
            StartDetection();
        }

        /// <summary>Detects now, then every Detect_second seconds while automatic detection is on.</summary>
        private void StartDetection()
        {
            int period = _sysConfig.IsAutoDetectController ? _sysConfig.Detect_second * 1000 : Timeout.Infinite;
            _detectTimer.Change(0, period);
        }

        private void button_ConnectInfo_Click(object sender, EventArgs e)
        {
            _frmConnectInfo.Location = PointToScreen(new Point(button_ConnectInfo.Left, button_ConnectInfo.Bottom));
            _frmConnectInfo.SetFrmRegion();
            _frmConnectInfo.Show();
            _frmConnectInfo.Activate();
        }

        private void button_DetectConfig_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmDetectConfig(_sysConfig))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _sysConfig.Save();
                    StartDetection();
                }
            }
        }
    }
}

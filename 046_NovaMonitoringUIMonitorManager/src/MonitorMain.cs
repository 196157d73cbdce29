using System.Windows.Forms;

namespace Nova.Monitoring.UI.MonitorManager
{
    /// <summary>
    /// The monitor's main window. Program opens it with true on a normal start and with false
    /// after it restarted itself on out-of-memory.
    /// </summary>
    public class MonitorMain : Form
    {
        public MonitorMain(bool isNormalStart)
        {
            IsNormalStart = isNormalStart;
        }

        public bool IsNormalStart { get; }
    }
}

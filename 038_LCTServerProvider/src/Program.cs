using System;
using System.Windows.Forms;

namespace LCTServerProvider
{
    static class Program
    {
        /// <summary>
        /// The service provider's start: its main window, which owns the controller connections.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }
    }
}

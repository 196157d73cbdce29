using System;
using System.Threading;
using System.Windows.Forms;
using SyveTra.GigabitSystem.UI;

namespace LightspotCorrectionTool
{
    /// <summary>The "working…" window (039's Form_ProcessingEx) shown modal over the tool while a job runs.</summary>
    public class Form_Processing : Form_ProcessingEx
    {
        /// <summary>Raised when the window has closed.</summary>
        public event EventHandler ExitEvent;

        /// <summary>
        /// Shows text and holds the caller until the window is closed, handling the window messages
        /// meanwhile (the job's end closes it through them, possibly before it has shown).
        /// </summary>
        public void ShowProcessTextDialog(IWin32Window owner, string text)
        {
            ProcessText = text;
            Show(owner);
            while (!IsDisposed && Visible)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public void RefreshText(IWin32Window owner, string text)
        {
            ProcessText = text;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            ExitEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}

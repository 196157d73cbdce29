using System.ComponentModel;
using System.Windows.Forms;

namespace LightspotCorrectionTool
{
    /// <summary>A picture box painted through a back buffer, so redrawing the views does not flicker.</summary>
    public class PictureBox_doubleBuffer : PictureBox
    {
        public PictureBox_doubleBuffer(IContainer container)
        {
            container.Add(this);
            DoubleBuffered = true;
        }
    }
}

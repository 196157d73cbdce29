using System.Drawing;
using System.Windows.Forms;

namespace Nova.Control
{
    /// <summary>
    /// The program's rounded, coloured button. Here a plain Button that keeps the colour and shape
    /// settings the designers give it.
    /// </summary>
    public class CrystalButton : Button
    {
        public Color BottonActivatedColor { get; set; }

        public Color ButtonBusyBorderColor { get; set; }

        public Color ButtonClickColor { get; set; }

        public int ButtonCornorRadius { get; set; }

        public Color ButtonFreeBorderColor { get; set; }

        public Color ButtonSelectedColor { get; set; }

        public bool IsButtonFoucs { get; set; }

        /// <summary>Transparency of the face, 0 to 100.</summary>
        public int Transparency { get; set; }
    }
}

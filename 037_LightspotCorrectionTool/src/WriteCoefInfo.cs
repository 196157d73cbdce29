using System.Drawing;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Coefficients of an area of a screen: 9 a LED, row by row over the area.</summary>
    public class WriteCoefInfo
    {
        public Rectangle Area { get; set; }

        public ushort[] Coefs { get; set; }
    }
}

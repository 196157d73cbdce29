using System;

namespace ProtocalLibComomon
{
    /// <summary>
    /// A colour meter ("light gun") pointed at the screen.
    /// </summary>
    public interface ILingtGunable
    {
        bool IsConnected { get; }

        /// <summary>Measures the screen: CIE x, y and luminance (cd/m²); false when it cannot.</summary>
        bool Read(out Tuple<double, double, double> value);
    }
}

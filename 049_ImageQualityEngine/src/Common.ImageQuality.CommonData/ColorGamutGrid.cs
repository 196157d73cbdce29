using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A row of a gamut table: colour name, luminance and chromaticity, and the colours the
    /// values are shown in (yellow when out of range). An edited value is handed to RetrunResult.
    /// </summary>
    public class ColorGamutGrid : INotifyPropertyChanged
    {
        private double _lum;
        private double _cx;
        private double _cy;
        private Brush _lumForeColor = Brushes.Black;
        private Brush _cxForeColor = Brushes.Black;
        private Brush _cyForeColor = Brushes.Black;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Called with the row when its luminance or chromaticity changes.</summary>
        public Action<ColorGamutGrid> RetrunResult { get; set; }

        public string ColorName { get; set; }

        public double Lum
        {
            get { return _lum; }
            set { Set(ref _lum, value); }
        }

        public double Cx
        {
            get { return _cx; }
            set { Set(ref _cx, value); }
        }

        public double Cy
        {
            get { return _cy; }
            set { Set(ref _cy, value); }
        }

        public Brush LumForeColor
        {
            get { return _lumForeColor; }
            set { _lumForeColor = value; OnPropertyChanged(); }
        }

        public Brush CxForeColor
        {
            get { return _cxForeColor; }
            set { _cxForeColor = value; OnPropertyChanged(); }
        }

        public Brush CyForeColor
        {
            get { return _cyForeColor; }
            set { _cyForeColor = value; OnPropertyChanged(); }
        }

        private void Set(ref double field, double value, [CallerMemberName] string name = null)
        {
            if (field == value)
                return;
            field = value;
            OnPropertyChanged(name);
            RetrunResult?.Invoke(this);
        }

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

// Stand-in for ColorSlider (MB.Controls), an open-source WinForms slider control that the package
// registry does not serve. A plain working slider with the members the program sets: the value
// between Minimum and Maximum (set by code or dragged with the mouse), ValueChanged, and the look
// properties the designer sets (colours, sizes, steps), of which it draws the bar and the thumb.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MB.Controls
{
    [DefaultEvent("ValueChanged")]
    public class ColorSlider : Control
    {
        private int _minimum;
        private int _maximum = 100;
        private int _value = 50;

        public ColorSlider()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        public event EventHandler ValueChanged;

        public Color BarInnerColor { get; set; } = Color.LightSkyBlue;

        public Color ElapsedInnerColor { get; set; } = SystemColors.Highlight;

        public Color ElapsedOuterColor { get; set; } = SystemColors.Highlight;

        public Size BorderRoundRectSize { get; set; } = new Size(8, 8);

        public Size ThumbRoundRectSize { get; set; } = new Size(8, 8);

        public int ThumbSize { get; set; } = 15;

        public uint SmallChange { get; set; } = 1;

        public uint LargeChange { get; set; } = 5;

        public int MouseWheelBarPartitions { get; set; } = 10;

        /// <summary>The value, kept between Minimum and Maximum; ValueChanged follows each change.</summary>
        public int Value
        {
            get { return _value; }
            set
            {
                int clamped = Math.Max(_minimum, Math.Min(_maximum, value));
                if (clamped == _value)
                {
                    return;
                }
                _value = clamped;
                ValueChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
        }

        /// <summary>The lowest value; the value moves up to it when below.</summary>
        public int Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                _maximum = Math.Max(_maximum, value);
                Value = _value;
                Invalidate();
            }
        }

        /// <summary>The highest value; the value moves down to it when above.</summary>
        public int Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                _minimum = Math.Min(_minimum, value);
                Value = _value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int thumbX = ThumbX();
            int barY = Height / 2 - 2;
            using (var bar = new SolidBrush(BarInnerColor))
            using (var elapsed = new SolidBrush(ElapsedInnerColor))
            using (var thumb = new SolidBrush(ElapsedOuterColor))
            {
                e.Graphics.FillRectangle(bar, ThumbSize / 2, barY, Math.Max(0, Width - ThumbSize), 4);
                e.Graphics.FillRectangle(elapsed, ThumbSize / 2, barY, Math.Max(0, thumbX - ThumbSize / 2), 4);
                e.Graphics.FillRectangle(thumb, thumbX - ThumbSize / 2, 0, ThumbSize, Height - 1);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Capture = true;
            SetFromX(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Capture && e.Button == MouseButtons.Left)
            {
                SetFromX(e.X);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Capture = false;
        }

        private int ThumbX()
        {
            int track = Math.Max(1, Width - ThumbSize);
            return ThumbSize / 2 + (int)((long)(_value - _minimum) * track / Math.Max(1, _maximum - _minimum));
        }

        private void SetFromX(int x)
        {
            int track = Math.Max(1, Width - ThumbSize);
            Value = _minimum + (int)Math.Round((double)(x - ThumbSize / 2) * (_maximum - _minimum) / track);
        }
    }
}

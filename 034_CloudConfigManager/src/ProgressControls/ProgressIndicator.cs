/*
 * Draws eight circles on a ring sized to the control's shorter side and lights one at a time. A
 * WinForms timer moves the light on and repaints, so Start and Stop are all that drive the motion,
 * and the timer is disposed with the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ProgressControls
{
    /// <summary>
    /// A busy sign: a ring of circles, one of them lit, the light moving round every AnimationSpeed
    /// milliseconds between Start and Stop.
    /// </summary>
    public class ProgressIndicator : Control
    {
        private const int Circles = 8;
        private readonly Timer _timer = new Timer();
        private int _lit;

        public ProgressIndicator()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            _timer.Tick += (sender, e) =>
            {
                // The modulo wraps the index back to 0 after the eighth circle, keeping it in
                // 0..7.
                _lit = (_lit + 1) % Circles;
                Invalidate();
            };
        }

        public Color CircleColor { get; set; } = Color.DarkGray;

        /// <summary>Milliseconds from one step to the next.</summary>
        public int AnimationSpeed
        {
            get { return _timer.Interval; }
            // The interval is clamped to at least 1, since a WinForms Timer rejects anything
            // lower.
            set { _timer.Interval = Math.Max(1, value); }
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // For a 100 by 60 control the radius is 30 and each circle is 7.5 wide. Centres lie
            // 22.5 from (30, 30), and half a circle is subtracted to get each top-left corner.
            float radius = Math.Min(Width, Height) / 2f;
            float circle = radius / 4f;
            for (int i = 0; i < Circles; i++)
            {
                double angle = 2 * Math.PI * i / Circles;
                float x = radius + (float)Math.Cos(angle) * (radius - circle) - circle / 2;
                float y = radius + (float)Math.Sin(angle) * (radius - circle) - circle / 2;
                // Unlit circles use the same colour at alpha 80.
                using (var brush = new SolidBrush(i == _lit ? CircleColor : Color.FromArgb(80, CircleColor)))
                {
                    e.Graphics.FillEllipse(brush, x, y, circle, circle);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

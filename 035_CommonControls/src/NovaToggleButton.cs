/*
 * ToggleButton subclass that adds icon, text, corner and size settings as dependency properties
 * for its template to bind to. The static constructor makes the control look up a style keyed by
 * its own type, so that style's template draws these values.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Common.Controls
{
    public class NovaToggleButton : ToggleButton
    {
        static NovaToggleButton()
        {
            // Without this override the control would use the plain ToggleButton style, and none
            // of the added properties would be drawn.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaToggleButton), new FrameworkPropertyMetadata(typeof(NovaToggleButton)));
        }
        
        public Brush SvgColor
        {
            get { return (Brush)GetValue(SvgColorProperty); }
            set { SetValue(SvgColorProperty, value); }
        }

        /// <summary>
        /// No default is registered, so the brush is null until it is set.
        /// </summary>
        public static readonly DependencyProperty SvgColorProperty =
            DependencyProperty.Register("SvgColor", typeof(Brush), typeof(NovaToggleButton));

        public Geometry DataPath
        {
            get { return (Geometry)GetValue(DataPathProperty); }
            set { SetValue(DataPathProperty, value); }
        }

        /// <summary>
        /// The geometry to draw as the icon shape; it is null when unset.
        /// </summary>
        public static readonly DependencyProperty DataPathProperty =
            DependencyProperty.Register("DataPath", typeof(Geometry), typeof(NovaToggleButton));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(NovaToggleButton));

        /// <summary>
        /// The default is a zero CornerRadius, which gives square corners unless a style sets it.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(NovaToggleButton));

        public int SvgWidth
        {
            get { return (int)GetValue(SvgWidthProperty); }
            set { SetValue(SvgWidthProperty, value); }
        }

        /// <summary>
        /// No default is registered, so the icon width is 0 until it is set; the same holds for
        /// SvgHeight.
        /// </summary>
        public static readonly DependencyProperty SvgWidthProperty =
            DependencyProperty.Register("SvgWidth", typeof(int), typeof(NovaToggleButton));

        public int SvgHeight
        {
            get { return (int)GetValue(SvgHeightProperty); }
            set { SetValue(SvgHeightProperty, value); }
        }

        public static readonly DependencyProperty SvgHeightProperty =
	        DependencyProperty.Register("SvgHeight", typeof(int), typeof(NovaToggleButton));

		public ImageSource SvgColourfulNormal
		{
			get { return (ImageSource)GetValue(SvgColourfulNormalProperty); }
			set { SetValue(SvgColourfulNormalProperty, value); }
		}

		/// <summary>
		/// An image alternative to the DataPath geometry. No default is registered, so it is null.
		/// </summary>
		public static readonly DependencyProperty SvgColourfulNormalProperty =
			DependencyProperty.Register("SvgColourfulNormal", typeof(ImageSource), typeof(NovaToggleButton));
    }
}

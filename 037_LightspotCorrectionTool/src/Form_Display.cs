using System.Drawing;
using System.Windows.Forms;
using Nova.Resource.Language;

namespace LightspotCorrectionTool
{
    /// <summary>
    /// The borderless window shown on the LED screen's part of the desktop (the video the
    /// controller sends to the screen): a background colour over the whole screen, and over the
    /// screen or the chosen cabinet the picture Bmp, one pixel an LED, with the selection being
    /// drawn on top.
    /// </summary>
    public class Form_Display : Form
    {
        private readonly PictureBox _picture = new PictureBox { SizeMode = PictureBoxSizeMode.Normal };
        private Rectangle _selection;
        private int _selectionType;

        public Form_Display()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            _picture.Paint += Picture_Paint;
            Controls.Add(_picture);
        }

        /// <summary>The picture shown over the screen or cabinet area.</summary>
        public Bitmap Bmp
        {
            get { return (Bitmap)_picture.Image; }
            set { _picture.Image = value; }
        }

        /// <summary>Where the window's picture starts on the screen.</summary>
        public Point StartPoint { get; set; }

        /// <summary>The window covers size (the whole screen) in color.</summary>
        public void setFormBackImage(Color color, Size size)
        {
            BackColor = color;
            ClientSize = size;
        }

        /// <summary>The picture covers size from start, color where Bmp does not reach.</summary>
        public void setPictureBackImage(Color color, Point start, Size size)
        {
            _picture.BackColor = color;
            _picture.Bounds = new Rectangle(start, size);
            _picture.Invalidate();
        }

        /// <summary>Draws the selection being made (LEDs of the picture): a rectangle for SelectType.Rect, else an ellipse.</summary>
        public void DrawPicture(Rectangle rect, int selectType)
        {
            _selection = rect;
            _selectionType = selectType;
            _picture.Invalidate();
        }

        public void removeRect()
        {
            _selection = Rectangle.Empty;
            _picture.Invalidate();
        }

        public bool UpdateLanguage(string langFileName)
        {
            return MultiLanguageUtils.UpdateLanguage(langFileName, this);
        }

        private void Picture_Paint(object sender, PaintEventArgs e)
        {
            if (_selection.Width <= 0 || _selection.Height <= 0)
            {
                return;
            }
            using (var pen = new Pen(Color.White))
            {
                if (_selectionType == (int)SelectType.Rect)
                {
                    e.Graphics.DrawRectangle(pen, _selection);
                }
                else
                {
                    e.Graphics.DrawEllipse(pen, _selection);
                }
            }
        }
    }
}

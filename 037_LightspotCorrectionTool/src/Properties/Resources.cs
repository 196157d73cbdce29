/*
 * Gives the tool's bitmaps by name from the embedded resource set, through one ResourceManager
 * built on first use and shared by every property. Each property getter asks that manager for the
 * object stored under its own name, in the culture held by Culture, and casts it to Bitmap.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace LightspotCorrectionTool.Properties
{
    /// <summary>
    /// The tool's images, read from Resources.resx (blank placeholders).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Cached manager; null until ResourceManager is first read.
        /// </summary>
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Built on first use, with no lock; the base name must match the embedded
                // resources' full name, namespace included, or lookups fail.
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("LightspotCorrectionTool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Used for every lookup; while null, lookups use the current thread's UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static Bitmap B
        {
            // An absent entry named B gives null; an entry that is not a Bitmap makes the cast
            // throw InvalidCastException.
            get { return (Bitmap)ResourceManager.GetObject("B", Culture); }
        }

        internal static Bitmap G
        {
            get { return (Bitmap)ResourceManager.GetObject("G", Culture); }
        }

        internal static Bitmap R
        {
            get { return (Bitmap)ResourceManager.GetObject("R", Culture); }
        }

        /// <summary>
        /// The highlight icons come in pairs: a normal image and a pressed or selected one.
        /// </summary>
        internal static Bitmap highlight_icon_cancel_normal
        {
            get { return (Bitmap)ResourceManager.GetObject("highlight_icon_cancel_normal", Culture); }
        }

        internal static Bitmap highlight_icon_cancel_pressed
        {
            get { return (Bitmap)ResourceManager.GetObject("highlight_icon_cancel_pressed", Culture); }
        }

        internal static Bitmap highlight_icon_click_normal
        {
            get { return (Bitmap)ResourceManager.GetObject("highlight_icon_click_normal", Culture); }
        }

        internal static Bitmap highlight_icon_click_sel
        {
            get { return (Bitmap)ResourceManager.GetObject("highlight_icon_click_sel", Culture); }
        }

        internal static Bitmap highlight_icon_frame_normal
        {
            get { return (Bitmap)ResourceManager.GetObject("highlight_icon_frame_normal", Culture); }
        }

        internal static Bitmap highlight_icon_frame_sel
        {
            get { return (Bitmap)ResourceManager.GetObject("highlight_icon_frame_sel", Culture); }
        }

        internal static Bitmap highlight_icon_oval_normal
        {
            get { return (Bitmap)ResourceManager.GetObject("highlight_icon_oval_normal", Culture); }
        }

        internal static Bitmap highlight_icon_oval_sel
        {
            get { return (Bitmap)ResourceManager.GetObject("highlight_icon_oval_sel", Culture); }
        }
    }
}

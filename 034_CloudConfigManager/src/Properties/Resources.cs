using System.Drawing;
using System.Globalization;
using System.Resources;

namespace CloudConfigManager.Properties
{
    /// <summary>
    /// The part's images (tree icons by state, the error sign), read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Created on first use and kept. The name must match the embedded resources of this
        /// assembly.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("CloudConfigManager.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// When null, lookups use the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static Bitmap foldercloud
        {
            // Each getter reads the image again; null when the resources hold none by that name.
            get { return (Bitmap)ResourceManager.GetObject("foldercloud", Culture); }
        }

        internal static Bitmap folderlocal
        {
            get { return (Bitmap)ResourceManager.GetObject("folderlocal", Culture); }
        }

        internal static Bitmap folderupdate
        {
            get { return (Bitmap)ResourceManager.GetObject("folderupdate", Culture); }
        }

        internal static Bitmap filecloud
        {
            get { return (Bitmap)ResourceManager.GetObject("filecloud", Culture); }
        }

        internal static Bitmap filelocal
        {
            get { return (Bitmap)ResourceManager.GetObject("filelocal", Culture); }
        }

        internal static Bitmap fileupdate
        {
            get { return (Bitmap)ResourceManager.GetObject("fileupdate", Culture); }
        }

        internal static Bitmap error
        {
            get { return (Bitmap)ResourceManager.GetObject("error", Culture); }
        }
    }
}

using System.Drawing;
using System.Globalization;
using System.Resources;

namespace LCTServerProvider.Properties
{
    /// <summary>
    /// The program's images, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("LCTServerProvider.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap Running
        {
            get { return (Bitmap)ResourceManager.GetObject("Running", Culture); }
        }

        internal static Bitmap Stop
        {
            get { return (Bitmap)ResourceManager.GetObject("Stop", Culture); }
        }

        internal static Bitmap Stop1
        {
            get { return (Bitmap)ResourceManager.GetObject("Stop1", Culture); }
        }
    }
}

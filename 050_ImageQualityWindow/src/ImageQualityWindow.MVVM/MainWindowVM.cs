using System;
using Common.ImageQuality.CommonData;

namespace ImageQualityWindow.MVVM
{
    /// <summary>
    /// The main window's data: the image-quality result that Send, Export and Save work on, and
    /// the request to put the device name back in the title.
    /// </summary>
    public class MainWindowVM
    {
        /// <summary>
        /// The result of the last collection or import, or the one loaded for the frame rate chosen;
        /// null when there is none.
        /// </summary>
        public ImageEngineCollectInfo imageEngineCollectInfo;

        /// <summary>Set to have the window show the device name again after a second.</summary>
        public bool state;

        public MainWindowVM()
        {
            // The panel hands its host each result: code 1 when a collection ends or the frame
            // rate's saved result is loaded, code 2 when a result is cleared. This host has no
            // result of its own to offer the panel's import (code 3).
            ConstValue_ImageQuality.RetrurnResult += result =>
            {
                if (result.Item1 == 1 || result.Item1 == 2)
                {
                    imageEngineCollectInfo = result.Item3;
                }
                return Tuple.Create(false, (object)null);
            };
        }
    }
}

using System;
using Common.ImageQuality.Enum;

namespace Common.ImageQuality.Interface
{
    /// <summary>
    /// The collection panel as its host sees it: the host hands in how to switch the meter's
    /// and the cards' frame rate and mode before each measurement.
    /// </summary>
    public interface IImaeQuality
    {
        /// <summary>Syncs the colour meter to a frame rate; false when it refuses.</summary>
        Func<float, bool> CollectHz { get; set; }

        /// <summary>Sends a frame rate to the cards.</summary>
        Func<float, bool> SetHz { get; set; }

        /// <summary>Sends a chip mode's data to the cards.</summary>
        Func<string, bool> SetModeData { get; set; }

        /// <summary>Puts the cards' mode configuration back after a run.</summary>
        Action ResetModeConfig { get; set; }

        Action<CollectStatus> CollectStatus_Action { get; set; }
    }
}

using System;
using System.IO;

namespace Nova.DMLayer.Common
{
    /// <summary>
    /// Files the program reads from its folder.
    /// </summary>
    public static class ApplicationConstants
    {
        /// <summary>
        /// The chip list: the driver and decode chips offered, by vendor and series.
        /// </summary>
        public static readonly string ChipConfig = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Config\ChipConfig.xml");
    }
}

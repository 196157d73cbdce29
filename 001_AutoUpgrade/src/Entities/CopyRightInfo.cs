/*
 * Holds a software name and a version string as a plain data pair.
 */
using System;

namespace AutoUpgrade.Entities
{
    public class CopyRightInfo
    {
        public string SoftName { get; set; }
        public string Version { get; set; }
    }
}

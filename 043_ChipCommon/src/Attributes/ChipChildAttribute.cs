/*
 * Attaches one string to a chip, the full name of the control it drives, stored exactly as given.
 */
using System;

namespace ChipCommon.Attributes
{
    public class ChipChildAttribute : Attribute
    {
        public ChipChildAttribute(string driveUCFullName)
        {
            this.DriveUCFullName = driveUCFullName;
        }

        /// <summary>
        /// 该芯片带载uc--控制层的命名空间
        /// </summary>
        public string DriveUCFullName { get; set; }
    }
}

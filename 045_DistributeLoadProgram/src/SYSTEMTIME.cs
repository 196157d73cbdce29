/*
 * Mirrors the Windows SYSTEMTIME date-and-time layout with sequential 16-bit fields, so native
 * calls can read or fill it.
 */
using System.Runtime.InteropServices;

namespace SyveTra.GigabitSystem.DataClass
{
    /// <summary>The Windows SYSTEMTIME structure.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        /// <summary>
        /// Field order must match the native structure; reordering would shift every later value.
        /// </summary>
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }
}

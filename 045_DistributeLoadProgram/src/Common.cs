/*
 * Declares a reason code for reading a version, two callback signatures (fan/power counts and a
 * program path), and a sequentially laid-out Unicode struct for passing time zone data to native
 * code. Its two name fields are inline fixed 32-character buffers.
 */
using SyveTra.GigabitSystem.DataClass;
using System.Runtime.InteropServices;

namespace DistributeLoadProgram
{
    /// <summary>
    /// 读取版本的原因
    /// </summary>
    public enum ReadVersionReson
    {
        Refresh = 0,
        LoadProgram = 1,
        StoreToGloden = 2
    }

    public delegate void ModifyPowerAndFanCntDel(int fanCnt, int powerCnt);


    public delegate void ProgramPathIsChangedDel(string proPath);

    /// <summary>
    /// 时区信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TimeZoneInformation
    {
        public int bias;
        /// <summary>
        /// ByValTStr with SizeConst 32 embeds the string inline as a fixed buffer, so a longer name
        /// is cut when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string standardName;
        public SYSTEMTIME standardDate;
        public int standardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string daylightName;
        public SYSTEMTIME daylightDate;
        public int daylightBias;
    }
}

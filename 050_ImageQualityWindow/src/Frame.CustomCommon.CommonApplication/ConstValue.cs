namespace Frame.CustomCommon.CommonApplication
{
    /// <summary>
    /// How the image-quality tool was started: by the host program for one of its devices, or in
    /// demonstration mode (no device: sending and solidifying only report success).
    /// </summary>
    public static class ConstValue
    {
        /// <summary>Whether the host program started the tool, handing over DeviceName.</summary>
        public static bool isLCTStartImage;

        /// <summary>The link-service port of the device the host program works on (e.g. "COM3").</summary>
        public static string DeviceName;

        public static bool IsDemoTest;
    }
}

namespace LCT.Utils.Helpers
{
    public static class CommonHelper
    {
        /// <summary>The model whose variants differ by hardware ID (NV7508, NV7512, NV7516).</summary>
        private const int NVScanModuleID = 18455;

        /// <summary>The hardware ID of an NV receiving card: the byte it reports at 0x02000509.</summary>
        public static int GetNVScanHardwareID(byte data)
        {
            return data;
        }

        /// <summary>True for the module ID whose card name also depends on the hardware ID.</summary>
        public static bool NVScanBordMouleID(int moduleID)
        {
            return moduleID == NVScanModuleID;
        }
    }
}

// Stand-in for the native fine-gray / colour-temperature speed-up library (Windows-only DLL).
// Its fitting algorithms are not rebuilt: each entry leaves the parameter block and the
// measurement buffers as it finds them and reports no extra gray points to measure, so the
// collectors that call it run through and upload the coefficients the block already holds.
using System;

namespace Common.ImageQuality
{
    public static unsafe class FineGrayDLL_SpeedUp
    {
        public static void LLCPareCollectLUT(IntPtr parameters)
        {
        }

        public static void LLCReConstructData(IntPtr parameters, double* colorR, double* colorG, double* colorB,
            int* lutR, int* lutG, int* lutB, ref int lutRSize, ref int lutGSize, ref int lutBSize,
            int* errorR, int* errorG, int* errorB, ref int redStopGray, ref int greenStopGray, ref int blueStopGray,
            double judgeRgb, int lowGrayCollectNum)
        {
            lutRSize = 0;
            lutGSize = 0;
            lutBSize = 0;
        }

        public static void LLCTwiceConStructData(IntPtr parameters, int* lutR, double* colorR, int countR,
            int* lutG, double* colorG, int countG, int* lutB, double* colorB, int countB)
        {
        }

        public static void Cail(IntPtr parameters)
        {
        }

        public static void ColTemComGetBindnGray(int startIndex, int* bindGray, ref int size)
        {
            size = 0;
        }

        public static void ColTemComGenerator(int bottom, int top, int* bindGray, ref int size)
        {
            size = 0;
        }

        public static void ColTemComRepair(IntPtr parameters, IntPtr grayParameters, int startIndex)
        {
        }

        public static void ColTemComPreColTemCom(IntPtr parameters, double* clx, int caliNum, int* bindGray, ref int size,
            int* firstBindGray, int firstBindGrayLength, int reserved, double* allData, int allDataLength,
            double judgeX, double judgeY, double judgeZ)
        {
            size = 0;
        }

        public static void ColTemComColTemCom(IntPtr parameters, double judgeX, double judgeY, double judgeZ, int bottom, int top,
            int whiteLowGrayPassTime, int whiteLowGrayNGray, int* bindGray2, int bindGraySize2, double* clx, int caliNum,
            int* bindGray, ref int size, double* allData)
        {
            size = 0;
        }
    }
}

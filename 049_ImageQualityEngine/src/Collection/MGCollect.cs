/*
 * Runs a low-gray calibration on a receiving card. It configures the card, builds hardware LUTs
 * through native routines in Current_Compensation_LUT.dll, and then works through the low gray
 * levels. For each level it sets the screen, reads the light gun and passes the reading to a
 * native iteration until that iteration reports it is done; at the end it writes the resulting PAM
 * and PWM tables back to the card. InitCollect must run first, because it loads the config and
 * allocates the static CorrectLUT, OriOutLUT, OutLUT and WTarget_XYZ arrays that the native calls
 * read and write in place. StartCollectAsync runs LowGrayMagicGray on a worker task, where
 * GeneHardWareLUTFUNC, Step1, Step2 and CalcutateOriginaLUT must come before the per-gray loop,
 * since each produces data the next one uses. Pause, continue and stop only change CollectStatus,
 * which the worker polls between measurements; every measurement is appended to
 * LowGrayMeasureData.csv as it is taken.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LangStrResource;
using ProtocalLibComomon;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.ImageQuality.Interface;
using SI.ControllerMode.Equipment;
using Nova.SampleFrameWork.Utilities;
using GalaSoft.MvvmLight.Messaging;
using Commom.Helper;
using Common.Log;
using FrameWork.GlobalCommon.CommonApplication;
using ImageQuality;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// 极低灰阶采集
    /// </summary>
    public class MGCollect : ICollectable
    {
        #region MG函数参数定义
        /// <summary>
        /// MG算法配置
        /// </summary>
        public MGAlgorithmConfig MGConfig { get; set; }

        #region sGamma_struct.h
        /// <summary>
        /// 电流上下限
        /// </summary>
        public struct CurrentRange
        {
            /// <summary>
            /// 最小值
            /// </summary>
            public int MinPAM;

            /// <summary>
            /// 最大值
            /// </summary>
            public int MaxPAM;
        }

        /// <summary>
        /// 设屏参数
        /// </summary>
        public struct SetScreenInfo
        {
            /// <summary>
            /// PWM数据
            /// </summary>
            public int PWM_R;
            /// <summary>
            /// WriteScreenPWMPAM sends each PWM channel as three little-endian bytes and keeps only
            /// two bits of the top byte, so PWM_R, PWM_G and PWM_B reach the card as 18-bit values.
            /// </summary>
            public int PWM_G;
            public int PWM_B;

            /// <summary>
            /// PAM数据
            /// </summary>
            public int PAM_R;
            /// <summary>
            /// Only the low byte of each PAM value is sent to the card, so a PAM_G of 300 arrives
            /// as 44 (300 &amp; 0xFF).
            /// </summary>
            public int PAM_G;
            public int PAM_B;

            /// <summary>
            /// Bit模式
            /// </summary>
            public int isGammaBit18;

            /// <summary>
            /// 是否是逐个通道打开
            /// </summary>
            public bool isSendPAMData;
        }

        /// <summary>
        /// Passed by value to LowGrayIterate as the lower and upper PAM bounds per channel. C#
        /// structs default to sequential layout, so Red, Green, Blue is the order in which the
        /// native code receives the three values.
        /// </summary>
        public struct stu_Color
        {
            /// <summary>
            /// 红色
            /// </summary>
            public int Red;

            /// <summary>
            /// 绿色
            /// </summary>
            public int Green;

            ///蓝色
            public int Blue;
        }

        /// <summary>
        /// 采集数据和修正数据LUT
        /// </summary>
        public struct stu_CorrectLUTandMeasureData
        {
            /// <summary>
            /// PWM
            /// </summary>
            public int PWM;

            /// <summary>
            /// PAM
            /// </summary>
            public int PAM_R;
            /// <summary>
            /// The three PAM values are per channel, but GetSetScreenInfo drives all three channels
            /// with the single PWM above.
            /// </summary>
            public int PAM_G;
            public int PAM_B;

            /// <summary>
            /// 测试点
            /// </summary>
            public double Lum;
            /// <summary>
            /// Arrays of this struct are passed [In, Out] to the native routines, which update them
            /// in place. The sequential field order is what the native side reads, so reordering or
            /// adding fields changes what it receives.
            /// </summary>
            public double Cx;
            public double Cy;

            /// <summary>
            /// 目标和实测的差值
            /// </summary>
            public double DeltaE;
        }

        /// <summary>
        /// 判断逼近光色座标
        /// </summary>
        public struct stu_Lxy
        {
            /// <summary>
            /// 亮度
            /// </summary>
            public double Lum;

            /// <summary>
            /// 色度
            /// </summary>
            public double Cx;
            /// <summary>
            /// Filled from a light-gun reading in GetMeasureData, where Cx, Cy and Lum are narrowed
            /// to float before being stored here. Also passed by value to LumTargetCalulate and
            /// LowGrayIterate.
            /// </summary>
            public double Cy;
        }

        /// <summary>
        /// Holds the start entries read from the config by LowGrayIndexReadIN. CalcutateOriginaLUT
        /// copies each one into the first slot of its anchor gray's block in CorrectLUT.
        /// </summary>
        public struct stu_PWM_PAM_LUT
        {
            /// <summary>
            /// PWM
            /// </summary>
            public int PWM;

            /// <summary>
            /// PAM
            /// </summary>
            public int PAM_R;
            public int PAM_G;
            public int PAM_B;
        }

        /// <summary>
        /// XYZ
        /// </summary>
        public struct stu_XYZ
        {
            /// <summary>
            /// Filled per gray by LumTargetCalulate in Step2, and by Lxy2XYZCal when the CSV
            /// writers turn a luminance and chromaticity point into XYZ.
            /// </summary>
            public double X;
            public double Y;
            public double Z;
        }

        /// <summary>
        /// Target
        /// </summary>
        public struct Target
        {
            /// <summary>
            /// 亮度
            /// </summary>
            public double Lum { get; set; }

            /// <summary>
            /// 色度
            /// </summary>
            public double Cx { get; set; }
            /// <summary>
            /// Used only as a CSV record. LowGrayCorrect fills Lum, Cx and Cy from GrayHigh, and X,
            /// Y, Z from that gray's WTarget_XYZ entry.
            /// </summary>
            public double Cy { get; set; }

            /// <summary>
            /// XYZ
            /// </summary>
            public double X { get; set; }
            /// <summary>
            /// The target rows of the CSV writers print Y in the Lum column, so the Lum set here is
            /// not written out.
            /// </summary>
            public double Y { get; set; }
            public double Z { get; set; }
        }
        #endregion

        #region c++声明
        /// <summary>
        /// 低灰MG方法
        /// </summary>
        [DllImport("Current_Compensation_LUT.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void GeneHardWareLUTFUNC(IntPtr ComGainLUT_Odd, IntPtr ComGainLUT_Even, IntPtr ComGainLUT_R, IntPtr ComGainLUT_G, IntPtr ComGainLUT_B, int Data_output_length, int LCC_PWM_Com_Gain_LUT_LayerNum);

        /// <summary>
        /// 获取高灰阶平坦Lum与色坐标
        /// </summary>
        [DllImport("Current_Compensation_LUT.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void FullRangMagicGrayOutPut(int InputVal, ref int OutCurrent, ref int OutPWM, IntPtr CurrentLUT, IntPtr ComGainLUT_RGB_u24, int Current_Control_PWMRange_Bit, int LCC_PWM_Com_Gain_LUT_LayerBit, int Data_output_length);

        /// <summary>
        /// 计算低灰阶目标色坐标
        /// </summary>
        [DllImport("Current_Compensation_LUT.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void LumTargetCalulate([In, Out] stu_XYZ[] WTarget_XYZ, stu_Lxy GrayHigh, int LowGrayLength);

        /// <summary>
        /// MG方法(极低灰阶采集)
        /// </summary>
        [DllImport("Current_Compensation_LUT.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void LowGrayIterate([In, Out] stu_CorrectLUTandMeasureData[] OutLUT, [In, Out] stu_CorrectLUTandMeasureData[] CorrectLUT, stu_Lxy MeasureData, [In, Out] stu_XYZ[] XYZ_WTarget,
                                                            stu_Color MinPAM, stu_Color MaxPAM, int MinPWM, IntPtr PoseIndex, stu_Lxy RedData, stu_Lxy GreenData,
                                                            stu_Lxy BlueData, int Gray, int Index, double DeltaE_Eror_Max, int MaxIterateTimes, double IterateSpeed,
                                                            int MaxIterateStep, ref int IterateFlag, int MaxTimes, int LowGrayLength, ref int method, int MaxCycleTimes);

        /// <summary>
        /// 获取初始LUT
        /// </summary>
        [DllImport("Current_Compensation_LUT.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void GetOriginaLUT([In, Out] stu_CorrectLUTandMeasureData[] CorrectLUT, [In, Out] stu_CorrectLUTandMeasureData[] OutLUT, IntPtr GrayPose, int MaxTimes, int Data_input_length, int IndexNum);

        /// <summary>
        /// 生成修正LUT
        /// </summary>
        [DllImport("Current_Compensation_LUT.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void ChangeOriginaLUT([In, Out] stu_CorrectLUTandMeasureData[] CorrectLUT, [In, Out] stu_CorrectLUTandMeasureData[] OutLUT, int[] GrayPose, int MaxTimes, int CorrectGrayLast, int Gray, int IndexNum);

        /// <summary>
        /// 调整PAM LUT
        /// </summary>
        [DllImport("Current_Compensation_LUT.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void RemapLUT([In, Out] stu_CorrectLUTandMeasureData[] OutLUT, int DataLength);
        #endregion
        #endregion

        #region 相关数据

        /// <summary>
        /// 高灰最大亮度与色坐标
        /// </summary>
        private stu_Lxy GrayHigh;

        /// <summary>
        /// 将三基色按照最大PWM打开
        /// </summary>
        private stu_Lxy RedData;
        /// <summary>
        /// Step1 measures RedData, GreenData and BlueData once, each with one channel lit, and
        /// every LowGrayIterate call then receives them unchanged.
        /// </summary>
        private stu_Lxy GreenData;
        private stu_Lxy BlueData;

        /// <summary>
        /// 最小PAM的值
        /// </summary>
        private stu_Color MinPAM;

        /// <summary>
        /// 最大PAM的值
        /// </summary>
        private stu_Color MaxPAM;

        /// <summary>
        /// 最小PWM的值
        /// </summary>
        private int MinPWM;

        /// <summary>
        /// 修正LUT
        /// </summary>
        private static stu_CorrectLUTandMeasureData[] CorrectLUT;

        /// <summary>
        /// 原始输出LUT
        /// </summary>
        private static stu_PWM_PAM_LUT[] OriOutLUT;

        /// <summary>
        /// 实际输出LUT
        /// </summary>
        private static stu_CorrectLUTandMeasureData[] OutLUT;

        /// <summary>
        /// 低灰目标色坐标
        /// </summary>
        private static stu_XYZ[] WTarget_XYZ;

        /// <summary>
        /// GeneHardWareLUTFUNC allocates and fills these arrays. Step1 passes CurrentLUT and the
        /// three u24 gain tables to FullRangMagicGrayOutPut, and SavePWMLUTToAdress sends the low
        /// bytes of CurrentLUT, Odd and Even to the card.
        /// </summary>
        int[] ComGainLUT_R_u24;
        int[] ComGainLUT_G_u24;
        int[] ComGainLUT_B_u24;
        int[] CurrentLUT;
        int[] ComGainLUT_Odd;
        int[] ComGainLUT_Even;

        /// <summary>
        /// 采集总时间
        /// </summary>
        private readonly int _totalCollectTime = 1800;

        /// <summary>
        /// 已经使用的采集时间
        /// </summary>
        private int _usedCollectTime = 0;

        /// <summary>
        /// 迭代计算的低灰结果集合
        /// </summary>
        private readonly LowGrayMGInfo correctLUTandMeasureData = new LowGrayMGInfo();

        /// <summary>
        /// 实测数据的内存集合
        /// SetScreenInfo 设屏数据、stu_Lxy 测试点、double DEltaE 色彩空间、int Gray  灰阶值、Target 目标座标点
        /// </summary>
        private readonly List<Tuple<SetScreenInfo, stu_Lxy, double, int, Target>> LowGrayMeasureDatas = new List<Tuple<SetScreenInfo, stu_Lxy, double, int, Target>>();

        /// <summary>
        /// 设屏后等待测量的时间
        /// </summary>
        private int _mGCollectThreadTime = 70;

        /// <summary>
        /// Arrays pinned by ArrayToIntptr while native code holds their addresses; FreePinnedArrays
        /// releases them after the native call.
        /// </summary>
        private readonly List<GCHandle> _pinnedArrays = new List<GCHandle>();

        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public MGCollect()
        {
            // Fixed ICollectable identity values that callers read from this collector.
            this.Index = 2;
            this.ProcessTypeEnum = ProcessType.MacroDisplay_Manufacturing;
        }

        /// <summary>
        /// 低灰阶MG补偿方法
        /// </summary>
        public void LowGrayMagicGray()
        {
            
            //获取基础配置信息
            this.MGConfig = GetMGAlgorithmConfig();
            // An integer in the MGCollectThreadTime setting replaces the default 70 ms settle time
            // used by GetMeasureData. A missing or non-numeric setting leaves 70.
            int mgCollectThreadTime;
            if (int.TryParse(ConfigurationHelper.Get("MGCollectThreadTime"), out mgCollectThreadTime))
                this._mGCollectThreadTime = mgCollectThreadTime;

            // The config MinPWM bounds the anchor iterations in CalcutateOriginaLUT. That method
            // then replaces it with OutLUT[1].PWM before the per-gray loop below runs.
            this.MinPWM = this.MGConfig.UnfixedItems.MinPWM;

            //Before MG Commond

            this.SendBeforeMGCommond();

            // Fixed 100 ms pauses separate the parameter block write, the screen-mode switch and
            // the LUT generation.
            Thread.Sleep(100);
            this.SetScreenMode(true);
            Thread.Sleep(100);

            // Order matters from here on. GeneHardWareLUTFUNC fills CurrentLUT and the gain tables
            // that Step1 needs. Step1 measures GrayHigh, which Step2 turns into WTarget_XYZ.
            // CalcutateOriginaLUT needs both and produces OutLUT, MinPAM and MinPWM for the loop.
            this.GeneHardWareLUTFUNC();
            Thread.Sleep(100);

            // Step1 drives the screen and reads the light gun four times, so a failed read throws
            // here and aborts the run.
            this.Step1();

            // Step2 reallocates WTarget_XYZ, replacing the array InitCollect created.
            this.Step2();
            this.CalcutateOriginaLUT();

            // Walks grays downward from LowGrayLength - 2 to 2. With LowGrayLength 64 that is
            // grays 62 to 2, 61 passes in all. Each gray is seeded from the gray just above it (i
            // + 1), which is why the order is descending.
            for (int i = this.MGConfig.UnfixedItems.LowGrayLength - 2; i > 1; i--)
            {
                // When stopped, the loop exits, but the code after it still remaps OutLUT, writes
                // the CSV and PAM tables and leaves the screen mode, using whatever grays were
                // already corrected.
                if (this.CollectStatus == CollectStatus.NoCollecting)
                {

                    if (this.CollectProgress != null)
                        this.CollectProgress(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = "" });

                    break;
                }

                // Blocks here while paused. A stop that arrives during the pause ends the wait,
                // and LowGrayCorrect then returns at once.
                this.CheckCollectStatus();
                // GrayPose is passed as an int[] that the runtime marshals for the duration of the
                // call, so unlike the IntPtr parameters it needs no ArrayToIntptr pinning.
                ChangeOriginaLUT(MGCollect.CorrectLUT, MGCollect.OutLUT, this.MGConfig.UnfixedItems.GrayPose, this.MGConfig.UnfixedItems.MaxTimes, i + 1, i, this.MGConfig.UnfixedItems.IndexNum);
                // The loop uses MaxIterateTimes from the config, while the anchor grays in
                // CalcutateOriginaLUT pass MaxTimes in that position.
                LowGrayCorrect(i, MGConfig.UnfixedItems.MaxIterateTimes);

                // Progress grows by 6 per corrected gray against a 1800 total. With 61 loop grays
                // plus, say, 8 anchors, the bar reaches 414 before the final report jumps it to
                // 1800.
                this._usedCollectTime += 6;

                if (this.CollectProgress != null)
                    this.CollectProgress(new ProcessDataModel { ProcessValue = this._usedCollectTime, ProcessMsg = string.Format(LangStrResource.ModeBase.GetLangStrEx("正在迭代计算{0}灰阶的数据", "img_LowGrayMGCalc"), i) });
            }

            // Entry 0 is reset to all zeros before RemapLUT, so gray 0 carries zero PWM, PAM and
            // measurement values into the output tables.
            OutLUT[0] = new stu_CorrectLUTandMeasureData();
            // RemapLUT adjusts OutLUT in place over LowGrayLength entries; the CSV and PAM tables
            // below read the adjusted values.
            RemapLUT(OutLUT, this.MGConfig.UnfixedItems.LowGrayLength);
            // ToList copies the struct entries, so the CSV reflects OutLUT as it is at this point.
            SaveMeasureDataTargetDataToCSV(OutLUT.ToList());
            this.SavePAMLUTToAdress();
            // Leaving the screen mode writes zero bytes to the same two registers that
            // SetScreenMode(true) set to 1.
            this.SetScreenMode(false);

            // Reports the full total so the progress display ends at 100 percent whether the loop
            // finished or was stopped.
            if (this.CollectProgress != null)
                this.CollectProgress(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = "" });
        }

        /// <summary>
        /// Writes one byte to each of two card registers: 1 when isInto is true, 0 otherwise.
        /// Connection modes outside the four listed send nothing.
        /// </summary>
        private void SetScreenMode(bool isInto)
        {
            byte[] PWM_Data, PAM_Data;
            if (isInto)
            {
                PWM_Data = new byte[] { 0X01 };
                PAM_Data = new byte[] { 0x01 };
            }
            else
            {
                PWM_Data = new byte[1];
                PAM_Data = new byte[1];
            }

            // Third-generation and fourth-generation links address the same two settings
            // differently: by scan-board address, or by tag and offset.
            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.Hw:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw:
                    {
                        //进老化模式
                        PackageResult res = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 33555589, DataThree = PWM_Data });
                        res = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 33555569, DataThree = PAM_Data });
                        break;
                    }
                case SI.ControllerMode.EquipmentConnectionMode.Hw_4G:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw_4G:
                    {
                        //进老化模式
                        PackageResult res = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new FourthGenProtocolLib.PackageRequestV4() { TagAddr = 160, Offset = 1157, DataFour = PWM_Data });
                        res = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new FourthGenProtocolLib.PackageRequestV4() { TagAddr = 160, Offset = 1137, DataFour = PAM_Data });

                        break;
                    }
            }
        }

        /// <summary>
        /// 生成硬件LUT
        /// </summary>
        public void GeneHardWareLUTFUNC()
        {
            // Sizes scale with Data_output_length. For 256 entries and LayerNum 3, each u24 gain
            // table gets 768 entries, Odd gets 256 * 24 = 6144 and Even gets 256 * 30 = 7680.
            this.ComGainLUT_R_u24 = new int[MGConfig.FixedItems.Data_output_length * MGConfig.FixedItems.LCC_PWM_Com_Gain_LUT_LayerNum];
            this.ComGainLUT_G_u24 = new int[MGConfig.FixedItems.Data_output_length * MGConfig.FixedItems.LCC_PWM_Com_Gain_LUT_LayerNum];
            this.ComGainLUT_B_u24 = new int[MGConfig.FixedItems.Data_output_length * MGConfig.FixedItems.LCC_PWM_Com_Gain_LUT_LayerNum];

            this.CurrentLUT = new int[MGConfig.FixedItems.Data_output_length];
            this.ComGainLUT_Odd = new int[MGConfig.FixedItems.Data_output_length * 3 * 4 * 2];
            this.ComGainLUT_Even = new int[MGConfig.FixedItems.Data_output_length * 3 * 5 * 2];

            for (int i = 0; i < MGConfig.FixedItems.Data_output_length; i++)
            {
                // Every current entry starts at the configured maximum. SavePWMLUTToAdress later
                // sends only its low byte.
                this.CurrentLUT[i] = MGConfig.UnfixedItems.CurrentRange.Max;
            }

            for (int i = 0; i < MGConfig.FixedItems.Data_output_length * MGConfig.FixedItems.LCC_PWM_Com_Gain_LUT_LayerNum; i++)
            {
                // Every gain entry is set to 1024 before the native routine runs.
                this.ComGainLUT_R_u24[i] = 1024;
                this.ComGainLUT_G_u24[i] = 1024;
                this.ComGainLUT_B_u24[i] = 1024;
            }

            // The native routine receives raw element addresses, pinned until the results are
            // copied out, and writes its results through them.
            IntPtr CurrentLUTLength = this.ArrayToIntptr(this.ComGainLUT_Odd);
            // Each ArrayToIntptr adds a handle to _pinnedArrays, so FreePinnedArrays must run
            // after the native call or these arrays stay pinned.
            IntPtr CurrentLUTLength_R = this.ArrayToIntptr(this.ComGainLUT_Even);
            IntPtr ComGainLUT_RedLength = this.ArrayToIntptr(this.ComGainLUT_R_u24);
            IntPtr ComGainLUT_GreenLength = this.ArrayToIntptr(this.ComGainLUT_G_u24);
            IntPtr ComGainLUT_BlueLength = this.ArrayToIntptr(this.ComGainLUT_B_u24);

            //MG算法(first step)
            GeneHardWareLUTFUNC(
                CurrentLUTLength,
                CurrentLUTLength_R,
                ComGainLUT_RedLength,
                ComGainLUT_GreenLength,
                ComGainLUT_BlueLength,
                MGConfig.FixedItems.Data_output_length,
                MGConfig.FixedItems.LCC_PWM_Com_Gain_LUT_LayerNum);

            // Odd and the R and G tables are replaced with copies. Even and the B table keep their
            // original arrays; because the pinned addresses point into those arrays, anything the
            // native routine wrote is already in them.
            this.ComGainLUT_Odd = this.IntptrToArray(CurrentLUTLength, this.ComGainLUT_Odd.Length);
            this.ComGainLUT_R_u24 = this.IntptrToArray(ComGainLUT_RedLength, this.ComGainLUT_R_u24.Length);
            this.ComGainLUT_G_u24 = this.IntptrToArray(ComGainLUT_GreenLength, this.ComGainLUT_G_u24.Length);
            // Unpinning must follow the copy-out above, since IntptrToArray reads through the raw
            // addresses.
            this.FreePinnedArrays();

            // Sends the new current and gain tables to the card before Step1 starts measuring.
            this.SavePWMLUTToAdress();
        }

        /// <summary>
        /// 获取三基色机构体数据
        /// </summary>
        public void Step1()
        {
            // Builds the input for the top low gray. With LowGrayLength 64, int_Temp is 63, giving
            // 63 << 6 = 4032 normally, or 63 << 8 = 16128 when is18bitMode is 0.
            int int_Temp = this.MGConfig.UnfixedItems.LowGrayLength - 1;
            int MaxPWM_256 = int_Temp << 6;
            if (this.MGConfig.UnfixedItems.is18bitMode == 0)
                MaxPWM_256 = int_Temp << 8;

            // CurrentLUT and the three gain tables are pinned only for the three
            // FullRangMagicGrayOutPut calls and released right after them.
            IntPtr IntPtr_CurrentLUT = this.ArrayToIntptr(this.CurrentLUT);
            IntPtr IntPtr_ComGainLUT_R_u24 = this.ArrayToIntptr(this.ComGainLUT_R_u24);
            IntPtr IntPtr_ComGainLUT_G_u24 = this.ArrayToIntptr(this.ComGainLUT_G_u24);
            IntPtr IntPtr_ComGainLUT_B_u24 = this.ArrayToIntptr(this.ComGainLUT_B_u24);

            int int_PWM_R = 0, int_PWM_G = 0, int_PWM_B = 0;
            int int_PAM_R = 0;

            // The layer-bit argument is a constant 3 for all three channels.
            int iLCC_PWM_Com_Gain_LUT_LayerNum = 3;
            // All three calls write their current into the same int_PAM_R, so the value used in
            // the set-screen calls below is the one from the blue call.
            FullRangMagicGrayOutPut(MaxPWM_256, ref int_PAM_R, ref int_PWM_R, IntPtr_CurrentLUT, IntPtr_ComGainLUT_R_u24, this.MGConfig.UnfixedItems.Current_Control_PWMRange_Bit, iLCC_PWM_Com_Gain_LUT_LayerNum, this.MGConfig.FixedItems.Data_output_length);
            FullRangMagicGrayOutPut(MaxPWM_256, ref int_PAM_R, ref int_PWM_G, IntPtr_CurrentLUT, IntPtr_ComGainLUT_G_u24, this.MGConfig.UnfixedItems.Current_Control_PWMRange_Bit, iLCC_PWM_Com_Gain_LUT_LayerNum, this.MGConfig.FixedItems.Data_output_length);
            FullRangMagicGrayOutPut(MaxPWM_256, ref int_PAM_R, ref int_PWM_B, IntPtr_CurrentLUT, IntPtr_ComGainLUT_B_u24, this.MGConfig.UnfixedItems.Current_Control_PWMRange_Bit, iLCC_PWM_Com_Gain_LUT_LayerNum, this.MGConfig.FixedItems.Data_output_length);
            this.FreePinnedArrays();

            // 5.1最高灰阶
            SetScreenInfo screenValue = SetScreenValue(int_PWM_R, int_PWM_G, int_PWM_B, int_PAM_R, int_PAM_R, int_PAM_R, 1, true);
            // GrayHigh feeds LumTargetCalulate in Step2 and the Lum, Cx and Cy of each Target row
            // in the CSV.
            this.GrayHigh = this.GetMeasureData(screenValue);

            // 5.2 将三基色调到最大时的数据，用于计算目标色坐标
            this.RedData = this.GetMeasureData(SetScreenValue(int_PWM_R, 0, 0, int_PAM_R, 0, 0, 1, true));
            this.GreenData = this.GetMeasureData(SetScreenValue(0, int_PWM_G, 0, 0, int_PAM_R, 0, 1, true));
            this.BlueData = this.GetMeasureData(SetScreenValue(0, 0, int_PWM_B, 0, 0, int_PAM_R, 1, true));
        }

        /// <summary>
        /// 设屏数据
        /// </summary>
        private SetScreenInfo SetScreenValue(int _PWM_R, int _PWM_G, int _PWM_B, int _PAM_R, int _PAM_G, int _PAM_B, int _isGammaBit18, bool _isSendPAMData)
        {
            // isGammaBit18 is stored but not read by WriteScreenPWMPAM. isSendPAMData decides
            // whether the CSV writers print the row.
            SetScreenInfo setScreenInfo = new SetScreenInfo()
            {
                PWM_R = _PWM_R,
                PWM_G = _PWM_G,
                PWM_B = _PWM_B,
                PAM_R = _PAM_R,
                PAM_G = _PAM_G,
                PAM_B = _PAM_B,
                isGammaBit18 = _isGammaBit18,
                isSendPAMData = _isSendPAMData
            };

            return setScreenInfo;
        }

        /// <summary>
        /// 计算低灰目标色坐标
        /// </summary>
        public void Step2()
        {
            // One target per low gray, indexed by gray. LowGrayCorrect reads WTarget_XYZ[Gray] for
            // its Target row.
            MGCollect.WTarget_XYZ = new stu_XYZ[this.MGConfig.UnfixedItems.LowGrayLength];
            // The native routine fills the array in place from GrayHigh, so Step1 must have run
            // first.
            LumTargetCalulate(MGCollect.WTarget_XYZ, this.GrayHigh, this.MGConfig.UnfixedItems.LowGrayLength);
        }

        /// <summary>
        /// 计算初始LUT
        /// </summary>
        public void CalcutateOriginaLUT()
        {
            // Loads the first IndexNum configured entries into OriOutLUT; GrayPose[i] gives the
            // gray that entry i belongs to.
            this.LowGrayIndexReadIN();

            // Anchors are processed from the last configured index down to index 0.
            for (int i = this.MGConfig.UnfixedItems.IndexNum - 1; i >= 0; i--)
            {
                // CorrectLUT holds MaxTimes slots per gray, so gray temp starts at temp *
                // MaxTimes. With MaxTimes 20 and temp 16, the seed goes into slot 320.
                int temp = this.MGConfig.UnfixedItems.GrayPose[i];
                CorrectLUT[temp * this.MGConfig.UnfixedItems.MaxTimes] = new stu_CorrectLUTandMeasureData
                {
                    PWM = OriOutLUT[i].PWM,
                    PAM_R = OriOutLUT[i].PAM_R,
                    PAM_G = OriOutLUT[i].PAM_G,
                    PAM_B = OriOutLUT[i].PAM_B
                };

                // 第i灰阶的低灰校正
                this.LowGrayCorrect(temp, this.MGConfig.UnfixedItems.MaxTimes);

                this._usedCollectTime += 6;

                if (this.CollectProgress != null)
                {
                    this.CollectProgress(new ProcessDataModel
                    {
                        ProcessValue = this._usedCollectTime,
                        ProcessMsg = string.Format(LangStrResource.ModeBase.GetLangStrEx("正在迭代计算{0}灰阶的数据", "img_LowGrayMGCalc"), temp)
                    });
                }
            }

            // GrayPose stays pinned only for the GetOriginaLUT call.
            IntPtr GrayPoseAddress = this.ArrayToIntptr(this.MGConfig.UnfixedItems.GrayPose);

            // Builds the full OutLUT from the corrected anchor blocks in CorrectLUT. The per-gray
            // loop then refines each gray from this table.
            GetOriginaLUT(MGCollect.CorrectLUT, MGCollect.OutLUT, GrayPoseAddress, this.MGConfig.UnfixedItems.MaxTimes, this.MGConfig.UnfixedItems.LowGrayLength, this.MGConfig.UnfixedItems.IndexNum);
            this.FreePinnedArrays();

            // From here on, the lower PAM and PWM bounds passed to LowGrayIterate are the ones the
            // native table gives for gray 1.
            this.MinPAM = new stu_Color { Red = MGCollect.OutLUT[1].PAM_R, Green = MGCollect.OutLUT[1].PAM_G, Blue = MGCollect.OutLUT[1].PAM_B };
            this.MinPWM = MGCollect.OutLUT[1].PWM;
        }

        /// <summary>
        /// 低灰修正
        /// </summary>
        /// <param name="Gray"></param>
        /// <param name="MaxIterateTimes"></param>
        private void LowGrayCorrect(int Gray, int MaxIterateTimes)
        {
            // j counts the attempts for this gray and selects slot Gray * MaxTimes + j in
            // CorrectLUT. For example, with MaxTimes 20, gray 5 and j 3, the slot is 103.
            int IterateFlag = 0;
            int j = 0;
            // Starts the gray's DeltaE far above any real error before LowGrayIterate compares it
            // with new readings.
            OutLUT[Gray].DeltaE = 10000000.0f;

            try
            {
                // The loop ends only when LowGrayIterate sets IterateFlag to a nonzero value, or
                // when a stop or an exception occurs.
                while (IterateFlag == 0)
                {
                    // A stop returns without an exception, so the caller goes on to its next gray,
                    // which also returns at once.
                    if (this.CollectStatus == CollectStatus.NoCollecting)
                    {
                        if (this.CollectProgress != null)
                            this.CollectProgress(new ProcessDataModel { ProcessValue = _totalCollectTime });

                        return;
                    }
                    this.CheckCollectStatus();

                    /*4、读仪器数值：根据当前查找表数据配屏拍亮色度*/
                    var setScreenInfo = GetSetScreenInfo(CorrectLUT[Gray * this.MGConfig.UnfixedItems.MaxTimes + j]);
                    // 5.3根据当前查找表进行手动设屏
                    stu_Lxy MeasureData = this.GetMeasureData(setScreenInfo);

                    /*5、方法中，根据T、R、G、B的测试数据，按比例计算目标坐标；根据Bez曲线得到修正后的各色PAM值；根据测试值与上一个PWM对应的测试值的关系，查找一个合适的PWM；根据一定的公式得到测试XYZ和目标XYZ；然后根据判定标准是否达标（beyond）输出方法*/
                    IntPtr PoseIndex_Length = this.ArrayToIntptr(this.MGConfig.UnfixedItems.GrayPose);

                    // BreakCycleMethod goes in by ref and the native result is written back to the
                    // config below, so the next gray starts from the method the previous one ended
                    // with.
                    int iBreakOptType = this.MGConfig.UnfixedItems.BreakCycleMethod;

                    LowGrayIterate(MGCollect.OutLUT, MGCollect.CorrectLUT, MeasureData, MGCollect.WTarget_XYZ, this.MinPAM, this.MaxPAM, this.MinPWM, PoseIndex_Length, this.RedData, this.GreenData, this.BlueData, Gray, j, this.MGConfig.UnfixedItems.DeltaE_Eror_Max, MaxIterateTimes, this.MGConfig.UnfixedItems.IterateSpeed, this.MGConfig.UnfixedItems.MaxIterateStep, ref IterateFlag, this.MGConfig.UnfixedItems.MaxTimes, this.MGConfig.UnfixedItems.LowGrayLength, ref iBreakOptType, this.MGConfig.UnfixedItems.MaxCycleTimes);
                    this.FreePinnedArrays();
                    this.MGConfig.UnfixedItems.BreakCycleMethod = iBreakOptType;
                    
                    // On the first attempt only, a Target row with DeltaE 0 is logged. The CSV
                    // writers treat any tuple whose DeltaE is exactly 0 as a Target row.
                    if (j == 0)
                    {
                        var targetData = Tuple.Create(new SetScreenInfo(), new stu_Lxy(), 0.0, 0, new Target() { Lum = this.GrayHigh.Lum, Cx = this.GrayHigh.Cx, Cy = this.GrayHigh.Cy, X = WTarget_XYZ[Gray].X, Y = WTarget_XYZ[Gray].Y, Z = WTarget_XYZ[Gray].Z });
                        this.LowGrayMeasureDatas.Add(targetData);
                        this.SaveLowGrayMeasureData(targetData);
                    }

                    // The DeltaE logged is the one in this attempt's CorrectLUT slot as it stands
                    // after LowGrayIterate has run.
                    var lowGrayMeasureData = Tuple.Create(setScreenInfo, MeasureData, MGCollect.CorrectLUT[Gray * this.MGConfig.UnfixedItems.MaxTimes + j].DeltaE, Gray, new Target());
                    this.LowGrayMeasureDatas.Add(lowGrayMeasureData);
                    this.SaveLowGrayMeasureData(lowGrayMeasureData);
                    j++;
                }
            }
            catch (Exception e)
            {
                // The failure is reported, logged and rethrown, so StartCollectAsync marks the run
                // as failed. Pinned handles are released first.
                if (this.CollectProgress != null)
                    this.CollectProgress(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = "迭代计算失败！" });

                LogHelper.WriteLog(new MsgInfo() { Content = "迭代计算失败！异常信息：" + e.Message, FileNamePath = PathEnum.CollectPath, ErrLevel = ErrLevel.Error });
                this.FreePinnedArrays();
                throw;
            }
        }

        /// <summary>
        /// 根据LUT数据获取设屏信息
        /// </summary>
        /// <param name="CorrectLUT"></param>
        /// <returns>返回设屏 信息</returns>
        private SetScreenInfo GetSetScreenInfo(stu_CorrectLUTandMeasureData CorrectLUT)
        {
            // One PWM drives all three channels, while PAM stays per channel. isSendPAMData is
            // true so the CSV writers log the row.
            return new SetScreenInfo()
            {
                PWM_R = CorrectLUT.PWM,
                PWM_G = CorrectLUT.PWM,
                PWM_B = CorrectLUT.PWM,
                PAM_R = CorrectLUT.PAM_R,
                PAM_G = CorrectLUT.PAM_G,
                PAM_B = CorrectLUT.PAM_B,
                isGammaBit18 = this.MGConfig.UnfixedItems.is18bitMode,
                isSendPAMData = true
            };
        }

        /// <summary>
        /// 获取测试点光色数据
        /// </summary>
        /// <param name="ScreenData">设屏信息</param>
        /// <returns></returns>
        private stu_Lxy GetMeasureData(SetScreenInfo ScreenData)
        {
            // PWM
            this.WriteScreenPWMPAM(ScreenData);
            // Waits _mGCollectThreadTime ms after writing so the reading is taken once the new
            // values are on screen.
            Thread.Sleep(_mGCollectThreadTime);
            stu_Lxy MeasureData = new stu_Lxy();
            var lightgunValue = new Tuple<double, double, double>(0, 0, 0);

            // If the read fails, an exception is thrown so that the run is reported as failed.
            if (CA410.LightGunCommon.Instance.LightGunCommand.Read(out lightgunValue))
            {
                // The light gun returns Cx, Cy and Lum in that tuple order; each value is narrowed
                // to float before being stored in the double fields.
                MeasureData.Cx = (float)lightgunValue.Item1;
                MeasureData.Cy = (float)lightgunValue.Item2;
                MeasureData.Lum = (float)lightgunValue.Item3;
            }
            else
            {
                // A failed read is logged, shown as a finished progress step, then thrown, so no
                // partial reading reaches the native iteration.
                LogHelper.WriteLog(new MsgInfo() { Content = "CollectSelectColor >> 读取光枪数据失败！", FileNamePath = PathEnum.CollectPath, ErrLevel = ErrLevel.Error });

                if (this.CollectProgress != null)
                    this.CollectProgress(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("读取光枪数据失败!", "img_Failed_obtain_light_gun_data") });

                throw new Exception("读取光枪数据失败!");
            }

            return MeasureData;
        }

        /// <summary>
        /// 往卡上写PWM数据
        /// </summary>
        /// <param name="SetScreenInfoCur"></param>
        private void WriteScreenPWMPAM(SetScreenInfo SetScreenInfoCur)
        {
            // Packs each channel as low byte, middle byte and two top bits. A PWM_R of 0x12345
            // (74565) becomes 0x45, 0x23, 0x01.
            byte[] PWM_Data = new byte[] { (byte)(SetScreenInfoCur.PWM_R & 0XFF), (byte)((SetScreenInfoCur.PWM_R >> 8) & 0XFF), (byte)(((SetScreenInfoCur.PWM_R >> 16) & 0X03)), (byte)((SetScreenInfoCur.PWM_G) & 0XFF), (byte)((SetScreenInfoCur.PWM_G >> 8) & 0XFF), (byte)(((SetScreenInfoCur.PWM_G >> 16) & 0X03)), (byte)((SetScreenInfoCur.PWM_B) & 0XFF), (byte)((SetScreenInfoCur.PWM_B >> 8) & 0XFF), (byte)(((SetScreenInfoCur.PWM_B >> 16) & 0X03)) };
            byte[] PAM_Data = new byte[] { (byte)((SetScreenInfoCur.PAM_R) & 0XFF), (byte)((SetScreenInfoCur.PAM_G) & 0XFF), (byte)((SetScreenInfoCur.PAM_B) & 0XFF) };

            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                // PAM is written before PWM. Fourth-generation modes write neither, so
                // measurements there use whatever the card already shows.
                case SI.ControllerMode.EquipmentConnectionMode.Hw:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw:
                    //写PAM数据
                    PackageResult PAM_res = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 33555570, DataThree = PAM_Data });

                    //写PWM数据
                    PackageResult PWM_res = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 33555590, DataThree = PWM_Data });
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.Hw_4G:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw_4G:
                    break;
            }
        }

        /// <summary>
        /// 低灰索引读入
        /// </summary>
        private void LowGrayIndexReadIN()
        {
            // Copies the first IndexNum configured entries; OriOutLUT holds LowGrayLength entries,
            // so IndexNum must not exceed that.
            for (int i = 0; i < this.MGConfig.UnfixedItems.IndexNum; i++)
            {
                OriOutLUT[i].PWM = this.MGConfig.UnfixedItems.GrayPoseItems[i].PWM;
                OriOutLUT[i].PAM_R = this.MGConfig.UnfixedItems.GrayPoseItems[i].PAM_R;
                OriOutLUT[i].PAM_G = this.MGConfig.UnfixedItems.GrayPoseItems[i].PAM_G;
                OriOutLUT[i].PAM_B = this.MGConfig.UnfixedItems.GrayPoseItems[i].PAM_B;
            }
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <returns></returns>
        public static MGAlgorithmConfig GetMGAlgorithmConfig()
        {
            // Returns null when reading or deserializing fails. Callers dereference MGConfig right
            // away, so a bad file makes InitCollect throw, and inside LowGrayMagicGray it ends the
            // run as a failure.
            try
            {
                MGAlgorithmConfig mgAlg = new MGAlgorithmConfig();
                XmlHelper.DeSerializeData<MGAlgorithmConfig>(ApplicationConstants.MGAlgorithmConfigFilePath, ref mgAlg);
                return mgAlg;
            }
            catch (Exception error)
            {
                LogHelper.WriteLog("MGCollect.GetMGAlgorithmConfig", error, ErrLevel.Error, PathEnum.CollectPath);
                return null;
            }
        }

        #region Method

        /// <summary>
        /// Pins the array itself, so the address returned points into it and native writes land
        /// directly in the managed array until FreePinnedArrays runs.
        /// </summary>
        private IntPtr ArrayToIntptr(int[] source)
        {
            // Pinned so that the garbage collector cannot move the array while native code holds
            // its address.
            GCHandle handle = GCHandle.Alloc(source, GCHandleType.Pinned);
            this._pinnedArrays.Add(handle);
            return handle.AddrOfPinnedObject();
        }

        /// <summary>
        /// Frees every handle taken since the last call and empties the list, so calling it twice
        /// in a row is harmless.
        /// </summary>
        private void FreePinnedArrays()
        {
            foreach (GCHandle handle in this._pinnedArrays)
                handle.Free();
            this._pinnedArrays.Clear();
        }

        /// <summary>
        /// Copies length ints from the address into a new array; length must not exceed the pinned
        /// array's size.
        /// </summary>
        private int[] IntptrToArray(IntPtr intptr, int length)
        {
            int[] result = new Int32[length];
            Marshal.Copy(intptr, result, 0, result.Length);

            return result;
        }

        #endregion

        #region 生成Measure数据和目标数据CSV
        /// <summary>
        /// 保存Lum，Cx，Cy和目标数据到CSV 方便造数据程序验证
        /// </summary>
        /// <param name="correctLUTandMeasures"></param>
        public static void SaveMeasureDataTargetDataToCSV(List<stu_CorrectLUTandMeasureData> correctLUTandMeasures)
        {
            // Path.Combine gets a single concatenated string here, so the output folder and file
            // name are joined by the literal backslash.
            string localFilePath = Path.Combine(Nova.DMLayer.Common.ApplicationConstants.FineGraySpeedUpOutputFilePath + @"\MeasureDataTargetData.csv");
            string localFilePathDbg = Path.Combine(Nova.DMLayer.Common.ApplicationConstants.FineGraySpeedUpOutputFilePath + @"\MeasureDataTargetData.csv.IPGSD");
            // An empty or null list returns before any file is touched, leaving an older CSV in
            // place.
            if (correctLUTandMeasures == null || correctLUTandMeasures.Count <= 0)
                return;
            try
            {
                // Any earlier CSV and its .IPGSD companion are deleted, so each run leaves only
                // the fresh file.
                if (!Directory.Exists(Path.GetDirectoryName(localFilePath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(localFilePath));
                if (File.Exists(localFilePath))
                    File.Delete(localFilePath);
                if (File.Exists(localFilePathDbg))
                    File.Delete(localFilePathDbg);

                FileStream objFileStream = new FileStream(localFilePath, FileMode.Create, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFileStream, Encoding.Default);
                string outputString = string.Empty;
                outputString = "Gray" + "," + "PWM" + "," + "Current_R" + "," + "Current_G" + "," + "Current_B" + "," + "Lum" + "," + "Cx" + "," + "Cy" + "," + "X" + "," + "Y" + "," + "Z" + "," + "Tar_X" + "," + "Tar_Y" + "," + "Tar_Z" + "," + "DEltaE";

                objStreamWriter.WriteLine(outputString);

                // The XYZ columns are derived with Lxy2XYZCal from the same row's Lum, Cx and Cy;
                // each row starts with the OutLUT index as its gray.
                stu_XYZ XYZ;
                stu_Lxy Lxy_tar;
                for (int i = 0; i < correctLUTandMeasures.Count; i++)
                {
                    Lxy_tar.Lum = correctLUTandMeasures[i].Lum;
                    Lxy_tar.Cx = correctLUTandMeasures[i].Cx;
                    Lxy_tar.Cy = correctLUTandMeasures[i].Cy;
                    XYZ = Lxy2XYZCal(Lxy_tar);   
                    outputString = string.Empty;
                    outputString += i + "," + correctLUTandMeasures[i].PWM + "," + correctLUTandMeasures[i].PAM_R + "," + correctLUTandMeasures[i].PAM_G + "," + correctLUTandMeasures[i].PAM_B + "," + correctLUTandMeasures[i].Lum +
                                                        "," + correctLUTandMeasures[i].Cx + "," + correctLUTandMeasures[i].Cy + "," +
                                                        correctLUTandMeasures[i].Lum + "," + correctLUTandMeasures[i].Cx + "," + correctLUTandMeasures[i].Cy + "," +
                                                        XYZ.X + "," + XYZ.Y + "," + XYZ.Z + "," + 
                                                        correctLUTandMeasures[i].DeltaE;
                    objStreamWriter.WriteLine(outputString);
                }

                objStreamWriter.Close();
                objFileStream.Close();
            }
            catch (System.Exception error)
            {
                Debug.WriteLine(error.ToString());
                LogHelper.WriteLog("MGCollect.SaveMeasureDataTargetDataToCSV", error, ErrLevel.Error, PathEnum.CollectPath);
            }

        }

        /// <summary>
        /// Rewrites LowGrayMeasureData.csv in one pass from a whole list, using the same row rules
        /// as SaveLowGrayMeasureData.
        /// </summary>
        public static void SaveLowGrayMeasureDataToCSV(List<Tuple<SetScreenInfo, stu_Lxy, double, int, Target>> items)
        {
            string localFilePath = Path.Combine(Nova.DMLayer.Common.ApplicationConstants.FineGraySpeedUpOutputFilePath + @"\LowGrayMeasureData.csv");
            string localFilePathDbg = Path.Combine(Nova.DMLayer.Common.ApplicationConstants.FineGraySpeedUpOutputFilePath + @"\LowGrayMeasureData.csv.IPGSD");
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(localFilePath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(localFilePath));
                if (File.Exists(localFilePath))
                    File.Delete(localFilePath);
                if (File.Exists(localFilePathDbg))
                    File.Delete(localFilePathDbg);

                FileStream objFileStream = new FileStream(localFilePath, FileMode.Create, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFileStream, Encoding.Default);
                string outputString = string.Empty;
                outputString = "Gray" + "," + "PWM_R" + "," + "PWM_G" + "," + "PWM_B" + "," + "Current_R" + "," + "Current_G" + "," + "Current_B" + "," + "Lum" + "," + "Cx" + "," + "Cy" + "," + "X" + "," + "Y" + "," + "Z" + "," + "DEltaE" + "," + "time";

                objStreamWriter.WriteLine(outputString);

                for (int i = 0; i < items.Count; i++)
                {
                    outputString = string.Empty;
                    var stuXYZ = Lxy2XYZCal(items[i].Item2);
                    // A DeltaE of 0 marks a Target row: gray and drive columns are left empty, and
                    // Lum, Cx and Cy come from the Target, with Y printed in the Lum column.
                    if (items[i].Item3 == 0)
                    {
                        outputString += "Target" + "," + "" + "," + "" + "," + "" + "," + "" + "," + "" + "," + "" + "," +
                                                               items[i].Item5.Y + "," + items[i].Item5.Cx + "," + items[i].Item5.Cy + "," +
                                                               items[i].Item5.X + "," + items[i].Item5.Y + "," + items[i].Item5.Z + "," +
                                                               "" + "," + "";
                        objStreamWriter.WriteLine(outputString);
                    }
                    else
                    {
                        // Measured rows whose isSendPAMData is false are skipped without leaving a
                        // blank line.
                        if (items[i].Item1.isSendPAMData)
                        {
                            // The time column uses hh (12-hour), zz (UTC offset in hours) and ddd
                            // (abbreviated day name), and is taken when the row is written, not
                            // when it was measured.
                            outputString += items[i].Item4 + "," + items[i].Item1.PWM_R + "," + items[i].Item1.PWM_G + "," + items[i].Item1.PWM_B + "," + items[i].Item1.PAM_R + "," + items[i].Item1.PAM_G + "," + items[i].Item1.PAM_B + "," +
                                                                    items[i].Item2.Lum + "," + items[i].Item2.Cx + "," + items[i].Item2.Cy + "," +
                                                                    stuXYZ.X + "," + stuXYZ.Y + "," + stuXYZ.Z + "," +
                                                                    items[i].Item3 + "," + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.zz ddd");
                            objStreamWriter.WriteLine(outputString);
                        }
                    }
                }

                objStreamWriter.Flush();
                objFileStream.Flush();
                objStreamWriter.Close();
                objFileStream.Close();
            }
            catch (System.Exception error)
            {
                Debug.WriteLine(error.ToString());
                LogHelper.WriteLog("MGCollect.SaveLowGrayMeasureDataToCSV", error, ErrLevel.Error, PathEnum.CollectPath);
            }
        }

        /// <summary>
        /// Recreates LowGrayMeasureData.csv with only its header, so SaveLowGrayMeasureData can
        /// append rows to it during the run.
        /// </summary>
        private void CreateLowGrayMeasureDataCSV()
        {
            string localFilePath = Path.Combine(Nova.DMLayer.Common.ApplicationConstants.FineGraySpeedUpOutputFilePath + @"\LowGrayMeasureData.csv");
            string localFilePathDbg = Path.Combine(Nova.DMLayer.Common.ApplicationConstants.FineGraySpeedUpOutputFilePath + @"\LowGrayMeasureData.csv.IPGSD");
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(localFilePath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(localFilePath));
                if (File.Exists(localFilePath))
                    File.Delete(localFilePath);
                if (File.Exists(localFilePathDbg))
                    File.Delete(localFilePathDbg);

                FileStream objFileStream = new FileStream(localFilePath, FileMode.Create, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFileStream, Encoding.Default);
                string outputString = string.Empty;
                outputString = "Gray" + "," + "PWM_R" + "," + "PWM_G" + "," + "PWM_B" + "," + "Current_R" + "," + "Current_G" + "," + "Current_B" + "," + "Lum" + "," + "Cx" + "," + "Cy" + "," + "X" + "," + "Y" + "," + "Z" + "," + "DEltaE" + "," + "time";
                objStreamWriter.WriteLine(outputString);
                objStreamWriter.Flush();
                objFileStream.Flush();
                objStreamWriter.Close();
                objFileStream.Close();
            }
            catch (System.Exception error)
            {
                Debug.WriteLine(error.ToString());
                LogHelper.WriteLog("MGCollect.CreateLowGrayMeasureDataCSV", error, ErrLevel.Error, PathEnum.CollectPath);
            }
        }

        /// <summary>
        /// Appends one tuple per call and closes the file each time, so rows already written
        /// survive a failure later in the run.
        /// </summary>
        private void SaveLowGrayMeasureData(Tuple<SetScreenInfo, stu_Lxy, double, int, Target> items)
        {
            try
            {
                string localFilePath = Path.Combine(Nova.DMLayer.Common.ApplicationConstants.FineGraySpeedUpOutputFilePath + @"\LowGrayMeasureData.csv");
                string localFilePathDbg = Path.Combine(Nova.DMLayer.Common.ApplicationConstants.FineGraySpeedUpOutputFilePath + @"\LowGrayMeasureData.csv.IPGSD");
                // Only the .IPGSD companion is deleted here; the CSV itself is opened for append
                // and keeps earlier rows.
                if (File.Exists(localFilePathDbg))
                    File.Delete(localFilePathDbg);

                // FileShare.Read lets other readers open the CSV while the run is still writing to
                // it.
                FileStream objFileStream = new FileStream(localFilePath, FileMode.Append, FileAccess.Write, FileShare.Read);
                StreamWriter objStreamWriter = new StreamWriter(objFileStream, Encoding.UTF8);

                string outputString = string.Empty;
                var stuXYZ = Lxy2XYZCal(items.Item2);
                // Same row rules as SaveLowGrayMeasureDataToCSV: a DeltaE of 0 gives a Target row,
                // and other rows are written only when isSendPAMData is true.
                if (items.Item3 == 0)
                {
                    outputString += "Target" + "," + "" + "," + "" + "," + "" + "," + "" + "," + "" + "," + "" + "," +
                                                           items.Item5.Y + "," + items.Item5.Cx + "," + items.Item5.Cy + "," +
                                                           items.Item5.X + "," + items.Item5.Y + "," + items.Item5.Z + "," +
                                                           "" + "," + "";
                    objStreamWriter.WriteLine(outputString);
                }
                else
                {
                    if (items.Item1.isSendPAMData)
                    {
                        outputString += items.Item4 + "," + items.Item1.PWM_R + "," + items.Item1.PWM_G + "," + items.Item1.PWM_B + "," + items.Item1.PAM_R + "," + items.Item1.PAM_G + "," + items.Item1.PAM_B + "," +
                                                                items.Item2.Lum + "," + items.Item2.Cx + "," + items.Item2.Cy + "," +
                                                                stuXYZ.X + "," + stuXYZ.Y + "," + stuXYZ.Z + "," +
                                                                items.Item3 + "," + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.zz ddd");
                        objStreamWriter.WriteLine(outputString);
                    }
                }

                objStreamWriter.Flush();
                objFileStream.Flush();
                objStreamWriter.Close();
                objFileStream.Close();
            }
            catch (System.Exception error)
            {
                Debug.WriteLine(error.ToString());
                LogHelper.WriteLog("MGCollect.SaveLowGrayMeasureData", error, ErrLevel.Error, PathEnum.CollectPath);
            }
        }

        /// <summary>
        /// Turns luminance and chromaticity into XYZ with X = x * Y / y and Z = (1 - x - y) * Y /
        /// y. For Lum 100, Cx 0.3127 and Cy 0.3290 this gives X of about 95.05, Y = 100 and Z of
        /// about 108.91.
        /// </summary>
        private static stu_XYZ Lxy2XYZCal(stu_Lxy Lxy)
        {
            stu_XYZ XYZ;
            double X, Y, Z;
            // A Cy of 0 avoids the division and yields X and Z of 0 while Y keeps Lum, which
            // covers the all-zero tuples of Target rows.
            if (Lxy.Cy == 0)
            {
                X = 0;
                Z = 0;
            }
            else
            {
                X = Lxy.Cx * Lxy.Lum / Lxy.Cy;
                Z = (1.0 - Lxy.Cx - Lxy.Cy) * Lxy.Lum / Lxy.Cy;
            }

            Y = Lxy.Lum;

            XYZ.X = X; XYZ.Y = Y; XYZ.Z = Z;

            return XYZ;

        }

        /// <summary>
        /// Reads the 1280-byte parameter block from the first selected card, patches fields from
        /// MGConfig.IPParams, writes it back on third-generation links, and then raises the global
        /// flags and the OpenMG message.
        /// </summary>
        private void SendBeforeMGCommond()
        {
            // The empty buffer is replaced by the block read from the card; it is only used as-is
            // if that read is skipped.
            byte[] Data = new byte[1280];
            // With no card selected this only reports and returns, so LowGrayMagicGray carries on
            // with the next steps.
            if (SelectedEquipmentManager.Instance.SelectedEquipmentList == null || SelectedEquipmentManager.Instance.SelectedEquipmentList.Count <= 0)
            {
                if (this.CollectProgress != null)
                    this.CollectProgress(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("选中的接收卡为空！", "img_card_is_empty") });

                return;
            }

            Tuple<Boolean, Byte[]> ChipStdata = ImageQuality.ImageQualityCommon.Instance.ImageQualityCommand.ReadScanBoardCapabilityParamData(SelectedEquipmentManager.Instance.SelectedEquipmentList[0],1280);

            //数据读取失败
            if (ChipStdata == null || !ChipStdata.Item1)
            {
                if (this.CollectProgress != null)
                    this.CollectProgress(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("获取MG硬件IP参数失败！", "img_Failed_obtain_performance_param") });

                LogHelper.WriteLog(new MsgInfo() { Content = "PrepareData >> 获取MG硬件IP参数失败！", FileNamePath = PathEnum.CollectPath, ErrLevel = ErrLevel.Error });
                return;
            }

            Data = ChipStdata.Item2;

            Data[380] = 0xE0;

            Data[492] = 0x05;

            Data[502] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
                (
                    Data[502],
                    (byte)0,
                    (byte)0,
                    (byte)this.MGConfig.IPParams.InCfgMGWorkMode
                );

            // Values wider than a byte are split little-endian over consecutive offsets.
            // InCfgLCCSegMaxVal 0x1234 puts 0x34 at 1152 and 0x12 at 1153.
            Data[1152] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
                 (
                     Data[1152],
                     (byte)0x07,
                     (byte)0,
                     (byte)(this.MGConfig.IPParams.InCfgLCCSegMaxVal & (0xFF))
                 );

            Data[1153] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
                 (
                     Data[1153],
                     (byte)0x07,
                     (byte)0,
                     (byte)((this.MGConfig.IPParams.InCfgLCCSegMaxVal & (0xFF00)) >> 8)
                 );

            // Four fixed bytes are written at offsets 326 to 329 whatever the config holds.
            Data[326] = 0x08;
            Data[327] = 0x80;
            Data[328] = 0x00;
            Data[329] = 0x00;

            Data[237] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
                (
                    Data[237],
                    (byte)0x07,
                    (byte)0,
                    (byte)this.MGConfig.IPParams.InCfgAPLBlendRatio
                );

            Data[235] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[235],
                   (byte)0x07,
                   (byte)0,
                   (byte)this.MGConfig.IPParams.InCfgMaxBlendRatio
               );

            Data[1154] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[1154],
                   (byte)0x04,
                   (byte)0,
                   (byte)this.MGConfig.IPParams.InCfgAPLShiftBit
               );

            Data[1170] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[1170],
                   (byte)0x00,
                   (byte)0,
                   (byte)this.MGConfig.IPParams.InCfgCurrentRGBModeEn
               );

            Data[1040] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[1040],
                   (byte)0x04,
                   (byte)0,
                   (byte)this.MGConfig.IPParams.InCfgCompBase
               );

            Data[1142] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[1142],
                   (byte)0x07,
                   (byte)0,
                   (byte)(this.MGConfig.IPParams.InCfgCurrentCostThR & (0xFF))
               );

            Data[1143] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[1143],
                   (byte)0x07,
                   (byte)0,
                   (byte)((this.MGConfig.IPParams.InCfgCurrentCostThR & (0xFF00)) >> 8)
               );

            Data[1144] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[1144],
                   (byte)0x07,
                   (byte)0,
                   (byte)(this.MGConfig.IPParams.InCfgCurrentCostThG & (0xFF))
               );

            Data[1145] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[1145],
                   (byte)0x07,
                   (byte)0,
                   (byte)((this.MGConfig.IPParams.InCfgCurrentCostThG & (0xFF00)) >> 8)
               );

            Data[1146] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[1146],
                   (byte)0x07,
                   (byte)0,
                   (byte)(this.MGConfig.IPParams.InCfgCurrentCostThB & (0xFF))
               );

            Data[1147] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
               (
                   Data[1147],
                   (byte)0x07,
                   (byte)0,
                   (byte)((this.MGConfig.IPParams.InCfgCurrentCostThB & (0xFF00)) >> 8)
               );

            Data[1155] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
           (
               Data[1155],
               (byte)0x01,
               (byte)0,
               (byte)this.MGConfig.IPParams.InCfgLCCCostantValMag
           );

            Data[1156] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
           (
               Data[1156],
               (byte)0x01,
               (byte)0,
               (byte)this.MGConfig.IPParams.InCfgLCCBitShiftStep1
           );

            Data[1157] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
           (
               Data[1157],
               (byte)0x00,
               (byte)0,
               (byte)this.MGConfig.IPParams.InCfgForcePWMEn
           );

            Data[1158] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
          (
              Data[1158],
              (byte)0x07,
              (byte)0,
              (byte)(this.MGConfig.IPParams.InCfgForcePWMR & 0xFF)
          );

            Data[1159] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
          (
              Data[1159],
              (byte)0x07,
              (byte)0,
              (byte)((this.MGConfig.IPParams.InCfgForcePWMR >> 8) & 0xFF)
          );

            Data[1160] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
          (
              Data[1160],
              (byte)0x01,
              (byte)0,
              (byte)((this.MGConfig.IPParams.InCfgForcePWMR >> 16) & 0x0003)
          );

            Data[1161] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
          (
              Data[1161],
              (byte)0x07,
              (byte)0,
              (byte)(this.MGConfig.IPParams.InCfgForcePWMG & 0xFF)
          );

            Data[1162] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
          (
              Data[1162],
              (byte)0x07,
              (byte)0,
              (byte)((this.MGConfig.IPParams.InCfgForcePWMG >> 8) & 0xFF)
          );

            Data[1163] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
          (
              Data[1163],
              (byte)0x01,
              (byte)0,
              (byte)((this.MGConfig.IPParams.InCfgForcePWMG >> 16) & 0x0003)
          );

            Data[1164] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
          (
              Data[1164],
              (byte)0x07,
              (byte)0,
              (byte)(this.MGConfig.IPParams.InCfgForcePWMB & 0xFF)
          );

            Data[1165] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
          (
              Data[1165],
              (byte)0x07,
              (byte)0,
              (byte)((this.MGConfig.IPParams.InCfgForcePWMB >> 8) & 0xFF)
          );

            Data[1166] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
          (
              Data[1166],
              (byte)0x01,
              (byte)0,
              (byte)((this.MGConfig.IPParams.InCfgForcePWMB >> 16) & 0x0003)
          );

            // The manual gain and default current values are written as the config value minus
            // one, so a config value of 16 is stored as 15.
            Data[495] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
              (
                  Data[495],
                  (byte)0x07,
                  (byte)0,
                  (byte)(this.MGConfig.IPParams.InCfgCurrentManuGainR - 1)
              );

            Data[496] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
             (
                 Data[496],
                 (byte)0x07,
                 (byte)0,
                 (byte)(this.MGConfig.IPParams.InCfgCurrentManuGainG - 1)
             );

            Data[497] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
            (
                Data[497],
                (byte)0x07,
                (byte)0,
                (byte)(this.MGConfig.IPParams.InCfgCurrentManuGainB - 1)
            );

            Data[1167] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
            (
                Data[1167],
                (byte)07,
                (byte)0,
                (byte)(this.MGConfig.IPParams.InCfgDefaultCurrentR - 1)
            );

            Data[1168] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
                (
                    Data[1168],
                    (byte)07,
                    (byte)0,
                    (byte)(this.MGConfig.IPParams.InCfgDefaultCurrentG - 1)
                );

            Data[1169] = Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.ByteOperation.SetBitsValue
                (
                    Data[1169],
                    (byte)07,
                    (byte)0,
                    (byte)(this.MGConfig.IPParams.InCfgDefaultCurrentB - 1)
                );

            // Only third-generation links receive the patched block; on fourth-generation links
            // nothing is sent, though the flags below are still set.
            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.Hw:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw:
                    //执行
                    PackageResult res = ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 33554432, DataThree = Data });
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.Hw_4G:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw_4G:
                    break;
            }

            // These global flags and the OpenMG message on the OpenMGToken channel are set even
            // when the block was not sent.
            Common.ImageQuality.CommonData.ON_OFF_State.Instance.IsXbitEN = true;
            Common.ImageQuality.CommonData.ON_OFF_State.Instance.IsGrayCoefficientEN = true;
            Messenger.Default.Send<string>("OpenMG", "OpenMGToken");
        }

        /// <summary>
        /// Turns CurrentLUT and the two gain tables into byte arrays, keeping only each entry's low
        /// byte, sends them to the card on third-generation links and stores them in the result.
        /// </summary>
        private void SavePWMLUTToAdress()
        {
            byte[] oddPwmLut;
            byte[] evenPwmLut;
            byte[] curLut;

            // oddPwmLut takes the size of ComGainLUT_Even (length * 30) and evenPwmLut the size of
            // ComGainLUT_Odd (length * 24), matching the arrays they are copied from.
            oddPwmLut = new byte[MGConfig.FixedItems.Data_output_length * 3 * 5 * 2];
            evenPwmLut = new byte[MGConfig.FixedItems.Data_output_length * 3 * 4 * 2];
            curLut = new byte[MGConfig.FixedItems.Data_output_length];

            for (int i = 0; i < MGConfig.FixedItems.Data_output_length * 3 * 5 * 2; i++)
            {
                oddPwmLut[i] = (byte)(this.ComGainLUT_Even[i] & 0xFF);
            }

            for (int i = 0; i < MGConfig.FixedItems.Data_output_length * 3 * 4 * 2; i++)
            {
                evenPwmLut[i] = (byte)(this.ComGainLUT_Odd[i] & 0xFF);
            }

            for (int i = 0; i < MGConfig.FixedItems.Data_output_length; i++)
            {
                curLut[i] = (byte)(this.CurrentLUT[i] & 0xFF);
            }


            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.Hw:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw:
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 872415232, DataThree = curLut });
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 905969664, DataThree = oddPwmLut });
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 889192448, DataThree = evenPwmLut });
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.Hw_4G:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw_4G:
                    //MG4G逻辑不验证
                    break;
            }

            // The result's OddPWMLUT therefore holds the bytes from ComGainLUT_Odd, and EvenPWMLUT
            // those from ComGainLUT_Even.
            this.correctLUTandMeasureData.OddPWMLUT = evenPwmLut;
            this.correctLUTandMeasureData.EvenPWMLUT = oddPwmLut;
            this.correctLUTandMeasureData.PWMLUT = curLut;
        }

        /// <summary>
        /// Builds the three 256-entry PAM tables and the low-gray PWM table from OutLUT, sends them
        /// on third-generation links and stores them in the result passed to the completion
        /// callback.
        /// </summary>
        private void SavePAMLUTToAdress()
        {
            byte[] PAMLUT_R;
            byte[] PAMLUT_G;
            byte[] PAMLUT_B;
            byte[] LowGray;

            // All three PAM tables read OutLUT entries 0 to 255. OutLUT is sized to
            // LowGrayLength, so with fewer than 256 low grays the rest of each table stays 0.
            PAMLUT_R = new byte[256];
            PAMLUT_G = new byte[256];
            PAMLUT_B = new byte[256];
            // Two bytes per gray: with LowGrayLength 64 the table holds 128 bytes.
            LowGray = new byte[this.MGConfig.UnfixedItems.LowGrayLength * 2];

            // Each PAM entry keeps only the low byte of OutLUT's value; entries past OutLUT's
            // length stay 0.
            for (int i = 0; i < 256 && i < MGCollect.OutLUT.Length; i++)
            {
                PAMLUT_R[i] = (byte)(MGCollect.OutLUT[i].PAM_R & 0XFF);
            }

            for (int i = 0; i < 256 && i < MGCollect.OutLUT.Length; i++)
            {
                PAMLUT_G[i] = (byte)(MGCollect.OutLUT[i].PAM_G & 0XFF);
            }

            for (int i = 0; i < 256 && i < MGCollect.OutLUT.Length; i++)
            {
                PAMLUT_B[i] = (byte)(MGCollect.OutLUT[i].PAM_B & 0XFF);
            }

            var length =0;
            for (int i = 0; i < this.MGConfig.UnfixedItems.LowGrayLength; i++)
            {
                //计算低灰阶点
                LowGray[length] = (byte)(MGCollect.OutLUT[i].PWM & 0xFF);
                length++;
                LowGray[length] = (byte)((MGCollect.OutLUT[i].PWM >> 8) & 0XFF);
                length++;
            }


            switch (SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.Hw:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw:
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 939536384, DataThree = PAMLUT_R });
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 939537408, DataThree = PAMLUT_G });
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 939538432, DataThree = PAMLUT_B });
                    ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3() { ScanboardAddr = 939539456, DataThree = LowGray });
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.Hw_4G:
                case SI.ControllerMode.EquipmentConnectionMode.Sw_Hw_4G:
                    //MG4G逻辑不验证
                    break;
            }

            this.correctLUTandMeasureData.PAMLUT = LowGray;
            this.correctLUTandMeasureData.PAMLUT_R = PAMLUT_R;
            this.correctLUTandMeasureData.PAMLUT_G = PAMLUT_G;
            this.correctLUTandMeasureData.PAMLUT_B = PAMLUT_B;
        }

        /// <summary>
        /// Returns at once for NoCollecting, Collecting or the enum default. For any other status,
        /// such as Pause, it waits through ThreadUtils.Delay and checks again, which blocks the
        /// worker until the status changes.
        /// </summary>
        protected void CheckCollectStatus()
        {
            while (true)
            {
                if (this.CollectStatus == CollectStatus.NoCollecting || this.CollectStatus == CollectStatus.Collecting || this.CollectStatus == default(CollectStatus))
                    break;

                ThreadUtils.Delay(200, 50);
            }
        }

        #endregion

        #region ICollectable

        /// <summary>
        /// 是否初始化成功
        /// </summary>
        public bool IsInit { get; set; }

        /// <summary>
        /// 采集的状态
        /// </summary>
        public CollectStateEnum CollectState { get; set; }

        /// <summary>
        /// 采集状态
        /// </summary>
        public CollectStatus CollectStatus { get; set; }

        /// <summary>
        /// 采集结果
        /// </summary>
        public Object Result { get; set; }

        /// <summary>
        /// 采集的消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 进度条更新事件
        /// </summary>
        public Action<ProcessDataModel> CollectProgress { get; set; }

        /// <summary>
        /// Set to 2 by the constructor.
        /// </summary>
        public int Index { get; set; }

        public ProcessType ProcessTypeEnum { get; set; }

        public float CollectHz { get; set; }

        /// <summary>
        /// Identifies this collector as the MG type by default.
        /// </summary>
        public CollectTypeEnum CollectTypeEnum { get; set; } = CollectTypeEnum.MG;

        /// <summary>
        /// 初始化采集
        /// </summary>
        public Tuple<bool, int> InitCollect(ICollectable collectable, params object[] pars)
        {
            // IsInit is set before the config is read, so it stays true even if the rest of this
            // method throws.
            this.IsInit = true;

            // 读取配置文件
            this.MGConfig = GetMGAlgorithmConfig();

            // Both bounds come from VRed of register groups 1 and 0, and all three channels get
            // the same value. CalcutateOriginaLUT later replaces MinPAM with per-channel values
            // from OutLUT[1].
            int MinPAM_int = (int)Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.UIntOperationUtils.GetBitsValue(Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[1].VRed, 15, 8);
            int MaxPAM_int = (int)Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation.UIntOperationUtils.GetBitsValue(Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[0].VRed, 15, 8);

            this.MinPAM = new stu_Color { Red = MinPAM_int, Green = MinPAM_int, Blue = MinPAM_int };
            this.MaxPAM = new stu_Color { Red = MaxPAM_int, Green = MaxPAM_int, Blue = MaxPAM_int };
            // CorrectLUT holds MaxTimes attempt slots per gray, laid out gray by gray. These
            // arrays are static, so every MGCollect instance shares them and a second InitCollect
            // replaces them.
            MGCollect.CorrectLUT = new stu_CorrectLUTandMeasureData[this.MGConfig.UnfixedItems.MaxTimes * this.MGConfig.UnfixedItems.LowGrayLength];
            MGCollect.OriOutLUT = new stu_PWM_PAM_LUT[this.MGConfig.UnfixedItems.LowGrayLength];
            MGCollect.OutLUT = new stu_CorrectLUTandMeasureData[this.MGConfig.UnfixedItems.LowGrayLength];
            MGCollect.WTarget_XYZ = new stu_XYZ[this.MGConfig.UnfixedItems.LowGrayLength];

            // The second item is the progress total, the same 1800 the run reports when it ends.
            return new Tuple<bool, int>(true, this._totalCollectTime);
        }

        /// <summary>
        /// 开始采集.伪异步操作.
        /// </summary>
        /// <param name="action">action中用枚举CollectStateEnum判断采集成功还是失败</param>
        /// <param name="pars">pars可以作为运行时传递的参数，如4GEL Mark最新一期的测试数据</param>
        public void StartCollectAsync(Action<ICollectable, Object, string> action, bool isAutoCollect = true, params object[] pars)
        {
            // Runs on a pool thread and returns at once; the outcome arrives only through
            // CollectState and the action callback.
            Task.Run(() =>
            {
                try
                {
                    // Resets the measurement CSV to a header before the run appends rows to it.
                    this.CreateLowGrayMeasureDataCSV();

                    this.LowGrayMagicGray();
                    // A stopped run ends without an exception, so it is also marked Success.
                    this.CollectState = CollectStateEnum.Success;
                }
                catch (Exception e)
                {
                    if (this.CollectProgress != null)
                        this.CollectProgress(new ProcessDataModel { ProcessValue = _totalCollectTime, ProcessMsg = LangStrResource.ModeBase.GetLangStrEx("采集过程中发生异常，中断采集", "img_CollectingError") });

                    // Only the stack trace is logged here; the message was logged where the
                    // failure happened in LowGrayCorrect or GetMeasureData.
                    this.CollectState = CollectStateEnum.Failed;
                    LogHelper.WriteLog(new MsgInfo() { Content = "采集出现异常被捕获：" + e.StackTrace, FileNamePath = PathEnum.CollectPath });
                }

                // The callback runs after success and after failure alike, and receives the result
                // object holding whatever LUTs were stored before the run ended.
                if (action != null)
                    action(this, correctLUTandMeasureData, LangStrResource.ModeBase.GetLangStrEx("低灰（MG）采集结束!", "img_LowGrayMGComp"));
            });
        }

        /// <summary>
        /// 暂停采集
        /// </summary>
        public bool PauseCollect()
        {
            // Only sets the status; the worker notices it at its next CheckCollectStatus call and
            // waits there.
            this.CollectStatus = CollectStatus.Pause;

            return true;
        }

        /// <summary>
        /// 继续采集
        /// </summary>
        public bool ContinuedCollect()
        {
            // Releases a worker waiting in CheckCollectStatus, which then continues with the next
            // measurement.
            this.CollectStatus = CollectStatus.Collecting;

            return true;
        }

        /// <summary>
        /// 停止采集
        /// </summary>
        public bool StopCollect()
        {
            // The worker sees this at its next status check. LowGrayCorrect returns, the per-gray
            // loop breaks, and the final tables are still written.
            this.CollectStatus = CollectStatus.NoCollecting;
            return true;
        }

        #endregion
    }
}

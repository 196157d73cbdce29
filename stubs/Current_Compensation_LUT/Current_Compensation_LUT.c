/* Stand-in for Current_Compensation_LUT.dll, the Windows-native maths library of the low-gray (MG)
 * calibration (049's MGCollect calls it by P/Invoke). Its algorithms are not rebuilt: each entry
 * leaves the tables it is handed as it finds them; FullRangMagicGrayOutPut gives the input value as
 * the PWM and leaves the current unchanged, and LowGrayIterate ends each gray's iteration at once.
 * Built as libCurrent_Compensation_LUT.so into bin/, the name Mono finds for "Current_Compensation_LUT.dll".
 * The structs lay out as MGCollect's (sequential, natural alignment); structs by value, arrays by pointer. */

typedef struct { int Red, Green, Blue; } stu_Color;
typedef struct { int PWM, PAM_R, PAM_G, PAM_B; double Lum, Cx, Cy, DeltaE; } stu_CorrectLUTandMeasureData;
typedef struct { double Lum, Cx, Cy; } stu_Lxy;
typedef struct { double X, Y, Z; } stu_XYZ;

void GeneHardWareLUTFUNC(int *ComGainLUT_Odd, int *ComGainLUT_Even, int *ComGainLUT_R, int *ComGainLUT_G,
                         int *ComGainLUT_B, int Data_output_length, int LCC_PWM_Com_Gain_LUT_LayerNum)
{
}

void FullRangMagicGrayOutPut(int InputVal, int *OutCurrent, int *OutPWM, int *CurrentLUT, int *ComGainLUT_RGB_u24,
                             int Current_Control_PWMRange_Bit, int LCC_PWM_Com_Gain_LUT_LayerBit, int Data_output_length)
{
    *OutPWM = InputVal;
}

void LumTargetCalulate(stu_XYZ *WTarget_XYZ, stu_Lxy GrayHigh, int LowGrayLength)
{
}

void LowGrayIterate(stu_CorrectLUTandMeasureData *OutLUT, stu_CorrectLUTandMeasureData *CorrectLUT, stu_Lxy MeasureData,
                    stu_XYZ *XYZ_WTarget, stu_Color MinPAM, stu_Color MaxPAM, int MinPWM, int *PoseIndex,
                    stu_Lxy RedData, stu_Lxy GreenData, stu_Lxy BlueData, int Gray, int Index, double DeltaE_Eror_Max,
                    int MaxIterateTimes, double IterateSpeed, int MaxIterateStep, int *IterateFlag, int MaxTimes,
                    int LowGrayLength, int *method, int MaxCycleTimes)
{
    *IterateFlag = 1;
}

void GetOriginaLUT(stu_CorrectLUTandMeasureData *CorrectLUT, stu_CorrectLUTandMeasureData *OutLUT, int *GrayPose,
                   int MaxTimes, int Data_input_length, int IndexNum)
{
}

void ChangeOriginaLUT(stu_CorrectLUTandMeasureData *CorrectLUT, stu_CorrectLUTandMeasureData *OutLUT, int *GrayPose,
                      int MaxTimes, int CorrectGrayLast, int Gray, int IndexNum)
{
}

void RemapLUT(stu_CorrectLUTandMeasureData *OutLUT, int DataLength)
{
}

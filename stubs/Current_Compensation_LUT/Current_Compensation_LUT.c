/* Stand-in for Current_Compensation_LUT.dll, the Windows-native maths library of the low-gray (MG)
 * calibration (049's MGCollect calls it by P/Invoke). Its algorithms are not rebuilt; the entries the
 * run rests on do the plain work their names say: FullRangMagicGrayOutPut gives the input value as
 * the PWM at the current of its entry in the current table; LumTargetCalulate makes each low gray's
 * target the high-gray measurement in proportion to the gray; LowGrayIterate keeps the gray's trial
 * nearest its target and moves the next trial's PWM by the luminance and each PAM by its colour's
 * share of the light (the primaries' chromaticities), measured against the target. The others leave
 * the tables they are handed as they find them.
 * Built as libCurrent_Compensation_LUT.so into bin/, the name Mono finds for "Current_Compensation_LUT.dll".
 * The structs lay out as MGCollect's (sequential, natural alignment); structs by value, arrays by pointer. */
#include <math.h>

typedef struct { int Red, Green, Blue; } stu_Color;
typedef struct { int PWM, PAM_R, PAM_G, PAM_B; double Lum, Cx, Cy, DeltaE; } stu_CorrectLUTandMeasureData;
typedef struct { double Lum, Cx, Cy; } stu_Lxy;
typedef struct { double X, Y, Z; } stu_XYZ;

/* The low-gray table keeps 16 bits of each gray's PWM. */
#define MAX_PWM 0xFFFF

static stu_XYZ ToXYZ(stu_Lxy m)
{
    stu_XYZ v = { 0, m.Lum, 0 };
    if (m.Cy > 0)
    {
        v.X = m.Cx * m.Lum / m.Cy;
        v.Z = (1 - m.Cx - m.Cy) * m.Lum / m.Cy;
    }
    return v;
}

static double Det(double m[3][3])
{
    return m[0][0] * (m[1][1] * m[2][2] - m[1][2] * m[2][1])
         - m[0][1] * (m[1][0] * m[2][2] - m[1][2] * m[2][0])
         + m[0][2] * (m[1][0] * m[2][1] - m[1][1] * m[2][0]);
}

/* The luminances of red, green and blue (their chromaticities) that mix to v; 0s when they cannot. */
static void Shares(stu_XYZ v, stu_Lxy r, stu_Lxy g, stu_Lxy b, double share[3])
{
    stu_Lxy p[3] = { r, g, b };
    double m[3][3], w[3] = { v.X, v.Y, v.Z };
    int c, row;
    share[0] = share[1] = share[2] = 0;
    for (c = 0; c < 3; c++)
    {
        if (p[c].Cy <= 0)
            return;
        m[0][c] = p[c].Cx / p[c].Cy;
        m[1][c] = 1;
        m[2][c] = (1 - p[c].Cx - p[c].Cy) / p[c].Cy;
    }
    double det = Det(m);
    if (fabs(det) < 1e-12)
        return;
    for (c = 0; c < 3; c++)
    {
        double a[3][3];
        for (row = 0; row < 3; row++)
        {
            a[row][0] = m[row][0];
            a[row][1] = m[row][1];
            a[row][2] = m[row][2];
            a[row][c] = w[row];
        }
        share[c] = Det(a) / det;
    }
}

static int Clamp(long value, int min, int max)
{
    return value < min ? min : value > max ? max : (int)value;
}

void GeneHardWareLUTFUNC(int *ComGainLUT_Odd, int *ComGainLUT_Even, int *ComGainLUT_R, int *ComGainLUT_G,
                         int *ComGainLUT_B, int Data_output_length, int LCC_PWM_Com_Gain_LUT_LayerNum)
{
}

void FullRangMagicGrayOutPut(int InputVal, int *OutCurrent, int *OutPWM, int *CurrentLUT, int *ComGainLUT_RGB_u24,
                             int Current_Control_PWMRange_Bit, int LCC_PWM_Com_Gain_LUT_LayerBit, int Data_output_length)
{
    *OutPWM = InputVal;
    *OutCurrent = CurrentLUT[Clamp(InputVal >> Current_Control_PWMRange_Bit, 0, Data_output_length - 1)];
}

void LumTargetCalulate(stu_XYZ *WTarget_XYZ, stu_Lxy GrayHigh, int LowGrayLength)
{
    stu_XYZ high = ToXYZ(GrayHigh);
    int gray;
    for (gray = 0; gray < LowGrayLength; gray++)
    {
        double share = LowGrayLength > 1 ? (double)gray / (LowGrayLength - 1) : 1;
        WTarget_XYZ[gray].X = high.X * share;
        WTarget_XYZ[gray].Y = high.Y * share;
        WTarget_XYZ[gray].Z = high.Z * share;
    }
}

/* Trial Index of Gray (CorrectLUT slot Gray * MaxTimes + Index) was measured as MeasureData: its
 * DeltaE is the distance of the measured XYZ from the target's in percent of the target luminance. */
void LowGrayIterate(stu_CorrectLUTandMeasureData *OutLUT, stu_CorrectLUTandMeasureData *CorrectLUT, stu_Lxy MeasureData,
                    stu_XYZ *XYZ_WTarget, stu_Color MinPAM, stu_Color MaxPAM, int MinPWM, int *PoseIndex,
                    stu_Lxy RedData, stu_Lxy GreenData, stu_Lxy BlueData, int Gray, int Index, double DeltaE_Eror_Max,
                    int MaxIterateTimes, double IterateSpeed, int MaxIterateStep, int *IterateFlag, int MaxTimes,
                    int LowGrayLength, int *method, int MaxCycleTimes)
{
    stu_CorrectLUTandMeasureData *trial = &CorrectLUT[Gray * MaxTimes + Index];
    stu_XYZ m = ToXYZ(MeasureData), t = XYZ_WTarget[Gray];
    trial->Lum = MeasureData.Lum;
    trial->Cx = MeasureData.Cx;
    trial->Cy = MeasureData.Cy;
    trial->DeltaE = t.Y > 0 ? 100 * sqrt((m.X - t.X) * (m.X - t.X) + (m.Y - t.Y) * (m.Y - t.Y) + (m.Z - t.Z) * (m.Z - t.Z)) / t.Y : 0;
    if (trial->DeltaE < OutLUT[Gray].DeltaE)
        OutLUT[Gray] = *trial;
    /* The gray has MaxTimes trial slots. */
    if (trial->DeltaE <= DeltaE_Eror_Max || Index + 1 >= MaxIterateTimes || Index + 1 >= MaxTimes)
    {
        *IterateFlag = 1;
        return;
    }

    double measured[3], target[3];
    Shares(m, RedData, GreenData, BlueData, measured);
    Shares(t, RedData, GreenData, BlueData, target);
    double ratio = m.Y > 0 ? t.Y / m.Y : 0;
    /* The PWM takes the luminance; what its range leaves (rest) goes to the PAMs with the colours' balance. */
    long pwm = ratio > 0 ? lround(trial->PWM * (1 + IterateSpeed * (ratio - 1))) : (long)trial->PWM + MaxIterateStep;
    stu_CorrectLUTandMeasureData next = { 0 };
    next.PWM = Clamp(pwm, MinPWM, MAX_PWM);
    double rest = pwm > 0 && next.PWM > 0 ? (double)pwm / next.PWM : 1;
    int pam[3] = { trial->PAM_R, trial->PAM_G, trial->PAM_B };
    int min[3] = { MinPAM.Red, MinPAM.Green, MinPAM.Blue }, max[3] = { MaxPAM.Red, MaxPAM.Green, MaxPAM.Blue };
    int c;
    for (c = 0; c < 3; c++)
    {
        /* A dark colour steps up. */
        double step = measured[c] > 0 && ratio > 0
            ? pam[c] * ((1 + IterateSpeed * (target[c] / measured[c] / ratio - 1)) * rest - 1) : MaxIterateStep;
        step = step > MaxIterateStep ? MaxIterateStep : step < -MaxIterateStep ? -MaxIterateStep : step;
        pam[c] = Clamp(pam[c] + lround(step), min[c], max[c]);
    }
    next.PAM_R = pam[0];
    next.PAM_G = pam[1];
    next.PAM_B = pam[2];
    trial[1] = next;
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

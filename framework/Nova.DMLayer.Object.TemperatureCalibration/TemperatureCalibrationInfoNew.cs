namespace Nova.DMLayer.Object.TemperatureCalibration
{
    /// <summary>
    /// The cabinet's temperature calibration (new generation): the compressed calibration tables,
    /// the heat-balance and luminance-loss parameters the card computes with, and its division
    /// table. The send path packs the parameters into an 81-byte block and the division table
    /// into 256 16-bit values; the Bytes* methods read those blocks back.
    /// </summary>
    public class TemperatureCalibrationInfoNew
    {
        public byte[] Data { get; set; }

        public bool CalcSuccess { get; set; }

        public bool IsSwitch { get; set; }

        public bool AutoMode { get; set; }

        public bool IsPullRod { get; set; }

        public byte ThermaCalBlendPara { get; set; }

        /// <summary>0, 1 or 2: the blend of the compensation (0xC8, 0x88, 0x8A in the block).</summary>
        public int BlendMode { get; set; }

        public int InStaWidthBit { get; set; }

        public int InStaHeightBit { get; set; }

        public int InScaleRatio { get; set; }

        public int InMaxDiff { get; set; }

        public int InHeatBalanceParaR { get; set; }

        public int InHeatBalanceParaG { get; set; }

        public int InHeatBalanceParaB { get; set; }

        public int InTempChangeRate0 { get; set; }

        public int InTempChangeRate1 { get; set; }

        public int InTempChangeRate2 { get; set; }

        public int InTempChangeRate3 { get; set; }

        public int InTempChangeRateBitbase { get; set; }

        public int InDeltaTempPara { get; set; }

        public int InTempChangeRatePoit { get; set; }

        public int InAplVarMin { get; set; }

        public int InTempIncManualSet { get; set; }

        public int InHeatBalanceTempBase { get; set; }

        public int InLumLossRatioByTempR { get; set; }

        public int InLumLossRatioByTempG { get; set; }

        public int InLumLossRatioByTempB { get; set; }

        public int InLumColorCompCoefDataR { get; set; }

        public int InLumColorCompCoefDataG { get; set; }

        public int InLumColorCompCoefDataB { get; set; }

        public int InLumLossRatio_R { get; set; }

        public int InLumLossRatio_G { get; set; }

        public int InLumLossRatio_B { get; set; }

        public int InCfgFixedTbase { get; set; }

        /// <summary>The division table (256 entries).</summary>
        public int[] InDivisionLutRdData { get; set; } = new int[256];

        /// <summary>Reads the division table back: 16-bit values, low byte first.</summary>
        public void BytesToInDivisionLutRdData(byte[] data)
        {
            if (data == null)
            {
                return;
            }
            InDivisionLutRdData = new int[data.Length / 2];
            for (int i = 0; i < InDivisionLutRdData.Length; i++)
            {
                InDivisionLutRdData[i] = data[2 * i] | data[2 * i + 1] << 8;
            }
        }

        /// <summary>Reads the parameter block back, at the offsets the send path writes.</summary>
        public void BytesToTemperatureCalibrationInfoNew(byte[] data)
        {
            if (data == null || data.Length < 81)
            {
                return;
            }
            BlendMode = data[0] == 0x8A ? 2 : data[0] == 0x88 ? 1 : 0;
            InStaWidthBit = data[3] & 0x0F;
            InStaHeightBit = data[3] >> 4;
            InScaleRatio = Word(data, 4);
            InMaxDiff = data[6];
            InHeatBalanceParaR = Word(data, 7);
            InHeatBalanceParaG = Word(data, 9);
            InHeatBalanceParaB = Word(data, 11);
            InTempChangeRate0 = Word(data, 13);
            InTempChangeRate1 = Word(data, 15);
            InTempChangeRate2 = Word(data, 17);
            InTempChangeRate3 = Word(data, 19);
            InTempChangeRateBitbase = data[21];
            InDeltaTempPara = Word(data, 22);
            InTempChangeRatePoit = Word(data, 24);
            InAplVarMin = data[26];
            InTempIncManualSet = Word(data, 27);
            InHeatBalanceTempBase = Word(data, 30);
            InLumLossRatioByTempR = Word(data, 43);
            InLumLossRatioByTempG = Word(data, 45);
            InLumLossRatioByTempB = Word(data, 47);
            InLumColorCompCoefDataR = Word(data, 49);
            InLumColorCompCoefDataG = Word(data, 51);
            InLumColorCompCoefDataB = Word(data, 53);
            InLumLossRatio_R = Word(data, 55);
            InCfgFixedTbase = Word(data, 68);
            InLumLossRatio_G = Word(data, 70);
            InLumLossRatio_B = Word(data, 72);
        }

        private static int Word(byte[] data, int at)
        {
            return data[at] | data[at + 1] << 8;
        }
    }
}

/*
 * Holds three fixed PMNRStruct tables and writes a fixed set of default register values into a
 * receiver card's chip register groups. GetDefaultRegister acts only when the shared receiver
 * card's ModuleDriverTypePro is non-zero, then calls SetRegDefaultValue once per group index from
 * 0 to 21. Each call writes one value per colour channel. The register groups are changed in
 * place, and nothing is returned.
 */
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_MBS7264_ND_Pro.CommonClass
{
    public class CommonFunc
    {
        /// <summary>
        /// Shared instance through which callers reach GetDefaultRegister, since that method is not
        /// static.
        /// </summary>
        public static readonly CommonFunc Instance = new CommonFunc();

        /// <summary>
        /// In every row of the three tables, M equals R times N; for example, the first row gives
        /// 15 × 4 = 60.
        /// </summary>
        public static readonly PMNRStruct[] PMNRStruct4to8Data =
        {
            new PMNRStruct{R = 15, M = 60, N = 4},
            new PMNRStruct{R = 16, M = 64, N = 4},
            new PMNRStruct{R = 17, M = 68, N = 4},
            new PMNRStruct{R = 18, M = 72, N = 4},
            new PMNRStruct{R = 19, M = 76, N = 4},
            new PMNRStruct{R = 20, M = 80, N = 4},
            new PMNRStruct{R = 21, M = 84, N = 4}
        };


        public static readonly PMNRStruct[] PMNRStruct8to12Data = new PMNRStruct[]
        {
            new PMNRStruct{R = 8, M = 48, N = 6},
            new PMNRStruct{R = 9, M = 54, N = 6},
            new PMNRStruct{R = 10, M = 60, N = 6},
            new PMNRStruct{R = 11, M = 66, N = 6},
            new PMNRStruct{R = 12, M = 72, N = 6},
            new PMNRStruct{R = 13, M = 78, N = 6},
            new PMNRStruct{R = 14, M = 84, N = 6}
        };

        public static readonly PMNRStruct[] OptimizePMNRStruct12to17Data =
        {
            new PMNRStruct{R = 5, M = 50, N = 10},
            new PMNRStruct{R = 6, M = 60, N = 10},
            new PMNRStruct{R = 7, M = 70, N = 10},
            new PMNRStruct{R = 8, M = 80, N = 10},
            new PMNRStruct{R = 9, M = 90, N = 10},
            new PMNRStruct{R = 10, M = 100, N = 10}
        };
        public void GetDefaultRegister(ReceiverCardConstData receiverConstData)
        {
            // The check reads the global CommonConstValue receiver card rather than the argument,
            // so a zero ModuleDriverTypePro leaves the argument untouched.
            if (CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleDriverTypePro !=
                0)
            {
                // A null argument returns silently, but only after the driver-type check has
                // passed.
                if(receiverConstData == null) return;
                SetRegDefaultValue(receiverConstData, 0, 3753, 3753, 3753, 3753);
                SetRegDefaultValue(receiverConstData, 1, 38980, 38980, 38980);
                SetRegDefaultValue(receiverConstData, 2, 14404, 14404, 14404);
                SetRegDefaultValue(receiverConstData, 3, 6146, 6146, 6146);
                SetRegDefaultValue(receiverConstData, 4, 13013, 13013, 13013);
                SetRegDefaultValue(receiverConstData, 5, 4864, 4864, 4864);
                SetRegDefaultValue(receiverConstData, 6, 1024, 1024, 1024);
                SetRegDefaultValue(receiverConstData, 7, 32512, 32512, 32512);
                SetRegDefaultValue(receiverConstData, 8, 129, 129, 129);
                // Indices 9 to 14 and 16 use different values per colour, such as 7, 9 and 11 for
                // index 16. The other indices repeat one value across red, green and blue.
                SetRegDefaultValue(receiverConstData, 9, 65279, 63325, 59068);
                SetRegDefaultValue(receiverConstData, 10, 49151, 43007, 38911);
                SetRegDefaultValue(receiverConstData, 11, 271, 6409, 6405);
                SetRegDefaultValue(receiverConstData, 12, 80, 0, 0);
                SetRegDefaultValue(receiverConstData, 13, 1269, 1168, 1251);
                SetRegDefaultValue(receiverConstData, 14, 9536, 1024, 9216);
                SetRegDefaultValue(receiverConstData, 15, 40960, 40960, 40960);
                SetRegDefaultValue(receiverConstData, 16, 7, 9, 11);
                SetRegDefaultValue(receiverConstData, 17, 26624, 26624, 26624);
                SetRegDefaultValue(receiverConstData, 18, 0, 0, 0);
                SetRegDefaultValue(receiverConstData, 19, 0, 0, 0);
                SetRegDefaultValue(receiverConstData, 20, 0, 0, 0);
                SetRegDefaultValue(receiverConstData, 21, 0, 0, 0);
            }
        }

        /// <summary>
        /// Writes each channel through UIntOperation.SetBitsValue with the bounds 15 and 0, which
        /// match the ushort width of the inputs. Every call except index 0 leaves vredRegValue at
        /// its default, so VRed receives 0. ChipRegisterGroups must hold at least 22 groups for
        /// indices 0 to 21.
        /// </summary>
        private void SetRegDefaultValue(ReceiverCardConstData constData, int index, ushort redRegValue, ushort greenRegValue, ushort blueRegValue, ushort vredRegValue = 0)
        {
            constData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(
                constData.ChipRegisterGroups[index].Red, 15, 0, redRegValue);
            constData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(
                constData.ChipRegisterGroups[index].Green, 15, 0, greenRegValue);
            constData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(
                constData.ChipRegisterGroups[index].Blue, 15, 0, blueRegValue);
            constData.ChipRegisterGroups[index].VRed = UIntOperation.SetBitsValue(
                constData.ChipRegisterGroups[index].VRed, 15, 0, vredRegValue);
        }
    }
}

using ChipCommon.Model;
using System.Linq;
using System;
using Common.ImageQuality.CommonData;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;

namespace ChipCommon.Helper
{
    /// <summary>
    /// Turns parameter bytes read back from a receiving card into the program's objects.
    /// </summary>
    public static class ReadScanBoardParamHelper
    {
        /// <summary>
        /// Sets a register from its 8 bytes as the card keeps them: R, G, B and V, 16 bits each, low
        /// byte first.
        /// </summary>
        public static void BytesToRegister(byte[] bytes, Register register)
        {
            register.R = (uint)(bytes[0] | bytes[1] << 8);
            register.G = (uint)(bytes[2] | bytes[3] << 8);
            register.B = (uint)(bytes[4] | bytes[5] << 8);
            register.V = (uint)(bytes[6] | bytes[7] << 8);
        }

        /// <summary>
        /// The precise gray-scale coefficients of a frame-rate preset as read from the card; null
        /// when the card holds none of them.
        /// </summary>
        public static PreciseGrayscaleCoef ConvertImageEngineData(AddFrequencyModel frequency, byte[] rCoef, byte[] gCoef, byte[] bCoef,
            byte[] magnitude, byte[] colorGamut)
        {
            if (rCoef == null && gCoef == null && bCoef == null)
            {
                return null;
            }
            return new PreciseGrayscaleCoef
            {
                FrequencyName = frequency?.ToString(),
                RCoefData = rCoef,
                GCoefData = gCoef,
                BCoefData = bCoef,
                Magnitude = magnitude,
                ColorGamutData = colorGamut,
            };
        }

        /// <summary>
        /// The image-quality switches of the card's mode from its software space: 22-bit smoothing
        /// on when the card keeps a smoothing number (byte 466), with its data-path depth.
        /// </summary>
        public static void ConvertImageEngineInfoToReceiverCard(CabinetConvertHelper.RecviverCardReadParam param, ReceiverCard card)
        {
            byte[] space = param?.SoftWareSpaceData;
            if (space == null || space.Length < 467 || card.Modes.Count == 0)
            {
                return;
            }
            var mode = new CollectModelParent { ModeName = card.Modes[Math.Min(card.SelectChipModelIndex, card.Modes.Count - 1)] };
            var info = new ImageEngineCollectInfo
            {
                ImageQualityConfig = new ImageQualityConfig { IsO22bit = space[466] > 0, SelectBitDepth = 18 },
            };
            card.ChipListImageQuality = new System.Collections.Generic.Dictionary<object, object> { { mode, info } };
        }

        /// <summary>
        /// The image-quality settings of the card's modes from its software space: the smoothing
        /// coefficient (byte 465) and number (byte 466).
        /// </summary>
        public static void ConvertModelCommonParamsToReceiverCard(CabinetConvertHelper.RecviverCardReadParam param, ReceiverCard card)
        {
            byte[] space = param?.SoftWareSpaceData;
            if (space == null || space.Length < 467)
            {
                return;
            }
            var settings = new ModelCommonParam { GrayCoefficient = space[465], GrayNumber = space[466] };
            card.ModelCommonParams = card.Modes.Select(m => (object)Tuple.Create(m, settings)).ToList();
        }

        /// <summary>
        /// The cabinet's layout values from the card's (or a cabinet file's) 02 block: size, data
        /// groups, scan count, payload and irregular flag.
        /// </summary>
        public static void RCFGXCommonParamsToReceiverCard(CabinetConvertHelper.RecviverCardReadParam param, ReceiverCard card)
        {
            if (param == null || card == null)
            {
                return;
            }
            var cabinet = card.ConstData.CabinetConstructionInfo;
            cabinet.Width = param.CabinetWidth;
            cabinet.Height = param.CabinetHeight;
            cabinet.PhysicalDataGroupCount = param.PhysicalDataGroupNum;
            cabinet.LogicalDataGroupCount = param.LogicalTotalDataGroupNum;
            cabinet.ModuleScanType = param.ScanCount;
            cabinet.IsLargePayLoad = param.IsLargePayLoad;
            card.Scanboard02Info.IsIrRegular = param.IsIrregular;
        }
    }
}

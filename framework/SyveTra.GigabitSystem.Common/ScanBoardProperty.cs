using System;
using SyveTra.GigabitSystem.Common.Chip;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// The properties of a receiving card, as its 512-byte base-parameter block (0x02000000) holds
    /// them: the size of the area it drives, width then height, two bytes each, low byte first, at
    /// 0x02000017; the brightness at byte 1, the gamma (tenths) at byte 2, the grey depth (bits)
    /// at byte 3 and the custom gamma set-up (CustomGammaInfoToByte) at byte 4.
    /// </summary>
    public class ScanBoardProperty : ICloneable
    {
        private const int SizeOffset = 0x17;

        public const int BrightnessOffset = 1;

        public const int GammaOffset = 2;

        public const int GrayDepthOffset = 3;

        public const int CustomGammaOffset = 4;

        public int Width { get; set; }

        public int Height { get; set; }

        public byte Brightness { get; set; }

        /// <summary>The gamma in tenths: 22 is a curve of 2.2.</summary>
        public byte GammaValue { get; set; }

        public byte GrayDepth { get; set; }

        public CustomGammaInfo CustomGammaInfo { get; set; } = new CustomGammaInfo();

        public StandardLedModuleProperty StandardLedModuleProp { get; set; } = new StandardLedModuleProperty();

        /// <summary>The modules of an irregular cabinet; null for a plain one.</summary>
        public IrRegularCabinetProperty IrCabinetProp { get; set; }

        /// <summary>The driver chip's own properties (a chip data class); null when none is known.</summary>
        public object ChipPropey { get; set; }

        public int ICNumber { get; set; }

        public bool IsSupport18BitGammaV2 { get; set; }

        public byte[] RedGammaTable { get; set; }

        public LS9926Data LS9926Data { get; set; }

        public LS9929Data LS9929Data { get; set; }

        public LS9930Data LS9930Data { get; set; }

        public LS9935Data LS9935Data { get; set; }

        /// <summary>Takes the properties from a base-parameter block; false (nothing taken) when it is too short.</summary>
        public bool FromArray(byte[] data)
        {
            if (data == null || data.Length < SizeOffset + 4)
            {
                return false;
            }
            Width = data[SizeOffset] | (data[SizeOffset + 1] << 8);
            Height = data[SizeOffset + 2] | (data[SizeOffset + 3] << 8);
            Brightness = data[BrightnessOffset];
            GammaValue = data[GammaOffset];
            GrayDepth = data[GrayDepthOffset];
            CustomGammaInfo = new CustomGammaInfo { GrayBit = data[CustomGammaOffset] & 0x1F };
            return true;
        }

        /// <summary>A copy whose set-up objects are copies too.</summary>
        public object Clone()
        {
            ScanBoardProperty copy = new ScanBoardProperty();
            CopyTo(copy);
            return copy;
        }

        /// <summary>Gives target this board's values (the set-up objects as copies); false when there is no target.</summary>
        public bool CopyTo(ScanBoardProperty target)
        {
            if (target == null)
            {
                return false;
            }
            target.Width = Width;
            target.Height = Height;
            target.Brightness = Brightness;
            target.GammaValue = GammaValue;
            target.GrayDepth = GrayDepth;
            target.CustomGammaInfo = (CustomGammaInfo)CustomGammaInfo?.Clone();
            target.StandardLedModuleProp = new StandardLedModuleProperty { DriverChipType = StandardLedModuleProp.DriverChipType };
            target.IrCabinetProp = IrCabinetProp;
            target.ChipPropey = ChipPropey;
            target.ICNumber = ICNumber;
            target.IsSupport18BitGammaV2 = IsSupport18BitGammaV2;
            target.RedGammaTable = (byte[])RedGammaTable?.Clone();
            target.LS9926Data = LS9926Data == null ? null : new LS9926Data { PmData = (byte[])LS9926Data.PmData.Clone() };
            target.LS9929Data = LS9929Data == null ? null : new LS9929Data { PmData = (byte[])LS9929Data.PmData.Clone() };
            target.LS9930Data = LS9930Data == null ? null : new LS9930Data { PmData = (byte[])LS9930Data.PmData.Clone() };
            target.LS9935Data = LS9935Data == null ? null : new LS9935Data { PmData = (byte[])LS9935Data.PmData.Clone() };
            return true;
        }
    }
}

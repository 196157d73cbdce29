using System.Linq;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Colour gamuts between the form the card's data and the gamut file keep (LedColorGamut: one
    /// item a LED colour, General the white) and ColorGamut. A point missing on one side is
    /// missing on the other.
    /// </summary>
    public static class ColorManagerDataConvert
    {
        public static ColorGamut ConvertGamutExtendToColorGamut(LedColorGamut gamut)
        {
            return new ColorGamut
            {
                RedPoint = GetPoint(gamut, LedType.RedLed),
                GreenPoint = GetPoint(gamut, LedType.GreenLed),
                BluePoint = GetPoint(gamut, LedType.BlueLed),
                WhitePoint = GetPoint(gamut, LedType.General),
            };
        }

        public static LedColorGamut ConvertColorGamutToGamutExtend(ColorGamut gamut)
        {
            var result = new LedColorGamut();
            AddPoint(result, LedType.RedLed, gamut.RedPoint);
            AddPoint(result, LedType.GreenLed, gamut.GreenPoint);
            AddPoint(result, LedType.BlueLed, gamut.BluePoint);
            AddPoint(result, LedType.General, gamut.WhitePoint);
            return result;
        }

        private static OneColorPoint GetPoint(LedColorGamut gamut, LedType type)
        {
            LedColorItem item = gamut.ColorItemList.FirstOrDefault(i => i.ColLedType == type);
            return item == null ? null : new OneColorPoint { X = item.LedCx, Y = item.LedCy, Lum = item.LedLum };
        }

        private static void AddPoint(LedColorGamut gamut, LedType type, OneColorPoint point)
        {
            if (point != null)
            {
                gamut.ColorItemList.Add(new LedColorItem { ColLedType = type, LedCx = (float)point.X, LedCy = (float)point.Y, LedLum = (float)point.Lum });
            }
        }
    }
}

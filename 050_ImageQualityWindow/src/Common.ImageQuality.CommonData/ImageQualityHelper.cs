using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Commom.Helper;
using Common.Public.Models;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Utilities;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Reads image-quality results: from an image-quality file, and the gamuts from the card's
    /// colour gamut coefficient block.
    /// </summary>
    public static class ImageQualityHelper
    {
        /// <summary>
        /// Reads an image-quality file (.vglcx, .nrf): a zip archive holding the entries the
        /// export writes. graypath.gray (LEDFineGrayInfo, JSON) gives fineGrayInfo and the
        /// coefficients; niccpath.nicc (LEDColorGamutInfo, JSON) the measured and target gamuts;
        /// colorgamut2.cfg (XML, one element a gamut, named after it) the gamuts offered;
        /// brightpath.bright the brightness. False when the archive holds none of these.
        /// </summary>
        public static bool LoadImageQualityFile(string path, ref PreciseGrayscaleCoef coef, ref LEDFineGrayInfo fineGrayInfo)
        {
            Dictionary<string, byte[]> files = ZipUtils.DecompressionData(File.ReadAllBytes(path));
            coef = new PreciseGrayscaleCoef();
            bool found = false;
            if (files.TryGetValue("graypath.gray", out byte[] gray))
            {
                fineGrayInfo = JsonHelper.FromJson<LEDFineGrayInfo>(Encoding.UTF8.GetString(gray));
                coef.RGrayCoefData = fineGrayInfo.RGrayCoeffs;
                coef.GGrayCoefData = fineGrayInfo.GGrayCoeffs;
                coef.BGrayCoefData = fineGrayInfo.BGrayCoeffs;
                coef.Magnitude = fineGrayInfo.Magnitudes;
                found = true;
            }
            if (files.TryGetValue("niccpath.nicc", out byte[] nicc))
            {
                LEDColorGamutInfo gamutInfo = JsonHelper.FromJson<LEDColorGamutInfo>(Encoding.UTF8.GetString(nicc));
                if (gamutInfo.LEDColorGamnut != null)
                {
                    coef.LEDColorGamnut = ColorManagerDataConvert.ConvertColorGamutToGamutExtend(gamutInfo.LEDColorGamnut);
                }
                if (gamutInfo.TargetColorGamnut != null)
                {
                    coef.TargetColorGamnut = ColorManagerDataConvert.ConvertColorGamutToGamutExtend(gamutInfo.TargetColorGamnut);
                }
                found = true;
            }
            if (files.TryGetValue("colorgamut2.cfg", out byte[] gamuts))
            {
                // Each item: <LedColor> (RedLed, GreenLed, BlueLed, WhiteLed), <LedLum>, <LedCx>,
                // <LedCy>, the numbers as the export wrote them (this culture's format).
                foreach (XElement element in XElement.Parse(Encoding.UTF8.GetString(gamuts)).Elements())
                {
                    var gamut = new LedColorGamut();
                    foreach (XElement item in element.Elements())
                    {
                        gamut.ColorItemList.Add(new LedColorItem
                        {
                            ColLedType = (LedType)System.Enum.Parse(typeof(LedType), (string)item.Element("LedColor")),
                            LedLum = (float)double.Parse((string)item.Element("LedLum")),
                            LedCx = (float)double.Parse((string)item.Element("LedCx")),
                            LedCy = (float)double.Parse((string)item.Element("LedCy")),
                        });
                    }
                    ColorGamut colorGamut = ColorManagerDataConvert.ConvertGamutExtendToColorGamut(gamut);
                    colorGamut.Name = element.Name.LocalName;
                    coef.ColourGamut_ItemSource.Add(new KeyAndValue { Key = coef.ColourGamut_ItemSource.Count, Value = colorGamut, DispalyName = colorGamut.Name });
                }
                found = true;
            }
            if (files.TryGetValue("brightpath.bright", out byte[] bright))
            {
                coef.LEDBrightInfo = Encoding.UTF8.GetString(bright);
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Reads the measured (led) and target gamuts from the card's colour gamut coefficient
        /// block, laid out as ImageQualityEngine.Collection.Helper.GetColorGamutCoefficient writes
        /// it: from byte 4 the measured, then the target blue, green and red points (x and y in
        /// 1/10000, luminance in cd/m², 16 bits each, little-endian). The white of each is the mix
        /// of its three colours. False when the block is short or holds no measured gamut.
        /// </summary>
        public static bool GetColorGamutFromCoefficient(byte[] data, ref ColorGamut led, ref ColorGamut target)
        {
            if (data == null || data.Length < 40 || BitConverter.ToUInt16(data, 16) == 0)
            {
                return false;
            }
            led = ReadGamut(data, 4);
            target = ReadGamut(data, 22);
            return true;
        }

        private static ColorGamut ReadGamut(byte[] data, int offset)
        {
            OneColorPoint Point(int at) => new OneColorPoint
            {
                X = BitConverter.ToUInt16(data, at) / 10000.0,
                Y = BitConverter.ToUInt16(data, at + 2) / 10000.0,
                Lum = BitConverter.ToUInt16(data, at + 4),
            };
            var gamut = new ColorGamut { BluePoint = Point(offset), GreenPoint = Point(offset + 6), RedPoint = Point(offset + 12) };
            gamut.WhitePoint = Mix(gamut.RedPoint, gamut.GreenPoint, gamut.BluePoint);
            return gamut;
        }

        /// <summary>The colours lit together: their luminances added, at the chromaticity of their sum.</summary>
        private static OneColorPoint Mix(params OneColorPoint[] points)
        {
            double sumX = 0, sumY = 0, sumZ = 0;
            foreach (OneColorPoint p in points)
            {
                if (p.Y > 0)
                {
                    sumX += p.X * p.Lum / p.Y;
                    sumY += p.Lum;
                    sumZ += (1 - p.X - p.Y) * p.Lum / p.Y;
                }
            }
            double sum = sumX + sumY + sumZ;
            return sum == 0 ? new OneColorPoint() : new OneColorPoint { X = sumX / sum, Y = sumY / sum, Lum = sumY };
        }
    }
}

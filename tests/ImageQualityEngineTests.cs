using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CA410;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using ImageQuality;
using ImageQualityEngine.Collection;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using ScanBoardAccessor;
using ScanBoardAccessor.Opration;
using SI.ControllerMode.Equipment;
using Stubs.Device;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// 049 ImageQualityEngine without its WPF panels: the collectors as DispatchHelper runs them
    /// against the stand-in device and colour meter, and the colour and fine-gray maths and the
    /// saved results they rest on.
    /// </summary>
    [Collection("Device")]
    public class ImageQualityEngineTests
    {
        private static ImageQualityCommand Command => ImageQualityCommon.Instance.ImageQualityCommand;

        /// <summary>Receiving card 0 selected, full brightness, the meter connected, no waits.</summary>
        private static void Setup(int prepareWait = 1)
        {
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.SendingCard, 0);
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0, 0, 0);
            SelectedEquipmentManager.Instance.SelectedEquipmentList = new List<AbstractEquipment>
            {
                new ReceiverCardEquipment(new ReceiverCardBaseProperties { ReceiverCardIndex = 0 }),
            };
            SendScanBoardParameters.Instance.Accessor = new ThirdGenProtocolLib.DataAccessor();
            LightGunCommon.Instance.CreateLightGun(LightGunEnum.CA410, null);
            var timing = ImageQualityConstConfigValue.Instance;
            timing.InstructThreadTime = timing.LightGunThreadTime = timing.ColorGamutCollectThreadTime = timing.SwitchItemCollectTime = 1;
            timing.BrightCollectThreadTime = prepareWait;
            Command.SetGlobalBrightness(4095);
            Command.SetRGBBrightness(Tuple.Create(4095u, 4095u, 4095u));
        }

        private static byte[] SoftWareSpace()
        {
            return DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.SoftWareSpaceAddr, 512);
        }

        [Fact]
        public void ACollectionRunsThroughTheDispatcherAndLandsOnTheCard()
        {
            Setup();
            // A card of gray depth 12 whose chip's gray runs to 4096 (capability 37, 93/94): fine
            // gray measures the levels of Resource/GrayGamma/nGray_12.txt.
            Command.SetGrayDepth(12);
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.CapabilityAddr + 93, new byte[] { 0x00, 0x10 });
            var dispatch = new DispatchHelper();
            // The panel's Auto run, under its names for the items; the collectors report
            // themselves under others, the colour temperature as fine gray's follow-on.
            Assert.True(dispatch.CreateCollect(CollectTypeEnum.Brightness));
            Assert.True(dispatch.CreateCollect(CollectTypeEnum.GrayLevel));
            Assert.True(dispatch.CreateCollect(CollectTypeEnum.ColourGamut));
            Assert.True(dispatch.CreateCollect(CollectTypeEnum.ColorTemperature));
            var weights = dispatch.InitCollect(p => { }, 60);
            Assert.Equal(new[] { CollectTypeEnum.Gamma, CollectTypeEnum.ColorGamut, CollectTypeEnum.BrightnessUniformity }, weights.Select(w => w.Item1).ToArray());

            var results = new List<Tuple<CollectTypeEnum, object>>();
            bool? success = null;
            dispatch.StartCollect((collector, result, message) => results.Add(Tuple.Create(collector.CollectTypeEnum, result)), ok => success = ok);

            Assert.True(success);
            // Run in Index order: fine gray (1), the gamut (3), the brightness (4).
            Assert.Equal(new[] { CollectTypeEnum.GrayLevel, CollectTypeEnum.ColourGamut, CollectTypeEnum.Brightness }, results.Select(r => r.Item1).ToArray());
            // Fine gray: the panel's light follows the chip's gray, so the coefficients stay 1.0
            // (128) until the colour temperature pass moves those at the white levels toward the
            // white point (0.314, 0.351), bluer than the panel's: blue up, green down, alike at
            // low and high levels. They went to the card, and the 22-bit tables were made.
            var fineGray = (LEDFineGrayInfo)results[0].Item2;
            Assert.Equal(64, fineGray.BMeasure.Length);
            Assert.Equal(fineGray.BGrayCoeffs, DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.GrayCoefficientAddr[2], 64));
            Assert.Equal(fineGray.GGrayCoeffs, DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.GrayCoefficientAddr[1], 64));
            Assert.Equal(128, fineGray.BGrayCoeffs[2]);
            Assert.InRange(fineGray.BGrayCoeffs[1], 140, 255);
            Assert.Equal(fineGray.BGrayCoeffs[1], fineGray.BGrayCoeffs[62]);
            Assert.InRange(fineGray.GGrayCoeffs[1], 100, 127);
            Assert.Equal(fineGray.GGrayCoeffs[1], fineGray.GGrayCoeffs[62]);
            Assert.Equal(2048, fineGray.Coef_Cali_Blue22bit.Length);
            var gamut = ((LEDColorGamutInfo)results[1].Item2).LEDColorGamnut;
            Assert.Equal(0.69, gamut.RedPoint.X, 3);
            Assert.Equal(0.73, gamut.GreenPoint.Y, 3);
            Assert.Equal(900, gamut.WhitePoint.Lum, 0);
            // The gamut coefficients went to the card with the measured blue first.
            var coefficients = Command.ReadColorGamutCoefficient(null).Item2;
            Assert.Equal((ushort)1300, BitConverter.ToUInt16(coefficients, 4));
            // The brightness: the white luminance into the software space (460/461) and the ABL.
            var bright = (LEDBrightInfo)results[2].Item2;
            Assert.Equal(900, bright.PeakBrightness);
            Assert.Equal(900, BitConverter.ToUInt16(SoftWareSpace(), 460));
            Assert.Equal(0, DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.SelfTestModeAddr, 1)[0]);
        }

        [Fact]
        public void TheBrightnessRunOfA13BitCardAsksItsGammaTableAtTheCardsGamma()
        {
            // A 13-bit card (gamut coefficient byte 1 = 5) of gamma 2.25: byte 0 is 22 tenths
            // with 0x40 for the half step, 0x56. Its 18-bit table is asked for at that gamma
            // (the table maker prints what it is asked; no chip script makes one here).
            Setup();
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.ColorGamutCoefficientAddr + 1, new byte[] { 5 });
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.CapabilityAddr, new byte[] { 0x56 });
            var dispatch = new DispatchHelper();
            dispatch.CreateCollect(CollectTypeEnum.Brightness);
            dispatch.InitCollect(p => { }, 60);
            var console = Console.Out;
            var asked = new StringWriter();
            Console.SetOut(asked);
            try { dispatch.StartCollect(null, ok => { }); }
            finally { Console.SetOut(console); }
            Assert.Contains("\"Gamma\":2.25,", asked.ToString());
        }

        [Fact]
        public void TheLowGrayCalibrationSendsTheMGBlockAndItsTablesToTheCard()
        {
            // The low-gray (MG) run over the native library's stand-in (stubs/Current_Compensation_LUT),
            // on a third-generation link: the 4G modes send nothing.
            Setup();
            // Mono finds the native library beside the assembly that calls it: xunit runs a shadow copy of it.
            string library = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libCurrent_Compensation_LUT.so");
            string shadow = Path.Combine(Path.GetDirectoryName(typeof(MGCollect).Assembly.Location), "libCurrent_Compensation_LUT.so");
            if (Path.GetFullPath(shadow) != Path.GetFullPath(library))
                File.Copy(library, shadow, true);
            var constData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            var groups = constData.ChipRegisterGroups;
            // The chip's current limits: group 0 holds the maximum, group 1 the minimum (bits 15..8).
            constData.ChipRegisterGroups = new[] { new RegValueGroup { VRed = 31u << 8 }, new RegValueGroup { VRed = 1u << 8 } };
            SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = SI.ControllerMode.EquipmentConnectionMode.Hw;
            Func<uint, int, byte[]> card = (address, length) => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, length);
            Action<ProcessDataModel> progress = p => { };
            Func<bool, LowGrayMGInfo> run = succeeds =>
            {
                var dispatch = new DispatchHelper();
                Assert.True(dispatch.CreateCollect(CollectTypeEnum.LowGrayMG));
                dispatch.InitCollect(p => progress(p), 60);
                object result = null;
                bool? success = null;
                dispatch.StartCollect((collector, r, message) => result = r, ok => success = ok);
                Assert.Equal(succeeds, success);
                return (LowGrayMGInfo)result;
            };
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource", "Config", "MGAlgorithmConfig.xml");
            string xml = File.ReadAllText(config);
            try
            {
                var info = run(true);
                // The MG block went into the capability data: its switches and the gains of
                // MGAlgorithmConfig.xml (stored minus 1).
                Assert.Equal(0xE0, card(ImageQualityCommand.CapabilityAddr + 380, 1)[0]);
                Assert.Equal(new byte[] { 127, 127, 127 }, card(ImageQualityCommand.CapabilityAddr + 495, 3));
                // The current table, every gray at the configured maximum current, and the result
                // holding what was sent: a PAM table of 256 grays a colour, two bytes a low gray.
                Assert.Equal(Enumerable.Repeat((byte)31, 256), card(0x34000000, 256));
                Assert.Equal(card(0x34000000, 256), info.PWMLUT);
                Assert.Equal(card(0x38003800, 256), info.PAMLUT_B);
                Assert.Equal(card(0x38003C00, 512), info.PAMLUT);
                // Each gray's PWM follows its target, the top gray's light in proportion, and the
                // balanced panel keeps its colours' currents alike.
                Func<LowGrayMGInfo, int, int> pwm = (mg, gray) => BitConverter.ToUInt16(mg.PAMLUT, 2 * gray);
                Assert.InRange(pwm(info, 32) / (double)pwm(info, 16), 1.9, 2.1);
                Assert.Equal(info.PAMLUT_R, info.PAMLUT_B);
                // The screen left the MG mode it was put in.
                Assert.Equal(0, card(0x02000485, 1)[0]);

                // Blue at 25 %: the card drives blue's PWM at a quarter in whole counts, so the
                // lowest grays come out short of blue, and the run raises blue's current.
                Command.SetRGBBrightness(Tuple.Create(4095u, 4095u, 1024u));
                var blue = run(true);
                Assert.NotEqual(info.PAMLUT_B, blue.PAMLUT_B);
                Assert.True(blue.PAMLUT_B[1] > blue.PAMLUT_R[1]);

                // 64 low grays: the PAM tables of 256 still go out, the low-gray table of 64.
                File.WriteAllText(config, xml.Replace("<LowGrayLength>256<", "<LowGrayLength>64<"));
                var low64 = run(true);
                Assert.Equal(card(0x38003800, 256), low64.PAMLUT_B);
                Assert.Equal(card(0x38003C00, 128), low64.PAMLUT);

                // A meter that reads nothing fails the run rather than measuring black.
                var meterStore = typeof(ScreenMeter).GetField("_store", BindingFlags.NonPublic | BindingFlags.Instance);
                var noCard = new DeviceStore();
                noCard.Clear();
                meterStore.SetValue(LightGunCommon.Instance.LightGunCommand, noCard);
                run(false);
                // A meter lost once the grays' iteration began fails it too, and no table goes out.
                LightGunCommon.Instance.CreateLightGun(LightGunEnum.CA410, null);
                DeviceStore.Instance.Write(DeviceKind.ReceivingCard, 0, 0, 0, 0x38003C00, new byte[128]);
                progress = p => LightGunCommon.Instance.CloseightGun(LightGunEnum.CA410, null);
                run(false);
                Assert.Equal(new byte[128], card(0x38003C00, 128));
            }
            finally
            {
                LightGunCommon.Instance.CreateLightGun(LightGunEnum.CA410, null);
                File.WriteAllText(config, xml);
                SelectedEquipmentManager.Instance.SelectedEquipmentConnectionMode = SI.ControllerMode.EquipmentConnectionMode.DirectConnection;
                constData.ChipRegisterGroups = groups;
            }
        }

        [Fact]
        public void PauseHoldsACollectionAndStopEndsIt()
        {
            // The panel pauses and resumes with Pause and GoOn; the collector waits in between.
            Setup(prepareWait: 300);
            var dispatch = new DispatchHelper();
            dispatch.CreateCollect(CollectTypeEnum.Brightness);
            dispatch.InitCollect(p => { }, 60);
            bool? success = null;
            var run = new Thread(() => dispatch.StartCollect(null, ok => success = ok));
            run.Start();
            Thread.Sleep(100);
            dispatch.SetCollectStatus(CollectStatus.Pause);
            Thread.Sleep(700);
            Assert.Null(success);
            dispatch.SetCollectStatus(CollectStatus.GoOn);
            Assert.True(run.Join(5000));
            Assert.Equal(900, BitConverter.ToUInt16(SoftWareSpace(), 460));

            // The panel's stop (status Ready) reaches the collector before it measures.
            Setup(prepareWait: 300);
            dispatch = new DispatchHelper();
            dispatch.CreateCollect(CollectTypeEnum.Brightness);
            dispatch.InitCollect(p => { }, 60);
            run = new Thread(() => dispatch.StartCollect(null, ok => { }));
            run.Start();
            Thread.Sleep(100);
            dispatch.SetCollectStatus(CollectStatus.Ready);
            Assert.True(run.Join(5000));
            Assert.Equal(0, BitConverter.ToUInt16(SoftWareSpace(), 460));
        }

        [Fact]
        public void AStopBeforeTheCardIsReadLeavesItsSettings()
        {
            // Stopped while the brightness collector waits to start, nothing was read to restore.
            Setup(prepareWait: 300);
            Command.SetGrayDepth(12);
            Command.SetGrayCoefficientEN(3);
            var dispatch = new DispatchHelper();
            dispatch.CreateCollect(CollectTypeEnum.Brightness);
            dispatch.InitCollect(p => { }, 60);
            bool? success = null;
            var run = new Thread(() => dispatch.StartCollect(null, ok => success = ok));
            run.Start();
            Thread.Sleep(100);
            dispatch.SetCollectStatus(CollectStatus.Ready);
            Assert.True(run.Join(5000));
            Assert.False(success);
            Func<uint, byte> card = address => DeviceStore.Instance.Read(DeviceKind.ReceivingCard, 0, 0, 0, address, 1)[0];
            Assert.Equal(12, card(ImageQualityCommand.GrayDepthAddr));
            Assert.Equal(3, card(ImageQualityCommand.GrayCoefficientEnableAddr));
        }

        [Fact]
        public void ASavedResultReadsBackUnderItsModeAndFrameRate()
        {
            // Saved with the card as JSON, a result's key is its text: it must read back as the key.
            var card = new ReceiverCard();
            card.ChipListImageQuality[new CollectModelParent { ModeName = "Day", CollectHz = 59.94f }] =
                new ImageEngineCollectInfo { LEDBrightInfo = new LEDBrightInfo { PeakBrightness = 812 } };
            var saved = JsonConvert.DeserializeObject<ReceiverCard>(JsonConvert.SerializeObject(card));

            var restored = ImageQuiltyHelper.GetConfigByJson(saved).Single();
            Assert.Equal("Day", restored.Key.ModeName);
            Assert.Equal(59.94f, restored.Key.CollectHz);
            Assert.Equal(812, restored.Value.LEDBrightInfo.PeakBrightness);
        }

        private static ColorGamut Gamut(double rx, double ry, double gx, double gy, double bx, double by, double wx = 0.3127, double wy = 0.329)
        {
            return new ColorGamut
            {
                RedPoint = new OneColorPoint { X = rx, Y = ry, Lum = 1 },
                GreenPoint = new OneColorPoint { X = gx, Y = gy, Lum = 1 },
                BluePoint = new OneColorPoint { X = bx, Y = by, Lum = 1 },
                WhitePoint = new OneColorPoint { X = wx, Y = wy, Lum = 1 },
            };
        }

        [Fact]
        public void TheColourMathsOfTargetGamuts()
        {
            var panel = Gamut(0.708, 0.292, 0.17, 0.797, 0.131, 0.046);
            var srgb = Gamut(0.64, 0.33, 0.30, 0.60, 0.15, 0.06);
            // sRGB lies inside the panel's gamut: all of it is covered, part of the panel is used.
            var coverage = ColorManagerCoefConvert.GetICCgamutCoverge(new LEDColorGamutInfo { LEDColorGamnut = panel, TargetColorGamnut = srgb });
            Assert.Equal(1, coverage.Item2, 6);
            Assert.InRange(coverage.Item1, 0.5, 0.9);
            // The same gamut needs no correction: the identity matrix, nothing attenuated.
            var same = ColorManagerCoefConvert.GetICCMatrixCoef(new LEDColorGamutInfo { LEDColorGamnut = srgb, TargetColorGamnut = srgb });
            Assert.Equal(new short[] { 4096, 0, 0, 0, 4096, 0, 0, 0, 4096 }, same.Item1);
            Assert.Equal(1, same.Item2, 6);
            // A narrower target mixes the panel's primaries; no channel is driven past full.
            var matrix = ColorManagerCoefConvert.GetICCMatrixCoef(new LEDColorGamutInfo { LEDColorGamnut = panel, TargetColorGamnut = srgb }).Item1;
            for (int row = 0; row < 3; row++)
                Assert.InRange(matrix[row * 3] + matrix[row * 3 + 1] + matrix[row * 3 + 2], 0, 4097);
            Assert.True(matrix[1] > 0);
            // D65 is about 6500 K, and 6500 K lies on the locus near it.
            Assert.InRange(ColorManagerCoefConvert.GetTemperatureFromXY(0.3127, 0.329).Item2, 6450, 6550);
            var xy = ColorManagerCoefConvert.GetXYFromTemperature(6500);
            Assert.InRange(xy.Item2, 0.312, 0.315);
            Assert.True(ColorManagerCoefConvert.GetXYFromTemperature(1000).Item1 < 0);
        }

        [Fact]
        public void FineGrayCoefficientsStraightenEachColour()
        {
            int[] levels = { 0, 1024, 2048, 4095 };
            Func<double, MeasureInfo[]> readings = exponent => levels.Select(l => new MeasureInfo { X = 0.3, Y = 0.3, Lum = 800 * Math.Pow(l / 4095.0, exponent) }).ToArray();
            var info = new LEDFineGrayInfo { RMeasure = readings(1.2), GMeasure = readings(1.0), BMeasure = readings(1.2) };

            Assert.True(FineGrayCoefManger.GetFineGrayCoef(ref info, levels, true, 0, 0, 2));
            // A curve under the straight line is lifted, a straight one kept (128 = 1.0).
            Assert.True(info.RGrayCoeffs[1] > 128);
            Assert.Equal(new byte[] { 128, 128, 128, 128 }, info.GGrayCoeffs);
            // The first two blue levels are skipped; the top level is always 1.0.
            Assert.Equal(128, info.BGrayCoeffs[1]);
            Assert.Equal(info.RGrayCoeffs[2], info.BGrayCoeffs[2]);
            Assert.Equal(200, info.Red_Lum_Target[1], 1);
            Assert.Equal(9, info.Magnitudes.Length);
            // The 22-bit tables: 2048 gray levels up to the top one, at a measured level its
            // coefficient, between two in proportion.
            Assert.Equal(2048, info.Coef_Cali_Red22bit.Length);
            Assert.Equal(info.RGrayCoeffs[1], info.Coef_Cali_Red22bit[512]);
            Assert.InRange(info.Coef_Cali_Red22bit[768], info.RGrayCoeffs[2] + 1, info.RGrayCoeffs[1] - 1);

            var dark = new LEDFineGrayInfo { RMeasure = readings(1), GMeasure = readings(1), BMeasure = new MeasureInfo[1] };
            Assert.False(FineGrayCoefManger.GetFineGrayCoef(ref dark, levels));
        }

        [Fact]
        public void TheLowGraySettingKeepsEveryAllowedValue()
        {
            foreach (var value in new[] { 0, 0.03125, 0.0625, 0.125, 0.25, 0.5, 1 })
            {
                double fixedValue = ImageEngineConverter.FixLowGraySetDisplay(value);
                Assert.Equal(value, fixedValue);
                Assert.Equal(value, ImageEngineConverter.ConvertLowGraySetKeyToDisplay(ImageEngineConverter.ConvertLowGraySetDisplayToKey(fixedValue)));
            }
            Assert.Equal(0.0625, ImageEngineConverter.FixLowGraySetDisplay(0.07));
            Assert.Equal(0.0625, ImageEngineConverter.ConvertLowGraySetToValue(99));
        }
    }
}

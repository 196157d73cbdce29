using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Commom.Helper;
using Common.ImageQuality.CommonData;
using Common.Params;
using ImageQuality;
using ImageQualityWindow.MVVM;
using Nova.DeviceManager.MVVM;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Utilities;
using ProtocalLibComomon;
using ScanBoardAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.Event;
using SI.MarsProxy;
using SI.MarsProxy.Mars;
using Singleton;
using Stubs.Device;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// 050 ImageQualityWindow without its WPF window: what the window's jobs run through (the
    /// device sync at start, the gamut read on a device change, the import, the result handed to
    /// Send and Export, the settings read at start).
    /// </summary>
    [Collection("Device")]
    public class ImageQualityWindowTests
    {
        /// <summary>
        /// The arguments run red x, y, lum, then green, then blue. The LED lums sum to 809 + 1797 +
        /// 291 = 2897, which is the white lum expected after the read-back.
        /// </summary>
        private static readonly ColorGamut Led = Gamut(0.69, 0.30, 809, 0.17, 0.73, 1797, 0.13, 0.08, 291);
        /// <summary>
        /// These are the Rec.709 primaries. Their lums 213 + 715 + 72 add up to 1000.
        /// </summary>
        private static readonly ColorGamut Rec709 = Gamut(0.64, 0.33, 213, 0.30, 0.60, 715, 0.15, 0.06, 72);

        /// <summary>
        /// Sets only the three primaries and leaves WhitePoint null. The import test relies on that
        /// when it expects no white point back.
        /// </summary>
        private static ColorGamut Gamut(double rx, double ry, double rl, double gx, double gy, double gl, double bx, double by, double bl)
        {
            return new ColorGamut
            {
                RedPoint = new OneColorPoint { X = rx, Y = ry, Lum = rl },
                GreenPoint = new OneColorPoint { X = gx, Y = gy, Lum = gl },
                BluePoint = new OneColorPoint { X = bx, Y = by, Lum = bl },
            };
        }

        [Fact]
        public void StartSelectsTheHostsDeviceAndADeviceChangeReadsItsGamut()
        {
            // A Mars controller on COM1: sending card 0, port 0 linked, receiving card 0 behind it
            // holding a gamut coefficient block, its 22-bit+, gray-coefficient and 18-bit switches on.
            DeviceStore store = DeviceStore.Instance;
            // DeviceStore.Instance is shared by every test in the "Device" collection, so it is
            // emptied before this layout is built.
            store.Clear();
            store.AddDevice(DeviceKind.SendingCard, 0);
            store.AddDevice(DeviceKind.ReceivingCard, 0, 0, 0);
            store.Write(DeviceKind.SendingCard, 0, 0, 0, 0, new byte[] { 0x34, 0x12 });
            store.Write(DeviceKind.SendingCard, 0, 0, 0, 0x02000000 + 0x1f, new byte[] { 0x01 });
            store.Write(DeviceKind.ReceivingCard, 0, 0, 0, 0, new byte[] { 0x01, 0x02 });
            // The block is written by the same helper whose output the read path decodes below, so
            // the test checks a round trip through the card.
            store.Write(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.ColorGamutCoefficientAddr,
                ImageQualityEngine.Collection.Helper.Instance.GetColorGamutCoefficient(Led, Rec709, true, true, false, false));
            store.Write(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.XBitEnableAddr, new byte[] { 0x01 });
            store.Write(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.GrayCoefficientEnableAddr, new byte[] { 0x01 });
            // The value 0x05, not 0x01, still reads back as true in the Read18bitSwitc check
            // below.
            store.Write(DeviceKind.ReceivingCard, 0, 0, 0, ImageQualityCommand.Bit18SwitchAddr, new byte[] { 0x05 });
            // Points the stubbed service at this store. The proxy and cabinet list are reset so
            // nothing from an earlier test is found by the scan.
            MarsService.Store = store;
            LCTMarsServerProxy.Instance.ResetProxy();
            MarsCabinets.Forget();

            // The window's start: its one-shot scan listener selects the host's device through the
            // device manager.
            var manager = DeviceManagerWindowViewModel.Instance;
            // Counts DeviceChangeEvent raises: 1 after the start, and 2 after the COM9 selection,
            // which ends empty and still raises it.
            int changes = 0;
            Action changed = () => changes++;
            manager.DeviceChangeEvent += changed;
            var discovery = NormalSingleton<Discovery.Discovery>.Instance;
            // The connection device is set before the refresh and confirm. The COM9 step below
            // shows the selection follows it.
            CustomEventHandler onScanned = evt =>
            {
                SelectedEquipmentManager.Instance.LastSelectConnectionDevice = MarsService.PortName;
                manager.OnAfterRefreshOrLoad();
                manager.ConfirmSelectionsCommand.Execute(null);
            };
            discovery.AddEventListener(CustomEventEnum.OnMarsControllerScanCompleted, onScanned);
            // These singletons outlive the test, so the finally removes the listener and the
            // handler and clears the selection.
            try
            {
                discovery.DoScanLCT(MarsService.PortName);
                SelectedEquipmentManager selection = SelectedEquipmentManager.Instance;
                // Checked straight after DoScanLCT with no wait, so the listener has run by the
                // time it returns.
                Assert.Equal(1, changes);
                Assert.Equal(EquipmentConnectionMode.ControllerMars, selection.SelectedEquipmentConnectionMode);
                Assert.Equal(MarsService.PortName, selection.ConnectionDevice);
                Assert.IsType<ThirdGenProtocolLib.DataAccessor>(SendScanBoardParameters.Instance.Accessor);

                // The device change: the window takes each switch state read with NoError.
                var command = ImageQualityCommon.Instance.ImageQualityCommand;
                Assert.Equal(Tuple.Create(PackageResult.NoError, true), command.GetScannerXBitEN());
                Assert.Equal(Tuple.Create(PackageResult.NoError, true), command.GetGrayCoefficientEN());
                Assert.Equal(Tuple.Create(PackageResult.NoError, true), command.Read18bitSwitc());
                // The gamut block read from the selected card gives back both
                // gamuts, with white the mix of the primaries.
                var block = ImageQualityCommon.Instance.ImageQualityCommand.ReadColorGamutCoefficient(selection.SelectedEquipmentList.Single());
                Assert.True(block.Item1);
                ColorGamut led = null, target = null;
                // Red x 0.69 / 0.30 × 809 gives X 1860.7. With green and blue, X sums to 2752.1, Y
                // to 2897 and Z to 3146.7. Then white x = 2752.1 / 8795.8 = 0.3129 and y = 2897 /
                // 8795.8 = 0.3294.
                Assert.True(ImageQualityHelper.GetColorGamutFromCoefficient(block.Item2, ref led, ref target));
                Assert.Equal(0.69, led.RedPoint.X, 4);
                Assert.Equal(1797, led.GreenPoint.Lum);
                Assert.Equal(0.06, target.BluePoint.Y, 4);
                Assert.Equal(0.3129, led.WhitePoint.X, 4);
                Assert.Equal(0.3294, led.WhitePoint.Y, 4);
                Assert.Equal(2897, led.WhitePoint.Lum);
                // A card that never held a gamut reads as zeros: no gamut.
                Assert.False(ImageQualityHelper.GetColorGamutFromCoefficient(new byte[100], ref led, ref target));

                // A device the scan did not find leaves nothing selected.
                selection.LastSelectConnectionDevice = "COM9";
                manager.OnAfterRefreshOrLoad();
                manager.ConfirmSelectionsCommand.Execute(null);
                Assert.Empty(selection.SelectedEquipmentList);
                Assert.Equal(2, changes);
            }
            finally
            {
                discovery.RemoveEventListener(CustomEventEnum.OnMarsControllerScanCompleted, onScanned);
                manager.DeviceChangeEvent -= changed;
                // Leaves no selected device behind for the next test in the collection.
                SelectedEquipmentManager.Instance.Clear();
            }
        }

        [Fact]
        public void ImportReadsTheFileTheExportWrites()
        {
            // Each array differs, so every field can be traced to the entry it came from.
            var fineGray = new LEDFineGrayInfo { RGrayCoeffs = new byte[] { 1, 2 }, GGrayCoeffs = new byte[] { 3 }, BGrayCoeffs = new byte[] { 4 }, Magnitudes = new byte[] { 9, 8, 7 } };
            var gamutInfo = new LEDColorGamutInfo { LEDColorGamnut = Led, TargetColorGamnut = Rec709 };
            // Hand-built cfg. Each gamut is an element named by its key and holds only a Red and a
            // White item; the white is 0.3127, 0.329, lum 1000.
            var xml = new StringBuilder("<ColorGamutInfo>\r\n");
            foreach (var gamut in new[] { Tuple.Create("original", Led), Tuple.Create("Rec.709", Rec709) })
            {
                xml.Append("<" + gamut.Item1 + ">\r\n");
                foreach (var item in new[] { Tuple.Create("Red", gamut.Item2.RedPoint), Tuple.Create("White", new OneColorPoint { X = 0.3127, Y = 0.329, Lum = 1000 }) })
                {
                    xml.Append(string.Format("<{0}Item>\r\n<LedColor>{0}Led</LedColor>\r\n<LedLum>{1}</LedLum>\r\n<LedCx>{2}</LedCx>\r\n<LedCy>{3}</LedCy>\r\n</{0}Item>\r\n",
                        item.Item1, item.Item2.Lum, item.Item2.X, item.Item2.Y));
                }
                xml.Append("</" + gamut.Item1 + ">\r\n");
            }
            xml.Append("</ColorGamutInfo>");
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".vglcx");
            // The entry names are the ones the loader looks up. Gamut, gray and brightness each
            // travel as JSON, and the gamut list as XML.
            File.WriteAllBytes(file, ZipUtils.CompressionData(new Dictionary<string, byte[]>
            {
                { "niccpath.nicc", Encoding.UTF8.GetBytes(JsonHelper.ToJson(gamutInfo)) },
                { "colorgamut2.cfg", Encoding.UTF8.GetBytes(xml.ToString()) },
                { "graypath.gray", Encoding.UTF8.GetBytes(JsonHelper.ToJson(fineGray, true)) },
                { "brightpath.bright", Encoding.UTF8.GetBytes(JsonHelper.ToJson(new LEDBrightInfo { PeakBrightness = 1234 })) },
            }));
            try
            {
                PreciseGrayscaleCoef coef = null;
                LEDFineGrayInfo readGray = null;
                Assert.True(ImageQualityHelper.LoadImageQualityFile(file, ref coef, ref readGray));
                // RGrayCoeffs arrives as RGrayCoefData and Magnitudes as Magnitude.
                Assert.Equal(new byte[] { 1, 2 }, coef.RGrayCoefData);
                Assert.Equal(new byte[] { 9, 8, 7 }, coef.Magnitude);
                Assert.Equal(new byte[] { 4 }, readGray.BGrayCoeffs);
                ColorGamut led = ColorManagerDataConvert.ConvertGamutExtendToColorGamut(coef.LEDColorGamnut);
                Assert.Equal(0.73, led.GreenPoint.Y, 4);
                // The nicc gamut was built without a white point and comes back without one.
                Assert.Null(led.WhitePoint);
                Assert.Equal(0.64, ColorManagerDataConvert.ConvertGamutExtendToColorGamut(coef.TargetColorGamnut).RedPoint.X, 4);
                // The list keeps the order of the cfg file, and its keys are the positions 0 and
                // 1.
                Assert.Equal(new[] { "original", "Rec.709" }, coef.ColourGamut_ItemSource.Select(k => ((ColorGamut)k.Value).Name));
                Assert.Equal(new[] { 0, 1 }, coef.ColourGamut_ItemSource.Select(k => k.Key));
                var offered = (ColorGamut)coef.ColourGamut_ItemSource[1].Value;
                // 213 comes from the Red item of the cfg, not from the nicc entry. The white below
                // is the cfg's 0.3127.
                Assert.Equal(213, offered.RedPoint.Lum, 3);
                Assert.Equal(0.3127, offered.WhitePoint.X, 4);
                // The brightness stays JSON text in the result and is parsed here.
                Assert.Equal(1234, JsonHelper.FromJson<LEDBrightInfo>(coef.LEDBrightInfo).PeakBrightness);

                // An archive without any image-quality entry is not an image-quality file.
                File.WriteAllBytes(file, ZipUtils.CompressionData(new Dictionary<string, byte[]> { { "readme.txt", new byte[1] } }));
                Assert.False(ImageQualityHelper.LoadImageQualityFile(file, ref coef, ref readGray));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheWindowKeepsTheResultThePanelHandsOver()
        {
            var vm = new MainWindowVM();
            var collected = new ImageEngineCollectInfo { LEDBrightInfo = new LEDBrightInfo { PeakBrightness = 800 } };
            // Code 1 hands a result over, and the view model keeps that very instance.
            ConstValue_ImageQuality.RetrurnResult(Tuple.Create(1, (object)null, collected));
            Assert.Same(collected, vm.imageEngineCollectInfo);
            // The panel's import asks for a result: this host has none to give and keeps its own.
            Assert.False(ConstValue_ImageQuality.RetrurnResult(Tuple.Create(3, (object)null, (ImageEngineCollectInfo)null)).Item1);
            Assert.Same(collected, vm.imageEngineCollectInfo);
            // Code 2 clears what the window holds.
            ConstValue_ImageQuality.RetrurnResult(Tuple.Create(2, (object)null, (ImageEngineCollectInfo)null));
            Assert.Null(vm.imageEngineCollectInfo);
        }

        [Fact]
        public void TheSettingsSavedAreReadAtStart()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                Assert.True(ToolConfig.SaveConfigFile(file, new ToolConfig { LastLangExtern = "en" }));
                Assert.True(ToolConfig.LoadConfigFile(file, out ToolConfig config));
                Assert.Equal("en", config.LastLangExtern);
                // Text that is not a settings file fails the load and yields a null config.
                File.WriteAllText(file, "not settings");
                Assert.False(ToolConfig.LoadConfigFile(file, out config));
                Assert.Null(config);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

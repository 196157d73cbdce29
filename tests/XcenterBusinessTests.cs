using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LCT.DataManager.XcenterBusiness;
using LCT.DataManager.XcenterBusiness.Model;
using Stubs.Xcenter;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The stand-in gateway, serving a certificate from a CA made here with openssl; the CA goes
    /// where the client reads it (Xcenter\config\crt\ca.crt beside the host program) and the
    /// settings XcenterHost and XcenterPort (tests/App.config) point the client at the gateway.
    /// </summary>
    public sealed class XcenterGatewayFixture : IDisposable
    {
        public readonly string Temp = Path.Combine(Path.GetTempPath(), "xcenter-" + Guid.NewGuid().ToString("N"));
        public readonly string CaPath = Path.Combine(Application.StartupPath, "Xcenter", "config", "crt", "ca.crt");
        public readonly XcenterGateway Gateway;
        private readonly bool _caDirExisted;

        public XcenterGatewayFixture()
        {
            Directory.CreateDirectory(Temp);
            Openssl("req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 2 -subj /CN=TestCA");
            Openssl("req -newkey rsa:2048 -nodes -keyout gw.key -out gw.csr -subj /CN=localhost");
            File.WriteAllText(Path.Combine(Temp, "san"), "subjectAltName=DNS:localhost,IP:127.0.0.1\n");
            Openssl("x509 -req -in gw.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out gw.crt -days 2 -extfile san");
            Openssl("pkcs12 -export -in gw.crt -inkey gw.key -out gw.pfx -passout pass:x -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
            Gateway = new XcenterGateway(new X509Certificate2(Path.Combine(Temp, "gw.pfx"), "x"), "user", "secret",
                int.Parse(ConfigurationManager.AppSettings["XcenterPort"]));
            Gateway.Screens.Add(new[] { "uuid-1", "SN1", "SN1" });
            Gateway.Screens.Add(new[] { "uuid-2", "SN2", "SN1" });

            _caDirExisted = Directory.Exists(Path.Combine(Application.StartupPath, "Xcenter"));
            Directory.CreateDirectory(Path.GetDirectoryName(CaPath));
            File.Copy(Path.Combine(Temp, "ca.crt"), CaPath, true);
        }

        private void Openssl(string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo("openssl", args) { WorkingDirectory = Temp, UseShellExecute = false, RedirectStandardError = true }))
            {
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, "openssl " + args + ": " + error);
            }
        }

        public void Dispose()
        {
            Gateway.Dispose();
            File.Delete(CaPath);
            if (!_caDirExisted)
                Directory.Delete(Path.Combine(Application.StartupPath, "Xcenter"), true);
            Directory.Delete(Temp, true);
        }
    }

    public class XcenterBusinessTests : IClassFixture<XcenterGatewayFixture>
    {
        private readonly XcenterGatewayFixture _fixture;
        private readonly XcenterGateway _gateway;

        public XcenterBusinessTests(XcenterGatewayFixture fixture)
        {
            _fixture = fixture;
            _gateway = fixture.Gateway;
        }

        [Fact]
        public void ListsTheScreensAndTheFindEndStatus()
        {
            XcenterAccessInterface xcenter = new XcenterAccessInterface();

            Assert.True(xcenter.GetXcenterScreensInfo(out XcenterScreenList list));
            Assert.Equal(new[] { "uuid-1", "uuid-2" }, list.Screens.Select(s => s.ScreenID));
            Assert.Equal("SN2", list.Screens[1].SN);
            Assert.Equal(1, list.GetXcenterScreenNum(list.Screens, "uuid-2"));
            Assert.True(xcenter.GetFindEnd(out FindEndStatus status));
            Assert.True(status.IsEnd);
        }

        [Fact]
        public void BindsScreensListsTheBindingsAndSwitchesTheCloudPush()
        {
            XcenterAccessInterface xcenter = new XcenterAccessInterface();
            List<ScreenBind> screens = new List<ScreenBind> { new ScreenBind("uuid-1", "Hall", "SN1") };

            Assert.True(xcenter.ScreenBind(new ParameterBind("user", "secret", "Local", "001122334455", screens), out ResultCodeBind code));
            Assert.Equal(ResultCodeBind.Success, code);
            Assert.True(xcenter.GetBindInfoList("Local", out ScreenBindInfos infos));
            BindInfos bound = Assert.Single(infos.BindInfoList);
            Assert.Equal("uuid-1", bound.ScreenId);
            Assert.Equal(ScreenConnectStatus.BoundAndHasNet, bound.Status);
            Assert.True(xcenter.BusinessStart(true));
            Assert.True(_gateway.CloudStarted);
            Assert.True(xcenter.BusinessStart(false));
            Assert.False(_gateway.CloudStarted);
        }

        [Fact]
        public void BindRefusalsCarryTheGatewaysCode()
        {
            XcenterAccessInterface xcenter = new XcenterAccessInterface();
            List<ScreenBind> screens = new List<ScreenBind> { new ScreenBind("uuid-1", "Hall", "SN1") };

            Assert.False(xcenter.ScreenBind(new ParameterBind("user", "wrong", "Local", "", screens), out ResultCodeBind code));
            Assert.Equal(ResultCodeBind.InvalidUserNameOrPassword, code);
            screens[0].Id = "unknown";
            Assert.False(xcenter.ScreenBind(new ParameterBind("user", "secret", "Local", "", screens), out code));
            Assert.Equal(ResultCodeBind.NotScreen, code);
        }

        [Fact]
        public void UploadsAFileSendsTheConfigurationsAndRefreshesAPort()
        {
            XcenterAccessInterface xcenter = new XcenterAccessInterface();
            string file = Path.Combine(_fixture.Temp, "backup.rcfgx");
            File.WriteAllText(file, "config");

            Assert.True(xcenter.FileUpload(new ParameterUploadFile("backup.rcfgx", file, XUploadFileType.LocalBackup, new List<string> { "uuid-1" })));
            Assert.Equal("config", System.Text.Encoding.UTF8.GetString(_gateway.Uploads["backup.rcfgx"]));
            Assert.False(xcenter.FileUpload(new ParameterUploadFile("gone", file + ".gone", XUploadFileType.SystemConfig, null)));
            Assert.True(xcenter.SetAlarmConfig("{\"temperature\":70}"));
            Assert.Equal("{\"temperature\":70}", _gateway.AlarmConfig);
            Assert.True(xcenter.SetHWConfig("{\"fan\":true}"));
            Assert.Equal("{\"fan\":true}", _gateway.HWConfig);
            Assert.True(xcenter.RefreshRvCard("COM3"));
            Assert.Contains("COM3", _gateway.RefreshedPorts);
        }

        [Fact]
        public void LocksTheDeviceForATokenAndUnlocksIt()
        {
            XcenterAccessInterface xcenter = new XcenterAccessInterface();

            Assert.True(xcenter.SetXcenterLock(out string token));
            Assert.NotEmpty(token);
            Assert.False(xcenter.SetXcenterLock(out string second));
            Assert.Equal("", second);
            Assert.False(xcenter.SetXcenterUnLock("other"));
            Assert.True(xcenter.SetXcenterUnLock(token));
            Assert.False(xcenter.SetXcenterUnLock(token));
        }

        [Fact]
        public void WithoutTheGatewaysCaTheClientStartsOnTheEmbeddedOneAndRefusesTheGateway()
        {
            File.Move(_fixture.CaPath, _fixture.CaPath + ".off");
            XcenterAccessInterface xcenter;
            try
            {
                xcenter = new XcenterAccessInterface();
            }
            finally
            {
                File.Move(_fixture.CaPath + ".off", _fixture.CaPath);
            }

            Assert.False(xcenter.GetFindEnd(out FindEndStatus status));
            Assert.Null(status);
        }

        [Fact]
        public void PicksThisComputersMacAndWritesAndReadsTheSupportedSenders()
        {
            XcenterAccessInterface xcenter = new XcenterAccessInterface();
            string[] macs = NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => string.Concat(n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))))
                .Where(m => m.Length > 0).ToArray();

            Assert.Contains(xcenter.GetMACAddress("not-a-mac"), macs);
            Assert.Equal(macs.Last(), xcenter.GetMACAddress(macs.Last()));

            string config = Path.Combine(Application.StartupPath, "Config");
            bool existed = Directory.Exists(config);
            Directory.CreateDirectory(config);
            try
            {
                XcenterConfiginfoFile file = new XcenterConfiginfoFile();
                file.initialize();
                Assert.True(file.ReadXcenterEquipmentFromFile(out List<XcenterEquipment> equipment));
                Assert.Contains(equipment, e => e.Id == 0x1101);
                Assert.Contains(equipment, e => e.Id == 0x6213);
            }
            finally
            {
                File.Delete(Path.Combine(config, "XcenterEquipment.xml"));
                if (!existed)
                    Directory.Delete(config);
            }
        }
    }
}

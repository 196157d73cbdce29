using AutoUpgrade.Entities;
using AutoUpgrade.Utils;
using AutoUpgrade.ViewModel;
using AutoUpgrade.Views;
using log4net.Config;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;

namespace AutoUpgrade
{
    /// <summary>
    /// AutoUpgrade.exe [Stratup|Manual] [language] [Normal|Prepare] [token]: the host starts it at its
    /// own start-up (Stratup) or when the user asks (Manual, the default). The software's name and
    /// version come from CopyRight.xml in the installation, the folder above this program's.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            XmlConfigurator.Configure();
            string Arg(int i) => e.Args.Length > i ? e.Args[i] : null;

            Enum.TryParse(Arg(0) ?? nameof(UpgradeEnum.Manual), true, out UpgradeEnum mode);
            Enum.TryParse(Arg(2) ?? nameof(PublishType.Normal), true, out PublishType publish);
            ConstValue.Language = Arg(1) ?? ConstValue.Language;
            AppConfig.Token = Arg(3) ?? "";
            LanguageHelper.SwitchLanguage(ConstValue.Language);

            string softDir = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
            string copyRightFile = Directory.GetFiles(softDir, "CopyRight.xml", SearchOption.AllDirectories).FirstOrDefault();
            CopyRightInfo copyRight = new CopyRightInfo();
            if (copyRightFile == null || !XmlHelper.DeSerializeData(copyRightFile, ref copyRight))
                copyRight = new CopyRightInfo { SoftName = ConfigurationManager.AppSettings["SoftType"], Version = "" };

            var vm = new AutoUpgradeVM
            {
                Mode = mode,
                UpgradeEnum = mode,
                PublishState = publish,
                SoftName = copyRight.SoftName,
                LocalSoftVer = copyRight.Version,
                RemindState = ConfigurationManager.AppSettings["AutoStartState"] == true.ToString(),
            };
            vm.SetUISytle(ConfigurationManager.AppSettings["SoftType"]);
            MainWindow = new MainWindow { DataContext = vm };
            MainWindow.Show();
            vm.DetectUpgraderInfo();
            vm.DetectICUpgraderInfo();
        }

        public static new void Exit(int exitCode)
        {
            Environment.Exit(exitCode);
        }
    }
}

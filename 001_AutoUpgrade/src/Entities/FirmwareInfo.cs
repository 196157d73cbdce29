/*
 * Represents one firmware package row and supplies the two commands bound to it. The cloud command
 * builds a local target path from the card type, version and name. It downloads the package from
 * the configured server into that path, records the upgrade, and then raises RefreshLocal on the
 * UI dispatcher so the local list can reload. The select command writes the chosen LocalPath to a
 * fixed file under the roaming application data folder and then calls App.Exit(0).
 */
using AutoUpgrade.Controls;
using AutoUpgrade.Utils;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;
using System.Windows.Input;

namespace AutoUpgrade.Entities
{
    public class FirmwareInfo : ViewModelBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string CardType { get; set; }
        public string Version { get; set; }
        public string URL { get; set; }
        /// <summary>
        /// Button caption for the row, looked up as a localized resource when the object is
        /// constructed.
        /// </summary>
        public string Operation { get; set; } = LanguageHelper.GetLanguageResource("Download", "下载");
        public string LocalPath { get; set; }
        public event RefreshLocalDataGrid RefreshLocal;

        private RelayCommand cloudCellClickCmd;
        public ICommand CloudCellClickCmd
        {
            get
            {
                // The command is created on the first read, and the same instance is returned
                // afterwards, so every binding shares it.
                if (cloudCellClickCmd == null)
                {
                    cloudCellClickCmd = new RelayCommand(PerformCloudCellClickCmd);
                }
                return cloudCellClickCmd;
            }
        }

        private void PerformCloudCellClickCmd(object commandParameter)
        {
            WaitingBox.Show(new Action(() =>
            {
                var serverAddr= ConfigurationManager.AppSettings["ServerAddress"].ToString();
                var url = serverAddr+"/HardwareUpgrade/DowloadHardwarePackage";
                // Example: CardType "C1", Version "2.0" and Name "fw.bin" give
                // HARDWARE_TEMP\C1\2.0\fw.bin; its folder is created before the download writes
                // there.
                var targetFilePath = Path.Combine(ConstValue.HARDWARE_TEMP, CardType + "\\" + Version+ "\\" + Name);
   
                var dir= new FileInfo(targetFilePath).Directory.FullName;
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // The request body names only the package file, while the full local path is used
                // solely as the download destination.
                var param = new DownloadInfo { TargetFilePath = Name };
                url = url + "?token=" + AppConfig.Token;
                string json = JsonConvert.SerializeObject(param, Formatting.Indented);
                if (HttpHelper.LoadFile(url, targetFilePath, AppConfig.Token, json))
                {
                    CommonMethod.SaveUpgradeInfo(UpdateType.Firmware, CardType,null,new SoftwareInfo { PackageUrl = URL, Version = Version });
                    // RefreshLocal is raised through the application dispatcher, so its handlers
                    // run on the UI thread; it is not raised when LoadFile returns false.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        RefreshLocal.Invoke();
                    }));
                }
            }), LanguageHelper.GetLanguageResource("DownloadFirmware", "开始下载固件包"));

        }

        private RelayCommand selectFilkCmd;
        public ICommand SelectFileCmd
        {
            get
            {
                if (selectFilkCmd == null)
                {
                    selectFilkCmd = new RelayCommand(PerformSelectFileCmd);
                }
                return selectFilkCmd;
            }
        }

        private void PerformSelectFileCmd(object commandParameter)
        {
            var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SyveTra 2012\\Config\\FirmwareInfo.txt");
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.WriteAllText(filePath, this.LocalPath);
            App.Exit(0);
        }
    }
}

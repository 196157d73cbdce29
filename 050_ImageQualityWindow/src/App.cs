using System;
using System.Windows;
using CommonApplication = Frame.CustomCommon.CommonApplication;

namespace ImageQualityWindow
{
    /// <summary>
    /// ImageQualityWindow.exe [device]: the stand-alone image-quality tool. The host program starts
    /// it with the link-service port of the device it works on (e.g. COM3); the window then finds
    /// that device and selects it. The settings are read before the window opens.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                CommonApplication.ConstValue.isLCTStartImage = true;
                CommonApplication.ConstValue.DeviceName = args[0];
            }
            ImageQualityWindow.MainWindow.ReadConfigFile();
            new App().Run(new MainWindow());
        }
    }
}

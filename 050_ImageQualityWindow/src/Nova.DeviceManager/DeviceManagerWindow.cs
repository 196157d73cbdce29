using System.Windows;
using Nova.DeviceManager.MVVM;

namespace Nova.DeviceManager
{
    /// <summary>
    /// The device manager: the devices found, from which the user picks those to work on. Its
    /// view model keeps the choice; one window per program.
    /// </summary>
    public class DeviceManagerWindow : Window
    {
        private static DeviceManagerWindow _instance;

        public static DeviceManagerWindow Instance
        {
            get { return _instance ?? (_instance = new DeviceManagerWindow { DataContext = DeviceManagerWindowViewModel.Instance }); }
        }
    }
}

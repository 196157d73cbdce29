using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using ScanBoardAccessor;
using SI.ControllerMode;
using SI.ControllerMode.Equipment;
using Singleton;

namespace Nova.DeviceManager.MVVM
{
    /// <summary>
    /// The device manager's choice: the connection device (a controller, or the link-service port
    /// of a Mars controller) whose cards are worked on. Confirming it makes it the program's
    /// selection (SelectedEquipmentManager), sets the protocol for its connection and raises
    /// DeviceChangeEvent.
    /// </summary>
    public class DeviceManagerWindowViewModel
    {
        public static DeviceManagerWindowViewModel Instance { get; } = new DeviceManagerWindowViewModel();

        /// <summary>Raised when the selection has changed.</summary>
        public event Action DeviceChangeEvent;

        /// <summary>The connection device chosen; null when none of the devices found is.</summary>
        private string _connectionDevice;

        public DeviceManagerWindowViewModel()
        {
            ConfirmSelectionsCommand = new RelayCommand(ConfirmSelections);
        }

        public ICommand ConfirmSelectionsCommand { get; }

        /// <summary>
        /// After a scan or a load: chooses again the device selected last
        /// (SelectedEquipmentManager.LastSelectConnectionDevice), when it was found.
        /// </summary>
        public void OnAfterRefreshOrLoad()
        {
            string last = NormalSingleton<SelectedEquipmentManager>.Instance.LastSelectConnectionDevice;
            _connectionDevice = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(last) == null ? null : last;
        }

        private void ConfirmSelections()
        {
            SelectedEquipmentManager selection = NormalSingleton<SelectedEquipmentManager>.Instance;
            if (_connectionDevice == null)
            {
                selection.Clear();
            }
            else
            {
                EquipmentManagerService equipments = NormalSingleton<EquipmentManagerService>.Instance;
                selection.SelectedEquipmentConnectionMode = equipments.GetControllerInfo(_connectionDevice).ConnectionMode;
                selection.ConnectionDevice = _connectionDevice;
                selection.SelectedEquipmentList = equipments.GetEquipmentListByIp(_connectionDevice);
                SendScanBoardParameters.Instance.SetCommand(selection.SelectedEquipmentList.FirstOrDefault());
            }
            DeviceChangeEvent?.Invoke();
        }
    }
}

using System.Linq;
using Singleton;
using SI.ControllerMode.Equipment;
using SI.ControllerNetworkLayer.UServer;

namespace SI.ControllerNetworkLayer
{
    /// <summary>
    /// The image-quality switches of a controller reached through the UServer service: the
    /// selected controller (SelectedEquipmentManager.ConnectionDevice, its address) is looked up
    /// there and signed in to.
    /// </summary>
    public class UServerService
    {
        /// <summary>Switches the dynamic booster of the selected controller's screen; false when it cannot.</summary>
        public bool DynamicBoosterUserver(bool enable, int level)
        {
            var api = NormalSingleton<UServerAPI>.Instance;
            string ip = NormalSingleton<SelectedEquipmentManager>.Instance.ConnectionDevice;
            var controller = api.GetControllerList()?.FirstOrDefault(c => c.ip == ip);
            if (controller == null)
                return false;
            if (string.IsNullOrWhiteSpace(controller.Token))
                controller.Token = api.GetToken(controller);
            return api.DynamicBoosterUserver(controller, enable, level);
        }
    }
}

/*
 * Loads the device catalogue from the file named by ApplicationConstants.DeviceConfig into the
 * shared static Devices object, once, from the static constructor. The equipment classes and
 * XxControllerModelIds read card and controller model lists from it.
 */
using Frame.Utilities.Helper;
using FrameWork.GlobalCommon.CommonApplication;
using System.Xml.Serialization;
using Singleton;

namespace SI.ControllerMode.Device
{
    public class DevicesHelper
    {
        public static ControlAndRecvCard Devices;

        static DevicesHelper()
        {
            Devices = new ControlAndRecvCard();
            GetDevices();
        }


        public static void GetDevices()
        {
            try
            {
                // Any exception is swallowed. A freshly created ControlAndRecvCard has null
                // CardArray and Controls.
                XmlHelper.DeSerializeData(ApplicationConstants.DeviceConfig, ref Devices);
            }
            catch
            {
            }
        }
    }

    public class ControlAndRecvCard
    {
        public DeviceEntity[] CardArray { get; set; }
        public Control Controls { get; set; }
    }

    public class DeviceEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class Control
    {
        public DeviceEntity[] Third { get; set; }

        public DeviceEntity[] Fourth { get; set; }
    }
}

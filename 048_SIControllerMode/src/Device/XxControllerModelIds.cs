/*
 * Classifies a controller model ID by searching the controller lists loaded by DevicesHelper:
 * IsControllerMx searches Controls.Third, and IsControllerCx searches Controls.Fourth. Both return
 * true on the first equal Id.
 */
using SI.ControllerMode.Device;

namespace SI.ControllerMode.Device
{
    public class XxControllerModelIds
    {
        private const ushort Cx80 = 4624;
        private const ushort CY60 = 4625;

        private const ushort Mx40Pro = 5141;
        private const ushort Su20 = 5136;
        private const ushort Mx40 = 5140;

        public static bool IsControllerMx(ushort modelID)
        {
            ControlAndRecvCard card = DevicesHelper.Devices;

            // A null or empty list gives false. Controls itself is used unchecked, so the
            // catalogue must define it.
            if (card.Controls.Third == null ||card.Controls.Third.Length == 0)
                return false;

            foreach (DeviceEntity item in card.Controls.Third)
            {
                if (item.Id == modelID)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsControllerCx(ushort modelID)
        {
            ControlAndRecvCard card = DevicesHelper.Devices;
            if (card.Controls.Fourth == null || card.Controls.Fourth.Length == 0)
                return false;

            foreach (DeviceEntity item in card.Controls.Fourth)
            {
                if (item.Id == modelID)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

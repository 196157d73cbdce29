// Stand-in for the asynchronous-device library (AsyncDeviceSetting), which asks a device for
// its firmware version by serial number: the stand-in device answers with its sending card's
// version (bytes 0-3 of 0x04100004).
using System;
using Stubs.Device;

namespace AsyncDeviceSetting
{
    public class GetFirmwareVersionResult
    {
        public bool IsSucess { get; set; }

        public string FpgaVersion { get; set; }
    }

    public static class AsyncDeviceVersionmanager
    {
        public static void getFirmwareVersion(string sn, Action<GetFirmwareVersionResult> callback)
        {
            byte[] version = DeviceStore.Instance.Read(DeviceKind.SendingCard, 0, 0, 0, 0x04100004, 4);
            callback(new GetFirmwareVersionResult
            {
                IsSucess = version != null,
                FpgaVersion = version == null ? null : string.Format("V{0}.{1}.{2}.{3}", version[0], version[1], version[2], version[3]),
            });
        }
    }
}

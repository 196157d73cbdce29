// Stand-in for the colour meter library CA410 (a device): connects the meter and hands out its
// command object, which measures what the stand-in device (Stubs.Device.DeviceStore) shows.
using System;
using ProtocalLibComomon;
using Stubs.Device;

namespace CA410
{
    public class LightGunCommon
    {
        public static LightGunCommon Instance { get; } = new LightGunCommon();

        /// <summary>The connected meter; null before CreateLightGun.</summary>
        public ILingtGunable LightGunCommand { get; private set; }

        // The frame rate the meter integrates over.
        private float _hz;

        public bool CreateLightGun(LightGunEnum type, Action<bool> status)
        {
            LightGunCommand = new ScreenMeter(DeviceStore.Instance);
            status?.Invoke(true);
            return true;
        }

        public bool CloseightGun(LightGunEnum type, Action<bool> status)
        {
            LightGunCommand = null;
            status?.Invoke(false);
            return true;
        }

        /// <summary>Syncs the meter to a frame rate; refused while no meter is connected.</summary>
        public bool SwitchHz(float hz)
        {
            if (LightGunCommand == null || hz <= 0)
                return false;
            _hz = hz;
            return true;
        }
    }
}

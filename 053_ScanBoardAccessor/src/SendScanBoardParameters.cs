/*
 * Holds the data-layer command objects and a few display settings as a lazily created singleton
 * view model. SetCommand chooses the accessor and command objects from the selected equipment's
 * connection mode, so it must run before Accessor, Param or ParamRead are used; they start out
 * null. Brightness and GammaValue normalise assigned values and raise PropertyChanged, and
 * GammaValue also writes into the shared receiver-card instance; SetPublicProperty loads both from
 * a card. InitCabinet and OutCabinetOpreate switch HaveCabinet.
 */
using Common.Params;
using GalaSoft.MvvmLight;
using Nova.DMLayer.Object;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using SI.ControllerNetworkLayer;
using Singleton;
using System;

namespace ScanBoardAccessor
{
    public class SendScanBoardParameters : ViewModelBase
    {
        private SendScanBoardParameters()
        {
        }
        private static SendScanBoardParameters instance = null;

        private static readonly object syncRoot = new object();

        /// <summary>
        /// The outer null test skips the lock once the instance exists; the inner test stops two
        /// threads that both saw null from creating two instances.
        /// </summary>
        public static SendScanBoardParameters Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new SendScanBoardParameters();
                        }
                    }
                }
                return instance;
            }
        }

        #region 数据层属性
        public IDataAccessor Accessor;
        public IParamCommand Param;
        public IParamReadCommand ParamRead;

        IParamReadCommand _raramRcfgx = null;
        /// <summary>
        /// Created on first read and reused afterwards; the getter takes no lock.
        /// </summary>
        public IParamReadCommand ParamRcfgx
        {
            get
            {
                if (_raramRcfgx == null)
                {
                    _raramRcfgx = new ProtocolLibV3ReadCommand();
                }
                return _raramRcfgx;
            }
        }

        public void SetCommand(AbstractEquipment selectedEquipment = null)
        {
            // A connection mode not listed here leaves Accessor, Param and ParamRead as they were,
            // so the previous selection stays in use.
            switch (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.Internal_Card:
                case SI.ControllerMode.EquipmentConnectionMode.Internal_LAN:
                    // ProtocolLibV4ReadCommand creates its own DataAccessor in a field initializer
                    // and is not given this Accessor, so the two are separate instances.
                    Accessor = new FourthGenProtocolLib.DataAccessor();
                    Param = new ProtocolLibV4Command();
                    ParamRead = new ProtocolLibV4ReadCommand();
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.Xserver_Card:
                    bool isAntiJam = false;
                    if (selectedEquipment != null)
                    {
                        // selectedEquipment must be an MxControllerEquipment, because the result
                        // of the as-cast is dereferenced; Find returns null when no device info
                        // has that IP, and that null is what GetHwVersion receives.
                        XxDeviceInfo xxDeviceInfo = NormalSingleton<XxDeviceInfoManagerService>.Instance.DeviceInfoList.Find(r => r.Ip.Equals((selectedEquipment as MxControllerEquipment).IpAddress));
                        isAntiJam = NormalSingleton<XxControllerHwController>.Instance.GetHwVersion(xxDeviceInfo);
                    }
                    // The multi-card accessor is used when GetHwVersion reports true or the
                    // manager flags the newer Xserver protocol; with no selectedEquipment, only
                    // that flag decides.
                    if (isAntiJam || NormalSingleton<SelectedEquipmentManager>.Instance.IsXserverNewProtocol)
                    {
                        Accessor = new ThirdGenProtocolLib.DataAccessorMutiCard(); 
                    }
                    else
                    {
                        Accessor = new ThirdGenProtocolLib.DataAccessor();
                    }
                    // Both V3 command objects receive the accessor chosen above, so reads and
                    // writes go through the same accessor instance.
                    Param = new ProtocolLibV3Command();
                    (Param as ProtocolLibV3Command).dataAccessor = Accessor;
                    ParamRead = new ProtocolLibV3ReadCommand();
                    (ParamRead as ProtocolLibV3ReadCommand).dataAccessor = Accessor;
                    break;
                case SI.ControllerMode.EquipmentConnectionMode.Nova_Card:
                    Accessor = new ThirdGenProtocolLib.DataAccessor();
                    Param = new ProtocolLibV3Command();
                    (Param as ProtocolLibV3Command).dataAccessor = Accessor;
                    ParamRead = new ProtocolLibV3ReadCommand();
                    (ParamRead as ProtocolLibV3ReadCommand).dataAccessor = Accessor;
                    break;
                default:
                    break;
            }

        }

        #endregion 数据层属性

        #region 界面层属性
        public event Action BrightnessChangeEvent;
        float _brightness = 100;
        public float Brightness
        {
            get { return _brightness; }
            set
            {

                // Only the upper bound is enforced, and values are rounded to one decimal, so
                // 57.36 becomes 57.4; BrightnessChangeEvent fires after PropertyChanged on every
                // set, even when the value does not change.
                if (value > 100)
                {
                    value = 100;
                }
                value = (float)Math.Round(value, 1);
                _brightness = value;

                RaisePropertyChanged("Brightness");
                if (BrightnessChangeEvent != null)
                    BrightnessChangeEvent();
            }
        }

        float _gammaValue = ConstValueOfScanParams.GammaValue;
        public float GammaValue
        {
            get { return _gammaValue; }
            set
            {
                // Capped at 4 and then snapped down to a 0.05 step. For example, 2.37 keeps a
                // tenths remainder of 0.7, which is at least 0.5, so it becomes 2.3 + 0.05 =
                // 2.35; 2.33 becomes 2.3.
                if (value > 4)
                {
                    value = 4;
                }
                value = (float)Math.Round(value, 2);
                if (Math.Abs((value * 10 - (int)(value * 10))) >= 0.5)
                {
                    _gammaValue = (float)((int)(value * 10) / 10f + 0.05);
                }
                else
                {
                    _gammaValue = (float)((int)(value * 10) / 10f);
                }

                // Every set also writes the snapped value into the RGammaInfo of the shared
                // receiver card, so assigning here changes that card and not only the UI.
                CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.RGammaInfo.Value = _gammaValue;
                RaisePropertyChanged("GammaValue");
            }
        }

        private bool _haveCabinet = false;

        public bool HaveCabinet
        {
            get { return _haveCabinet; }
            set
            {
                _haveCabinet = value;
                RaisePropertyChanged("HaveCabinet");
            }
        }

        bool _isEnterCabinetPage = false;
        public bool isEnterCabinetPage
        {
            get { return _isEnterCabinetPage; }
            set
            {
                _isEnterCabinetPage = value;
                RaisePropertyChanged("isEnterCabinetPage");
            }
        }



        #endregion 界面层属性



        /// <summary>回收控制卡时，设置控制卡属性
        /// </summary>
        public void SetPublicProperty(Nova.DMLayer.Object.ScanBoard.ReceiverCard ReceiverCard)
        {
            if (ReceiverCard != null)
            {
                // Assigning through the setters applies the same capping and rounding and raises
                // the notifications; the GammaValue setter writes the value into the shared card
                // instance, which may be a different object from the card passed in.
                Brightness = ReceiverCard.VarData.DisplayParam.BrightPercent;
                GammaValue = ReceiverCard.VarData.DisplayParam.Gamma.RGammaInfo.Value;
            }
        }

        public void InitCabinet(bool state)
        {
            // HaveCabinet changes only while the cabinet page is marked as entered and the new
            // state differs, so a repeated state raises no PropertyChanged.
            if (HaveCabinet != state && SendScanBoardParameters.Instance.isEnterCabinetPage)
            {
                HaveCabinet = state;
            }
        }

        public void OutCabinetOpreate()
        {
            // Unlike InitCabinet, this clears the flag whether or not the cabinet page is marked
            // as entered.
            HaveCabinet = false;
        }
    }
}

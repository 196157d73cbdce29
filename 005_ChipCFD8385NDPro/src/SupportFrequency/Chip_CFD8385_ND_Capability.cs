/*
 * Keeps this chip's receiver-card frequency settings in step across three places: the UI-bound
 * properties, the driver register list and the receiver card's capability data. Init stores the
 * registers, chip and frequency model, takes the driver type from the first module, builds the
 * choice lists and then reads the registers back into the properties. After that, each property
 * setter writes its bits to both Registers and the receiver card and then calls UpdateCapability.
 * UpdateCapability runs the calculator for the current scan frequency, refreshes refresh rate,
 * GCLK frequency, gray depth and brightness efficiency, and then marks controls as errored or
 * enabled. The ratio selection (PMN) and the M and N values are coupled: picking a table ratio
 * writes its M and N, while only the custom entry leaves M and N editable.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_CFD8385_ND_Pro.SupportFrequency2_1;
using LangStrResource;
using Nova.DMLayer.Common;
using Nova.DMLayer.MessageCenter;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Chip_CFD8385_ND_Pro.SupportFrequency
{
    /// <summary>
    /// Assigning most properties below is also a register edit, because each setter saves into
    /// Registers and the receiver card and then recomputes capability, so setting them in a loop or
    /// during reads has side effects.
    /// </summary>
    [ChipChild("Chip_CFD8385_ND_Pro.ViewModel.UC_CFD8385_ND_Extend")]
    public class Chip_CFD8385_ND_Capability : Chip_CapabilityBaseV2_1
    {
        #region Params

        /// <summary>
        /// Set only by Init and cleared by ClearReferences; UpdateCapability does nothing while it
        /// is null, so no capability refresh happens before Init.
        /// </summary>
        private object Chip = null;
        /// <summary>
        /// Shared calculator that fills the receiver card's CapabilityParam and supplies the GCLK
        /// string and the minimum DCLK used for error colouring.
        /// </summary>
        private readonly Chip_CFD8385_ND_Caculator _caculator = new Chip_CFD8385_ND_Caculator();
        /// <summary>
        /// Copied from the first module's DriverTypePro in Init; the value 1 takes the branches the
        /// code labels CFD655 (wider M field, larger ratio table), 2 takes the CFD8381 gray-depth
        /// rules, anything else the defaults.
        /// </summary>
        private byte _driverTypePro;
        /// <summary>
        /// Captured once at construction from the shared instance; UpdateCapability checks its
        /// brightness efficiency, while the value it shows is read from _receiverCard.
        /// </summary>
        private readonly ReceiverCardConstData _receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;

        #endregion

        public Chip_CFD8385_ND_Capability()
        {
            // Removing before adding keeps at most one subscription of this handler per instance;
            // ClearReferences removes it again when the object is released.
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// 释放引用
        /// </summary>
        public void ClearReferences()
        {
            // Dropping Chip makes UpdateCapability return early from now on, and unsubscribing
            // stops language switches from rebuilding the ratio list of a released object.
            Chip = null;
            FrequencyModel = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        #region 逻辑参数

        /// <summary>
        /// Rebuilt in place by InitPMNList (cleared and refilled) rather than replaced, so bindings
        /// to this collection instance stay valid.
        /// </summary>
        private ObservableCollection<KeyAndValue> pMN_ItemSourse = new ObservableCollection<KeyAndValue>();

        /// <summary>
        /// P&M参数对应的集合
        /// </summary>
        public ObservableCollection<KeyAndValue> PMN_ItemSourse
        {
            get => pMN_ItemSourse;
            set
            {
                pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        /// <summary>
        /// 接收卡倍频参数PMNR取值
        /// </summary>
        public PMNRStruct[] PMNRStruct8TypeData { get; set; }

        /// <summary>
        /// 接收卡倍频参数PMNR取值
        /// </summary>
        public PMNRStruct[] PMNRStruct8Data_CFD655TypeData { get; set; }
        /// <summary>
        /// 接收卡倍频参数PMNR取值（0x1200到0x1302）
        /// </summary>
        private readonly PMNRStruct[] PMNRStruct8Data =
        {
            new PMNRStruct {R=0.25f,M=0x01, N=0x04},
            new PMNRStruct {R=0.33f,M=0x01,N=0x03},
            new PMNRStruct {R=0.50f,M=0x01,N=0x02},
            new PMNRStruct {R=0.67f,M=0x02,N=0x03},
            new PMNRStruct {R=0.75f,M=0x03,N=0x04}, new PMNRStruct {R=1.00f,M=0x01, N=0x01},
            new PMNRStruct {R=1.25f,M=0x05,N=0x04},
            new PMNRStruct {R=1.33f,M=0x04,N=0x03},
            new PMNRStruct {R=1.50f,M=0x03,N=0x02},
            new PMNRStruct {R=1.67f,M=0x05, N=0x03}, new PMNRStruct {R=1.75f,M=0x07, N=0x04},
            new PMNRStruct {R=2.00f,M=0x02,N=0x01},
            new PMNRStruct {R=2.25f,M=0x09,N=0x04},
            new PMNRStruct {R=2.33f,M=0x07,N=0x03},
            new PMNRStruct {R=2.50f,M=0x05,N=0x02}, new PMNRStruct {R=2.67f,M=0x08, N=0x03},
            new PMNRStruct {R=2.75f,M=0x0B,N=0x04},
            new PMNRStruct {R=3.00f,M=0x03,N=0x01},
            new PMNRStruct {R=3.25f,M=0x0D,N=0x04},
            new PMNRStruct {R=3.33f,M=0x0A,N=0x03}, new PMNRStruct {R=3.50f,M=0x07, N=0x02},
            new PMNRStruct {R=3.67f,M=0x0B,N=0x03},
            new PMNRStruct {R=3.75f,M=0x0F,N=0x04},
            new PMNRStruct {R=4.00f,M=0x04,N=0x01},
            new PMNRStruct {R=4.33f,M=0x0D,N=0x03}, new PMNRStruct {R=4.50f,M=0x09, N=0x02},
            new PMNRStruct {R=4.67f,M=0x0E,N=0x03},
            new PMNRStruct {R=5.00f,M=0x05,N=0x01},
            new PMNRStruct {R=5.33f,M=0x10,N=0x03},
            new PMNRStruct {R=5.50f,M=0x0B,N=0x02}, new PMNRStruct {R=6.00f,M=0x06,N=0x01},
            new PMNRStruct {R=6.50f,M=0x0D,N=0x02},
            new PMNRStruct {R=7.00f,M=0x07,N=0x01},
            new PMNRStruct {R=7.50f,M=0x0F,N=0x02}, new PMNRStruct {R=8.00f,M=0x08,N=0x01},
            new PMNRStruct {R=9.00f,M=0x09,N=0x01},
            new PMNRStruct {R=10.00f,M=0x0A,N=0x01},
            new PMNRStruct {R=11.00f,M=0x0B,N=0x01}, new PMNRStruct {R=12.00f,M=0x0C,N=0x01},
            new PMNRStruct {R=13.00f,M=0x0D, N=0x01},
            new PMNRStruct {R=14.00f,M=0x0E, N=0x01},
            new PMNRStruct {R=15.00f,M=0x0F, N=0x01},
            new PMNRStruct {R=16.00f,M=0x10,N=0x01}
        };

        /// <summary>
        /// 接收卡倍频参数PMNR取值（0x1200到0x1302）
        /// </summary>
        private readonly PMNRStruct[] PMNRStruct8Data_CFD655 =
        {
            new PMNRStruct {R=0.25f,M=0x01, N=0x04},
            new PMNRStruct {R=0.33f,M=0x01,N=0x03},
            new PMNRStruct {R=0.50f,M=0x01,N=0x02},
            new PMNRStruct {R=0.67f,M=0x02,N=0x03},
            new PMNRStruct {R=0.75f,M=0x03,N=0x04}, new PMNRStruct {R=1.00f,M=0x01, N=0x01},
            new PMNRStruct {R=1.25f,M=0x05,N=0x04},
            new PMNRStruct {R=1.33f,M=0x04,N=0x03},
            new PMNRStruct {R=1.50f,M=0x03,N=0x02},
            new PMNRStruct {R=1.67f,M=0x05, N=0x03}, new PMNRStruct {R=1.75f,M=0x07, N=0x04},
            new PMNRStruct {R=2.00f,M=0x02,N=0x01},
            new PMNRStruct {R=2.25f,M=0x09,N=0x04},
            new PMNRStruct {R=2.33f,M=0x07,N=0x03},
            new PMNRStruct {R=2.50f,M=0x05,N=0x02}, new PMNRStruct {R=2.67f,M=0x08, N=0x03},
            new PMNRStruct {R=2.75f,M=0x0B,N=0x04},
            new PMNRStruct {R=3.00f,M=0x03,N=0x01},
            new PMNRStruct {R=3.25f,M=0x0D,N=0x04},
            new PMNRStruct {R=3.33f,M=0x0A,N=0x03}, new PMNRStruct {R=3.50f,M=0x07, N=0x02},
            new PMNRStruct {R=3.67f,M=0x0B,N=0x03},
            new PMNRStruct {R=3.75f,M=0x0F,N=0x04},
            new PMNRStruct {R=4.00f,M=0x04,N=0x01},
            new PMNRStruct {R=4.25f,M=0x11,N=0x04},
            new PMNRStruct {R=4.33f,M=0x0D,N=0x03}, new PMNRStruct {R=4.50f,M=0x09, N=0x02},
            new PMNRStruct {R=4.67f,M=0x0E,N=0x03},
            new PMNRStruct {R=4.75f,M=0x13,N=0x04},
            new PMNRStruct {R=5.00f,M=0x05,N=0x01},
            new PMNRStruct {R=5.25f,M=0x15,N=0x04},
            new PMNRStruct {R=5.33f,M=0x10,N=0x03},
            new PMNRStruct {R=5.50f,M=0x0B,N=0x02},
            new PMNRStruct {R=5.67f,M=0x11,N=0x03},
            new PMNRStruct {R=5.75f,M=0x17,N=0x04},
            new PMNRStruct {R=6.00f,M=0x06,N=0x01},
            new PMNRStruct {R=6.25f,M=0x19,N=0x04},
            new PMNRStruct {R=6.33f,M=0x13,N=0x03}, new PMNRStruct {R=6.50f,M=0x0D, N=0x02},
            new PMNRStruct {R=6.67f,M=0x14,N=0x03},
            new PMNRStruct {R=6.75f,M=0x1B,N=0x04},
            new PMNRStruct {R=7.00f,M=0x07,N=0x01},
            new PMNRStruct {R=7.25f,M=0x1D,N=0x04},
            new PMNRStruct {R=7.33f,M=0x16,N=0x03},
            new PMNRStruct {R=7.50f,M=0x0F,N=0x02},
            new PMNRStruct {R=7.67f,M=0x17,N=0x03},
            new PMNRStruct {R=7.75f,M=0x1F,N=0x04},
            new PMNRStruct {R=8.00f,M=0x08,N=0x01},
            new PMNRStruct {R=8.25f,M=0x21,N=0x04},
            new PMNRStruct {R=8.33f,M=0x19,N=0x03},
            new PMNRStruct {R=8.50f,M=0x11,N=0x02},
            new PMNRStruct {R=8.67f,M=0x1A,N=0x03},
            new PMNRStruct {R=8.75f,M=0x23,N=0x04},
            new PMNRStruct {R=9.00f,M=0x09,N=0x01},
            new PMNRStruct {R=9.25f,M=0x25,N=0x04},
            new PMNRStruct {R=9.33f,M=0x1C,N=0x03},
            new PMNRStruct {R=9.50f,M=0x13,N=0x02},
            new PMNRStruct {R=9.67f,M=0x1D,N=0x03},
            new PMNRStruct {R=9.75f,M=0x27,N=0x04},
            new PMNRStruct {R=10.00f,M=0x0A,N=0x01},
            new PMNRStruct {R=10.25f,M=0x29,N=0x04},
            new PMNRStruct {R=10.33f,M=0x1F,N=0x03},
            new PMNRStruct {R=10.50f,M=0x15,N=0x02},
            new PMNRStruct {R=10.67f,M=0x20,N=0x03},
            new PMNRStruct {R=10.75f,M=0x2B,N=0x04},
            new PMNRStruct {R=11.00f,M=0x0B,N=0x01},
            new PMNRStruct {R=11.25f,M=0x2D,N=0x04},
            new PMNRStruct {R=11.33f,M=0x22,N=0x03},
            new PMNRStruct {R=11.50f,M=0x17,N=0x02},
            new PMNRStruct {R=11.67f,M=0x23,N=0x03},
            new PMNRStruct {R=11.75f,M=0x2F,N=0x04},
            new PMNRStruct {R=12.00f,M=0x0C,N=0x01},
            new PMNRStruct {R=12.25f,M=0x31,N=0x04},
            new PMNRStruct {R=12.33f,M=0x25,N=0x03},
            new PMNRStruct {R=12.50f,M=0x19,N=0x02},
            new PMNRStruct {R=12.67f,M=0x26,N=0x03},
            new PMNRStruct {R=12.75f,M=0x33,N=0x04},
            new PMNRStruct {R=13.00f,M=0x0D,N=0x01},
            new PMNRStruct {R=13.25f,M=0x35,N=0x04},
            new PMNRStruct {R=13.33f,M=0x28,N=0x03},
            new PMNRStruct {R=13.50f,M=0x1B,N=0x02},
            new PMNRStruct {R=13.67f,M=0x29,N=0x03},
            new PMNRStruct {R=13.75f,M=0x37,N=0x04},
            new PMNRStruct {R=14.00f,M=0x0E,N=0x01},
            new PMNRStruct {R=14.25f,M=0x39,N=0x04},
            new PMNRStruct {R=14.33f,M=0x2B,N=0x03},
            new PMNRStruct {R=14.50f,M=0x1D,N=0x02},
            new PMNRStruct {R=14.67f,M=0x2C,N=0x03},
            new PMNRStruct {R=14.75f,M=0x3B,N=0x04},
            new PMNRStruct {R=15.00f,M=0x0F,N=0x01},
            new PMNRStruct {R=15.25f,M=0x3D,N=0x04},
            new PMNRStruct {R=15.33f,M=0x2E,N=0x03},
            new PMNRStruct {R=15.50f,M=0x1F,N=0x02},
            new PMNRStruct {R=15.67f,M=0x2F,N=0x03},
            new PMNRStruct {R=15.75f,M=0x3F,N=0x04},
            new PMNRStruct {R=16.00f,M=0x10,N=0x01},
            new PMNRStruct {R=16.33f,M=0x31,N=0x03},
            new PMNRStruct {R=16.50f,M=0x21,N=0x02},
            new PMNRStruct {R=16.67f,M=0x32,N=0x03},
            new PMNRStruct {R=17.00f,M=0x11,N=0x01},
            new PMNRStruct {R=17.33f,M=0x34,N=0x03},
            new PMNRStruct {R=17.50f,M=0x23,N=0x02},
            new PMNRStruct {R=17.67f,M=0x35,N=0x03},
            new PMNRStruct {R=18.00f,M=0x12,N=0x01},
            new PMNRStruct {R=18.33f,M=0x37,N=0x03},
            new PMNRStruct {R=18.50f,M=0x25,N=0x02},
            new PMNRStruct {R=18.67f,M=0x38,N=0x03},
            new PMNRStruct {R=19.00f,M=0x13,N=0x01},
            new PMNRStruct {R=19.33f,M=0x3A,N=0x03},
            new PMNRStruct {R=19.50f,M=0x27,N=0x02},
            new PMNRStruct {R=19.67f,M=0x3B,N=0x03},
            new PMNRStruct {R=20.00f,M=0x14,N=0x01},
            new PMNRStruct {R=20.33f,M=0x3D,N=0x03},
            new PMNRStruct {R=20.50f,M=0x29,N=0x02},
            new PMNRStruct {R=20.67f,M=0x3E,N=0x03},
            new PMNRStruct {R=21.00f,M=0x15,N=0x01},
            new PMNRStruct {R=21.33f,M=0x40,N=0x03},
            new PMNRStruct {R=21.50f,M=0x2B,N=0x02},
            new PMNRStruct {R=22.00f,M=0x16,N=0x01},
            new PMNRStruct {R=22.50f,M=0x2D,N=0x02},
            new PMNRStruct {R=23.00f,M=0x17,N=0x01},
            new PMNRStruct {R=23.50f,M=0x2F,N=0x02},
            new PMNRStruct {R=24.00f,M=0x18,N=0x01},
            new PMNRStruct {R=24.50f,M=0x31,N=0x02},
            new PMNRStruct {R=25.00f,M=0x19,N=0x01},
            new PMNRStruct {R=25.50f,M=0x33,N=0x02},
            new PMNRStruct {R=26.00f,M=0x1A,N=0x01},
            new PMNRStruct {R=26.50f,M=0x35,N=0x02},
            new PMNRStruct {R=27.00f,M=0x1B,N=0x01},
            new PMNRStruct {R=27.50f,M=0x37,N=0x02},
            new PMNRStruct {R=28.00f,M=0x1C,N=0x01},
            new PMNRStruct {R=28.50f,M=0x39,N=0x02},
            new PMNRStruct {R=29.00f,M=0x1D,N=0x01},
            new PMNRStruct {R=29.50f,M=0x3B,N=0x02},
            new PMNRStruct {R=30.00f,M=0x1E,N=0x01},
            new PMNRStruct {R=30.50f,M=0x3D,N=0x02},
            new PMNRStruct {R=31.00f,M=0x1F,N=0x01},
            new PMNRStruct {R=31.50f,M=0x3F,N=0x02},
            new PMNRStruct {R=32.00f,M=0x20,N=0x01},
            new PMNRStruct {R=33.00f,M=0x21,N=0x01},
            new PMNRStruct {R=34.00f,M=0x22,N=0x01},
            new PMNRStruct {R=35.00f,M=0x23,N=0x01},
            new PMNRStruct {R=36.00f,M=0x24,N=0x01},
            new PMNRStruct {R=37.00f,M=0x25,N=0x01},
            new PMNRStruct {R=38.00f,M=0x26,N=0x01},
            new PMNRStruct {R=39.00f,M=0x27,N=0x01},
            new PMNRStruct {R=40.00f,M=0x28,N=0x01},
            new PMNRStruct {R=41.00f,M=0x29,N=0x01},
            new PMNRStruct {R=42.00f,M=0x2A,N=0x01},
            new PMNRStruct {R=43.00f,M=0x2B,N=0x01},
            new PMNRStruct {R=44.00f,M=0x2C,N=0x01},
            new PMNRStruct {R=45.00f,M=0x2D,N=0x01},
            new PMNRStruct {R=46.00f,M=0x2E,N=0x01},
            new PMNRStruct {R=47.00f,M=0x2F,N=0x01},
            new PMNRStruct {R=48.00f,M=0x30,N=0x01},
            new PMNRStruct {R=49.00f,M=0x31,N=0x01},
            new PMNRStruct {R=50.00f,M=0x32,N=0x01},
            new PMNRStruct {R=51.00f,M=0x33,N=0x01},
            new PMNRStruct {R=52.00f,M=0x34,N=0x01},
            new PMNRStruct {R=53.00f,M=0x35,N=0x01},
            new PMNRStruct {R=54.00f,M=0x36,N=0x01},
            new PMNRStruct {R=55.00f,M=0x37,N=0x01},
            new PMNRStruct {R=56.00f,M=0x38,N=0x01},
            new PMNRStruct {R=57.00f,M=0x39,N=0x01},
            new PMNRStruct {R=58.00f,M=0x3A,N=0x01},
            new PMNRStruct {R=59.00f,M=0x3B,N=0x01},
            new PMNRStruct {R=60.00f,M=0x3C,N=0x01},
            new PMNRStruct {R=61.00f,M=0x3D,N=0x01},
            new PMNRStruct {R=62.00f,M=0x3E,N=0x01},
            new PMNRStruct {R=63.00f,M=0x3F,N=0x01},
            new PMNRStruct {R=64.00f,M=0x40,N=0x01}
        };

        #endregion

        #region 数据时钟和提前时钟

        /// <summary>
        /// Filled by InitMItemList with 1..16, or 1..64 for driver type 1, matching the 4-bit or
        /// 6-bit M field in register 4.
        /// </summary>
        private ObservableCollection<int> _m_ItemSourse = null;

        /// <summary>
        /// 倍频M参数对应的集合
        /// </summary>
        public ObservableCollection<int> M_ItemSourse
        {
            get => _m_ItemSourse;
            set
            {
                // The reference check stops a repeated assignment of the same collection from
                // raising a change notification.
                if (_m_ItemSourse == value)
                {
                    return;
                }
                _m_ItemSourse = value;
                RaisePropertyChanged("M_ItemSourse");
            }
        }

        /// <summary>
        /// Filled by InitNItemList with 1..4, matching the 2-bit N field stored as N-1 in register
        /// 4 bits 7..6.
        /// </summary>
        private ObservableCollection<int> _n_ItemSourse = null;

        /// <summary>
        /// 倍频N参数对应的集合
        /// </summary>
        public ObservableCollection<int> N_ItemSourse
        {
            get => _n_ItemSourse;
            set
            {
                if (_n_ItemSourse == value)
                {
                    return;
                }
                _n_ItemSourse = value;
                RaisePropertyChanged("N_ItemSourse");
            }
        }

        /// <summary>
        /// Filled from CapabilityParam.GrayDepth by UpdateCapability; UpdateGrayDepth and
        /// SetControlEnable derive the register value and enable state from it.
        /// </summary>
        private int _grayDepth;

        /// <summary>
        /// 接收卡灰阶
        /// </summary>
        public int GrayDepth
        {
            get => _grayDepth;
            set
            {
                _grayDepth = value;
                RaisePropertyChanged("GrayDepth");
            }
        }

        /// <summary>
        /// Only ever holds an instance taken from DclkClock_ItemSourse; Key is used as the DCLK
        /// unit cycle (SaveGclk and SetControlRed) and Value as the frequency in MHz (InitPMNList).
        /// </summary>
        private KeyAndValue _dclkClock;

        /// <summary>
        /// 源DClk时钟Capability接口实现
        /// </summary>
        public override KeyAndValue DclkClock
        {
            get => _dclkClock;
            set
            {
                // A null value or missing list leaves the current selection untouched, so bindings
                // that briefly push null do not clear it.
                if ((value == null) || (DclkClock_ItemSourse == null))
                {
                    return;
                }
                // An empty list is rebuilt before the lookup so the key can still be found after
                // the list was cleared.
                if (IsItemSourceNullOrEmpty(DclkClock_ItemSourse))
                {
                    InitDclkItemList();
                }
                // Resolving by Key returns the list's own instance; if no entry has that key the
                // selection becomes null and the later steps see no clock.
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                // Order matters: the new clock is saved first, then UpdatePMN rebuilds the ratio
                // list for the new frequency band, then phases, capability and the change message
                // follow.
                SaveDclkFreq();
                UpdatePMN();
                InitDclkPhaseItemList();
                UpdateCapability();
                CapParamChangeComplete(ReceiverParamEnum.DclkClock, Common.Public.Enums.MessengerToken.FrequencyChange);
            }
        }

        /// <summary>
        /// Holds the calculator's formatted frequency text, possibly ending in "MHz"; SaveGclk
        /// strips that suffix before parsing it into TargetGclk.
        /// </summary>
        private string _gclkFreq;

        /// <summary>
        /// 获取在当前时钟情况下的场扫频率Capability接口实现
        /// </summary>
        public string GclkFreq
        {
            get => _gclkFreq;
            set
            {
                // Writes through to the receiver card at once; control enable states are refreshed
                // only when no send to the hardware is in progress.
                _gclkFreq = value;
                RaisePropertyChanged("GclkFreq");
                SaveGclk();
                if (!CommonConstValue.Instance.IsSending)
                {
                    SetControlEnable();
                }
            }
        }

        /// <summary>
        /// Selected entry of PMN_ItemSourse; its Value is the ratio R (M/N) or 0xFF for the custom
        /// entry, whose Key is 0xC8.
        /// </summary>
        private KeyAndValue pMN;

        /// <summary>
        /// 接收卡倍频 P&m Capability接口实现
        /// </summary>
        public KeyAndValue PMN
        {
            get => pMN;
            set
            {
                if ((value == null) || (PMN_ItemSourse == null))
                {
                    return;
                }
                // Resolved by Key against the current list, so an entry from an older list still
                // maps to the matching item; no match sets it to null, and SavePMN then skips.
                pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("PMN");
                // SavePMN may in turn assign M and N, each of whose setters saves its field and
                // recalculates, so one ratio change can trigger up to three capability updates.
                SavePMN();
                //根据计算公式计算数据提前时钟 
                UpdateCapability();
            }
        }

        /// <summary>
        /// Multiplier M, stored in register 4 as M-1; the equality check prevents redundant
        /// register writes and recalculation when SavePMN assigns the same value.
        /// </summary>
        private int _m;

        /// <summary>
        /// 接收卡倍频 M参数
        /// </summary>
        public int M
        {
            get => _m;
            set
            {
                // Besides avoiding redundant work, the early return keeps SavePMN from re-saving M
                // when a ratio with the same M is picked.
                if (_m == value)
                {
                    return;
                }
                _m = value;
                RaisePropertyChanged("M");
                SaveM();
                //根据计算公式计算数据提前时钟 
                UpdateCapability();
            }
        }

        /// <summary>
        /// Divider N, 1..4, stored in register 4 bits 7..6 as N-1.
        /// </summary>
        private int _n;

        /// <summary>
        /// 接收卡倍频 N参数
        /// </summary>
        public int N
        {
            get => _n;
            set
            {
                if (_n == value)
                {
                    return;
                }
                _n = value;
                RaisePropertyChanged("N");
                // Writes register 4 bits 7..6 in both the local list and the receiver card before
                // recalculating.
                SaveN();
                //根据计算公式计算数据提前时钟 
                UpdateCapability();
            }
        }

        /// <summary>
        /// 二行四清场内容循环间隔（声明与四行及其一下相同,二行与扫面不同）
        /// </summary>
        public int Line2Col4Empty
        {
            get;
            set;
        }

        /// <summary>
        /// 四行四清场内容循环间隔
        /// </summary>
        public int Line4Col4Empty
        {
            get;
            set;
        }

        /// <summary>
        /// Ref下的Part个数
        /// </summary>
        private ObservableCollection<int> _partNumPerRef_ItemSourse = null;
        /// <summary>
        /// Fixed to 2, 4, 8 and 16 by InitPartNumPerRefList; these are the only counts that the
        /// two-bit log2 encoding in register 0 can represent.
        /// </summary>
        public ObservableCollection<int> PartNumPerRef_ItemSourse
        {
            get => _partNumPerRef_ItemSourse;
            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }

        /// <summary>
        /// Number of parts per Ref; values below 8 and from 8 up select different gray-depth limits
        /// in UpdateGrayDepth and SetControlEnable.
        /// </summary>
        private int _partNumPerRef;
        /// <summary>
        /// Ref下的Part个数
        /// </summary>
        public int PartNumPerRef
        {
            get => _partNumPerRef;
            set
            {
                // Requires the list to exist; assigning the current value does nothing, so reading
                // the register back does not rewrite it.
                if ((value == _partNumPerRef) || (PartNumPerRef_ItemSourse == null))
                {
                    return;
                }
                // A value outside the list yields 0 from FirstOrDefault on an int collection.
                _partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x == value);
                RaisePropertyChanged("PartNumPerRef");
                // Also copies the count into CapabilityParam.SubFields, so the calculator sees it
                // in the following UpdateCapability.
                SavePartNumPerRef();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Gray enhancement flag stored in register 5 bit 2; when it is 1, gray-depth checks use
        /// GrayDepth minus one.
        /// </summary>
        private int _grayEnhacedMode;
        /// <summary>
        /// 灰度增强RM2455P
        /// </summary>
        public int GrayEnhacedMode
        {
            get => _grayEnhacedMode;
            set
            {
                if (_grayEnhacedMode == value)
                {
                    return;
                }
                // SetControlEnable may force this to 0, which through this setter saves the bit
                // and recalculates once; the equality check then ends the re-entry.
                _grayEnhacedMode = value;
                RaisePropertyChanged("GrayEnhacedMode");
                SaveGrayEhanced();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Single flag saved in register 5 bit 13; any value other than 1 is written as 0.
        /// </summary>
        private int _dataByteSys;
        /// <summary>
        /// 25位数据
        /// </summary>
        public int DataByteSys
        {
            get => _dataByteSys;
            set
            {
                if (_dataByteSys == value)
                {
                    return;
                }
                _dataByteSys = value;
                RaisePropertyChanged("DataByteSys");
                SaveDataByteSys();
                UpdateCapability();
            }
        }

        #region 参数合法性判断
        /// <summary>
        /// 初始化PartNumPerRef参数
        /// </summary>
        private void InitPartNumPerRefList()
        {
            // Each value v is saved as log2(v)-1, so 2, 4, 8, 16 map to register values 0, 1, 2,
            // 3.
            PartNumPerRef_ItemSourse = new ObservableCollection<int> { 2, 4, 8, 16 };
        }

        /// <summary>
        /// 初始化N倍频参数
        /// </summary>
        private void InitNItemList()
        {
            // Four choices match the two register bits holding N-1.
            N_ItemSourse = new ObservableCollection<int> { 1, 2, 3, 4 };
        }

        /// <summary>
        /// 初始化M倍频参数
        /// </summary>
        private void InitMItemList()
        {
            // The loop bound is exclusive: 17 gives M from 1 to 16, and 65 gives 1 to 64 for
            // driver type 1.
            M_ItemSourse = new ObservableCollection<int>();
            var cycle = 17;
            if (_driverTypePro == 1)
            {
                cycle = 65;
            }
            for (var i = 1; i < cycle; i++)
            {
                M_ItemSourse.Add(i);
            }
        }

        /// <summary>
        /// 初始化PMN倍频参数
        /// </summary>
        private void InitPMNList()
        {
            // The list depends on the DCLK frequency, so without a selected clock the previous
            // contents stay as they are.
            if (DclkClock == null)
            {
                return;
            }

            // Value must parse as a float; a value of zero or below falls back to 12.5, which
            // lands in the band from 12.5 up to 20.8.
            var freq = float.Parse(DclkClock.Value.ToString());

            if (freq <= 0)
            {
                freq = 12.5f;
            }
            // Cleared in place; each entry's Key is its index in the source table, and SavePMN and
            // UpdateSelectedPMN match entries by Value, not by Key.
            PMN_ItemSourse.Clear();
            // Driver type 1 uses the extended table, and the higher the DCLK frequency, the fewer
            // leading ratios are offered.
            if (_driverTypePro == 1)
            {
                if (freq < 4)
                {
                    // Below 4 the first 157 ratios are offered, up to R = 50; the next bands stop
                    // at 30 (135 entries), 16 (96) and 10 (60).
                    for (var i = 0; i < 157; i++)
                    {
                        PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8Data_CFD655TypeData[i].R, DispalyName = PMNRStruct8Data_CFD655TypeData[i].R.ToString() });
                    }
                }
                else if (freq < 6.9)
                {
                    for (var i = 0; i < 135; i++)
                    {
                        PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8Data_CFD655TypeData[i].R, DispalyName = PMNRStruct8Data_CFD655TypeData[i].R.ToString() });
                    }
                }
                else if (freq < 12.5)
                {
                    for (var i = 0; i < 96; i++)
                    {
                        PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8Data_CFD655TypeData[i].R, DispalyName = PMNRStruct8Data_CFD655TypeData[i].R.ToString() });
                    }
                }
                else if (freq < 20.8)
                {
                    for (var i = 0; i < 60; i++)
                    {
                        PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8Data_CFD655TypeData[i].R, DispalyName = PMNRStruct8Data_CFD655TypeData[i].R.ToString() });
                    }
                }
                else
                {
                    // From 20.8 upward only the first 40 ratios are offered, ending at R = 6.67.
                    for (var i = 0; i < 40; i++)
                    {
                        PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8Data_CFD655TypeData[i].R, DispalyName = PMNRStruct8Data_CFD655TypeData[i].R.ToString() });
                    }
                }
            }
            else
            {
                // Other driver types use the shorter table, with the same idea of fewer ratios at
                // higher frequency.
                if (freq < 7.4)
                {
                    // Below 7.4 the whole table is offered, 43 ratios ending at R = 16.
                    for (var i = 0; i < PMNRStruct8TypeData.Length; i++)
                    {
                        PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8TypeData[i].R, DispalyName = PMNRStruct8TypeData[i].R.ToString() });
                    }
                }
                else if (freq < 12.5)
                {
                    // The first 37 ratios end at R = 10; the next bands stop at R = 6 (31 entries)
                    // and R = 4 (24 entries).
                    for (var i = 0; i < 37; i++)
                    {
                        PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8TypeData[i].R, DispalyName = PMNRStruct8TypeData[i].R.ToString() });
                    }
                }
                else if (freq < 20.8)
                {
                    for (var i = 0; i < 31; i++)
                    {
                        PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8TypeData[i].R, DispalyName = PMNRStruct8TypeData[i].R.ToString() });
                    }
                }
                else
                {
                    for (var i = 0; i < 24; i++)
                    {
                        PMN_ItemSourse.Add(new KeyAndValue { Key = i, Value = PMNRStruct8TypeData[i].R, DispalyName = PMNRStruct8TypeData[i].R.ToString() });
                    }
                }
            }
            // Custom entry is always appended last; UpdateSelectedPMN relies on LastOrDefault to
            // select it, and Value 0xFF is what SavePMN and SetControlEnable test for.
            PMN_ItemSourse.Add(new KeyAndValue
            {
                Key = 0xC8,
                Value = 0xFF,
                DispalyName = ModeBase.GetLangStrEx("自定义", "chip_Custom"),
            });
        }
        #endregion

        #region 设置参数

        /// <summary>
        /// 根据寄存器更新选中的PMN
        /// </summary>
        private void UpdateSelectedPMN()
        {
            // Reads back register values after Init or a refresh; without registers or a receiver
            // card the current selection is kept.
            if ((_receiverCard == null) || PMN_ItemSourse == null || Registers == null || !(Registers.Count > 0))
                return;
            // Register 5 bit 0 set means custom M/N, which selects the trailing custom entry and
            // skips the ratio lookup.
            if (UIntOperation.GetBitsValue(Registers[5].V, 0, 0) == 1)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
                return;
            }

            // M and N are stored minus one: bits 3..0 give M 1..16 and bits 7..6 give N 1..4;
            // driver type 1 widens M to bits 5..0 for 1..64.
            var p = (byte)(UIntOperation.GetBitsValue(Registers[4].R, 3, 0) + 1);
            var n = (byte)(UIntOperation.GetBitsValue(Registers[4].R, 7, 6) + 1);
            if (_driverTypePro == 1)
            {
                p = (byte)(UIntOperation.GetBitsValue(Registers[4].R, 5, 0) + 1);
            }
            // The ratio is cut to three decimals and then rounded to two, to match the table's R
            // values: M=2, N=3 gives 0.6666, then 0.666, then 0.67.
            var freq = (float)Math.Round(Convert.ToSingle((int)(p * 1f / n * 1000) / 1000d), 2);

            var isSelect = false;
            foreach (var keyAndValue in PMN_ItemSourse)
            {
                // Exact float comparison against each entry's Value; the custom entry's 0xFF never
                // matches a computed ratio.
                if (float.Parse(keyAndValue.Value.ToString()) * 1000 == freq * 1000)
                {
                    PMN = keyAndValue;
                    isSelect = true;
                    break;
                }
            }

            // A ratio outside the offered band (for example M=16, N=1 when the list ends at 4)
            // falls back to the custom entry so M and N stay editable.
            if (!isSelect)
            {
                PMN = PMN_ItemSourse.LastOrDefault();
            }
        }

        /// <summary>
        /// 更新PMN列表
        /// </summary>
        private void UpdatePMN()
        {
            // Called after the clock changes: the current ratio is remembered and re-selected in
            // the rebuilt list when that band still offers it.
            if ((_receiverCard == null) || (PMN_ItemSourse == null) || PMN == null)
            {
                return;
            }
            // Read before InitPMNList clears the list, because the list rebuild may drop the
            // currently selected entry.
            var currentR = float.Parse(PMN.Value.ToString());
            InitPMNList();
            // Matches by ratio value; the custom entry keeps its 0xFF value, so a custom selection
            // survives the rebuild.
            var keyAndValue = PMN_ItemSourse.FirstOrDefault(x => Convert.ToSingle(x.Value) == currentR);
            if (keyAndValue != null)
            {
                PMN = keyAndValue;
                return;
            }
            // When the ratio is no longer offered, the first (smallest) ratio is taken, which
            // through the setter rewrites M, N and the custom bit.
            PMN = PMN_ItemSourse[0];
        }

        /// <summary>
        /// 更新M倍频参数
        /// </summary>
        private void UpdateMUI()
        {
            // Decodes M from register 4 the same way as UpdateSelectedPMN, using the wider 6-bit
            // field for driver type 1.
            if ((_receiverCard == null) || (Registers == null) || (Registers.Count <= 0) || (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0] == null))
            {
                return;
            }
            var temp = 0;
            if (_driverTypePro == 1)
            {
                temp = (int)UIntOperation.GetBitsValue(Registers[4].R, 5, 0) + 1;
            }
            else
            {
                temp = (int)UIntOperation.GetBitsValue(Registers[4].R, 3, 0) + 1;
            }

            // Only values present in M_ItemSourse are accepted; anything else becomes 0 through
            // FirstOrDefault.
            M = M_ItemSourse.FirstOrDefault(x => x == temp);
        }

        /// <summary>
        /// 更新N倍频参数
        /// </summary>
        private void UpdateNUI()
        {
            if ((_receiverCard == null) || (Registers == null) || (Registers.Count <= 0) || N_ItemSourse == null)
            {
                return;
            }
            // Bits 7..6 hold N-1, so register value 3 gives N = 4.
            var temp = (int)UIntOperation.GetBitsValue(Registers[4].R, 7, 6) + 1;
            N = N_ItemSourse.FirstOrDefault(x => x == temp);
        }

        /// <summary>
        /// 更新灰度增强
        /// </summary>
        private void UpdateGrayEhanced()
        {
            if ((_receiverCard == null) || (Registers == null) || (Registers.Count <= 0))
            {
                return;
            }
            // Single bit 2 of register 5, giving 0 or 1.
            GrayEnhacedMode = (int)UIntOperation.GetBitsValue(Registers[5].R, 2, 2);
        }

        /// <summary>
        /// 更新25位数据
        /// </summary>
        private void UpdateDataByteSys()
        {
            if ((_receiverCard == null) || (Registers == null) || (Registers.Count <= 0))
            {
                return;
            }
            // Single bit 13 of register 5, giving 0 or 1.
            DataByteSys = (int)UIntOperation.GetBitsValue(Registers[5].R, 13, 13);
        }

        /// <summary>
        /// 更新Part个数
        /// </summary>
        private void UpdatePartNumPerRef()
        {
            if ((_receiverCard == null) || (Registers == null) || (Registers.Count <= 0) || IsItemSourceNullOrEmpty(PartNumPerRef_ItemSourse))
            {
                return;
            }
            // Bits 13..12 hold log2(count)-1: a stored 2 gives 2^(2+1) = 8 parts.
            var temp = (byte)Math.Pow(2, UIntOperation.GetBitsValue(Registers[0].R, 13, 12) + 1);
            PartNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x == temp);
        }
        #endregion
        #region 保存参数

        /// <summary>
        /// 保存PartNumPerRef
        /// </summary>
        private void SavePartNumPerRef()
        {
            if ((_receiverCard == null) || (Registers == null) || (Registers.Count <= 0))
            {
                return;
            }
            // The calculator reads SubFields, so this copy must be in place before the
            // UpdateCapability that the setter runs next.
            _receiverCard.ConstData.CapabilityParam.SubFields = (uint)_partNumPerRef;
            // Encoding example: 16 parts gives log2(16)-1 = 3 in bits 13..12; the same value goes
            // to the local list and to the receiver card.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ColorAllSync, 0, 13, 12, (uint)Math.Log(PartNumPerRef, 2) - 1);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.ColorAllSync, 0, 13, 12, (uint)Math.Log(PartNumPerRef, 2) - 1);
        }

        /// <summary>
        /// 保存PMN
        /// </summary>
        private void SavePMN()
        {
            // Needs both ratio tables, which Init assigns; it first writes the custom flag
            // (register 5 bit 0) to the list and the card, then for a table ratio looks up and
            // applies its M and N.
            if ((_receiverCard == null) || (PMN == null) || (Registers == null) || (Registers.Count <= 0)
                || (PMNRStruct8TypeData == null) || (PMNRStruct8Data_CFD655TypeData == null) || (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0] == null))
            {
                return;
            }

            //自定义
            WriteRegisterHelper.WriteRegister(Registers, RGBType.Single_B, 5, 0, 0, (byte)(PMN.Key == 0xC8 ? 1 : 0));
            //送接收卡
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.Single_B, 5, 0, 0, (byte)(PMN.Key == 0xC8 ? 1 : 0));

            // Initial values used when no table entry matches the selected ratio.
            byte n = 7;
            byte m = 1;
            // The custom entry stops here, after its flag was written, so the user-chosen M and N
            // stay as they are.
            if (Convert.ToInt32(PMN.Value) == 0xFF)
            {
                return;
            }
            // Picks the table by the first module's DriverTypePro directly, the same source Init
            // copies into _driverTypePro.
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro == 1)
            {
                foreach (var pMN in PMNRStruct8Data_CFD655TypeData)
                {
                    // Compares both ratios scaled by 1000 and truncated, so 0.67 and 0.67f match
                    // despite float rounding; the loop does not break, so a later equal entry
                    // would win.
                    if ((int)(pMN.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                    {
                        m = pMN.M;
                        n = pMN.N;
                    }
                }
            }
            else
            {
                foreach (var pMN in PMNRStruct8TypeData)
                {
                    if ((int)(pMN.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                    {
                        m = pMN.M;
                        n = pMN.N;
                    }
                }
            }
            //送接收卡
            _receiverCard.ConstData.CapabilityParam.GclkFreqM = m;
            // M and N are stored in CapabilityParam and then pushed through their setters, which
            // save the register fields and recalculate when the values change.
            _receiverCard.ConstData.CapabilityParam.GclkFreqN = n;
            N = n;
            M = m;
        }

        /// <summary>
        /// 保存Gclk
        /// </summary>
        public void SaveGclk()
        {
            if ((_receiverCard == null) || (DclkClock == null) || (_gclkFreq == null))
            {
                return;
            }
            // The selected clock's Key is stored as the unit cycle, the same number SetControlRed
            // divides 125 by.
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)DclkClock.Key;
            // "MHz" is stripped so that text such as "25.00MHz" parses; if parsing fails, the
            // previous TargetGclk is kept.
            var gclkFreq = _gclkFreq.Replace("MHz", "");
            float outGclk;
            if (float.TryParse(gclkFreq, out outGclk))
            {
                _receiverCard.ConstData.CapabilityParam.TargetGclk = outGclk;
            }
        }

        /// <summary>
        /// 保存M
        /// </summary>
        private void SaveM()
        {
            if ((_receiverCard == null) || (Registers == null) || (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0] == null) || (Registers.Count <= 0))
            {
                return;
            }
            // Driver type 1 stores M-1 in six bits 5..0 (M up to 64); others use four bits 3..0 (M
            // up to 16).
            if (_driverTypePro == 1)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ColorAllSync, 4, 5, 0, (uint)(_m - 1));
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.ColorAllSync, 4, 5, 0, (uint)(_m - 1));
            }
            else
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ColorAllSync, 4, 3, 0, (uint)(_m - 1));
                WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.ColorAllSync, 4, 3, 0, (uint)(_m - 1));
            }
        }

        /// <summary>
        /// 保存N
        /// </summary>
        private void SaveN()
        {
            if ((_receiverCard == null) || (Registers == null) || (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0] == null) || (Registers.Count <= 0))
            {
                return;
            }
            // N is stored as N-1, so N = 1..4 fits the two bits 7..6.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ColorAllSync, 4, 7, 6, (uint)(_n - 1));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.ColorAllSync, 4, 7, 6, (uint)(_n - 1));
        }

        /// <summary>
        /// 保存灰度增强
        /// </summary>
        private void SaveGrayEhanced()
        {
            if ((_receiverCard == null) || (Registers == null) || (Registers.Count <= 0))
            {
                return;
            }
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ColorAllSync, 5, 2, 2, (uint)GrayEnhacedMode);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.ColorAllSync, 5, 2, 2, (uint)GrayEnhacedMode);
        }

        /// <summary>
        /// 保存25位数据
        /// </summary>
        private void SaveDataByteSys()
        {
            if ((_receiverCard == null) || (Registers == null) || (Registers.Count <= 0))
            {
                return;
            }
            // Normalised to 0 or 1 before writing the single bit.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ColorAllSync, 5, 13, 13, (byte)(DataByteSys == 1 ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.ColorAllSync, 5, 13, 13, (byte)(DataByteSys == 1 ? 1 : 0));
        }

        /// <summary>
        /// 保存灰度到寄存器
        /// </summary>
        /// <param name="grayScale"></param>
        private void SaveGrayDepthToReg(int grayScale)
        {
            // Bits 1..0 of register 1 receive the gray value computed by UpdateGrayDepth; there is
            // no null guard here, so callers check Registers and _receiverCard first.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.ColorAllSync, 1, 1, 0, (byte)grayScale);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.ColorAllSync, 1, 1, 0, (byte)grayScale);
        }
        #endregion

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="chipTemp">当前选中的机型</param>
        /// <param name="regs">驱动参数</param>
        /// <param name="frequencyModel">当前选中的频率</param>
        /// <param name="isFirst"></param>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // State is stored first because the list builders and the later reads all go through
            // these fields.
            Registers = regs;
            Chip = chipTemp;
            FrequencyModel = frequencyModel;

            // The tables must be assigned before InitPMNList and SavePMN, which read them through
            // these properties and return or fail without them.
            PMNRStruct8TypeData = PMNRStruct8Data;
            PMNRStruct8Data_CFD655TypeData = PMNRStruct8Data_CFD655;
            // Driver type is needed before InitMItemList and InitPMNList, which size their lists
            // by it; with no first module the previous value remains.
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0] != null)
            {
                _driverTypePro = _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro;
            }

            // Lists are built only on the first call; later calls keep the existing lists and only
            // re-read the registers.
            if (isFirst)
            {
                InitDclkItemList();
                InitDclkPhaseItemList();
                InitNItemList();
                InitMItemList();
                InitPMNList();
                InitPartNumPerRefList();
            }

            // Reading registers into the properties goes through setters that also save back, so
            // the lists must exist first for values to resolve.
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }
        #endregion
        #region 设置接口

        /// <summary>
        /// 设置扫描包数
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0,
            byte startBit = 5, byte endBit = 0)
        {
            if ((_receiverCard == null) || (registers == null) || (registers.Count <= 0))
            {
                return;
            }

            // Scan count minus one, masked to six bits, goes to register 0 bits 11..6: 32 gives
            // 31, and 128 gives 127 & 0x3F = 63.
            var scantype = (byte)(_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType);
            var scanRow = (byte)((scantype - 1) & 0x3F);
            WriteRegisterHelper.WriteRegister(registers, RGBType.ColorAllSync, 0, 11, 6, scanRow);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.ColorAllSync, 0, 11, 6, scanRow);

            // Scan counts above 64 set register 1 bit 2, so 128 yields row field 63 with this flag
            // set.
            var scanLineType = (ushort)(scantype > 64 ? 1 : 0);
            WriteRegisterHelper.WriteRegister(registers, RGBType.ColorAllSync, 1, 2, 2, scanLineType);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.ColorAllSync, 1, 2, 2, scanLineType);
        }

        /// <summary>
        /// 获取驱动频率
        /// </summary>
        /// <returns></returns>
        public override AddFrequencyModel GetFrequencyModel()
        {
            // Finds this instance's position among the selected chip's card parameters and returns
            // the default frequency at the same index.
            var chip = (Chip_CFD8385_ND)ChipCommon.ConstValue.NowSelectChipCommon;
            var index = chip.CardParam.IndexOf(this);
            // A missing instance (index -1) or an index past the defaults list returns null.
            if ((index < 0) || (index >= chip.FrequencyDefaults.Count))
            {
                return null;
            }
            return chip.FrequencyDefaults[index];
        }

        /// <summary>
        /// 保存UI参数到接收卡
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            if (_receiverCard == null)
            {
                return;
            }

            // Base values are saved first; SavePMN then runs before SaveM and SaveN, so a table
            // ratio's M and N are in place before those fields are written again.
            base.SaveUIParamToReceiverCard();
            SavePMN();
            SaveM();
            SaveN();
            SaveGclk();
            SavePartNumPerRef();
            SaveDataByteSys();
            SaveGrayEhanced();
        }

        /// <summary>
        /// 更新接收卡参数显示
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            // PartNumPerRef is read first, because the gray-depth limits applied by the
            // UpdateCapability calls that the later setters trigger depend on it.
            UpdatePartNumPerRef();
            // PMN is resolved before M and N, since selecting a table ratio rewrites M and N from
            // the table.
            UpdateSelectedPMN();
            UpdateMUI();
            UpdateNUI();
            UpdateGrayEhanced();
            UpdateDataByteSys();
            base.UpdateReceiverCardToUIParam();
        }

        /// <summary>
        /// 更新Capability参数
        /// </summary>
        /// <param name="vsfreq">场扫频率</param>
        public override void UpdateCapability(float vsfreq = -1.0f)
        {
            // Scan frequency defaults to 60, is replaced by the frequency model's fixed value, and
            // finally by an explicit vsfreq argument; -1 means no argument.
            var dClk = 60f;
            if ((Chip == null) || (_receiverCard == null) || Registers == null)
            {
                return;
            }

            if (FrequencyModel != null)
            {
                dClk = FrequencyModel.FixedValue;
            }

            if (vsfreq != -1.0f)
            {
                dClk = vsfreq;
            }

            // The calculator fills the receiver card's CapabilityParam first; every value read
            // below comes from those results.
            _caculator.UpdateCapability<ModuleChipType>(_receiverCard, dClk, false);
            try
            {
                // Refresh rate is the Ref count per scan times the scan frequency, truncated: 4
                // Refs at 60 gives 240.
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * dClk);
                // The DCLK frequency is 125 divided by the unit cycle, for example a unit cycle of
                // 5 gives 25.
                GclkFreq = _caculator.GetGclkFreq(_receiverCard, 125f / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                GrayDepth = (int)_receiverCard.ConstData.CapabilityParam.GrayDepth;
                // Efficiency is shown as a percentage with two decimals: 0.87345 becomes 87.35
                // after formatting to "f2".
                if (_receiverConstData.CapabilityParam.BrightEfficiency > 0)
                {
                    BrightEfficiency =
                        decimal.Parse(
                            (_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100).ToString("f2"));
                }
            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "计算参数错误",
                    Content = string.Concat("Function = UpdateCapability, Exception=", ex.StackTrace),
                    ErrLevel = Common.Log.ErrLevel.ERROR
                });
            }

            // Runs even after a logged exception, so control states still follow the latest
            // values.
            SetControlStatus();
        }

        /// <summary>
        /// 设置控件状态
        /// </summary>
        public override void SetControlStatus()
        {
            // While sending to the hardware, control states are left unchanged.
            if (CommonConstValue.Instance.IsSending)
            {
                return;
            }
            // UpdateGrayDepth returns true when the depth is within limits, so the gray control is
            // marked as errored when it returns false.
            SetGrayDepthControlRead(!UpdateGrayDepth());
            SetControlRed();
            SetControlEnable();
        }

        /// <summary>
        /// 更新灰度
        /// </summary>
        /// <returns></returns>
        private bool UpdateGrayDepth()
        {
            if (_receiverCard == null || Registers == null || Registers.Count <= 0)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "灰度级数爆红寄存器为空",
                    Content = "Function = UpdateGrayDepth",
                    ErrLevel = Common.Log.ErrLevel.WARN
                });
                return false;
            }

            // With gray enhancement on, limits are checked against GrayDepth minus one.
            var grayScale = (GrayEnhacedMode == 1) ? GrayDepth - 1 : GrayDepth;
            // The unadjusted depth is written back into CapabilityParam even when it is out of
            // range.
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GrayDepth;
            bool result;
            // Driver type 1 with fewer than 8 parts needs at least 13 and writes 16 minus the
            // depth; with 8 or more parts it allows at most 14 and writes 14 minus it. For
            // example, 12 is flagged, clamped to 13 and written as 3.
            if (_driverTypePro == 1)  // 选择了CFD655场控参数
            {
                if (_partNumPerRef < 8)
                {
                    result = grayScale >= 13;
                    grayScale = (grayScale < 13) ? 13 : grayScale;
                    SaveGrayDepthToReg((byte)(16 - grayScale));
                }
                else
                {
                    result = grayScale <= 14;
                    grayScale = (grayScale > 14) ? 14 : grayScale;
                    SaveGrayDepthToReg((byte)(14 - grayScale));
                }
            }
            else if (_driverTypePro == 2)  // 选择了CFD8381场控参数
            {
                // Driver type 2 with fewer than 8 parts accepts only 13 or 14, clamps into that
                // range and writes 16 minus the depth (3 or 2).
                if (_partNumPerRef < 8)
                {
                    result = (grayScale <= 14 && grayScale >= 13);
                    grayScale = (grayScale > 14) ? 14 : grayScale;
                    grayScale = (grayScale < 13) ? 13 : grayScale;
                    SaveGrayDepthToReg((byte)(16 - grayScale));
                }
                else
                {
                    result = grayScale <= 14;
                    grayScale = (grayScale > 14) ? 14 : grayScale;
                    SaveGrayDepthToReg((byte)(14 - grayScale));
                }

            }
            else  // 没有设定场控，使用默认参数
            {
                // Default rule: at most 14 is valid, larger values are clamped to 14, and 14 minus
                // the depth is written, so 12 gives 2.
                result = grayScale <= 14;
                grayScale = (grayScale > 14) ? 14 : grayScale;
                SaveGrayDepthToReg((byte)(14 - grayScale));
            }

            return result;
        }

        /// <summary>
        /// 设置灰阶显示控件的错误状态
        /// </summary>
        /// <param name="isRead">是否出错</param>
        private void SetGrayDepthControlRead(bool isRead)
        {
            // Looks up the bound control by property name; when it is not found or there is no
            // card, nothing changes.
            var control = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.FrequencyGroup_RGB) as NovaTextBlock;
            if (_receiverCard == null || control == null) return;
            control.IsError = isRead;
        }

        /// <summary>
        /// 设置比较后控件的爆红状态
        /// </summary>
        public override void SetControlRed()
        {
            if (_receiverCard == null)
            {
                return;
            }
            var dclkCcontrol = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.FrequencyGroup_RGB) as NovaComboBox;

            // DCLK frequency computed from the calculator's unit cycle; for example, a cycle of 5
            // gives 25.
            float fixedFreq = 125 / (float)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

            if (dclkCcontrol != null && DclkClock != null && FrequencyModel != null)
            {
                // The chosen clock is errored when its frequency, 125 divided by its Key, is below
                // the calculator's minimum for the current scan frequency.
                var dclkFreqMin = _caculator.GetDclkFreMin(_receiverCard, FrequencyModel.FixedValue);
                dclkCcontrol.IsError = ((125f / DclkClock.Key) < dclkFreqMin);
            }
            var brightEfficiencyControl =
                ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.FrequencyGroup_RGB) as NovaTextBlock;
            if (brightEfficiencyControl != null)
            {
                brightEfficiencyControl.IsError = (BrightEfficiency > 100);
            }
            var control = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.FrequencyGroup_RGB) as NovaComboBox;
            var conControl = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.FrequencyGroup_RGB) as NovaComboBox;
            if ((control != null) && (conControl != null))
            {
                // M and N are both errored when fixedFreq*M/N falls outside 2..120: at 25 with M=5
                // and N=1, 125 is over the limit.
                control.IsError = (fixedFreq * M / N > 120) || (fixedFreq * M / N < 2);
                conControl.IsError = (fixedFreq * M / N > 120) || (fixedFreq * M / N < 2);
            }

            // Notifications are raised so bindings re-read these values after the error states
            // change.
            RaisePropertyChanged("P");
            RaisePropertyChanged("M");
        }

        /// <summary>
        /// 设置控件禁用（是否可点击）
        /// </summary>
        public override void SetControlEnable()
        {
            // The M and N combos are editable only when the custom ratio (Value 0xFF) is selected;
            // otherwise the table ratio fixes them.
            var pcontrol = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.FrequencyGroup_RGB) as NovaComboBox;
            var ncontrol = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.FrequencyGroup_RGB) as NovaComboBox;

            var grayEnhacedControl = ExpandHelper.FindFrequencyControl("GrayEnhacedMode", FreqyencyGroupEnum.FrequencyGroup_RGB) as NovaCheckBox;
            // All three controls and a selected ratio must exist; otherwise enable states are left
            // unchanged.
            if ((_receiverCard != null) && (PMN != null) && (pcontrol != null) && (ncontrol != null) && (grayEnhacedControl != null))
            {
                var enable = Convert.ToInt32(PMN.Value) == 0xFF;
                pcontrol.SetControlEnableValue(enable);
                ncontrol.SetControlEnableValue(enable);

                // Uses the enhanced-adjusted depth, computed before any reset below.
                var grayScale = (GrayEnhacedMode == 1) ? GrayDepth - 1 : GrayDepth;
                if (_driverTypePro == 1)  // 选择了CFD655场控参数
                {
                    // For driver type 1, enhancement is unavailable at depth 16 with fewer than 8
                    // parts, or at depth 14 with 8 or more.
                    if ((_partNumPerRef < 8 && grayScale == 16) || (_partNumPerRef >= 8 && grayScale == 14))
                    {
                        // Forcing the flag off goes through the setter, which saves bit 2 and
                        // recalculates; the next pass assigns 0 again and stops at the equality
                        // check.
                        GrayEnhacedMode = 0;
                        grayEnhacedControl.IsEnabled = false;
                    }
                    else
                    {
                        grayEnhacedControl.IsEnabled = true;
                    }
                }
                else
                {
                    // Other driver types disable enhancement from depth 14 upward.
                    if (grayScale >= 14)
                    {
                        GrayEnhacedMode = 0;
                        grayEnhacedControl.IsEnabled = false;
                    }
                    else
                    {
                        grayEnhacedControl.IsEnabled = true;
                    }
                }
            }
        }

        public override void UpdateLanguage()
        {
            // Only runs once a ratio has been selected; the list is rebuilt to pick up the
            // translated name of the custom entry.
            if ((pMN == null) || (PMN_ItemSourse == null))
            {
                return;
            }

            InitPMNList();
            // The backing field is set by Key instead of the property, so a language switch
            // re-selects the entry without saving registers or recalculating.
            pMN = PMN_ItemSourse.FirstOrDefault(x => x.Key == pMN.Key);
            RaisePropertyChanged("PMN");
        }
        #endregion
    }
}

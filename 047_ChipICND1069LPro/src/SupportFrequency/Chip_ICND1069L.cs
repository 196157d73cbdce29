#region using

using Chip_ICND1069L_Pro.ExtendProperties;
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.DataResolve.User;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using ChipCommon.ViewModels;
using Common.Controls.MessageBox;
using Common.Log;
using Common.Params.Log4Net.Interfaces;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Common.EventArgs;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.CommonUI;
using Nova.PDLayer.Plugins.ChipCommon.DataResolve.Cbb;
using Nova.PDLayer.Plugins.ChipsCommonData;
using Nova.SILayer.HardwareWrapper;
using Nova.SILayer.HardwareWrapper.EntityDesc;
using Nova.SILayer.Ports;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.UI.Wpf;
using Nova.SampleFrameWork.UI.Wpf.UtilityClass;
using ScanBoardAccessor;
using SI.ControllerMode;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UtilityProject;
using Chip_ICND1069L_Pro.SupportFrequency2_1;

#endregion

namespace Chip_ICND1069L_Pro.SupportFrequency
{
    /// <summary>
    /// 接收卡芯片：ICND1069L_3.0
    /// 软件支持刷新：支持逐点
    /// 报文格式：常规单色报文
    /// 支持工作频率：60Hz、120Hz、240Hz、360Hz、480Hz、720Hz、960Hz、1920Hz
    /// 屏体种类：COB显示屏
    /// 引脚复用类型：VVVVVVVV型预置
    /// 
    /// 逐点校正播放包数：222个亮灯包
    /// 0-46亮灯包：port1~port32逐点校正数据，每个亮灯包为64*16bit（64个灰阶数据）
    /// 47-142亮灯包：port1~port32逐点校正数据，每个亮灯包为64*16bit（64个灰阶数据）
    /// 143-221亮灯包：180Hz时为正常显示数据，60Hz、480Hz时为port1~port32逐点校正数据，每个亮灯包为64*16bit（64个灰阶数据）
    /// 
    /// 146寄存器bit[7:6] = 2'b00时，显示数据排列方式为
    /// port1 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port2 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port3 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port4 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port5 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port6 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port7 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port8 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port9 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port10 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port11 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port16 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port17 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port18 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port19 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port20 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port21 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port22 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port23 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port24 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port25 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port26 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port27 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port28 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port29 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port30 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port31 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port32 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// 
    /// 146寄存器bit[7:6] = 2'b01时，显示数据排列方式为
    /// port1 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port2 = scanpair9 + scanpair10 + scanpair11 + scanpair12 + scanpair13 + scanpair14 + scanpair15 + scanpair16
    /// port3 = scanpair17 + scanpair18 + scanpair19 + scanpair20 + scanpair21 + scanpair22 + scanpair23 + scanpair24
    /// port4 = scanpair25 + scanpair26 + scanpair27 + scanpair28 + scanpair29 + scanpair30 + scanpair31 + scanpair32
    /// port5 = scanpair33 + scanpair34 + scanpair35 + scanpair36 + scanpair37 + scanpair38 + scanpair39 + scanpair40
    /// port6 = scanpair41 + scanpair42 + scanpair43 + scanpair44 + scanpair45 + scanpair46 + scanpair47 + scanpair48
    /// port7 = scanpair49 + scanpair50 + scanpair51 + scanpair52 + scanpair53 + scanpair54 + scanpair55 + scanpair56
    /// port8 = scanpair57 + scanpair58 + scanpair59 + scanpair60 + scanpair61 + scanpair62 + scanpair63 + scanpair64
    /// port9 = scanpair65 + scanpair66 + scanpair67 + scanpair68 + scanpair69 + scanpair70 + scanpair71 + scanpair72
    /// port10 = scanpair73 + scanpair74 + scanpair75 + scanpair76 + scanpair77 + scanpair78 + scanpair79 + scanpair80
    /// port11 = scanpair81 + scanpair82 + scanpair83 + scanpair84 + scanpair85 + scanpair86 + scanpair87 + scanpair88
    /// port16 = scanpair89 + scanpair90 + scanpair91 + scanpair92 + scanpair93 + scanpair94 + scanpair95 + scanpair96
    /// port17 = scanpair97 + scanpair98 + scanpair99 + scanpair100 + scanpair101 + scanpair102 + scanpair103 + scanpair104
    /// port18 = scanpair105 + scanpair106 + scanpair107 + scanpair108 + scanpair109 + scanpair110 + scanpair111 + scanpair112
    /// port19 = scanpair113 + scanpair114 + scanpair115 + scanpair116 + scanpair117 + scanpair118 + scanpair119 + scanpair120
    /// port20 = scanpair121 + scanpair122 + scanpair123 + scanpair124 + scanpair125 + scanpair126 + scanpair127 + scanpair128
    /// port21 = scanpair129 + scanpair130 + scanpair131 + scanpair132 + scanpair133 + scanpair134 + scanpair135 + scanpair136
    /// port22 = scanpair137 + scanpair138 + scanpair139 + scanpair140 + scanpair141 + scanpair142 + scanpair143 + scanpair144
    /// port23 = scanpair145 + scanpair146 + scanpair147 + scanpair148 + scanpair149 + scanpair150 + scanpair151 + scanpair152
    /// port24 = scanpair153 + scanpair154 + scanpair155 + scanpair156 + scanpair157 + scanpair158 + scanpair159 + scanpair160
    /// port25 = scanpair161 + scanpair162 + scanpair163 + scanpair164 + scanpair165 + scanpair166 + scanpair167 + scanpair168
    /// port26 = scanpair169 + scanpair170 + scanpair171 + scanpair172 + scanpair173 + scanpair174 + scanpair175 + scanpair176
    /// port27 = scanpair177 + scanpair178 + scanpair179 + scanpair180 + scanpair181 + scanpair182 + scanpair183 + scanpair184
    /// port28 = scanpair185 + scanpair186 + scanpair187 + scanpair188 + scanpair189 + scanpair190 + scanpair191 + scanpair192
    /// port29 = scanpair193 + scanpair194 + scanpair195 + scanpair196 + scanpair197 + scanpair198 + scanpair199 + scanpair200
    /// port30 = scanpair201 + scanpair202 + scanpair203 + scanpair204 + scanpair205 + scanpair206 + scanpair207 + scanpair208
    /// port31 = scanpair209 + scanpair210 + scanpair211 + scanpair212 + scanpair213 + scanpair214 + scanpair215 + scanpair216
    /// port32 = scanpair217 + scanpair218 + scanpair219 + scanpair220 + scanpair221 + scanpair222 + scanpair223 + scanpair224
    /// 
    /// 146寄存器bit[7:6] = 2'b10时，显示数据排列方式为
    /// port1 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port2 = scanpair17 + scanpair18 + scanpair19 + scanpair20 + scanpair21 + scanpair22 + scanpair23 + scanpair24
    /// port3 = scanpair33 + scanpair34 + scanpair35 + scanpair36 + scanpair37 + scanpair38 + scanpair39 + scanpair40
    /// port4 = scanpair49 + scanpair50 + scanpair51 + scanpair52 + scanpair53 + scanpair54 + scanpair55 + scanpair56
    /// port5 = scanpair9 + scanpair10 + scanpair11 + scanpair12 + scanpair13 + scanpair14 + scanpair15 + scanpair16
    /// port6 = scanpair25 + scanpair26 + scanpair27 + scanpair28 + scanpair29 + scanpair30 + scanpair31 + scanpair32
    /// port7 = scanpair41 + scanpair42 + scanpair43 + scanpair44 + scanpair45 + scanpair46 + scanpair47 + scanpair48
    /// port8 = scanpair57 + scanpair58 + scanpair59 + scanpair60 + scanpair61 + scanpair62 + scanpair63 + scanpair64
    /// port9 = scanpair65 + scanpair66 + scanpair67 + scanpair68 + scanpair69 + scanpair70 + scanpair71 + scanpair72
    /// port10 = scanpair81 + scanpair82 + scanpair83 + scanpair84 + scanpair85 + scanpair86 + scanpair87 + scanpair88
    /// port11 = scanpair97 + scanpair98 + scanpair99 + scanpair100 + scanpair101 + scanpair102 + scanpair103 + scanpair104
    /// port16 = scanpair113 + scanpair114 + scanpair115 + scanpair116 + scanpair117 + scanpair118 + scanpair119 + scanpair120
    /// port17 = scanpair73 + scanpair74 + scanpair75 + scanpair76 + scanpair77 + scanpair78 + scanpair79 + scanpair80
    /// port18 = scanpair89 + scanpair90 + scanpair91 + scanpair92 + scanpair93 + scanpair94 + scanpair95 + scanpair96
    /// port19 = scanpair105 + scanpair106 + scanpair107 + scanpair108 + scanpair109 + scanpair110 + scanpair111 + scanpair112
    /// port20 = scanpair121 + scanpair122 + scanpair123 + scanpair124 + scanpair125 + scanpair126 + scanpair127 + scanpair128
    /// port21 = scanpair129 + scanpair130 + scanpair131 + scanpair132 + scanpair133 + scanpair134 + scanpair135 + scanpair136
    /// port22 = scanpair145 + scanpair146 + scanpair147 + scanpair148 + scanpair149 + scanpair150 + scanpair151 + scanpair152
    /// port23 = scanpair161 + scanpair162 + scanpair163 + scanpair164 + scanpair165 + scanpair166 + scanpair167 + scanpair168
    /// port24 = scanpair177 + scanpair178 + scanpair179 + scanpair180 + scanpair181 + scanpair182 + scanpair183 + scanpair184
    /// port25 = scanpair137 + scanpair138 + scanpair139 + scanpair140 + scanpair141 + scanpair142 + scanpair143 + scanpair144
    /// port26 = scanpair153 + scanpair154 + scanpair155 + scanpair156 + scanpair157 + scanpair158 + scanpair159 + scanpair160
    /// port27 = scanpair169 + scanpair170 + scanpair171 + scanpair172 + scanpair173 + scanpair174 + scanpair175 + scanpair176
    /// port28 = scanpair185 + scanpair186 + scanpair187 + scanpair188 + scanpair189 + scanpair190 + scanpair191 + scanpair192
    /// port29 = scanpair201 + scanpair202 + scanpair203 + scanpair204 + scanpair205 + scanpair206 + scanpair207 + scanpair208
    /// port30 = scanpair217 + scanpair218 + scanpair219 + scanpair220 + scanpair221 + scanpair222 + scanpair223 + scanpair224
    /// port31 = scanpair225 + scanpair226 + scanpair227 + scanpair228 + scanpair229 + scanpair230 + scanpair231 + scanpair232
    /// port32 = scanpair241 + scanpair242 + scanpair243 + scanpair244 + scanpair245 + scanpair246 + scanpair247 + scanpair248
    /// 
    /// 146寄存器bit[7:6] = 2'b11时，显示数据排列方式为
    /// port1 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port2 = scanpair33 + scanpair34 + scanpair35 + scanpair36 + scanpair37 + scanpair38 + scanpair39 + scanpair40
    /// port3 = scanpair65 + scanpair66 + scanpair67 + scanpair68 + scanpair69 + scanpair70 + scanpair71 + scanpair72
    /// port4 = scanpair97 + scanpair98 + scanpair99 + scanpair100 + scanpair101 + scanpair102 + scanpair103 + scanpair104
    /// port5 = scanpair9 + scanpair10 + scanpair11 + scanpair12 + scanpair13 + scanpair14 + scanpair15 + scanpair16
    /// port6= scanpair41 + scanpair42 + scanpair43 + scanpair44 + scanpair45 + scanpair46 + scanpair47 + scanpair48
    /// port7 = scanpair73 + scanpair74 + scanpair75 + scanpair76 + scanpair77 + scanpair78 + scanpair79 + scanpair80
    /// port8 = scanpair105 + scanpair106 + scanpair107 + scanpair108 + scanpair109 + scanpair110 + scanpair111 + scanpair112
    /// port9 = scanpair17 + scanpair18 + scanpair19 + scanpair20 + scanpair21 + scanpair22 + scanpair23 + scanpair24
    /// port10 = scanpair49 + scanpair50 + scanpair51 + scanpair52 + scanpair53 + scanpair54 + scanpair55 + scanpair56
    /// port11 = scanpair81 + scanpair82 + scanpair83 + scanpair84 + scanpair85 + scanpair86 + scanpair87 + scanpair88
    /// port16 = scanpair113 + scanpair114 + scanpair115 + scanpair116 + scanpair117 + scanpair118 + scanpair119 + scanpair120
    /// port17 = scanpair25 + scanpair26 + scanpair27 + scanpair28 + scanpair29 + scanpair30 + scanpair31 + scanpair32
    /// port18 = scanpair57 + scanpair58 + scanpair59 + scanpair60 + scanpair61 + scanpair62 + scanpair63 + scanpair64
    /// port19 = scanpair89 + scanpair90 + scanpair91 + scanpair92 + scanpair93 + scanpair94 + scanpair95 + scanpair96
    /// port20 = scanpair121 + scanpair122 + scanpair123 + scanpair124 + scanpair125 + scanpair126 + scanpair127 + scanpair128
    /// port21 = scanpair1 + scanpair2 + scanpair3 + scanpair4 + scanpair5 + scanpair6 + scanpair7 + scanpair8
    /// port22 = scanpair129 + scanpair130 + scanpair131 + scanpair132 + scanpair133 + scanpair134 + scanpair135 + scanpair136
    /// port23 = scanpair145 + scanpair146 + scanpair147 + scanpair148 + scanpair149 + scanpair150 + scanpair151 + scanpair152
    /// port24 = scanpair177 + scanpair178 + scanpair179 + scanpair180 + scanpair181 + scanpair182 + scanpair183 + scanpair184
    /// port25 = scanpair161 + scanpair162 + scanpair163 + scanpair164 + scanpair165 + scanpair166 + scanpair167 + scanpair168
    /// port26 = scanpair193 + scanpair194 + scanpair195 + scanpair196 + scanpair197 + scanpair198 + scanpair199 + scanpair200
    /// port27 = scanpair137 + scanpair138 + scanpair139 + scanpair140 + scanpair141 + scanpair142 + scanpair143 + scanpair144
    /// port28 = scanpair153 + scanpair154 + scanpair155 + scanpair156 + scanpair157 + scanpair158 + scanpair159 + scanpair160
    /// port29 = scanpair185 + scanpair186 + scanpair187 + scanpair188 + scanpair189 + scanpair190 + scanpair191 + scanpair192
    /// port30 = scanpair217 + scanpair218 + scanpair219 + scanpair220 + scanpair221 + scanpair222 + scanpair223 + scanpair224
    /// port31 = scanpair201 + scanpair202 + scanpair203 + scanpair204 + scanpair205 + scanpair206 + scanpair207 + scanpair208
    /// port32 = scanpair233 + scanpair234 + scanpair235 + scanpair236 + scanpair237 + scanpair238 + scanpair239 + scanpair240
    /// </summary>
    [ChipPlugin("ICND1069L", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.ModeSwitch)]
    public class Chip_ICND1069L : Nova.PDLayer.Plugins.ChipCommon.Abstracts.ChipAbstract2<Chip_ICND1069L_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {

        /// <summary>
        /// Receiver card shared through CommonConstValue; every packet and register group below
        /// reads and writes this one instance, and ClearReferences drops it.
        /// </summary>
        private ReceiverCard _receiverCard = null;

        /// <summary>
        /// 频率版本
        /// </summary>
        public override float VsFreqVersion => 2F;

        #region 构造函数

        /// <summary>
        /// Captures the shared receiver card once at construction, so the methods below all act on
        /// the card that was current when this plugin was created.
        /// </summary>
        public Chip_ICND1069L()
            : base()
        {
            _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        }

        #endregion 构造函数

        #region 内存回收
        /// <summary>
        /// Drops the receiver card reference before the base class clears its own references, so
        /// the plugin no longer holds the shared card after cleanup.
        /// </summary>
        protected override void ClearReferences()
        {
            _receiverCard = null;
            base.ClearReferences();
        }

        /// <summary>
        /// Each capability entry releases its own references first, before the base class clears
        /// the CardParam collection that holds them.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (Chip_ICND1069L_Capability capability in CardParam)
            {
                capability.ClearReferences();
            }

            base.ClearCardParamReferences();
        }

        /// <summary>
        /// Register views whose DataContext is the ICND1069L extend view model get that model
        /// cleared before the base cleanup; views with another or no DataContext are skipped.
        /// </summary>
        protected override void ClearRegisterVMReferences()
        {
            // A null or empty Register list skips the loop and goes straight to the base cleanup.
            if (Register?.Count > 0)
            {
                foreach (ChipCommon.Model.RegisterModel regMode in Register)
                {
                    var tmp = regMode.UC_Resister?.DataContext as UC_ICND1069L_ExtendViewModel;
                    if (tmp != null)
                    {
                        tmp.ClearReferences();
                    }
                }
            }

            base.ClearRegisterVMReferences();
        }

        #endregion 内存回收
        /// <summary>
        /// 02报文替换地址的方法
        /// </summary>
        /// <param name="data">原始数据</param>
        /// <param name="isSmartMode">是否为智能模式(新方法读卡，以跳过同一型号卡重复查询寄存器);true:不复位智能模式的地址，false:复位智能模式的地址</param>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base class fills the common fields first; the chip-specific bytes below
            // overwrite it, so this call must stay ahead of them.
            base.IReplace02Address(ref data, isSmartMode);

            // A null buffer or one shorter than 491 bytes is left as the base class produced it,
            // with no chip-specific bytes written.
            if (data == null || data.Length < 491)
            {
                return;
            }
            //装箱硬件参数
            data[139] = 0x00;
            // Bytes 139 and 140 are both cleared together with byte 139 above, under the boxed
            // hardware parameter heading.
            data[140] = 0x00;

            //智能模式
            data[260] = (byte)(isSmartMode ? 1 : 0);

            // Byte 425 follows bit 7 of register group 12's red value: 0x55 when that bit is 1,
            // otherwise 0x54.
            data[425] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 7) == 1 ? 0x55 : 0x54);
            // Byte 402 is always written as 8 for this chip, whatever the card settings.
            data[402] = 8;
            data[493] = 0x01;//port组的uart响应时间
        }

        /// <summary>
        /// Every capability entry gets its status and decode ranges refreshed, but only the
        /// selected one updates its controls and per-refresh part count shown in the UI.
        /// </summary>
        public override void AfterInitParam()
        {
            for (int i = 0; i < CardParam?.Count; i++)
            {
                CardParam[i].SetParamStatus();
                CardParam[i].UpdateDecodeParamRange();
            }

            // Indexes CardParam directly with SelectIndex, so CardParam must hold at least
            // SelectIndex + 1 entries by this point.
            CardParam[SelectIndex].SetControlStatus();
            CardParam[SelectIndex].UpdatePartNumPerRefUIShow();

        }
        /// <summary>
        /// Dispatches on the transfer state after the base init; states not listed in the switch
        /// only get the base init and the scan number update.
        /// </summary>
        public override void InitParam(TransferState transferState)
        {
            base.InitParam(transferState);
            // ScanNum always comes from the first module of the cabinet, so ModuleInfos must not
            // be empty.
            ScanNum = (uint) _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            switch (transferState)
            {
                case TransferState.RefreshFields://刷新字段       

                    // Only the first capability entry is rebuilt from the first register set and
                    // first frequency default when fields are refreshed.
                    CardParam[0].Init(this, Register[0].Registers, FrequencyDefaults[0], true);
                    break;

                case TransferState.ExecResetCode://执行复位码

                    // After a reset code, every preset is reloaded before the grain sync runs, so
                    // the sync sees the reloaded values.
                    UpdateAllPreinstallsParams();
                    UpdateGrainSync();
                    break;

                case TransferState.ModifyParam: //修改亮度增益值                
                case TransferState.FingerResetCode: //指纹校正重写寄存器初始值
                    // Register data is saved to the card before the selected entry writes its UI
                    // values, so the UI values land on top of the saved registers.
                    SaveRegisterDataToReceiver(_receiverCard);

                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability(-1);
                    CardParam[SelectIndex].SetParamStatus();
                    CardParam[SelectIndex].UpdatePartNumPerRefUIShow();

                    break;

                case TransferState.ShuttleUpdateRegister://梭动后根据梭动模组的设置参数，更新寄存器
                    // The cabinet's maximum frame rate becomes the highest fixed frequency
                    // default, or 60 when there are no defaults, e.g. defaults of 60, 120 and 240
                    // give 240.
                    _receiverCard.ConstData.CabinetConstructionInfo.VsFreMax = FrequencyDefaults?.Count > 0 ? FrequencyDefaults.Max(x => x.FixedValue) : 60F;
                    // Shuttle updates sync registers from the card rather than saving to it, then
                    // the selected entry's UI values are written over them.
                    SyncRegisterDataToReceiver(_receiverCard);
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability(-1);
                    break;
            }
        }
        /// <summary>
        /// Fills the scan-board packet for normal display; buffers that are null or shorter than
        /// 1024 bytes are left untouched, and the base class is not called for them either.
        /// </summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {

            if (data == null || data.Length < 1024)
            {
                return;
            }
            // The calculator is created before the base fill, but only used further down for the
            // line operation unit count.
            Chip_ICND1069L_Caculator calculater = new Chip_ICND1069L_Caculator();
            // The base class fills the common packet first; every byte set below overrides its
            // value for this chip.
            base.IReplacecbbAddress(data, isSmartMode);
            //地址修改-----------------------
            data[8] = 0xAA;
            // Bytes 8 to 21 are written as 0xAA/0x00 and 0xAA/0x01 pairs, and bytes 32 to 45 as
            // 0x55/0x00 and 0x55/0x01 pairs, under the address heading.
            data[9] = 0x00;
            data[10] = 0xAA;
            data[11] = 0x00;
            data[12] = 0xAA;
            data[13] = 0x00;
            data[16] = 0xAA;
            data[17] = 0x01;
            data[18] = 0xAA;
            data[19] = 0x01;
            data[20] = 0xAA;
            data[21] = 0x01;
            data[32] = 0x55;
            data[33] = 0x00;
            data[34] = 0x55;
            data[35] = 0x00;
            data[36] = 0x55;
            data[37] = 0x00;
            data[40] = 0x55;
            data[41] = 0x01;
            data[42] = 0x55;
            data[43] = 0x01;
            data[44] = 0x55;
            data[45] = 0x01;
            data[56] = 0x15;//LAT拉低时间
            data[57] = 0x00;

            // 16-bit values in this packet are stored low byte first; a shift unit count of 320
            // gives 0x40 then 0x01.
            data[62] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[63] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // DCLK mode 3 doubles the shift count in bytes 64-65 and 78-79; a count of 960 becomes
            // 1920, stored as 0x80, 0x07.
            if (_receiverCard.Scanboard02Info.DriverDclkMode == 3)
            {
                data[64] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2);
                data[65] = (byte)((_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2) >> 8);
                data[78] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2);
                data[79] = (byte)((_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2) >> 8);

            }
            // Bytes 76-77 always carry the plain shift unit count, in every DCLK mode.
            data[76] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount);
            data[77] = (byte)((_receiverCard.ConstData.CapabilityParam.ShiftUnitCount) >> 8);
            // End conditions are stored as count minus one; a refresh count of 4 per frame gives
            // 3. A count of 0 would wrap to 0xFF.
            data[85] = (byte)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1);//L行结束条件
            data[86] = (byte)((_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) >> 8);
            // Scan type is cast to ushort before subtracting, so a 32-scan module gives 31, stored
            // as 0x1F, 0x00.
            data[87] = (byte)((ushort)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);//场结束条件
            data[88] = (byte)(((ushort)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1) >> 8);
            data[91] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);//G行结束条件
            data[92] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            // The line operation unit count per scan is written twice, to bytes 93-94 and 105-106,
            // and is computed again for each byte.
            data[93] = (byte)calculater.GetLineOpUnitNumPerScan(_receiverCard);//显示开始条件以线为单位
            data[94] = (byte)(calculater.GetLineOpUnitNumPerScan(_receiverCard) >> 8);
            data[105] = (byte)calculater.GetLineOpUnitNumPerScan(_receiverCard);
            data[106] = (byte)(calculater.GetLineOpUnitNumPerScan(_receiverCard) >> 8);
            // The GCLK start condition reuses the same total GCLK unit count as the GCLK line end
            // condition in bytes 91-92.
            data[111] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);//Gclk开始条件
            data[112] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[123] = 0x15;
            // The DCLK unit cycle, high time and phase are written as single bytes, so only their
            // low 8 bits reach the packet.
            data[133] = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            data[134] = (byte)0x01;
            data[135] = (byte)_receiverCard.ConstData.CapabilityParam.DclkHigh;
            data[136] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkPhase);
            // Byte 138 is the part of the DCLK cycle after the phase; a cycle of 10 with phase 3
            // gives 7.
            data[138] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase);
            data[140] = 0x07;
            // Bytes 159 and 160 repeat the DCLK cycle and high time under the shuttle heading.
            data[159] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle);//梭动
            data[160] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkHigh);
            data[161] = 0x00;
            data[164] = (byte)0x00;//高低位反转，RGB反转
            data[165] = (byte)0x00;
            data[166] = (byte)0x00;
            data[167] = (byte)0x00;
            data[168] = (byte)0x00;
            data[169] = 0x01;//行激活信号
        }
        /// <summary>
        /// Builds the bad-pixel register groups, the LAT tables, the display and bad-pixel packets
        /// and the power-on registers, in that order.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // The bad-pixel array is as long as the main register groups, but only entries 0 to 15
            // are filled below; any further entries stay null.
            _receiverCard.ConstData.ChipRegisterBadPoint = new RegValueGroup[_receiverCard.ConstData.ChipRegisterGroups.Length];
            // Each of the 16 entries is its own clone of group 1, so the bit writes below change
            // one entry without touching the others or group 1 itself.
            _receiverCard.ConstData.ChipRegisterBadPoint[0] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[1] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[2] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[3] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[4] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[5] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[6] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[7] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[8] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[9] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[10] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[11] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[12] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[13] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[14] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[15] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();

            // Entries 0, 1, 3 to 6, 8 to 11 and 14 to 15 follow the same pattern: 0xAA or 0x55 in
            // the low byte, and 0x00 or 0x01 in the high byte.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint,ChipCommon.Interfaces.RGBType.RGB,0, 7, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 0, 15, 8, 0x00);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 1, 7, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 1, 15, 8, 0x01);

            // Reference values are taken from bits 6..0 of VRed in groups 14, 15 and 16, one group
            // per colour.
            byte redReference = (byte)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[14].VRed,
                                                                              6, 0);
            byte greenReference = (byte)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[15].VRed,
                                                                              6, 0);
            byte blueReference = (byte)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[16].VRed,
                                                                              6, 0);

            // Entry 2 gets a separate reference in its low byte for each colour, while its high
            // byte 0x1C is shared by all three.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint,ChipCommon.Interfaces.RGBType.R, 2, 7, 0, redReference);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.G, 2, 7, 0, greenReference);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.B, 2, 7, 0, blueReference);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 2, 15, 8, 0x1C);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 3, 7, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 3, 15, 8, 0x00);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 4, 7, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 4, 15, 8, 0x01);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 5, 7, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 5, 15, 8, 0x00);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 6, 7, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 6, 15, 8, 0x01);
            // Entry 7 sets its low byte to 0xC0 first; the current reference writes below then
            // replace bits 5..0, so only bits 7..6 of 0xC0 are kept.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 7, 7, 0, 0xC0);

            //红绿蓝电流参考值
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.R, 7, 5, 0, 
                                 UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Red, 6, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.G, 7, 5, 0,    
                                  UIntOperation.GetBitsValue( _receiverCard.ConstData.ChipRegisterGroups[12].Green, 6, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.B, 7, 5, 0,
                                  UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Blue, 6, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 7, 15, 8, 0x18);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 8, 7, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 8, 15, 8, 0x00);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 9, 7, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 9, 15, 8, 0x01);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 10, 7, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 10, 15, 8, 0x00);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 11, 7, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 11, 15, 8, 0x01);
            // Entry 12 follows the same order as entry 7: 0x80 in the low byte, then each colour's
            // group 12 current in bits 5..0.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 12, 7, 0, 0x80);
           //红绿蓝电流
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.R, 12, 5, 0,
                                UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Red, 6, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.G, 12, 5, 0,
                                 UIntOperation.GetBitsValue( _receiverCard.ConstData.ChipRegisterGroups[12].Green, 6, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.B, 12, 5, 0,
                                 UIntOperation.GetBitsValue( _receiverCard.ConstData.ChipRegisterGroups[12].Blue, 6, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 12, 15, 8, 0x18);

            //红绿蓝VR
            byte redVR = (byte)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[14].Red,
                                                                          6, 0);
            byte greenVR = (byte)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[14].Green,
                                                                              6, 0);
            byte blueVR = (byte)UIntOperation.GetBitsValue(CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[14].Blue,
                                                                              6, 0);

            // Entry 13 takes the per-colour VR in its low byte and 0x1C in its high byte, the same
            // layout as entry 2.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.R, 13, 7, 0, redVR);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.G, 13, 7, 0, greenVR);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.B, 13, 7, 0, blueVR);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 13, 15, 8, 0x1C);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 14, 7, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 14, 15, 8, 0x00);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 15, 7, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, ChipCommon.Interfaces.RGBType.RGB, 15, 15, 8, 0x01);

            // Display and power-on use the same 20-byte LAT table; the bad-pixel table is five
            // entries of 0x0A.
            _receiverCard.ConstData.LatRamDisplay = new byte[] { 0x08, 0x0A, 0x0C, 0x12, 0x14, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16 };
            _receiverCard.ConstData.LatRamBadPoint = new byte[] { 0x0A, 0x0A, 0x0A, 0x0A, 0x0A };
            _receiverCard.ConstData.LatRamPowerOn = new byte[] { 0x08, 0x0A, 0x0C, 0x12, 0x14, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16, 0x16 };

            // The display and bad-pixel packets are built separately from the same card state, so
            // adjusting one does not change the other.
            _receiverCard.Scanboard02Info.SendDataDisplay = ReceiverCardOperate.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);

            _receiverCard.Scanboard02Info.SendDataBadPoint = ReceiverCardOperate.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            // The bad-pixel packet is given the display address bytes first and then its own
            // blank-time and byte 123 overrides.
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);


            // The power-on groups are copied from the main register groups, so only group 18
            // differs: bits 5..4 are set to 3 and bit 2 to 1.
            _receiverCard.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            SetSync(_receiverCard.ConstData.ChipRegisterLatPower, ChipCommon.Interfaces.RGBType.RGB, 18, 5, 4, 0x03);
            SetSync(_receiverCard.ConstData.ChipRegisterLatPower, ChipCommon.Interfaces.RGBType.RGB, 18, 2, 2, 0x01);
        }

        /// <summary>
        /// Writes a value into bits startBit..endBit of the chosen colour in one entry. RGB writes
        /// red, green and blue, but not VRed. Any other colour type leaves the entry unchanged.
        /// </summary>
        private static void SetSync(RegValueGroup[] receiver, ChipCommon.Interfaces.RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            switch (rGBType)
            {
                case ChipCommon.Interfaces.RGBType.R:
                    receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                    break;
                case ChipCommon.Interfaces.RGBType.G:
                    receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                    break;
                case ChipCommon.Interfaces.RGBType.B:
                    receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                    break;
                case ChipCommon.Interfaces.RGBType.VR:
                    receiver[index].VRed = UIntOperation.SetBitsValue(receiver[index].VRed, startBit, endBit, value);
                    break;
                case ChipCommon.Interfaces.RGBType.RGB:
                    receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                    receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                    receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                    break;
            }

        }
        /// <summary>
        /// Starts from the full display address layout and then overrides the blank unit count and
        /// byte 123.
        /// </summary>
        private void IReplacecbbBadPoint(byte[] data)
        {
            IReplacecbbAddress(data);

            // Blank time is rounded up to whole DCLK units; a blank time of 25 with a cycle of 10
            // gives 3 units.
            int blankUnitCount = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[64] = (byte)blankUnitCount;
            data[65] = (byte)(blankUnitCount >> 8);
            data[123] = 0x10;
        }
        /// <summary>
        /// Sets the fixed capability parameters for this chip. The derived values are computed
        /// after scan type and group counts are set, because the calculator reads them.
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            base.FilledModuleInfoToScanBoardProperty();
            Chip_ICND1069L_Caculator calculater = new Chip_ICND1069L_Caculator();
            // The calculator is primed with 20 before any derived value is read.
            calculater.SetPreNumer(_receiverCard, 20);

            // The default is 16 logical groups with 320 shift units; the alternately driven screen
            // type switches this to 32 groups, GCLK phase 5 and 960 shift units.
            _receiverCard.VarData.LogicalDataGroupCount = 16;
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == Nova.DMLayer.Common.ModuleScreenDriverType.Alternately)
            {
                _receiverCard.VarData.LogicalDataGroupCount = 32;
                _receiverCard.ConstData.CapabilityParam.GclkPhase = 5;
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 960;
            }
            // Register group 0 bits 5..0 hold scan type minus one, so a 32-scan module writes 31;
            // this is done for red, green and blue.
            byte tmp = (byte)((ushort)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red,
                                                                    5,
                                                                    0,
                                                                    tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green,
                                                                    5,
                                                                    0,
                                                                    tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue,
                                                                    5,
                                                                    0,
                                                                    tmp);
            _receiverCard.ConstData.CapabilityParam.LightFrom1stGrayEnable = true;
            _receiverCard.VarData.PhysicalDataGroupCount = 8;
            _receiverCard.ConstData.CapabilityParam.PointCountPerDriver = 320;
            // The GCLK count is computed only after the point count and group counts above are
            // set.
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)calculater.GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.AddrExtend = 0x05;
            _receiverCard.ConstData.CapabilityParam.MaxGamma = 0x3FFF;//Gamma最大值
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)calculater.GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)calculater.GetGrayDepth(_receiverCard);
            // GCLK and unit totals are computed without the card argument, so they depend on state
            // the calculator kept from the calls made before them.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)calculater.GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)calculater.GetTotalUnitNumPerSubfield();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = calculater.GetBrightEfficiency();
            var scanType = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // The same scan and refresh values also go through WriteReceiverRegister. Register 1
            // takes the refresh count minus one in bits 6..0, so values above 128 lose their high
            // bits.
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0, 5, 0, (byte)(scanType - 1));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.RGB, 1, 6, 0, (byte)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1));

            return true;
        }
        /// <summary>
        /// After a scan setting step, capability is recalculated at 60 and register group 0 is
        /// refilled from the new scan type.
        /// </summary>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_ICND1069L_Caculator calculater = new Chip_ICND1069L_Caculator();
            calculater.UpdateCapability<bool>(_receiverCard, 60F);
            byte tmp = (byte)((ushort)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);

            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red,
                                                                    5,
                                                                    0,
                                                                    tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green,
                                                                    5,
                                                                    0,
                                                                    tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue,
                                                                    5,
                                                                    0,
                                                                    tmp);
            var scanType = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0, 5, 0, (byte)(scanType - 1));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.RGB, 1, 6, 0, (byte)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1));
            return true;
        }
        /// <summary>
        /// After distribution, capability is recalculated at 60 and only the receiver registers are
        /// rewritten; the register groups are not touched directly here.
        /// </summary>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);

            Chip_ICND1069L_Caculator calculater = new Chip_ICND1069L_Caculator();
            calculater.UpdateCapability<bool>(_receiverCard, 60F);
            var scanType = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0, 5, 0, (byte)(scanType - 1));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.RGB, 1, 6, 0, (byte)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1));
            return true;
        }
        /// <summary>
        /// Before returning scan settings, capability is recalculated at 20 instead of 60, and the
        /// RGB code and parallel mode are fixed to 0xFF and 3.
        /// </summary>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            Chip_ICND1069L_Caculator calculater = new Chip_ICND1069L_Caculator();
            calculater.UpdateCapability<bool>(_receiverCard, 20F);
            byte tmp = (byte)((ushort)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red,
                                                                    5,
                                                                    0,
                                                                    tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Green,
                                                                    5,
                                                                    0,
                                                                    tmp);
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Blue,
                                                                    5,
                                                                    0,
                                                                    tmp);
            _receiverCard.ConstData.CapabilityParam.DataRGBCode = 0xFF;
            _receiverCard.ConstData.CapabilityParam.ParallelMode = 3;
            var scanType = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0, 5, 0, (byte)(scanType - 1));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.RGB, 1, 6, 0, (byte)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1));
        }

        /// <summary>
        /// Accepts only what the base class accepts, with the scan type capped at 128; a scan type
        /// of 129 or more is always rejected.
        /// </summary>
        public override bool IsSupportScanType(AutoSetStepParam param)
        {
           
            if (!base.IsSupportScanType(param) || ( int)param.ScanType > 128) { return false; }
            return true;
        }

    }
}

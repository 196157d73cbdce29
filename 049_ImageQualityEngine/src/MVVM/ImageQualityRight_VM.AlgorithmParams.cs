/*
 * Reads image-processing parameters from an XML config and writes them to scan-board registers,
 * and exposes two commands that send on/off switches to the selected equipment while a wait splash
 * is shown. SendIPParams fills an MGAlgorithmConfig from Resource\Config\MGAlgorithmConfig.xml and
 * acts only in the ScanBoardA and ScanBoardB connection modes. There it issues a fixed sequence of
 * single-byte writes, each a PackageRequestV3 holding a 32-bit board address and a one-byte
 * payload, sent through SendScanBoardParameters.Instance.Accessor. Values wider than a byte are
 * split across consecutive addresses, low byte first. The Send22bit and SendGrayscale commands are
 * built on first access, cached in backing fields and guarded by the same selection and editing
 * checks.
 */
using Common.ImageQuality.CommonData;
using Common.Params;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ImageQuality;
using LangStrResource;
using Nova.Base.SplashToWPF;
using ProtocalLibComomon;
using ScanBoardAccessor;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;
using System;
using System.Timers;
using System.Windows;
using Commom.Helper;
using System.IO;
using Newtonsoft.Json;
using Common.ImageQuality;

namespace ImageQualityEngine.MVVM
{
    public partial class ImageQualityRight_VM : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Sends nothing outside the two scan-board modes and returns nothing, so callers get no
        /// sign of whether any register was written. Each write follows the source order below, and
        /// several registers get fixed constants rather than config values.
        /// </summary>
        private void SendIPParams()
        {

            // A new config object is created on each call, so edits to the XML file are picked up
            // the next time this method runs; XmlHelper fills it through the ref argument.
            MGAlgorithmConfig mGAlgorithmConfig = new MGAlgorithmConfig();
            // The path is built by string concatenation onto Environment.CurrentDirectory, so the
            // file is looked up relative to the process working directory at the time of the call,
            // not relative to this assembly.
            XmlHelper.DeSerializeData(System.IO.Path.Combine(Environment.CurrentDirectory + @"\Resource\Config\MGAlgorithmConfig.xml"), ref mGAlgorithmConfig);

            // The mode comes from the shared SelectedEquipmentManager singleton; None, Network and
            // any unlisted mode all fall to a bare break and send nothing.
            switch (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode)
            {
                case SI.ControllerMode.EquipmentConnectionMode.None:
                    break;
                // ScanBoardA falls through to ScanBoardB, so both modes run the same register
                // sequence.
                case SI.ControllerMode.EquipmentConnectionMode.ScanBoardA:
                case SI.ControllerMode.EquipmentConnectionMode.ScanBoardB:
                    #region 各种配置（加强算法配置）

                    //时钟延迟
                    IDataAccessor CLKDelayack = SendScanBoardParameters.Instance.Accessor;
                    // Every write in this block follows one pattern: fetch the accessor from the
                    // singleton, build a package with one target address and a single byte in
                    // DataThree, and call SendData. The accessor is read again before each write
                    // rather than held in a local.
                    PackageRequestV3 CLKDelay = new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200017C,
                        DataThree = new byte[] { (byte)224 }  //初始化为自环模式
                    };
                    CLKDelayack.SendData(CLKDelay);

                    //对MG模块的相关配置，
                    //XML  TAG-->MGWorkMode
                    IDataAccessor InCfgMGWorkModeack = SendScanBoardParameters.Instance.Accessor;
                    // The MG work-mode setup takes two writes: the constant 5 goes to 0x020001EC
                    // first, then the configured InCfgMGWorkMode goes to 0x020001F6.
                    PackageRequestV3 InCfgMGWorkMode = new PackageRequestV3
                    {
                        ScanboardAddr = 0x020001EC,
                        DataThree = new byte[] { (byte)5 }
                    };
                    InCfgMGWorkModeack.SendData(InCfgMGWorkMode);

                    IDataAccessor configWorkModeack = SendScanBoardParameters.Instance.Accessor;
                    // The byte cast keeps only the low 8 bits of the configured value in the
                    // default unchecked context, and the same holds for every single-byte field
                    // below.
                    PackageRequestV3 configWorkMode = new PackageRequestV3
                    {
                        ScanboardAddr = 0x020001F6,
                        DataThree = new byte[] { (byte)mGAlgorithmConfig.IPParams.InCfgMGWorkMode }
                    };
                    configWorkModeack.SendData(configWorkMode);

                    IDataAccessor lCCSegMaxVallb = SendScanBoardParameters.Instance.Accessor;
                    // InCfgLCCSegMaxVal is sent as two bytes, low to 0x02000480 and high to
                    // 0x02000481; for 0x1234 the writes are 0x34 then 0x12. Bits above 15 are
                    // masked away.
                    PackageRequestV3 lCCSegMaxValLB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000480,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgLCCSegMaxVal & 0x00FF) }
                    };
                    lCCSegMaxVallb.SendData(lCCSegMaxValLB);

                    IDataAccessor lCCSegMaxValhb = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 lCCSegMaxValhB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000481,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgLCCSegMaxVal & 0xFF00) >> 8) }
                    };
                    lCCSegMaxValhb.SendData(lCCSegMaxValhB);

                    //电平时延：用于配置 TP_EOT 和 CKV2_RE 之间时间

                    IDataAccessor TP_EOT_CKV2_RE = SendScanBoardParameters.Instance.Accessor;
                    // This delay and the three registers after it (0x02000147 to 0x02000149) get
                    // hard-coded bytes, 0x08, 0x80, 0x00 and 0x00, and read nothing from the
                    // config file.
                    PackageRequestV3  TP_EOT_CKV2_REpack= new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000146,
                        DataThree = new byte[] { (byte)(0x08) }
                    };
                    TP_EOT_CKV2_RE.SendData(TP_EOT_CKV2_REpack);

                    //高速时钟配置，用于设置TP_EOT 相对于 CKV1_FE 下降沿时间，单位diff_clk
                    IDataAccessor TP_EOT_CKV1_FE = SendScanBoardParameters.Instance.Accessor;
                    // 0x80 is a literal here; changing this timing means editing the code, since
                    // no config field feeds it.
                    PackageRequestV3 TP_EOT_CKV1_FEpack = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000147,
                        DataThree = new byte[] { (byte)(0x80) }
                    };
                    TP_EOT_CKV1_FE.SendData(TP_EOT_CKV1_FEpack);

                    //用于设置 TP_EOT 脉冲宽度，发送8比特，最小值是4，最大是255
                    IDataAccessor configTP_EOT = SendScanBoardParameters.Instance.Accessor;
                    // The byte sent is a literal 0x00 and does not come from the config.
                    PackageRequestV3 TP_EOT = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000148,
                        DataThree = new byte[] { (byte)(0x00) }
                    };
                    configTP_EOT.SendData(TP_EOT);

                    //配置EOT顺延时间,12bit同一个方向是700的倍数，同一方向是50的倍数
                    IDataAccessor configSTVD2FD = SendScanBoardParameters.Instance.Accessor;
                    // The byte sent is a literal 0x00 and does not come from the config.
                    PackageRequestV3 STVD2FD = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000149,
                        DataThree = new byte[] { (byte)(0x00) }
                    };
                    configSTVD2FD.SendData(STVD2FD);

                    //跨Panel补偿比例
                    IDataAccessor configAPLBlendRatio = SendScanBoardParameters.Instance.Accessor;
                 
                    // Addresses in this block do not ascend: the blend-ratio registers sit at
                    // 0x020000ED and 0x020000EB, between writes to the 0x0200014x and 0x020004xx
                    // ranges.
                    PackageRequestV3 APLBlendRatio = new PackageRequestV3
                    {
                        ScanboardAddr = 0x020000ED,
                        DataThree = new byte[] { (byte)mGAlgorithmConfig.IPParams.InCfgAPLBlendRatio }
                    };
                    configAPLBlendRatio.SendData(APLBlendRatio);

                    //跨Panel补偿饱和度
                    IDataAccessor configMaxBlendRatio = SendScanBoardParameters.Instance.Accessor;
                 
                    PackageRequestV3 MaxBlendRatio = new PackageRequestV3
                    {
                        ScanboardAddr = 0x020000EB,
                 
                        DataThree = new byte[] { (byte)mGAlgorithmConfig.IPParams.InCfgMaxBlendRatio }
                    };
                    configMaxBlendRatio.SendData(MaxBlendRatio);

                    //跨Panel最大偏移量
                    IDataAccessor configAPLShiftBit = SendScanBoardParameters.Instance.Accessor;
                    // Shift bit goes to 0x02000482, the address right after the two LCCSegMaxVal
                    // bytes.
                    PackageRequestV3 APLShiftBit = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000482,
                        DataThree = new byte[] { (byte)mGAlgorithmConfig.IPParams.InCfgAPLShiftBit }
                    };
                    configAPLShiftBit.SendData(APLShiftBit);

                    //实时MG
                    IDataAccessor configInCfgCurrentRGBModeEn = SendScanBoardParameters.Instance.Accessor;
                    // Writes the configured enable byte to 0x02000492, the address just after the
                    // default-current registers.
                    PackageRequestV3 InCfgCurrentRGBModeEn = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000492,
                        DataThree = new byte[] { (byte)mGAlgorithmConfig.IPParams.InCfgCurrentRGBModeEn }
                    };
                    configInCfgCurrentRGBModeEn.SendData(InCfgCurrentRGBModeEn);

                    //mura补偿系数
                    IDataAccessor configCompBase = SendScanBoardParameters.Instance.Accessor;
                    // Mura compensation base is a single byte at 0x02000410, the only write in the
                    // 0x0200041x range.
                    PackageRequestV3 CompBase = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000410,
                        DataThree = new byte[] { (byte)mGAlgorithmConfig.IPParams.InCfgCompBase }
                    };
                    configCompBase.SendData(CompBase);

                    IDataAccessor configCurrentCost_R_LB = SendScanBoardParameters.Instance.Accessor;
                    // The three current-cost thresholds take six consecutive addresses, 0x02000476
                    // to 0x0200047B, as low/high pairs in R, G, B order. For a threshold of 300
                    // (0x012C) the low write is 0x2C and the high write is 0x01.
                    PackageRequestV3 CurrentCost_R_LB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000476,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgCurrentCostThR & 0x00FF) }
                    };
                    configCurrentCost_R_LB.SendData(CurrentCost_R_LB);

                    IDataAccessor configCurrentCost_R_HB = SendScanBoardParameters.Instance.Accessor;
                    // The mask 0xFF00 then a shift of 8 isolates bits 8-15; anything above bit 15
                    // is dropped.
                    PackageRequestV3 CurrentCost_R_HB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000477,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgCurrentCostThR & 0xFF00) >> 8) }
                    };
                    configCurrentCost_R_HB.SendData(CurrentCost_R_HB);

                    IDataAccessor configCurrentCost_G_LB = SendScanBoardParameters.Instance.Accessor;
                    // Green threshold low byte, sent to 0x02000478, the address right after red's
                    // high byte.
                    PackageRequestV3 CurrentCost_G_LB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000478,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgCurrentCostThG & 0x00FF) }
                    };
                    configCurrentCost_G_LB.SendData(CurrentCost_G_LB);

                    IDataAccessor configCurrentCost_G_HB = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 CurrentCost_G_HB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000479,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgCurrentCostThG & 0xFF00) >> 8) }
                    };
                    configCurrentCost_G_HB.SendData(CurrentCost_G_HB);

                    IDataAccessor configCurrentCost_B_LB = SendScanBoardParameters.Instance.Accessor;
                    // Blue threshold uses 0x0200047A and 0x0200047B, completing the six-byte run.
                    PackageRequestV3 CurrentCost_B_LB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200047A,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgCurrentCostThB & 0x00FF) }
                    };
                    configCurrentCost_B_LB.SendData(CurrentCost_B_LB);

                    IDataAccessor configCurrentCost_B_HB = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 CurrentCost_B_HB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200047B,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgCurrentCostThB & 0xFF00) >> 8) }
                    };
                    configCurrentCost_B_HB.SendData(CurrentCost_B_HB);

                    IDataAccessor configLCCCostantValMag = SendScanBoardParameters.Instance.Accessor;
                    // The next three single-byte fields go to 0x02000483, 0x02000484 and
                    // 0x02000485, filling the gap between LCC shift bit and the ForcePWM colour
                    // values.
                    PackageRequestV3 LCCCostantValMag = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000483,
                        DataThree = new byte[] { (byte)mGAlgorithmConfig.IPParams.InCfgLCCCostantValMag }
                    };
                    configLCCCostantValMag.SendData(LCCCostantValMag);

                    IDataAccessor configLCCBitShiftStep1 = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 LCCBitShiftStep1 = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000484,
                        DataThree = new byte[] { (byte)mGAlgorithmConfig.IPParams.InCfgLCCBitShiftStep1 }
                    };
                    configLCCBitShiftStep1.SendData(LCCBitShiftStep1);

                    IDataAccessor configForcePWMEn = SendScanBoardParameters.Instance.Accessor;
                    // Force-PWM enable at 0x02000485 is written before the three colour values
                    // that follow it.
                    PackageRequestV3 ForcePWMEn = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000485,
                        DataThree = new byte[] { (byte)mGAlgorithmConfig.IPParams.InCfgForcePWMEn }
                    };
                    configForcePWMEn.SendData(ForcePWMEn);

                    // Each ForcePWM colour takes three consecutive addresses: bits 0-7, bits 8-15
                    // and bits 16-17. For example, 0x10102 sends 0x02, 0x01 and 0x01.
                    IDataAccessor configForcePWMR_LB = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 ForcePWMR_LB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000486,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgForcePWMR & 0x00FF) }
                    };
                    configForcePWMR_LB.SendData(ForcePWMR_LB);

                    IDataAccessor configForcePWMR_LB1 = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 ForcePWMR_LB1 = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000487,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgForcePWMR >> 8) & 0x00FF) }
                    };
                    configForcePWMR_LB1.SendData(ForcePWMR_LB1);

                    IDataAccessor configForcePWMR_HB = SendScanBoardParameters.Instance.Accessor;
                    // The mask 0x0003 keeps only bits 16 and 17, so each colour carries at most 18
                    // bits; for 0x3FFFF the three writes are 0xFF, 0xFF and 0x03.
                    PackageRequestV3 ForcePWMR_HB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000488,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgForcePWMR >> 16) & 0x0003) }
                    };
                    configForcePWMR_HB.SendData(ForcePWMR_HB);


                    // Green force-PWM uses 0x02000489 to 0x0200048B, directly after red's three
                    // addresses.
                    IDataAccessor configForcePWMG_LB = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 ForcePWMG_LB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000489,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgForcePWMG & 0x00FF) }
                    };
                    configForcePWMG_LB.SendData(ForcePWMG_LB);

                    IDataAccessor configForcePWMG_LB1 = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 ForcePWMG_LB1 = new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200048A,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgForcePWMG >> 8) & 0x00FF) }
                    };
                    configForcePWMG_LB1.SendData(ForcePWMG_LB1);

                    IDataAccessor configForcePWMG_HB = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 ForcePWMG_HB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200048B,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgForcePWMG >> 16) & 0x0003) }
                    };
                    configForcePWMG_HB.SendData(ForcePWMG_HB);

                    // Blue force-PWM uses 0x0200048C to 0x0200048E, ending the nine-address run.
                    IDataAccessor configForcePWMB_LB = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 ForcePWMB_LB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200048C,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgForcePWMB & 0x00FF) }
                    };
                    configForcePWMB_LB.SendData(ForcePWMB_LB);

                    IDataAccessor configForcePWMB_LB1 = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 ForcePWMB_LB1 = new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200048D,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgForcePWMB >> 8) & 0x00FF) }
                    };
                    configForcePWMB_LB1.SendData(ForcePWMB_LB1);

                    IDataAccessor configForcePWMB_HB = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 ForcePWMB_HB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200048E,
                        DataThree = new byte[] { (byte)((mGAlgorithmConfig.IPParams.InCfgForcePWMB >> 16) & 0x0003) }
                    };
                    configForcePWMB_HB.SendData(ForcePWMB_HB);

                    IDataAccessor configManuGainR = SendScanBoardParameters.Instance.Accessor;
                    // Manual gains are sent as the configured value minus one: a configured 16 is
                    // written as 15. A configured 0 becomes -1, which the unchecked byte cast
                    // turns into 0xFF.
                    PackageRequestV3 ManuGainR = new PackageRequestV3
                    {
                        ScanboardAddr = 0x020001EF,
                      
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgCurrentManuGainR - 1) }
                    };
                    configManuGainR.SendData(ManuGainR);

                    IDataAccessor configManuGainG = SendScanBoardParameters.Instance.Accessor;
                    // Green manual gain, also minus one, at 0x020001F0 between the red and blue
                    // gain registers.
                    PackageRequestV3 ManuGainG = new PackageRequestV3
                    {
                        ScanboardAddr = 0x020001F0,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgCurrentManuGainG - 1) }
                    };
                    configManuGainG.SendData(ManuGainG);

                    IDataAccessor configManuGainB = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 ManuGainB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x020001F1,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgCurrentManuGainB - 1) }
                    };
                    configManuGainB.SendData(ManuGainB);

                    IDataAccessor configDefaultCurrentR = SendScanBoardParameters.Instance.Accessor;
                    // Default currents follow the same minus-one rule at 0x0200048F to 0x02000491
                    // in R, G, B order, just before the real-time MG enable address.
                    PackageRequestV3 DefaultCurrentR = new PackageRequestV3
                    {
                        ScanboardAddr = 0x0200048F,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgDefaultCurrentR - 1) }
                    };
                    configDefaultCurrentR.SendData(DefaultCurrentR);

                    IDataAccessor configDefaultCurrentG = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 DefaultCurrentG = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000490,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgDefaultCurrentG - 1) }
                    };
                    configDefaultCurrentG.SendData(DefaultCurrentG);

                    IDataAccessor configDefaultCurrentB = SendScanBoardParameters.Instance.Accessor;
                    PackageRequestV3 DefaultCurrentB = new PackageRequestV3
                    {
                        ScanboardAddr = 0x02000491,
                        DataThree = new byte[] { (byte)(mGAlgorithmConfig.IPParams.InCfgDefaultCurrentB - 1) }
                    };
                    configDefaultCurrentB.SendData(DefaultCurrentB);
                    #endregion


                    // Ends the scan-board case after the last default-current write; no read-back
                    // or confirmation follows.
                    break;
                // Network mode sends nothing, the same as None.
                case SI.ControllerMode.EquipmentConnectionMode.Network:
                    break;
                default:
                    break;
            }

        }

       
        /// <summary>
        /// The command is created on first read and cached in send22bit, so every later read
        /// returns the same instance. It acts only when SendCommand and IsSelect are true and
        /// ConstValue reports no edit in progress.
        /// </summary>
        public RelayCommand Send22bit
        {
            get
            {
                {
                    if (this.send22bit == null)
                    {
                        this.send22bit = new RelayCommand(delegate
                        {
                            {
                                if (this.SendCommand)
                                {
                                    if (!ConstValue.Instance.IsEditing && this.IsSelect)
                                    {
                                        try
                                        {
                                            // Requires a non-null, non-empty selected equipment
                                            // list; otherwise nothing is shown or sent, though the
                                            // finally block still calls Splasher.Close.
                                            if (((Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null) && (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0)) && !ConstValue.Instance.IsEditing)
                                            {
                                                // The status text is set before Show so that the
                                                // wait window opens with the localized sending
                                                // message already in place.
                                                Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("开始下发...", "Sending");
                                                Splasher.Show(typeof(WaitWindow), true, ConstValue.MainView);

                                                // Passes the current IsXbitEN flag from the shared
                                                // ON_OFF_State singleton, so the value sent is
                                                // whatever that flag holds when the command runs.
                                                Send22BBitStatus(ON_OFF_State.Instance.IsXbitEN);
                                            }
                                        }
                                        finally
                                        {
                                            // Runs whether the send succeeds or throws, so the
                                            // wait window is not left open; with no catch, an
                                            // exception still leaves the delegate after the close.
                                            Splasher.Close();
                                        }
                                    }
                                }
                            }
                        });
                    }
                    return this.send22bit;
                }
            }
        }

        /// <summary>
        /// Follows the same lazy-creation and guard pattern as Send22bit, caching the command in
        /// sendGrayscale.
        /// </summary>
        public RelayCommand SendGrayscale
        {
            get
            {
                {
                    if (this.sendGrayscale == null)
                    {
                        this.sendGrayscale = new RelayCommand(delegate
                        {
                            {
                                if (this.SendCommand)
                                {
                                    if (!ConstValue.Instance.IsEditing && this.IsSelect)
                                    {
                                        try
                                        {
                                            // The editing flag is checked again here after the
                                            // outer check, alongside the non-empty equipment list.
                                            if (((Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList != null) && (Singleton.NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count > 0)) && !ConstValue.Instance.IsEditing)
                                            {
                                                Splasher.Status = LangStrResource.ModeBase.GetLangStrEx("开始下发...", "Sending");
                                                // The wait window is shown over ConstValue.MainView
                                                // for the duration of the send and is closed by the
                                                // finally block below.
                                                Splasher.Show(typeof(WaitWindow), true, ConstValue.MainView);

                                                //此处该为发送checksum保护的指令
                                                ImageQualityCommon.Instance.ImageQualityCommand.SetGrayCoefficientEN(
                                       ON_OFF_State.Instance.IsGrayCoefficientEN
                            ? (byte)3
                            : (byte)0, null, false);
                            
                                            }
                                        }
                                        finally
                                        {
                                            // Closes the splash even when the grayscale send
                                            // throws or the equipment check failed.
                                            Splasher.Close();
                                        }
                                    }
                                }
                            }
                        });
                    }
                    return this.sendGrayscale;
                }
            }
        }
    }
}

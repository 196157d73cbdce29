/*
 * Backs a WPF settings panel for a driver chip's extended registers. Each bindable property stands
 * for one bit field in a zero-based register list, and its setter packs the new value into
 * UCPropertyNotifyModel entries (register position, colour channel, high bit, low bit, value),
 * hands them to the UCPropertyNotify callback, then raises PropertyChanged. The reverse path is
 * SetAllRegisterToNormalMode: it stores the list, derives the three energy modes from two
 * registers, then passes each register to SetUCPropertyValue, which decodes the fields back
 * through the same setters. Values are converted between UI steps and raw codes on the way, such
 * as current gain, slow-open level, the inverted shadow level and the split sweep compensation.
 * Some settings are also copied into sibling view models in ListTransfer and into the shared
 * receiver card, and three commands send bad-point settings to the scan board or reset the
 * registers to the chip defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Chip_ICND2165_ND_Pro.SupportFrequency;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Common.Params;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LangStrResource;
using Newtonsoft.Json;
using Nova.Base.SplashToWPF;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ChipCommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.XxController;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommonUI;
using Nova.PDLayer.Plugins.ChipsLoader;
using ProtocalLibComomon;
using ScanBoardAccessor;
using ThirdGenProtocolLib;

namespace Chip_ICND2165_ND_Pro.ExtendProperties
{
  public class UC_ICND2165_ND_ExtendViewModel : ViewModelBase, IUCPropertyNotify, IChipCurrentGain
  {
    /// <summary>
    /// Taken once from the shared singleton when the view model is constructed. The error-gain
    /// setters write into its ChipRegisterGroups[2..4].VRed, and FailureLEDEliminationEn mirrors
    /// into its Scanboard02Info. OnUnSetConfig and SetRegisterDefaultValue read
    /// CommonConstValue.Instance.ReceiverCardInstance again instead of using this field.
    /// </summary>
    private readonly ReceiverCard _reciverCard = CommonConstValue.Instance.ReceiverCardInstance;

    /// <summary>
    /// Only the BtnSettingConfig command uses this helper.
    /// </summary>
    private readonly GetBadPointHelper _getBadPointHelper = new GetBadPointHelper();

    /// <summary>
    /// Gain step table returned by GetGainStepInfo. The constructor fills it with
    /// CreateDefineCurrentGainStepInfo, because the field is still null at that point.
    /// </summary>
    [JsonIgnore] private CurrentGainStepInfo _CurrentGainStepInfo2;

    /// <summary>
    /// Set by SetGainInfo and reused by GetGainInfo. GetGainInfo overwrites this object's fields
    /// with the current gains, so callers holding an earlier result see it change.
    /// </summary>
    private GainInfo _gainInfo;

    /// <summary>
    /// Backing field of SynAdjustEnable. While it is true, setting any one channel's current gain
    /// copies the value to the other two.
    /// </summary>
    private bool synAdjustEnable = false;

    private byte _rShadowEliminationLevel;

    private byte _gShadowEliminationLevel;

    private byte _bShadowEliminationLevel;

    private byte _rShadowEliminationTime;

    private byte _gShadowEliminationTime;

    private byte _bShadowEliminationTime;

    private byte _rLowAshUniformity;

    private byte _gLowAshUniformity;

    private byte _bLowAshUniformity;

    private int _lowAshUniformityMax;

    private byte _rTheFirstSweepDarkCompensationH;

    private byte _rTheFirstSweepDarkCompensationL;

    private byte _gTheFirstSweepDarkCompensationH;

    private byte _gTheFirstSweepDarkCompensationL;

    private byte _bTheFirstSweepDarkCompensationH;

    private byte _bTheFirstSweepDarkCompensationL;

    private byte _rTheFirstLineSlantsDarkCompensationTuning;

    private byte _gTheFirstLineSlantsDarkCompensationTuning;

    private byte _bTheFirstLineSlantsDarkCompensationTuning;

    private byte _rLowGrayFirstLineDarkCompsentionTime;

    private byte _gLowGrayFirstLineDarkCompsentionTime;

    private byte _bLowGrayFirstLineDarkCompsentionTime;

    private bool _rFirstLineDarkCompsentionTimeEnhance;

    private bool _gFirstLineDarkCompsentionTimeEnhance;

    private bool _bFirstLineDarkCompsentionTimeEnhance;

    private byte _rLowAshColorCompensation;

    private byte _gLowAshColorCompensation;

    private byte _bLowAshColorCompensation;

    private bool _rLowAshColorCompensationEnhance;

    private bool _gLowAshColorCompensationEnhance;

    private bool _bLowAshColorCompensationEnhance;

    /// <summary>
    /// Coupling limit cached from RegisterList[5].R bits 7..0. The CouplingOptimizationFirst
    /// setters compare against this cached copy, so it is only as current as the last MaxCoupling
    /// read or SetUCPropertyValue call.
    /// </summary>
    private int _maxCoupling;

    private byte _rCouplingOptimizationFirst;

    private byte _gCouplingOptimizationFirst;

    private byte _bCouplingOptimizationFirst;

    private bool _rCouplingOptimizationSecondEnable;

    private bool _gCouplingOptimizationSecondEnable;

    private bool _bCouplingOptimizationSecondEnable;

    private byte _rCouplingOptimizationSecond;

    private byte _gCouplingOptimizationSecond;

    private byte _bCouplingOptimizationSecond;

    private bool _rCouplingOptimizationSecondEnhace;

    private bool _gCouplingOptimizationSecondEnhace;

    private bool _bCouplingOptimizationSecondEnhace;

    private byte _rSlowlyOpen;

    private byte _gSlowlyOpen;

    private byte _bSlowlyOpen;

    /// <summary>
    /// The three knee-voltage lists hold the strings "0" to "3". The selected index, not the
    /// string, is what the Selected...KneeVoltage setters write to the register.
    /// </summary>
    private ObservableCollection<string> _rKneeVoltageItemList;

    private int _selectedRKneeVoltage;

    private ObservableCollection<string> _gKneeVoltageItemList;

    private int _selectedGKneeVoltage;

    private ObservableCollection<string> _bKneeVoltageItemList;

    private int _selectedBKneeVoltage;

    private bool _rGradientoptimizationEnable;

    private bool _gGradientoptimizationEnable;

    private bool _bGradientoptimizationEnable;

    private bool _rGradientoptimizationEnhance;

    private bool _gGradientoptimizationEnhance;

    private bool _bGradientoptimizationEnhance;

    /// <summary>
    /// Each energy list has three localized entries. The selected index 0, 1 or 2 is spread over
    /// three register bits by the ...SelectedEnergyMode setters.
    /// </summary>
    private ObservableCollection<string> _rBlackScreenEnergyList;

    private int _rSelectedEnergyMode;

    private ObservableCollection<string> _gBlackScreenEnergyList;

    private int _gSelectedEnergyMode;

    private ObservableCollection<string> _bBlackScreenEnergyList;

    private int _bSelectedEnergyMode;

    /// <summary>
    /// Two localized entries. The selected index is written as a single bit, so only 0 and 1 are
    /// meaningful.
    /// </summary>
    private ObservableCollection<string> _displayModeList;

    private int _selectedDisplayMode;

    private bool _testGainEnable;

    private bool _couplingEnhancedMode;

    private bool _failureLEDEliminationEn;

    private ushort _rCurrentGain;

    private ushort _gCurrentGain;

    private ushort _bCurrentGain;

    private byte _rCurrentGainErr;

    private byte _gCurrentGainErr;

    private byte _bCurrentGainErr;

    /// <summary>
    /// Backing field of SynAdjustEnableErr. While true, setting one channel's error gain copies it
    /// to the other two.
    /// </summary>
    private bool _synAdjustEnableErr = false;

    /// <summary>
    /// The three command fields are created on first access of their properties and cached
    /// afterwards.
    /// </summary>
    private RelayCommand _btnSettingConfig;

    private RelayCommand _clickFailureLEDEliminationEn;

    private RelayCommand _btnSettingDefault;
    /// <summary>
    /// Zero-based list of chip registers. Position n holds the register whose Index is n + 1, and
    /// that same n is the Index used in every UCPropertyNotifyModel here. It must have at least six
    /// entries before MaxCoupling is read, and UpdateSaveingEnergyMode reads positions 13 and 26.
    /// </summary>
    public List<Register> RegisterList { get; set; }

    /// <summary>
    /// Receives every bit-field write made by the setters. When it is null, setters still update
    /// their field and raise PropertyChanged, but nothing reaches the registers.
    /// </summary>
    public Action<List<UCPropertyNotifyModel>> UCPropertyNotify { get; set; }

    /// <summary>
    /// Other register models whose UC_Resister.DataContext must be an
    /// UC_ICND2165_ND_ExtendViewModel. SetUCPropertyValue casts it directly to push synchronised
    /// error gains and the failure-LED flag to them, so any other DataContext type makes that cast
    /// throw.
    /// </summary>
    public List<RegisterModel> ListTransfer { get; set; }

    /// <summary>
    /// Raises PropertyChanged on every assignment, even of the same object, and sends no register
    /// write.
    /// </summary>
    public CurrentGainStepInfo CurrentGainStepInfo2
    {
      get { return _CurrentGainStepInfo2; }
      set
      {
        _CurrentGainStepInfo2 = value;
        RaisePropertyChanged("CurrentGainStepInfo2");
      }
    }

    /// <summary>
    /// The register stores this level inverted in bits 4..0 of position 21. UI level 10 is written
    /// as 31 - 10 = 21, and SetUCPropertyValue case 21 turns raw 21 back into 31 - 21 = 10. UI 0
    /// gives the register maximum 31, and UI 31 gives 0.
    /// </summary>
    public byte RShadowEliminationLevel
    {
      get { return _rShadowEliminationLevel; }
      set
      {
        if (value != _rShadowEliminationLevel)
        {
          _rShadowEliminationLevel = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 21, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = 31 - value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RShadowEliminationLevel");
        }
      }
    }

    /// <summary>
    /// Same inverted 31 - value mapping as RShadowEliminationLevel, for the green byte of position
    /// 21.
    /// </summary>
    public byte GShadowEliminationLevel
    {
      get { return _gShadowEliminationLevel; }
      set
      {
        if (value != _gShadowEliminationLevel)
        {
          _gShadowEliminationLevel = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 21, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = 31 - value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GShadowEliminationLevel");
        }
      }
    }

    /// <summary>
    /// Same inverted 31 - value mapping as RShadowEliminationLevel, for the blue byte of position
    /// 21.
    /// </summary>
    public byte BShadowEliminationLevel
    {
      get { return _bShadowEliminationLevel; }
      set
      {
        if (value != _bShadowEliminationLevel)
        {
          _bShadowEliminationLevel = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 21, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = 31 - value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BShadowEliminationLevel");
        }
      }
    }

    /// <summary>
    /// Written unchanged into bits 4..0 of position 7, red byte. An equal value is ignored, so
    /// reloading an unchanged register sends no write.
    /// </summary>
    public byte RShadowEliminationTime
    {
      get { return _rShadowEliminationTime; }
      set
      {
        if (value != _rShadowEliminationTime)
        {
          _rShadowEliminationTime = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 7, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RShadowEliminationTime");
        }
      }
    }

    /// <summary>
    /// Green counterpart of RShadowEliminationTime, written to bits 4..0 of position 7.
    /// </summary>
    public byte GShadowEliminationTime
    {
      get { return _gShadowEliminationTime; }
      set
      {
        if (value != _gShadowEliminationTime)
        {
          _gShadowEliminationTime = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 7, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GShadowEliminationTime");
        }
      }
    }

    /// <summary>
    /// Blue counterpart of RShadowEliminationTime, written to bits 4..0 of position 7.
    /// </summary>
    public byte BShadowEliminationTime
    {
      get { return _bShadowEliminationTime; }
      set
      {
        if (value != _bShadowEliminationTime)
        {
          _bShadowEliminationTime = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 7, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BShadowEliminationTime");
        }
      }
    }

    /// <summary>
    /// Maps UI steps 0..4 to the three-bit field at bits 7..5 of position 10. Steps 0 to 3 are
    /// doubled (0, 2, 4, 6), and step 4 becomes 7. There is no equality check, so every assignment,
    /// including reloading the same value, sends the write again.
    /// </summary>
    public byte RLowAshUniformity
    {
      get => _rLowAshUniformity;
      set
      {
        _rLowAshUniformity = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 5, Value = value == 4 ? 0x07 : (int)value * 2 });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("RLowAshUniformity");
      }
    }

    /// <summary>
    /// Green counterpart of RLowAshUniformity, with the same doubling and 4-to-7 mapping and no
    /// equality check.
    /// </summary>
    public byte GLowAshUniformity
    {
      get => _gLowAshUniformity;
      set
      {
        _gLowAshUniformity = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 5, Value =  value == 4 ? 0x07 : (int)value * 2 });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("GLowAshUniformity");
      }
    }

    /// <summary>
    /// Blue counterpart of RLowAshUniformity, with the same doubling and 4-to-7 mapping and no
    /// equality check.
    /// </summary>
    public byte BLowAshUniformity
    {
      get => _bLowAshUniformity;
      set
      {
        _bLowAshUniformity = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 10, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 5, Value = value == 4 ? 0x07 : (int)value * 2 });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("BLowAshUniformity");
      }
    }

    /// <summary>
    /// Only raises PropertyChanged. No register write is tied to this value.
    /// </summary>
    public int LowAshUniformityMax
    {
      get => _lowAshUniformityMax;
      set
      {
        _lowAshUniformityMax = value;
        RaisePropertyChanged("LowAshUniformityMax");
      }
    }

    /// <summary>
    /// One five-bit value split across two registers: the high part (value &gt;&gt; 3) goes to
    /// position 17 and the low three bits to position 18. For example, 21 (binary 10101) splits
    /// into H = 2 and L = 5, and the getter rebuilds 2 &lt;&lt; 3 | 5 = 21.
    /// </summary>
    public byte RTheFirstSweepDarkCompensation
    {
      get { return (byte)(RTheFirstSweepDarkCompensationH << 3 | RTheFirstSweepDarkCompensationL); }
      set
      {
        // Both halves go through their own setters. Each half therefore reaches its own register
        // position, and a half that did not change sends nothing.
        RTheFirstSweepDarkCompensationH = (byte)(value >> 3);
        RTheFirstSweepDarkCompensationL = (byte)(value & 7);
        // This PropertyChanged is raised on every assignment, even when neither half changed, so
        // bindings to the combined value always refresh.
        RaisePropertyChanged("RTheFirstSweepDarkCompensation");
      }
    }

    /// <summary>
    /// High part of the red sweep compensation, stored in bits 5..4 of position 17. Only the low
    /// two bits (value &amp; 3) are sent, while the field keeps the full byte that the combined
    /// getter shifts.
    /// </summary>
    public byte RTheFirstSweepDarkCompensationH
    {
      get => _rTheFirstSweepDarkCompensationH;
      set
      {
        if (_rTheFirstSweepDarkCompensationH == value) return;
        _rTheFirstSweepDarkCompensationH = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel()
        {
          Index = 17,
          RGBType = RGBType.Red,
          StartBitIndex = 5,
          EndBitIndex = 4,
          Value = (byte)(value & 3)
        });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("RTheFirstSweepDarkCompensationH");
      }
    }

    /// <summary>
    /// Low part of the red sweep compensation, stored in bits 7..5 of position 18, which it shares
    /// with the slant tuning bits 4..3. The value is masked with 7 before sending.
    /// </summary>
    public byte RTheFirstSweepDarkCompensationL
    {
      get => _rTheFirstSweepDarkCompensationL;
      set
      {
        if (_rTheFirstSweepDarkCompensationL == value) return;
        _rTheFirstSweepDarkCompensationL = value;
        var model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel()
        {
          Index = 18,
          RGBType = RGBType.Red,
          StartBitIndex = 7,
          EndBitIndex = 5,
          Value = (byte)(value & 7)
        });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("RTheFirstSweepDarkCompensationL");
      }
    }

    /// <summary>
    /// Green version of the split sweep compensation: high part to position 17 bits 5..4, low part
    /// to position 18 bits 7..5.
    /// </summary>
    public byte GTheFirstSweepDarkCompensation
    {
      get { return (byte)(GTheFirstSweepDarkCompensationH << 3 | GTheFirstSweepDarkCompensationL); }
      set
      {
        GTheFirstSweepDarkCompensationH = (byte)(value >> 3);
        GTheFirstSweepDarkCompensationL = (byte)(value & 7);
        RaisePropertyChanged("GTheFirstSweepDarkCompensation");
      }
    }

    /// <summary>
    /// Green high part, masked to two bits for bits 5..4 of position 17.
    /// </summary>
    public byte GTheFirstSweepDarkCompensationH
    {
      get => _gTheFirstSweepDarkCompensationH;
      set
      {
        if (_gTheFirstSweepDarkCompensationH == value) return;
        _gTheFirstSweepDarkCompensationH = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel()
        {
          Index = 17,
          RGBType = RGBType.Green,
          StartBitIndex = 5,
          EndBitIndex = 4,
          Value = (byte)(value & 3)
        });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("GTheFirstSweepDarkCompensationH");
      }
    }

    /// <summary>
    /// Green low part, masked to three bits for bits 7..5 of position 18.
    /// </summary>
    public byte GTheFirstSweepDarkCompensationL
    {
      get => _gTheFirstSweepDarkCompensationL;
      set
      {
        if (_gTheFirstSweepDarkCompensationL == value) return;
        _gTheFirstSweepDarkCompensationL = value;
        var model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel()
        {
          Index = 18,
          RGBType = RGBType.Green,
          StartBitIndex = 7,
          EndBitIndex = 5,
          Value = (byte)(value & 7)
        });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("GTheFirstSweepDarkCompensationL");
      }
    }

    /// <summary>
    /// Blue version of the split sweep compensation, with the same split into positions 17 and 18.
    /// </summary>
    public byte BTheFirstSweepDarkCompensation
    {
      get { return (byte)(BTheFirstSweepDarkCompensationH << 3 | BTheFirstSweepDarkCompensationL); }
      set
      {
        BTheFirstSweepDarkCompensationH = (byte)(value >> 3);
        BTheFirstSweepDarkCompensationL = (byte)(value & 7);
        RaisePropertyChanged("BTheFirstSweepDarkCompensation");
      }
    }

    /// <summary>
    /// Blue high part, masked to two bits for bits 5..4 of position 17.
    /// </summary>
    public byte BTheFirstSweepDarkCompensationH
    {
      get => _bTheFirstSweepDarkCompensationH;
      set
      {
        if (_bTheFirstSweepDarkCompensationH == value) return;
        _bTheFirstSweepDarkCompensationH = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel()
        {
          Index = 17,
          RGBType = RGBType.Blue,
          StartBitIndex = 5,
          EndBitIndex = 4,
          Value = (byte)(value & 3)
        });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("BTheFirstSweepDarkCompensationH");
      }
    }

    /// <summary>
    /// Blue low part, masked to three bits for bits 7..5 of position 18.
    /// </summary>
    public byte BTheFirstSweepDarkCompensationL
    {
      get => _bTheFirstSweepDarkCompensationL;
      set
      {
        if (_bTheFirstSweepDarkCompensationL == value) return;
        _bTheFirstSweepDarkCompensationL = value;
        var model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel()
        {
          Index = 18,
          RGBType = RGBType.Blue,
          StartBitIndex = 7,
          EndBitIndex = 5,
          Value = (byte)(value & 7)
        });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("BTheFirstSweepDarkCompensationL");
      }
    }

    /// <summary>
    /// Written to bits 4..3 of position 18, next to the sweep compensation low bits in the same
    /// byte. There is no equality check, so every assignment resends it.
    /// </summary>
    public byte RTheFirstLineSlantsDarkCompensationTuning
    {
      get { return _rTheFirstLineSlantsDarkCompensationTuning; }
      set
      {
        _rTheFirstLineSlantsDarkCompensationTuning = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 18, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 3, Value = value });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("RTheFirstLineSlantsDarkCompensationTuning");
      }
    }

    /// <summary>
    /// Green counterpart of the slant tuning, in bits 4..3 of position 18, with no equality check.
    /// </summary>
    public byte GTheFirstLineSlantsDarkCompensationTuning
    {
      get { return _gTheFirstLineSlantsDarkCompensationTuning; }
      set
      {
        _gTheFirstLineSlantsDarkCompensationTuning = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 18, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 3, Value = value });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("GTheFirstLineSlantsDarkCompensationTuning");
      }
    }

    /// <summary>
    /// Blue counterpart of the slant tuning, in bits 4..3 of position 18, with no equality check.
    /// </summary>
    public byte BTheFirstLineSlantsDarkCompensationTuning
    {
      get { return _bTheFirstLineSlantsDarkCompensationTuning; }
      set
      {
        _bTheFirstLineSlantsDarkCompensationTuning = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 18, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 3, Value = value });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("BTheFirstLineSlantsDarkCompensationTuning");
      }
    }

    /// <summary>
    /// Written unchanged into bits 4..0 of position 8, red byte. Equal values are ignored.
    /// </summary>
    public byte RLowGrayFirstLineDarkCompsentionTime
    {
      get => _rLowGrayFirstLineDarkCompsentionTime;
      set
      {
        if (value != _rLowGrayFirstLineDarkCompsentionTime)
        {
          _rLowGrayFirstLineDarkCompsentionTime = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RLowGrayFirstLineDarkCompsentionTime");
        }
      }
    }

    /// <summary>
    /// Green counterpart, in bits 4..0 of position 8.
    /// </summary>
    public byte GLowGrayFirstLineDarkCompsentionTime
    {
      get => _gLowGrayFirstLineDarkCompsentionTime;
      set
      {
        if (value != _gLowGrayFirstLineDarkCompsentionTime)
        {
          _gLowGrayFirstLineDarkCompsentionTime = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GLowGrayFirstLineDarkCompsentionTime");
        }
      }
    }

    /// <summary>
    /// Blue counterpart, in bits 4..0 of position 8.
    /// </summary>
    public byte BLowGrayFirstLineDarkCompsentionTime
    {
      get => _bLowGrayFirstLineDarkCompsentionTime;
      set
      {
        if (value != _bLowGrayFirstLineDarkCompsentionTime)
        {
          _bLowGrayFirstLineDarkCompsentionTime = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 8, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BLowGrayFirstLineDarkCompsentionTime");
        }
      }
    }

    /// <summary>
    /// Single flag at bit 3 of position 27, the register that also holds the gradient enable (bit
    /// 1) and enhance (bit 0) flags. There is no equality check, so reloading resends it.
    /// </summary>
    public bool RFirstLineDarkCompsentionTimeEnhance
    {
      get => _rFirstLineDarkCompsentionTimeEnhance;
      set
      {
        _rFirstLineDarkCompsentionTimeEnhance = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 0x01 : 0x00 });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("RFirstLineDarkCompsentionTimeEnhance");
      }
    }

    /// <summary>
    /// Green flag at bit 3 of position 27, resent on every assignment.
    /// </summary>
    public bool GFirstLineDarkCompsentionTimeEnhance
    {
      get => _gFirstLineDarkCompsentionTimeEnhance;
      set
      {
        _gFirstLineDarkCompsentionTimeEnhance = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 0x01 : 0x00 });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("GFirstLineDarkCompsentionTimeEnhance");
      }
    }

    /// <summary>
    /// Blue flag at bit 3 of position 27, resent on every assignment.
    /// </summary>
    public bool BFirstLineDarkCompsentionTimeEnhance
    {
      get => _bFirstLineDarkCompsentionTimeEnhance;
      set
      {
        _bFirstLineDarkCompsentionTimeEnhance = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 3, Value = value ? 0x01 : 0x00 });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("BFirstLineDarkCompsentionTimeEnhance");
      }
    }

    /// <summary>
    /// Written to bits 3..0 of position 26. The same red byte carries the energy-mode bit 7, which
    /// the RSelectedEnergyMode setter writes separately.
    /// </summary>
    public byte RLowAshColorCompensation
    {
      get => _rLowAshColorCompensation;
      set
      {
        if (_rLowAshColorCompensation != value)
        {
          _rLowAshColorCompensation = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RLowAshColorCompensation");
        }
      }
    }

    /// <summary>
    /// Green counterpart, in bits 3..0 of position 26.
    /// </summary>
    public byte GLowAshColorCompensation
    {
      get => _gLowAshColorCompensation;
      set
      {
        if (_gLowAshColorCompensation != value)
        {
          _gLowAshColorCompensation = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GLowAshColorCompensation");
        }
      }
    }

    /// <summary>
    /// Blue counterpart, in bits 3..0 of position 26.
    /// </summary>
    public byte BLowAshColorCompensation
    {
      get => _bLowAshColorCompensation;
      set
      {
        if (_bLowAshColorCompensation != value)
        {
          _bLowAshColorCompensation = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BLowAshColorCompensation");
        }
      }
    }

    /// <summary>
    /// Single flag at bit 4 of position 9, sent only when the value changes.
    /// </summary>
    public bool RLowAshColorCompensationEnhance
    {
      get => _rLowAshColorCompensationEnhance;
      set
      {
        if (value != _rLowAshColorCompensationEnhance)
        {
          _rLowAshColorCompensationEnhance = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 4, Value = value ? 0x01 : 0x00 });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RLowAshColorCompensationEnhance");
        }
      }
    }

    /// <summary>
    /// Green flag at bit 4 of position 9.
    /// </summary>
    public bool GLowAshColorCompensationEnhance
    {
      get => _gLowAshColorCompensationEnhance;
      set
      {
        if (value != _gLowAshColorCompensationEnhance)
        {
          _gLowAshColorCompensationEnhance = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 4, Value = value ? 0x01 : 0x00 });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GLowAshColorCompensationEnhance");
        }
      }
    }

    /// <summary>
    /// Blue flag at bit 4 of position 9.
    /// </summary>
    public bool BLowAshColorCompensationEnhance
    {
      get => _bLowAshColorCompensationEnhance;
      set
      {
        if (value != _bLowAshColorCompensationEnhance)
        {
          _bLowAshColorCompensationEnhance = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 9, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 4, Value = value ? 0x01 : 0x00 });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BLowAshColorCompensationEnhance");
        }
      }
    }

    /// <summary>
    /// The getter re-reads bits 7..0 of RegisterList[5].R on every access and refreshes the cached
    /// _maxCoupling, so it needs RegisterList to be set. The setter only stores the value and
    /// raises PropertyChanged; the next read replaces it with the register value again.
    /// </summary>
    public int MaxCoupling
    {
      get
      {
        _maxCoupling = (int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);
        return _maxCoupling;
      }
      set
      {
        _maxCoupling = value;
        RaisePropertyChanged("MaxCoupling");
      }
    }

    /// <summary>
    /// Full byte at bits 7..0 of position 6, capped by the coupling limit kept in register 5.
    /// </summary>
    public byte RCouplingOptimizationFirst
    {
      get => _rCouplingOptimizationFirst;
      set
      {
        if (_rCouplingOptimizationFirst != value)
        {
          _rCouplingOptimizationFirst = value;
          // The comparison uses the cached _maxCoupling, and the clamp then calls the MaxCoupling
          // getter, which re-reads register 5. For example, with limit 40, assigning 50 stores 40
          // and also sends 40, because value itself is replaced before the model is built.
          if (_rCouplingOptimizationFirst > _maxCoupling)
          {
            value = (byte)MaxCoupling;
            _rCouplingOptimizationFirst = (byte)MaxCoupling;


          }
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 6, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RCouplingOptimizationFirst");
        }
      }
    }

    /// <summary>
    /// Green counterpart with the same clamp to the coupling limit before writing bits 7..0 of
    /// position 6.
    /// </summary>
    public byte GCouplingOptimizationFirst
    {
      get => _gCouplingOptimizationFirst;
      set
      {
        if (_gCouplingOptimizationFirst != value)
        {
          _gCouplingOptimizationFirst = value;
          if (_gCouplingOptimizationFirst > _maxCoupling)
          {
            value = (byte)MaxCoupling;
            _gCouplingOptimizationFirst = (byte)MaxCoupling;
          }
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 6, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GCouplingOptimizationFirst");
        }
      }
    }

    /// <summary>
    /// Blue counterpart with the same clamp to the coupling limit before writing bits 7..0 of
    /// position 6.
    /// </summary>
    public byte BCouplingOptimizationFirst
    {
      get => _bCouplingOptimizationFirst;
      set
      {
        if (_bCouplingOptimizationFirst != value)
        {
          _bCouplingOptimizationFirst = value;
          if (_bCouplingOptimizationFirst > _maxCoupling)
          {
            value = (byte)MaxCoupling;
            _bCouplingOptimizationFirst = (byte)MaxCoupling;
          }
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 6, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BCouplingOptimizationFirst");
        }
      }
    }

    /// <summary>
    /// Enable flag at bit 5 of position 22, sent only on change.
    /// </summary>
    public bool RCouplingOptimizationSecondEnable
    {
      get => _rCouplingOptimizationSecondEnable;
      set
      {
        if (_rCouplingOptimizationSecondEnable != value)
        {
          _rCouplingOptimizationSecondEnable = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 22, RGBType = RGBType.Red, StartBitIndex = 5, EndBitIndex = 5, Value = value ? 0x01 : 0x00 });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RCouplingOptimizationSecondEnable");
        }
      }
    }

    /// <summary>
    /// Green enable flag at bit 5 of position 22.
    /// </summary>
    public bool GCouplingOptimizationSecondEnable
    {
      get => _gCouplingOptimizationSecondEnable;
      set
      {
        if (_gCouplingOptimizationSecondEnable != value)
        {
          _gCouplingOptimizationSecondEnable = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 22, RGBType = RGBType.Green, StartBitIndex = 5, EndBitIndex = 5, Value = value ? 0x01 : 0x00 });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GCouplingOptimizationSecondEnable");
        }
      }
    }

    /// <summary>
    /// Blue enable flag at bit 5 of position 22.
    /// </summary>
    public bool BCouplingOptimizationSecondEnable
    {
      get => _bCouplingOptimizationSecondEnable;
      set
      {
        if (_bCouplingOptimizationSecondEnable != value)
        {
          _bCouplingOptimizationSecondEnable = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 22, RGBType = RGBType.Blue, StartBitIndex = 5, EndBitIndex = 5, Value = value ? 0x01 : 0x00 });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BCouplingOptimizationSecondEnable");
        }
      }
    }

    /// <summary>
    /// Written unchanged to bits 4..0 of position 23, whose bit 6 holds the shared
    /// CouplingEnhancedMode flag.
    /// </summary>
    public byte RCouplingOptimizationSecond
    {
      get => _rCouplingOptimizationSecond;
      set
      {
        if (_rCouplingOptimizationSecond != value)
        {
          _rCouplingOptimizationSecond = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 23, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RCouplingOptimizationSecond");
        }
      }
    }

    /// <summary>
    /// Green counterpart, in bits 4..0 of position 23.
    /// </summary>
    public byte GCouplingOptimizationSecond
    {
      get => _gCouplingOptimizationSecond;
      set
      {
        if (_gCouplingOptimizationSecond != value)
        {
          _gCouplingOptimizationSecond = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 23, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GCouplingOptimizationSecond");
        }
      }
    }

    /// <summary>
    /// Blue counterpart, in bits 4..0 of position 23.
    /// </summary>
    public byte BCouplingOptimizationSecond
    {
      get => _bCouplingOptimizationSecond;
      set
      {
        if (_bCouplingOptimizationSecond != value)
        {
          _bCouplingOptimizationSecond = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 23, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 0, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BCouplingOptimizationSecond");
        }
      }
    }

    /// <summary>
    /// Flag at bit 1 of position 25, sent only on change.
    /// </summary>
    public bool RCouplingOptimizationSecondEnhace
    {
      get => _rCouplingOptimizationSecondEnhace;
      set
      {
        if (_rCouplingOptimizationSecondEnhace != value)
        {
          _rCouplingOptimizationSecondEnhace = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.Red, StartBitIndex = 1, EndBitIndex = 1, Value = value ? 0x01 : 0x00 });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RCouplingOptimizationSecondEnhace");
        }
      }
    }

    /// <summary>
    /// Green flag at bit 1 of position 25.
    /// </summary>
    public bool GCouplingOptimizationSecondEnhace
    {
      get => _gCouplingOptimizationSecondEnhace;
      set
      {
        if (_gCouplingOptimizationSecondEnhace != value)
        {
          _gCouplingOptimizationSecondEnhace = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.Green, StartBitIndex = 1, EndBitIndex = 1, Value = value ? 0x01 : 0x00 });
          UCPropertyNotify?.Invoke(model);
          RaisePropertyChanged("GCouplingOptimizationSecondEnhace");
        }
      }
    }

    /// <summary>
    /// Blue flag at bit 1 of position 25. It uses an early return instead of a wrapping if, with
    /// the same effect.
    /// </summary>
    public bool BCouplingOptimizationSecondEnhace
    {
      get => _bCouplingOptimizationSecondEnhace;
      set
      {
        if (_bCouplingOptimizationSecondEnhace == value)
          return;
        _bCouplingOptimizationSecondEnhace = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 25, RGBType = RGBType.Blue, StartBitIndex = 1, EndBitIndex = 1, Value = value ? 0x01 : 0x00 });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("BCouplingOptimizationSecondEnhace");
      }
    }

    /// <summary>
    /// The UI level 1..8 is converted by SlowlyOpenUIValueToRegValue before going into bits 7..5 of
    /// position 20. That byte also carries the knee voltage in bits 3..2.
    /// </summary>
    public byte RSlowlyOpen
    {
      get => _rSlowlyOpen;
      set
      {
        if (value != _rSlowlyOpen)
        {
          _rSlowlyOpen = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 20, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 5, Value = SlowlyOpenUIValueToRegValue(value) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RSlowlyOpen");
        }
      }
    }

    /// <summary>
    /// Green counterpart, converted the same way into bits 7..5 of position 20.
    /// </summary>
    public byte GSlowlyOpen
    {
      get => _gSlowlyOpen;
      set
      {
        if (value != _gSlowlyOpen)
        {
          _gSlowlyOpen = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 20, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 5, Value = SlowlyOpenUIValueToRegValue(value) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GSlowlyOpen");
        }
      }
    }

    /// <summary>
    /// Blue counterpart, converted the same way into bits 7..5 of position 20.
    /// </summary>
    public byte BSlowlyOpen
    {
      get => _bSlowlyOpen;
      set
      {
        if (value != _bSlowlyOpen)
        {
          _bSlowlyOpen = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 20, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 5, Value = SlowlyOpenUIValueToRegValue(value) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BSlowlyOpen");
        }
      }
    }

    /// <summary>
    /// Replacing the collection raises PropertyChanged but does not touch the selected index.
    /// </summary>
    public ObservableCollection<string> RKneeVoltageItemList
    {
      get { return _rKneeVoltageItemList; }
      set
      {
        _rKneeVoltageItemList = value;
        RaisePropertyChanged("RKneeVoltageItemList");
      }
    }

    /// <summary>
    /// The selected index is masked to two bits and sent to bits 3..2 of position 20, red byte. The
    /// field keeps the unmasked value.
    /// </summary>
    public int SelectedRKneeVoltage
    {
      get => _selectedRKneeVoltage;
      set
      {
        if (value != _selectedRKneeVoltage)
        {
          _selectedRKneeVoltage = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 20, RGBType = RGBType.Red, StartBitIndex = 3, EndBitIndex = 2, Value = (byte)(value & 3) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("SelectedRKneeVoltage");
        }
      }
    }

    public ObservableCollection<string> GKneeVoltageItemList
    {
      get { return _gKneeVoltageItemList; }
      set
      {
        _gKneeVoltageItemList = value;
        RaisePropertyChanged("GKneeVoltageItemList"); ;
      }
    }

    /// <summary>
    /// Green knee voltage, masked to two bits for bits 3..2 of position 20.
    /// </summary>
    public int SelectedGKneeVoltage
    {
      get => _selectedGKneeVoltage;
      set
      {
        if (value != _selectedGKneeVoltage)
        {
          _selectedGKneeVoltage = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 20, RGBType = RGBType.Green, StartBitIndex = 3, EndBitIndex = 2, Value = (byte)(value & 3) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("SelectedGKneeVoltage");
        }
      }
    }

    public ObservableCollection<string> BKneeVoltageItemList
    {
      get { return _bKneeVoltageItemList; }
      set
      {
        _bKneeVoltageItemList = value;
        RaisePropertyChanged("BKneeVoltageItemList"); ;
      }
    }

    /// <summary>
    /// Blue knee voltage, masked to two bits for bits 3..2 of position 20.
    /// </summary>
    public int SelectedBKneeVoltage
    {
      get => _selectedBKneeVoltage;
      set
      {
        if (value != _selectedBKneeVoltage)
        {
          _selectedBKneeVoltage = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 20, RGBType = RGBType.Blue, StartBitIndex = 3, EndBitIndex = 2, Value = (byte)(value & 3) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("SelectedBKneeVoltage");
        }
      }
    }

    /// <summary>
    /// Flag at bit 1 of position 27. There is no equality check, so it is resent on every
    /// assignment, including each register reload.
    /// </summary>
    public bool RGradientoptimizationEnable
    {
      get => _rGradientoptimizationEnable;
      set
      {
        _rGradientoptimizationEnable = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.Red, StartBitIndex = 1, EndBitIndex = 1, Value = (byte)(value ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("RGradientoptimizationEnable");
      }
    }

    /// <summary>
    /// Green flag at bit 1 of position 27, resent on every assignment.
    /// </summary>
    public bool GGradientoptimizationEnable
    {
      get => _gGradientoptimizationEnable;
      set
      {
        _gGradientoptimizationEnable = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.Green, StartBitIndex = 1, EndBitIndex = 1, Value = (byte)(value ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("GGradientoptimizationEnable");
      }
    }

    /// <summary>
    /// Blue flag at bit 1 of position 27, resent on every assignment.
    /// </summary>
    public bool BGradientoptimizationEnable
    {
      get => _bGradientoptimizationEnable;
      set
      {
        _bGradientoptimizationEnable = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.Blue, StartBitIndex = 1, EndBitIndex = 1, Value = (byte)(value ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("BGradientoptimizationEnable");
      }
    }

    /// <summary>
    /// Flag at bit 0 of position 27, resent on every assignment.
    /// </summary>
    public bool RGradientoptimizationEnhance
    {
      get => _rGradientoptimizationEnhance;
      set
      {
        _rGradientoptimizationEnhance = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.Red, StartBitIndex = 0, EndBitIndex = 0, Value = (byte)(value ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("RGradientoptimizationEnhance");
      }
    }

    /// <summary>
    /// Green flag at bit 0 of position 27.
    /// </summary>
    public bool GGradientoptimizationEnhance
    {
      get => _gGradientoptimizationEnhance;
      set
      {
        _gGradientoptimizationEnhance = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.Green, StartBitIndex = 0, EndBitIndex = 0, Value = (byte)(value ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("GGradientoptimizationEnhance");
      }
    }

    /// <summary>
    /// Blue flag at bit 0 of position 27.
    /// </summary>
    public bool BGradientoptimizationEnhance
    {
      get => _bGradientoptimizationEnhance;
      set
      {
        _bGradientoptimizationEnhance = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 27, RGBType = RGBType.Blue, StartBitIndex = 0, EndBitIndex = 0, Value = (byte)(value ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("BGradientoptimizationEnhance");
      }
    }

    public ObservableCollection<string> RBlackScreenEnergyList
    {
      get { return _rBlackScreenEnergyList; }
      set
      {
        _rBlackScreenEnergyList = value;
        RaisePropertyChanged("RBlackScreenEnergyList");
      }
    }

    /// <summary>
    /// Each mode writes three bits in one notification. Mode 0 clears bits 2 and 4 of position 13
    /// and bit 7 of position 26. Mode 1 sets the two position-13 bits and clears bit 7. Mode 2 sets
    /// all three. Any other non-zero index behaves like mode 1.
    /// </summary>
    public int RSelectedEnergyMode
    {
      get => _rSelectedEnergyMode;
      set
      {
        if (_rSelectedEnergyMode == value) return;
        _rSelectedEnergyMode = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.Red, StartBitIndex = 2, EndBitIndex = 2, Value = (byte)(value == 0 ? 0x00 : 0x01) });
        model.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.Red, StartBitIndex = 4, EndBitIndex = 4, Value = (byte)(value == 0 ? 0x00 : 0x01) });
        model.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 7, Value = (byte)(value == 2 ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("RSelectedEnergyMode");
      }
    }

    public ObservableCollection<string> GBlackScreenEnergyList
    {
      get { return _gBlackScreenEnergyList; }
      set
      {
        _gBlackScreenEnergyList = value;
        RaisePropertyChanged("GBlackScreenEnergyList");
      }
    }

    /// <summary>
    /// Green energy mode, with the same three-bit pattern as RSelectedEnergyMode.
    /// </summary>
    public int GSelectedEnergyMode
    {
      get => _gSelectedEnergyMode;
      set
      {
        if (_gSelectedEnergyMode == value) return;
        _gSelectedEnergyMode = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.Green, StartBitIndex = 2, EndBitIndex = 2, Value = (byte)(value == 0 ? 0x00 : 0x01) });
        model.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.Green, StartBitIndex = 4, EndBitIndex = 4, Value = (byte)(value == 0 ? 0x00 : 0x01) });
        model.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 7, Value = (byte)(value == 2 ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("GSelectedEnergyMode");
      }
    }

    public ObservableCollection<string> BBlackScreenEnergyList
    {
      get { return _bBlackScreenEnergyList; }
      set
      {
        _bBlackScreenEnergyList = value;
        RaisePropertyChanged("BBlackScreenEnergyList");
      }
    }

    /// <summary>
    /// Blue energy mode, with the same three-bit pattern as RSelectedEnergyMode.
    /// </summary>
    public int BSelectedEnergyMode
    {
      get => _bSelectedEnergyMode;
      set
      {
        if (_bSelectedEnergyMode == value) return;
        _bSelectedEnergyMode = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.Blue, StartBitIndex = 2, EndBitIndex = 2, Value = (byte)(value == 0 ? 0x00 : 0x01) });
        model.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.Blue, StartBitIndex = 4, EndBitIndex = 4, Value = (byte)(value == 0 ? 0x00 : 0x01) });
        model.Add(new UCPropertyNotifyModel() { Index = 26, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 7, Value = (byte)(value == 2 ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("BSelectedEnergyMode");
      }
    }

    public ObservableCollection<string> DisplayModeList
    {
      get { return _displayModeList; }
      set
      {
        _displayModeList = value;
        RaisePropertyChanged("DisplayModeList");
      }
    }

    /// <summary>
    /// The selected index goes straight into bit 3 of position 13 in the non-colour (Other) slot,
    /// so index 0 clears the bit and index 1 sets it.
    /// </summary>
    public int SelectedDisplayMode
    {
      get => _selectedDisplayMode;
      set
      {
        if (value != _selectedDisplayMode)
        {
          _selectedDisplayMode = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 13, RGBType = RGBType.Other, StartBitIndex = 3, EndBitIndex = 3, Value = (byte)value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("SelectedDisplayMode");
        }
      }
    }

    /// <summary>
    /// One flag mirrored into bit 7 of positions 2, 3, 11 and 12 at once. There is no equality
    /// check, and SetUCPropertyValue reads it from each of those positions, so the last of them
    /// processed decides the final value.
    /// </summary>
    public bool TestGainEnable
    {
      get => _testGainEnable;
      set
      {
        _testGainEnable = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 2, RGBType = RGBType.Other, StartBitIndex = 7, EndBitIndex = 7, Value = (byte)(value ? 0x01 : 0x00) });
        model.Add(new UCPropertyNotifyModel() { Index = 3, RGBType = RGBType.Other, StartBitIndex = 7, EndBitIndex = 7, Value = (byte)(value ? 0x01 : 0x00) });
        model.Add(new UCPropertyNotifyModel() { Index = 11, RGBType = RGBType.Other, StartBitIndex = 7, EndBitIndex = 7, Value = (byte)(value ? 0x01 : 0x00) });
        model.Add(new UCPropertyNotifyModel() { Index = 12, RGBType = RGBType.Other, StartBitIndex = 7, EndBitIndex = 7, Value = (byte)(value ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("TestGainEnable");
      }
    }

    /// <summary>
    /// Single flag at bit 6 of position 23, sent through the Other slot. It is read back from the
    /// red byte only.
    /// </summary>
    public bool CouplingEnhancedMode
    {
      get => _couplingEnhancedMode;
      set
      {
        _couplingEnhancedMode = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 23, RGBType = RGBType.Other, StartBitIndex = 6, EndBitIndex = 6, Value = (byte)(value ? 0x01 : 0x00) });
        UCPropertyNotify?.Invoke(model);

        RaisePropertyChanged("CouplingEnhancedMode");
      }
    }
    /// <summary>
    /// Flag at bit 1 of position 16, Other slot. OnUnSetConfig also reads it to choose the bytes it
    /// sends.
    /// </summary>
    public bool FailureLEDEliminationEn
    {
      get => _failureLEDEliminationEn;
      set
      {
        if (_failureLEDEliminationEn != value)
        {
          _failureLEDEliminationEn = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 16, RGBType = RGBType.Other, StartBitIndex = 1, EndBitIndex = 1, Value = (byte)(value ? 0x01 : 0x00) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("FailureLEDEliminationEn");

          // The receiver card copy is updated only after the register write and notification, only
          // when the value changed, and only if a card was available at construction.
          if (_reciverCard != null)
          {
            _reciverCard.Scanboard02Info.IsCommonStarSwipPoint = _failureLEDEliminationEn;
          }
        }
      }
    }
    /// <summary>
    /// UI gain step 0..171, converted by CurrentGainToRegValue into bits 7..0 of position 19, red
    /// byte.
    /// </summary>
    public ushort RCurrentGain
    {
      get { return _rCurrentGain; }
      set
      {
        if (value != _rCurrentGain)
        {
          _rCurrentGain = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 19, RGBType = RGBType.Red, StartBitIndex = 7, EndBitIndex = 0, Value = CurrentGainToRegValue(value) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RCurrentGain");

          // With sync on, the other two channels are set to the same value. Their setters sync
          // back, but the channel already holding the value hits the equality check and returns,
          // so the recursion ends. Each channel is written once.
          if (SynAdjustEnable)
          {
            GCurrentGain = value;
            BCurrentGain = value;
          }
        }
      }
    }

    /// <summary>
    /// Green gain, with the same conversion and the same sync-back behaviour as RCurrentGain.
    /// </summary>
    public ushort GCurrentGain
    {
      get { return _gCurrentGain; }
      set
      {
        if (value != _gCurrentGain)
        {
          _gCurrentGain = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 19, RGBType = RGBType.Green, StartBitIndex = 7, EndBitIndex = 0, Value = CurrentGainToRegValue(value) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GCurrentGain");

          if (SynAdjustEnable)
          {
            RCurrentGain = value;
            BCurrentGain = value;
          }
        }
      }
    }

    /// <summary>
    /// Blue gain, with the same conversion and the same sync-back behaviour as RCurrentGain.
    /// </summary>
    public ushort BCurrentGain
    {
      get { return _bCurrentGain; }
      set
      {
        if (value != _bCurrentGain)
        {
          _bCurrentGain = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 19, RGBType = RGBType.Blue, StartBitIndex = 7, EndBitIndex = 0, Value = CurrentGainToRegValue(value) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BCurrentGain");

          if (SynAdjustEnable)
          {
            RCurrentGain = value;
            GCurrentGain = value;
          }
        }
      }
    }

    /// <summary>
    /// Stored as bit 0 of position 0's V word, next to the error-gain sync flag in bit 1.
    /// </summary>
    public bool SynAdjustEnable
    {
      get { return synAdjustEnable; }
      set
      {
        if (value != synAdjustEnable)
        {
          synAdjustEnable = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 0, RGBType = RGBType.V, StartBitIndex = 0, EndBitIndex = 0, Value = (byte)(value ? 0x01 : 0x00) });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("SynAdjustEnable");
        }
      }
    }

    /// <summary>
    /// Raw error gain for red. Besides the register notification, it writes the same bits straight
    /// into the receiver card's ChipRegisterGroups[2], so it needs _reciverCard to be set with at
    /// least three groups.
    /// </summary>
    public byte RCurrentGainErr
    {
      get { return _rCurrentGainErr; }
      set
      {
        if (value != _rCurrentGainErr)
        {
          _rCurrentGainErr = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          // The error gains live in the V word of indexes 2, 3 and 4 (R, G, B), bits 15..8, and
          // not in the per-colour bytes. That is why RGBType.V is used.
          model.Add(new UCPropertyNotifyModel() { Index = 2, RGBType = RGBType.V, StartBitIndex = 15, EndBitIndex = 8, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("RCurrentGainErr");

          // Updates only bits 15..8 of the card's VRed word and keeps its other bits.
          _reciverCard.ConstData.ChipRegisterGroups[2].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[2].VRed, 15, 8, value);
          // With error sync on, G and B follow. As with the current gains, the equality checks
          // stop the mutual calls once all three hold the value.
          if (SynAdjustEnableErr)
          {
            GCurrentGainErr = value;
            BCurrentGainErr = value;
          }
        }
      }
    }

    /// <summary>
    /// Green error gain, in the V word of position 3 and the card's ChipRegisterGroups[3].
    /// </summary>
    public byte GCurrentGainErr
    {
      get { return _gCurrentGainErr; }
      set
      {
        if (value != _gCurrentGainErr)
        {
          _gCurrentGainErr = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 3, RGBType = RGBType.V, StartBitIndex = 15, EndBitIndex = 8, Value = (byte)value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("GCurrentGainErr");

          _reciverCard.ConstData.ChipRegisterGroups[3].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[3].VRed, 15, 8, value);
          if (SynAdjustEnableErr)
          {
            RCurrentGainErr = value;
            BCurrentGainErr = value;
          }
        }
      }
    }

    /// <summary>
    /// Blue error gain, in the V word of position 4 and the card's ChipRegisterGroups[4].
    /// </summary>
    public byte BCurrentGainErr
    {
      get { return _bCurrentGainErr; }
      set
      {
        if (value != _bCurrentGainErr)
        {
          _bCurrentGainErr = value;
          List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
          model.Add(new UCPropertyNotifyModel() { Index = 4, RGBType = RGBType.V, StartBitIndex = 15, EndBitIndex = 8, Value = value });
          UCPropertyNotify?.Invoke(model);

          RaisePropertyChanged("BCurrentGainErr");

          _reciverCard.ConstData.ChipRegisterGroups[4].VRed = UIntOperation.SetBitsValue(_reciverCard.ConstData.ChipRegisterGroups[4].VRed, 15, 8, value);
          if (SynAdjustEnableErr)
          {
            RCurrentGainErr = value;
            GCurrentGainErr = value;
          }
        }
      }
    }

    /// <summary>
    /// Bit 1 of position 0's V word. There is no equality check, so each assignment, including the
    /// propagation from SetUCPropertyValue to sibling view models, resends the write.
    /// </summary>
    public bool SynAdjustEnableErr
    {
      get { return _synAdjustEnableErr; }
      set
      {
        _synAdjustEnableErr = value;
        List<UCPropertyNotifyModel> model = new List<UCPropertyNotifyModel>();
        model.Add(new UCPropertyNotifyModel() { Index = 0, RGBType = RGBType.V, StartBitIndex = 1, EndBitIndex = 1, Value = value ? 0x01 : 0x00 });
        UCPropertyNotify?.Invoke(model);
        RaisePropertyChanged("SynAdjustEnableErr");
      }
    }

    /// <summary>
    /// Builds the gain table and the option lists before any register is loaded, so bindings have
    /// items from the start. RegisterList stays null until SetAllRegisterToNormalMode is called.
    /// </summary>
    public UC_ICND2165_ND_ExtendViewModel()
    {
      if (CurrentGainStepInfo2 == null)
      {
        CurrentGainStepInfo2 = CreateDefineCurrentGainStepInfo();
      }

      InitKneeVoltageItemList();
      InitBlackScreenModeList();
      InitDisplayModeList();

      // Removing before adding keeps at most one subscription of this instance's handler.
      ConstValue.SwitchLanguage -= UpdateLanguage;
      ConstValue.SwitchLanguage += UpdateLanguage;
    }

    /// <summary>
    /// Drops the same references as ClearReferences when the object is finalized.
    /// </summary>
    ~UC_ICND2165_ND_ExtendViewModel()
    {
      RegisterList = null;
      UCPropertyNotify = null;
      ListTransfer = null;
      ConstValue.SwitchLanguage -= UpdateLanguage;
    }

    /// <summary> 清除引用 </summary>
    public void ClearReferences()
    {
      // After this call, setters still update fields but no longer forward writes, and
      // SetUCPropertyValue returns immediately because RegisterList is null.
      RegisterList = null;
      UCPropertyNotify = null;
      ListTransfer = null;
      ConstValue.SwitchLanguage -= UpdateLanguage;
    }

    /// <summary>
    ///  更新界面语言
    /// </summary>
    private void UpdateLanguage()
    {
      // The selections are saved because Init... replaces the collections with newly translated
      // strings.
      int mRSEnergyMode = RSelectedEnergyMode;
      int mGSEnergyMode = GSelectedEnergyMode;
      int mBSEnergyMode = BSelectedEnergyMode;
      int selectedDisplayMode = SelectedDisplayMode;
      // The knee-voltage lists hold plain digits, so only these two groups of lists are rebuilt.
      InitBlackScreenModeList();
      InitDisplayModeList();

      // Restoring goes through the guarded setters. If the binding changed a selection while its
      // list was swapped, the saved mode is written again through UCPropertyNotify; otherwise the
      // assignment does nothing.
      RSelectedEnergyMode = mRSEnergyMode;
      GSelectedEnergyMode = mGSEnergyMode;
      BSelectedEnergyMode = mBSEnergyMode;
      SelectedDisplayMode = selectedDisplayMode;
    }

    /// <summary>
    /// 勾选去亮点
    /// </summary>
    public RelayCommand BtnSettingConfig
    {
      get
      {
        // Created once on first access and reused for later bindings.
        if (_btnSettingConfig == null)
        {
          _btnSettingConfig = new RelayCommand(() =>
          {
            // Passes the result of ChipHelper.GetBadPoint() to the helper, with null as the second
            // argument.
            _getBadPointHelper.OnButtonSetConfig(ChipHelper.GetBadPoint(), null);
          }, false);
        }
        return _btnSettingConfig;
      }
    }

    public RelayCommand ClickFailureLEDEliminationEn
    {
      get
      {
        if (_clickFailureLEDEliminationEn == null)
        {
          // Sends the current FailureLEDEliminationEn state and the register groups to the scan
          // board.
          _clickFailureLEDEliminationEn = new RelayCommand(() =>
          {
            OnUnSetConfig();
          }, false);
        }
        return _clickFailureLEDEliminationEn;
      }
    }

    /// <summary> 恢复默认值 </summary>
    public RelayCommand BtnSettingDefault
    {
      get
      {
        if (_btnSettingDefault == null)
        {
          _btnSettingDefault = new RelayCommand(() =>
          {
            // Resets the currently loaded RegisterList in place. An empty or null list only logs
            // and returns.
            SetRegisterDefaultValue(RegisterList);
          }, false);
        }
        return _btnSettingDefault;
      }
    }

    /// <summary>
    /// 设置UI属性值
    /// </summary>
    /// <param name="register"></param>
    public void SetUCPropertyValue(Register register)
    {
      // Does nothing until RegisterList has been loaded, and ignores a null register.
      if (RegisterList == null || register == null)
        return;
      if (register.Index < 1)
      {
        return;
      }
      // Converts the one-based register Index to the zero-based position used by the switch and by
      // every setter. For example, a register with Index 22 lands in case 21 and updates the
      // shadow levels.
      int res_index = register.Index - 1;
      // Refreshes the coupling limit from register 5 before decoding, so case 6 clamps against the
      // current value.
      MaxCoupling = (int)UIntOperation.GetBitsValue(RegisterList[5].R, 7, 0);
      switch (res_index)
      {
        case 0:
          // Position 0 carries only the two sync flags in its V word. Bit 0 is for the current
          // gains and bit 1 is for the error gains.
          SynAdjustEnable = (UIntOperation.GetBitsValue(register.V, 0, 0) != 0);
          SynAdjustEnableErr = (UIntOperation.GetBitsValue(register.V, 1, 1) != 0);
          // Pushes the error-sync flag to every sibling view model. Each cast requires the
          // control's DataContext to be this view model type.
          if (ListTransfer != null)
          {
            for (int i = 0; i < ListTransfer.Count; i++)
            {
              var ctrl = ListTransfer[i].UC_Resister;
              var vm = (UC_ICND2165_ND_ExtendViewModel)ctrl.DataContext;
              vm.SynAdjustEnableErr = SynAdjustEnableErr;
            }
          }
          break;
        case 2:
          // Positions 2, 3, 11 and 12 each carry a copy of the test-gain flag in R bit 7. Every
          // one of these cases reassigns the property, which rewrites all four copies.
          TestGainEnable = (UIntOperation.GetBitsValue(register.R, 7, 7) != 0);
          // The error gain is read from V bits 15..8. When SynAdjustEnableErr is on, the setter
          // copies it to G and B, so with positions 2, 3 and 4 loaded in order, the value from
          // position 4 ends up in all three.
          RCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 15, 8);
          if (ListTransfer != null)
          {
            for (int i = 0; i < ListTransfer.Count; i++)
            {
              var ctrl = ListTransfer[i].UC_Resister;
              var vm = (UC_ICND2165_ND_ExtendViewModel)ctrl.DataContext;
              vm.RCurrentGainErr = RCurrentGainErr;
            }
          }
          break;
        case 3:
          TestGainEnable = (UIntOperation.GetBitsValue(register.R, 7, 7) != 0);
          GCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 15, 8);
          if (ListTransfer != null)
          {
            for (int i = 0; i < ListTransfer.Count; i++)
            {
              var ctrl = ListTransfer[i].UC_Resister;
              var vm = (UC_ICND2165_ND_ExtendViewModel)ctrl.DataContext;
              vm.GCurrentGainErr = GCurrentGainErr;
            }
          }
          break;
        case 4:
          // Unlike positions 2 and 3, position 4 does not update TestGainEnable.
          BCurrentGainErr = (byte)UIntOperation.GetBitsValue(register.V, 15, 8);
          if (ListTransfer != null)
          {
            for (int i = 0; i < ListTransfer.Count; i++)
            {
              var ctrl = ListTransfer[i].UC_Resister;
              var vm = (UC_ICND2165_ND_ExtendViewModel)ctrl.DataContext;
              vm.BCurrentGainErr = BCurrentGainErr;
            }
          }
          break;
        case 6:
          // These values pass through the CouplingOptimizationFirst setters, so a stored value
          // above the limit in register 5 is clamped and written back clamped.
          RCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.R, 7, 0);
          GCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.G, 7, 0);
          BCouplingOptimizationFirst = (byte)UIntOperation.GetBitsValue(register.B, 7, 0);
          break;
        case 7:
          RShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
          GShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
          BShadowEliminationTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
          break;
        case 8:
          RLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
          GLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
          BLowGrayFirstLineDarkCompsentionTime = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
          break;
        case 9:
          RLowAshColorCompensationEnhance = UIntOperation.GetBitsValue(register.R, 4, 4) != 0;
          GLowAshColorCompensationEnhance = UIntOperation.GetBitsValue(register.G, 4, 4) != 0;
          BLowAshColorCompensationEnhance = UIntOperation.GetBitsValue(register.B, 4, 4) != 0;
          break;
        case 10:
          // Reverses the uniformity mapping: raw 7 becomes 4, other values are halved with integer
          // division. Raw 6 gives 3, raw 5 gives 2, and raw 1 gives 0.
          RLowAshUniformity = (byte)(UIntOperation.GetBitsValue(register.R, 7, 5) == 7 ? 4 : UIntOperation.GetBitsValue(register.R, 7, 5) / 2);
          GLowAshUniformity = (byte)(UIntOperation.GetBitsValue(register.G, 7, 5) == 7 ? 4 : UIntOperation.GetBitsValue(register.G, 7, 5) / 2);
          BLowAshUniformity = (byte)(UIntOperation.GetBitsValue(register.B, 7, 5) == 7 ? 4 : UIntOperation.GetBitsValue(register.B, 7, 5) / 2);
          break;
        case 11:
          // These two positions carry only the test-gain flag that this panel shows.
          TestGainEnable = (UIntOperation.GetBitsValue(register.R, 7, 7) != 0);
          break;
        case 12:
          TestGainEnable = (UIntOperation.GetBitsValue(register.R, 7, 7) != 0);
          break;
        case 13:
          // Only the display bit of position 13 is decoded here. Its energy-mode bits are read in
          // UpdateSaveingEnergyMode.
          SelectedDisplayMode = (byte)UIntOperation.GetBitsValue(register.R, 3, 3);
          break;
        case 16:
          // After decoding, the flag is copied to each sibling view model, whose setter also
          // updates the receiver card when the value changes.
          FailureLEDEliminationEn = (UIntOperation.GetBitsValue(register.R, 1, 1) != 0);
          if (ListTransfer != null)
          {
            for (int i = 0; i < ListTransfer.Count; i++)
            {
              var ctrl = ListTransfer[i].UC_Resister;
              var vm = (UC_ICND2165_ND_ExtendViewModel)ctrl.DataContext;
              vm.FailureLEDEliminationEn = FailureLEDEliminationEn;
            }
          }
          break;
        case 17:
          // Combines the new high bits from position 17 with the low bits already held. For
          // example, raw 2 with L = 5 gives 21, and the combined setter then writes only H,
          // because L is unchanged.
          RTheFirstSweepDarkCompensation = (byte)((byte)UIntOperation.GetBitsValue(register.R, 5, 4) << 3 | RTheFirstSweepDarkCompensationL);
          GTheFirstSweepDarkCompensation = (byte)((byte)UIntOperation.GetBitsValue(register.G, 5, 4) << 3 | GTheFirstSweepDarkCompensationL);
          BTheFirstSweepDarkCompensation = (byte)((byte)UIntOperation.GetBitsValue(register.B, 5, 4) << 3 | BTheFirstSweepDarkCompensationL);
          break;
        case 18:
          // Same combination in reverse: the held high part plus the new low bits from position 18
          // bits 7..5.
          RTheFirstSweepDarkCompensation = (byte)(RTheFirstSweepDarkCompensationH << 3 | (byte)UIntOperation.GetBitsValue(register.R, 7, 5));
          GTheFirstSweepDarkCompensation = (byte)(GTheFirstSweepDarkCompensationH << 3 | (byte)UIntOperation.GetBitsValue(register.G, 7, 5));
          BTheFirstSweepDarkCompensation = (byte)(BTheFirstSweepDarkCompensationH << 3 | (byte)UIntOperation.GetBitsValue(register.B, 7, 5));

          // Bits 4..3 of the same position 18 byte hold the slant tuning.
          RTheFirstLineSlantsDarkCompensationTuning = (byte)UIntOperation.GetBitsValue(register.R, 4, 3);
          GTheFirstLineSlantsDarkCompensationTuning = (byte)UIntOperation.GetBitsValue(register.G, 4, 3);
          BTheFirstLineSlantsDarkCompensationTuning = (byte)UIntOperation.GetBitsValue(register.B, 4, 3);
          break;
        case 19:
          // Raw gain codes are converted back to UI steps. If SynAdjustEnable is on, each
          // assignment syncs the others, so the blue value read last ends up in all three
          // channels.
          RCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.R, 7, 0));
          GCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.G, 7, 0));
          BCurrentGain = RegValueToCurrentGain((ushort)UIntOperation.GetBitsValue(register.B, 7, 0));
          break;
        case 20:
          // Bits 7..5 hold the slow-open code, and bits 3..2 of the same byte hold the knee
          // voltage.
          RSlowlyOpen = SlowlyOpenRegValueToUIValue((byte)UIntOperation.GetBitsValue(register.R, 7, 5));
          GSlowlyOpen = SlowlyOpenRegValueToUIValue((byte)UIntOperation.GetBitsValue(register.G, 7, 5));
          BSlowlyOpen = SlowlyOpenRegValueToUIValue((byte)UIntOperation.GetBitsValue(register.B, 7, 5));

          SelectedRKneeVoltage = (byte)UIntOperation.GetBitsValue(register.R, 3, 2);
          SelectedGKneeVoltage = (byte)UIntOperation.GetBitsValue(register.G, 3, 2);
          SelectedBKneeVoltage = (byte)UIntOperation.GetBitsValue(register.B, 3, 2);
          break;
        case 21:
          // Undoes the inversion: raw 21 becomes level 10.
          RShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.R, 4, 0));
          GShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.G, 4, 0));
          BShadowEliminationLevel = (byte)(31 - UIntOperation.GetBitsValue(register.B, 4, 0));
          break;
        case 22:
          RCouplingOptimizationSecondEnable = (UIntOperation.GetBitsValue(register.R, 5, 5) != 0);
          GCouplingOptimizationSecondEnable = (UIntOperation.GetBitsValue(register.G, 5, 5) != 0);
          BCouplingOptimizationSecondEnable = (UIntOperation.GetBitsValue(register.B, 5, 5) != 0);
          break;
        case 23:
          RCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.R, 4, 0);
          GCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.G, 4, 0);
          BCouplingOptimizationSecond = (byte)UIntOperation.GetBitsValue(register.B, 4, 0);
          // The enhanced-mode flag is taken from the red byte only.
          CouplingEnhancedMode = (UIntOperation.GetBitsValue(register.R, 6, 6) != 0);
          break;
        case 25:
          RCouplingOptimizationSecondEnhace = (UIntOperation.GetBitsValue(register.R, 1, 1) != 0);
          GCouplingOptimizationSecondEnhace = (UIntOperation.GetBitsValue(register.G, 1, 1) != 0);
          BCouplingOptimizationSecondEnhace = (UIntOperation.GetBitsValue(register.B, 1, 1) != 0);
          break;
        case 26:
          RLowAshColorCompensation = (byte)UIntOperation.GetBitsValue(register.R, 3, 0);
          GLowAshColorCompensation = (byte)UIntOperation.GetBitsValue(register.G, 3, 0);
          BLowAshColorCompensation = (byte)UIntOperation.GetBitsValue(register.B, 3, 0);
          break;
        case 27:
          RFirstLineDarkCompsentionTimeEnhance = (UIntOperation.GetBitsValue(register.R, 3, 3) != 0);
          GFirstLineDarkCompsentionTimeEnhance = (UIntOperation.GetBitsValue(register.G, 3, 3) != 0);
          BFirstLineDarkCompsentionTimeEnhance = (UIntOperation.GetBitsValue(register.B, 3, 3) != 0);
          // Position 27 packs three flags per colour: bit 3 is the dark-compensation time enhance,
          // bit 1 is gradient enable, and bit 0 is gradient enhance.
          RGradientoptimizationEnable = (UIntOperation.GetBitsValue(register.R, 1, 1) != 0);
          GGradientoptimizationEnable = (UIntOperation.GetBitsValue(register.G, 1, 1) != 0);
          BGradientoptimizationEnable = (UIntOperation.GetBitsValue(register.B, 1, 1) != 0);
          RGradientoptimizationEnhance = (UIntOperation.GetBitsValue(register.R, 0, 0) != 0);
          GGradientoptimizationEnhance = (UIntOperation.GetBitsValue(register.G, 0, 0) != 0);
          BGradientoptimizationEnhance = (UIntOperation.GetBitsValue(register.B, 0, 0) != 0);
          break;
      }
    }

    /// <summary>
    /// 从接收卡更新数据
    /// </summary>
    public void UpdateDataFromRecvcard()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Entry point for loading a whole register set. A null or empty list leaves the current state,
    /// including RegisterList, unchanged.
    /// </summary>
    public void SetAllRegisterToNormalMode(List<Register> registers)
    {
      if (registers == null || registers.Count <= 0)
        return;
      RegisterList = registers;
      // Energy modes come first because they span positions 13 and 26 and the per-register switch
      // does not decode them.
      UpdateSaveingEnergyMode(registers);
      foreach (var register in registers)
      {
        // Every decoded change also calls UCPropertyNotify, so loading echoes the values back as
        // writes. Properties without an equality check echo even unchanged values.
        SetUCPropertyValue(register);
      }
    }

    /// <summary>
    /// A null argument leaves both the cached info and the gains unchanged.
    /// </summary>
    public void SetGainInfo(GainInfo gainInfo)
    {
      if (gainInfo == null)
        return;
      _gainInfo = gainInfo;
      // The sync flag is applied before the gains, so the gain setters below already follow it.
      // With sync on and gains R 10, G 20, B 30, all three end at 30.
      SynAdjustEnable = _gainInfo.IsSynAdjust;
      RCurrentGain = (ushort)_gainInfo.RGain;
      GCurrentGain = (ushort)_gainInfo.GGain;
      BCurrentGain = (ushort)_gainInfo.BGain;
    }

    /// <summary>
    /// Returns the cached instance with the current gains copied in. A new object is created only
    /// the first time.
    /// </summary>
    public GainInfo GetGainInfo()
    {
      
      if (_gainInfo == null)
      {
        _gainInfo = new GainInfo();
      }
      _gainInfo.IsSynAdjust = SynAdjustEnable;
      _gainInfo.RGain = RCurrentGain;
      _gainInfo.GGain = GCurrentGain;
      _gainInfo.BGain = BCurrentGain;
      // 85 + 42 + 44 = 171, the highest gain step. It matches the last entry of the 172-step table
      // and the top result of RegValueToCurrentGain.
      _gainInfo.MaxGain = (uint)(85 + 42 + 44);
      _gainInfo.MinGain = 0;
      return _gainInfo;
    }
    #region 其他方法

    /// <summary>
    /// 设置寄存器UI节能模式
    /// </summary>
    /// <param name="regList"></param>
    private void UpdateSaveingEnergyMode(List<Register> regList)
    {
      // Needs at least 27 entries, because positions 13 and 26 are read. A shorter non-empty list
      // throws.
      if (regList == null || regList.Count <= 0)
      {
        return;
      }
      // Adds the three energy bits. A sum of 0 gives mode 0, 2 gives mode 1 and 3 gives mode 2,
      // matching what the setters write. A sum of 1 matches no mode and leaves the current
      // selection.
      var rmode = UIntOperation.GetBitsValue(regList[13].R, 2, 2) + UIntOperation.GetBitsValue(regList[13].R, 4, 4) + UIntOperation.GetBitsValue(regList[26].R, 7, 7);
      if (rmode == 2)
      {
        RSelectedEnergyMode = 1;
      }
      else if (rmode == 3)
      {
        RSelectedEnergyMode = 2;
      }
      else if (rmode == 0)
      {
        RSelectedEnergyMode = 0;
      }

      var gmode = UIntOperation.GetBitsValue(regList[13].G, 2, 2) + UIntOperation.GetBitsValue(regList[13].G, 4, 4) + UIntOperation.GetBitsValue(regList[26].G, 7, 7);
      if (gmode == 2)
      {
        GSelectedEnergyMode = 1;
      }
      else if (gmode == 3)
      {
        GSelectedEnergyMode = 2;
      }
      else if (gmode == 0)
      {
        GSelectedEnergyMode = 0;
      }

      var bmode = UIntOperation.GetBitsValue(regList[13].B, 2, 2) + UIntOperation.GetBitsValue(regList[13].B, 4, 4) + UIntOperation.GetBitsValue(regList[26].B, 7, 7);
      if (bmode == 2)
      {
        BSelectedEnergyMode = 1;
      }
      else if (bmode == 3)
      {
        BSelectedEnergyMode = 2;
      }
      else if (bmode == 0)
      {
        BSelectedEnergyMode = 0;
      }
    }

    /// <summary>
    /// 缓开值转换为下发值
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private byte SlowlyOpenUIValueToRegValue(byte value)
    {
      // Maps UI levels 1..4 to the even codes 0, 2, 4, 6 and levels 5..8 to the odd codes 1, 3, 5,
      // 7. Any other level falls through to the initial 1, the same code as level 5.
      byte ret = 1;
      switch (value)
      {
        case 8:
          ret = 0x07;
          break;
        case 7:
          ret = 0x05;
          break;
        case 6:
          ret = 0x03;
          break;
        case 5:
          ret = 0x01;
          break;
        case 4:
          ret = 0x06;
          break;
        case 3:
          ret = 0x04;
          break;
        case 2:
          ret = 0x02;
          break;
        case 1:
          ret = 0x00;
          break;
      }
      return ret;
    }

    /// <summary>
    /// 缓开值转换为ui显示值
    /// </summary>
    /// <param name="temp"></param>
    /// <returns></returns>
    private byte SlowlyOpenRegValueToUIValue(byte temp)
    {
      // Inverse of SlowlyOpenUIValueToRegValue. Code 6 gives level 4, and code 1 gives level 5.
      // Inputs outside 0..7 return 1.
      if (temp == 0x00)
        return 1;
      if (temp == 0x02)
        return 2;
      if (temp == 0x04)
        return 3;
      if (temp == 0x06)
        return 4;
      if (temp == 0x01)
        return 5;
      if (temp == 0x03)
        return 6;
      if (temp == 0x05)
        return 7;
      if (temp == 0x07)
        return 8;
      return 1;
    }

    /// <summary>
    /// Each channel gets its own collection with the entries "0" to "3", matching the two-bit field
    /// the selections are written to.
    /// </summary>
    private void InitKneeVoltageItemList()
    {
      RKneeVoltageItemList = new ObservableCollection<string>();
      GKneeVoltageItemList = new ObservableCollection<string>();
      BKneeVoltageItemList = new ObservableCollection<string>();
      for (int i = 0; i < 4; i++)
      {
        RKneeVoltageItemList.Add(i.ToString());
        GKneeVoltageItemList.Add(i.ToString());
        BKneeVoltageItemList.Add(i.ToString());
      }
    }

    private void InitBlackScreenModeList()
    {
      // Each channel gets its own collection instance with the same three localized names, in the
      // order of energy modes 0, 1 and 2.
      RBlackScreenEnergyList = new ObservableCollection<string>()
            {
                ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2")
            };
      GBlackScreenEnergyList = new ObservableCollection<string>
            {
               ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2")
            };
      BBlackScreenEnergyList = new ObservableCollection<string>
            {
               ModeBase.GetLangStrEx("效果优先","chip_EffectFirst"),
                ModeBase.GetLangStrEx("性能优先", "chip_EffectFirst1"),
                ModeBase.GetLangStrEx("节能优先", "chip_EffectFirst2")
            };
    }

    private void InitDisplayModeList()
    {
      // Entry order matches the value of bit 3 of position 13.
      DisplayModeList = new ObservableCollection<string>
            {
                ModeBase.GetLangStrEx("帧同步模式", "chip_EffectFirst3"),
                ModeBase.GetLangStrEx("去帧间隔模式", "chip_EffectFirst4")
            };
    }

    /// <summary>
    /// Builds 172 steps, one per UI gain value 0..171. Steps 0 to 85 rise linearly from 0.2205 by
    /// 0.00525 each, so step 85 is 0.66675.
    /// </summary>
    public CurrentGainStepInfo CreateDefineCurrentGainStepInfo()
    {
      CurrentGainStepInfo currentGainStepInfo = new CurrentGainStepInfo();
      currentGainStepInfo.TotalStep = 172;
      for (int i = 0; i < currentGainStepInfo.TotalStep; i++)
      {
        RegistorGainMapping gainMapping = new RegistorGainMapping();
        gainMapping.RegistorValue = i;
        if (i <= 85)
        {
          gainMapping.CurrentGain = 0.2205f + i * 0.00525f;
        }
        else
        {
          // Above step 85 the gain is (i - 43) * 0.0156. Here i + 84 is the register code from
          // CurrentGainToRegValue, so this equals (code - 127) * 0.0156. Step 86 gives 0.6708 and
          // step 171 gives 1.9968.
          gainMapping.CurrentGain = (i + 84 - 127) * 0.0156f;
        }
        currentGainStepInfo.GainStepMapping.Add(i, gainMapping);
      }
      return currentGainStepInfo;
    }

    /// <summary>
    /// Returns the table built in the constructor, or whatever was last assigned to
    /// CurrentGainStepInfo2.
    /// </summary>
    public CurrentGainStepInfo GetGainStepInfo()
    {
      return _CurrentGainStepInfo2;
    }
    /// <summary>
    /// Returns a new object each call, with all three channel levels set to 124.
    /// </summary>
    public DefaultGain GetDefaultGain()
    {
      DefaultGain defaultGain = new DefaultGain()
      {
        RLevel = 124,
        GLevel = 124,
        BLevel = 124
      };
      return defaultGain;
    }
    /// <summary> 当前增益值转换为寄存器配置值 </summary>
    private ushort CurrentGainToRegValue(ushort gain)
    {
      // Steps 0..85 map to codes 42..127, and steps 86..171 map to codes 170..255, skipping
      // 128..169. For example, 85 becomes 127 and 86 becomes 170.
      if (gain <= 85)
      {
        return (ushort)(gain + 42);
      }
      else
      {
        return (ushort)(gain + 84);
      }
    }

    /// <summary> 寄存器配置值转换为当前增益值 </summary>
    private ushort RegValueToCurrentGain(ushort regValue)
    {
      // Reverses CurrentGainToRegValue. Codes 42..127 give steps 0..85, and codes 170..255 give
      // steps 86..171. Codes 128..169 subtract 42 and give 86..127. Codes below 42 give 0, and
      // codes above 255 give 171.
      if (regValue <= 127 && regValue >= 42)
      {
        return (ushort)(regValue - 42);
      }
      else if (regValue >= 170 && regValue <= 255)
      {
        return (ushort)(regValue - 84);
      }
      else if (regValue > 255)
      {
        return (ushort)(171);
      }
      else if (regValue > 127 && regValue < 170)
      {
        return (ushort)(regValue - 42);
      }
      else
      {
        return 0;
      }
    }

    /// <summary>
    /// 勾选标准消光点
    /// </summary>
    private void OnUnSetConfig()
    {
      // Without an accessor nothing is sent. Only an error is logged.
      if (SendScanBoardParameters.Instance.Accessor == null)
      {
        LogHelper.WriteLog(new MsgInfo()
        {
          Caption = "SendScanBoardParameters.Instance.Accessor为空",
          Content = "Function = 勾选去坏点",
          ErrLevel = ErrLevel.Error
        });
        return;
      }
      // Takes the register groups of the chip currently selected on the shared receiver card. The
      // cast requires that chip to be a ChipAbstract of Chip_ICND2165_ND_Capability.
      List<RegisterModel> registerModels = ((ChipAbstract<Chip_ICND2165_ND_Capability>)CommonConstValue.Instance.ReceiverCardInstance.ChipList[CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex]).Register;
      for (int i = 0; i < registerModels.Count; i++)
      {
        List<Register> groupRegisters = registerModels[i].Registers;
        byte[] groupBytes = ChipCommon.Helper.ChipRegisterHelper.GetSpecialGroupBytes(groupRegisters);
        // Each group is packed and sent to its own address, spaced 0x2000 apart: group 0 to
        // 0x37000000, group 1 to 0x37002000, and so on. The results of these sends are not
        // checked.
        ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
        {
          ScanboardAddr = (uint)(0x37000000 + i * 0x2000),
          DataThree = groupBytes
        });
      }
      // Six fixed six-byte commands follow. Only the last byte of each varies: 0x02 when
      // FailureLEDEliminationEn is set and 0x00 otherwise.
      foreach (byte[] commandData in new List<byte[]> {
          new byte[6] { 0x80, 0, 0, 27, 253, (FailureLEDEliminationEn ? (byte)0x02 : (byte)0x00) },
          new byte[6] { 0x82, 0, 0, 27, 253, (FailureLEDEliminationEn ? (byte)0x02 : (byte)0x00) },
          new byte[6] { 0x84, 0, 0, 27, 253, (FailureLEDEliminationEn ? (byte)0x02 : (byte)0x00) },
          new byte[6] { 0, 15, 32, 55, 253, (FailureLEDEliminationEn ? (byte)0x02 : (byte)0x00) },
          new byte[6] { 2, 15, 32, 55, 253, (FailureLEDEliminationEn ? (byte)0x02 : (byte)0x00) },
          new byte[6] { 4, 15, 32, 55, 253, (FailureLEDEliminationEn ? (byte)0x02 : (byte)0x00) }
      })
      {
        // The first command that does not return Success stops the sequence. The remaining
        // commands and the final single-byte write are then skipped.
        if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
        {
          ScanboardAddr = 0x10000B5,
          DataThree = commandData
        }) != PackageResult.Success)
        {
          Splasher.Status = ModeBase.GetLangStrEx("发送失败，请检查设备连接状态！", "Device_SendFialPleaseLink");
          Splasher.Show(typeof(WaitWindow));
          // Keeps the failure splash visible for one second and blocks the calling thread for that
          // time.
          System.Threading.Thread.Sleep(1000);
          Splasher.Close();
          return;
        }
      }
      // Sent last, after all six commands succeeded. The byte is 0x55 when the flag is set and
      // 0x54 otherwise.
      ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new PackageRequestV3
      {
        ScanboardAddr = 0x20001A9,
        DataThree = new byte[1] { (FailureLEDEliminationEn ? (byte)0x55 : (byte)0x54) }
      });
    }

    /// <summary>
    /// 恢复默认值
    /// </summary>
    private void SetRegisterDefaultValue(List<Register> registers)
    {
      // Changes the registers in place. Both early exits only log at Normal level and show no
      // message.
      if (registers == null || registers.Count == 0)
      {
        LogHelper.WriteLog(new MsgInfo
        {
          Caption = "3065_ND芯片RegisterList为空",
          Content = "Function = OnRestoreDefault",
          ErrLevel = ErrLevel.Normal
        });
        return;
      }

      // The default register values come from the receiver card model for the driver chip type of
      // the first module in the cabinet.
      int mainChipModel = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType;
      ReceiverCard defaultReceiverCard = FourthChipLoader.GetFourthGenerationReceiverCard(ModuleChipTypeHelpher.Parse(mainChipModel));
      if (defaultReceiverCard == null)
      {
        LogHelper.WriteLog(new MsgInfo
        {
          Caption = "3065_ND芯片未拿到默认接收卡对象",
          Content = "Function = SetRegisterDefaultValue",
          ErrLevel = ErrLevel.Normal
        });
        return;
      }

      // The scan type of the same first module is written into position 0 further down.
      int mScanType = (int)CommonConstValue.Instance.ReceiverCardInstance.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;

      // Fields read here from positions 1 to 6 are saved so they survive the reset. They are
      // written back after the defaults are copied in.
      int mReg3Low = (int)UIntOperation.GetBitsValue(registers[3].R, 4, 0);
      int mReg2Low = (int)UIntOperation.GetBitsValue(registers[2].R, 4, 0);
      int mReg4Low = (int)UIntOperation.GetBitsValue(registers[4].R, 1, 0);
      int mCoupling_optimization_first_max = (int)UIntOperation.GetBitsValue(registers[5].R, 7, 0);
      int mReg1VValue = (int)UIntOperation.GetBitsValue(registers[1].V, 15, 0);
      int mReg2VBit1 = (int)UIntOperation.GetBitsValue(registers[2].V, 1, 1);
      int mReg5VLow = (int)UIntOperation.GetBitsValue(registers[5].V, 7, 0);
      int mReg5VHigh = (int)UIntOperation.GetBitsValue(registers[5].V, 15, 8);
      int mReg6VBit0 = (int)UIntOperation.GetBitsValue(registers[6].V, 0, 0);

      RegValueGroup[] defaultGroups = defaultReceiverCard.ConstData.ChipRegisterGroups;
      // Copies only as many groups as both sides have, so extra registers on either side keep
      // their values.
      int copyCount = Math.Min(registers.Count, defaultGroups.Length);
      for (int i = 0; i < copyCount; i++)
      {
        registers[i].R = defaultGroups[i].Red;
        registers[i].G = defaultGroups[i].Green;
        registers[i].B = defaultGroups[i].Blue;
        registers[i].V = defaultGroups[i].VRed;
      }

      // Writes the saved fields back through WriteRegisterHelper at the same positions and bit
      // ranges. Position 0 gets the scan type minus one, so scan type 16 is stored as 15.
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Other, 0, 5, 0, (uint)(byte)(mScanType - 1));
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Other, 3, 4, 0, (uint)(byte)mReg3Low);
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Other, 2, 4, 0, (uint)(byte)mReg2Low);
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Other, 4, 1, 0, (uint)(byte)mReg4Low);
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.Other, 5, 7, 0, (uint)(byte)mCoupling_optimization_first_max);
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 1, 15, 0, (uint)mReg1VValue);
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 2, 1, 1, (uint)(byte)mReg2VBit1);
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 5, 7, 0, (uint)(byte)mReg5VLow);
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 5, 15, 8, (uint)(byte)mReg5VHigh);
      ChipCommon.Helper.WriteRegisterHelper.WriteRegister(registers, RGBType.V, 6, 0, 0, (uint)(byte)mReg6VBit0);

      // Reloads the panel from the reset registers. This also calls UCPropertyNotify for every
      // property that changed.
      SetAllRegisterToNormalMode(registers);

      // The success message is shown once the registers are reset and the panel is reloaded.
      NovaMessageBox.Show(ModeBase.GetLangStrEx("恢复默认值成功!", "Chip_RestoreDefaultSuccess"), NovaMessageBoxImage.Success);
     
    }
    #endregion
  }
}

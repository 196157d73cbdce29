// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.DataResolve.User { }
namespace ChipCommon.ViewModels { }
namespace Common.Controls.MessageBox { }
namespace Common.Params.Log4Net.Interfaces { }
namespace Common.SmartSetting.Common.EventArgs { }
namespace Nova.PDLayer.Plugins.ChipCommon.DataResolve.Cbb { }
namespace Nova.PDLayer.Plugins.ChipsCommonData { }
namespace Nova.SILayer.HardwareWrapper.EntityDesc { }
namespace Nova.SILayer.Ports { }
namespace Nova.SampleFrameWork.UI.Wpf.UtilityClass { }
namespace UtilityProject { }

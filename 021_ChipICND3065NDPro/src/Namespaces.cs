// Namespaces the part's files name in a using line but take no type from.
namespace Chip_ICND3065_ND_Pro.Device { }
namespace ChipCommon.AbstractRegisterUnit { }
namespace ChipCommon.Abstracts { }
namespace ChipCommon.Enum { }
namespace Common.Attributes { }
namespace Nova.DMLayer.Object.ConstDefine { }
namespace Nova.DMLayer.Object.ScanBoard.ProtocolParam { }
namespace Nova.PDLayer.Plugins.ChipCommon.Enums { }
namespace Nova.PDLayer.Plugins.ChipCommon.ModuleInterface { }
namespace Nova.PDLayer.Plugins.ChipCommon.UserControlService { }
namespace Nova.PDLayer.Plugins.ChipCommon.Utilities { }
namespace Nova.PDLayer.Plugins.ChipCommonUI.Controls { }
namespace Nova.SampleFrameWork.UI.Wpf.Common { }
namespace SmartSetting { }

// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.AccessSupportBoard.Common { }
namespace ChipCommon.UIResource { }
namespace Nova.DMLayer.Object.CommonData { }
namespace Nova.PDLayer.Plugins.ChipCommon.Attributes { }
namespace Nova.PDLayer.Plugins.ChipCommon.IP.Parameters { }
namespace Nova.PDLayer.Plugins.ChipCommon.UIs { }
namespace ProtocalLibComomon.Package.Comomon { }
namespace SmartSetting.Service { }
namespace ThirdGenProtocolLib.Encode.ParamJson { }
namespace ThirdGenProtocolLib.Encode.SupportBoardParamJson { }
namespace ThirdGenProtocolLib.PackageDefinition { }

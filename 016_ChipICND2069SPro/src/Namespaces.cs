// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.Serialization { }
namespace Common.SmartSetting.Options { }
namespace Nova.PDLayer.Plugins.ChipCommonData.Helper { }
namespace Nova.SampleFrameWork.Common.Extends { }
namespace Nova.SampleFrameWork.UI.Wpf.Converters { }
namespace ScanBoardAccessor._2069 { }

// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.Abstracts { }
namespace ChipCommon.Converter { }
namespace ChipCommon.Extention { }
namespace Common.CsiGamemaAdjuster { }
namespace Common.Locallytions { }
namespace Common.Public.Resources { }
namespace Nova.DMLayer.Common.Params { }
namespace Nova.DMLayer.Data.Enum { }
namespace Nova.DMLayer.Utility { }
namespace Nova.PDLayer.Plugins.ChipCommon.Models { }
namespace Nova.PDLayer.Plugins.ChipCommon.Representation { }
namespace Nova.SampleFrameWork.UI.Wpf.Notification { }
namespace ScanBoardMonFactory { }

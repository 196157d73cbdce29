// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.Operation { }
namespace ChipCommonUI.Interface { }
namespace Nova.DMLayer.Common.Global { }
namespace Nova.SampleFrameWork.UI.Wpf.Common { }

// Namespaces the part's files name in a using line but take no type from.
namespace Nova.DMLayer.Object.CommonDefine { }
namespace Nova.DMLayer.MessageCenter { }
namespace Nova.SampleFrameWork.Common.UIToSi { }
namespace SampleFrameWork.UI.Wpf.Controls { }
namespace SI.ControllerMode.Device.FrameScanFactory { }
namespace SI.ControllerMode.Device.HWType { }
namespace SI.ControllerMode.Model { }

// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.Commands { }
namespace Common.Public.Log { }
namespace Nova.DMLayer.Common.ScreenSet { }
namespace Nova.DMLayer.Object.CommonData.Advengine { }
namespace Nova.DMLayer.Object.CommonData.ControlApi { }
namespace Nova.DMLayer.Object.Console { }
namespace Nova.DMLayer.Object.RegEditor { }
namespace Nova.DMLayer.Object.UcsControl { }
namespace Nova.DMLayer.Object.Video { }
namespace Nova.PDLayer.Plugins.ChipCommon.ConstData.Original_ContantData { }
namespace Nova.SampleFrameWork.MsgBox { }
namespace Nova.SILayer.HardwareWrapper.ScreenCommunication { }

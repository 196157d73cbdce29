// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.Converter { }
namespace Nova.SampleFrameWork.Resx { }
namespace SI.ControllerMode.Equipment.Manager { }

// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.Binary.Common { }
namespace ChipCommon.Comm.Model { }
namespace ChipCommon.Const { }
namespace ChipCommon.ModeView.Control { }
namespace Nova.DMLayer.Common.Enums { }
namespace ProtocalLibComomon.ThirdGenProtocol.Helper { }
namespace ThirdGeneration.Chip.Base { }

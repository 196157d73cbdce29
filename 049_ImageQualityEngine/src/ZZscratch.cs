namespace ScanBoardAccessor { class ZZ1 {} }
namespace ScanBoardAccessor.Opration { class ZZ2 {} }
namespace TBSGamma { class ZZ3 {} }
namespace Nova.DMLayer.Common.Enum { class ZZ4 {} }
namespace TBSGamma { public enum GammaSource { FILE } }

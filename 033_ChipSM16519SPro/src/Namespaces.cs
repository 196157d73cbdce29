// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.Common { }
namespace Nova.DMLayer.Object.ConstParam { }
namespace Nova.DMLayer.Object.ParamElement { }

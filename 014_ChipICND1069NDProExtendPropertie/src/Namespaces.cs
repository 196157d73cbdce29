// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.Public.WindowMessage { }
namespace ChipCommon.UI.Model { }
namespace ChipCommon.UI.Model.WindowMessage { }
namespace Nova.DMLayer.Object.CommonSettings { }

// Namespaces the part's files name in a using line but take no type from.
namespace ChipCommon.Genericity { }
namespace Nova.PDLayer.Plugins.ChipCommon.Caculator { }

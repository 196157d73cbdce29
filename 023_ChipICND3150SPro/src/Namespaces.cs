// Namespaces the part's files name in a using line but take no type from.
namespace Chip_ICND3150S_Pro.Core { }

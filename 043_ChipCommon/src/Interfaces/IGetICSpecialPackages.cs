/*
 * Returns IC special packages as a list of a caller-chosen element type.
 */
namespace ChipCommon.Interfaces
{
    using System.Collections.Generic;

    public interface IGetICSpecialPackages
    {
        List<TSource> GetICSpecialPackages<TSource>();
    }
}

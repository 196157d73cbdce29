/*
 * Declares one generic method returning a list whose element type the caller chooses.
 */
using System.Collections.Generic;

namespace ChipCommon.Interfaces
{
    public interface IDecodeChipCommunication
    {
        List<TSource> GetDecodeParamPackages<TSource>();
    }
}

using System.Collections.Generic;

namespace Nova.SILayer.HardwareWrapper
{
    /// <summary>
    /// A chip that builds the packets which send its data to the receiving cards.
    /// </summary>
    public interface ICommunication2
    {
        List<TSource> GetPackages<TSource>();
    }
}

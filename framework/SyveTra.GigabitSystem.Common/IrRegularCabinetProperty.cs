using System.Collections.Generic;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>A cabinet built of modules of other shapes or sizes: the modules it holds.</summary>
    public class IrRegularCabinetProperty
    {
        public List<ModuleInIrRegularCabinet> ModuleListInCabinet { get; set; } = new List<ModuleInIrRegularCabinet>();

        public class ModuleInIrRegularCabinet
        {
            public StandardLedModuleProperty ModuleProperty { get; set; } = new StandardLedModuleProperty();
        }
    }
}

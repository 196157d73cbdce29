using System.Collections.Generic;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// An irregular cabinet: the modules it holds, each with its type and its place (pixels).
    /// </summary>
    public class IrRegularCabinetProperty
    {
        /// <summary>
        /// One module of the cabinet: its type and where its top-left pixel sits.
        /// </summary>
        public class ModuleInIrRegularCabinet
        {
            public LEDModuleProperty ModuleProperty { get; set; } = new LEDModuleProperty();

            public int X { get; set; }

            public int Y { get; set; }

            /// <summary>The cabinet data group the module is on.</summary>
            public int DataGroup { get; set; }
        }

        public List<ModuleInIrRegularCabinet> ModuleListInCabinet { get; set; } = new List<ModuleInIrRegularCabinet>();
    }
}

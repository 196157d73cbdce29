using Nova.DMLayer.Common;

namespace Nova.DMLayer.Object.CabinetPropertySet
{
    /// <summary>
    /// A cabinet file's description: name, maker, order number, amendment, publication and state.
    /// </summary>
    public class FilePropertySet
    {
        public string Name { get; set; }

        public string Manufacturer { get; set; }

        public string Description { get; set; }

        public string ClientOrderNo { get; set; }

        public int AmendmentNum { get; set; }

        public int PulishType { get; set; }

        public CabinetFileStatusNew NewState { get; set; }
    }
}

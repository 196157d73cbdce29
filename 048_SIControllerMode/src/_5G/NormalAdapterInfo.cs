/*
 * Adapter record with name, description and availability, set only by the constructor. It has the
 * shape of FiveGbEAdapterInfo, without a ToString override.
 */
namespace SI.ControllerMode._5G
{
    public class NormalAdapterInfo
    {
        public string AdapterName { get; private set; }
        public string AdapterDescription { get; private set; }

        public bool IsAvailable { get; private set; }

        public NormalAdapterInfo(string adapterName, string adapterDescription, bool isAvailable)
        {
            AdapterName = adapterName;
            AdapterDescription = adapterDescription;
            IsAvailable = isAvailable;
        }
    }
}

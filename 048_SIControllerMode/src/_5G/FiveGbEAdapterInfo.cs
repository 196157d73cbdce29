/*
 * Record of a network adapter: name, description and availability. These are set only in the
 * constructor, since the setters are private. ToString formats all three for logs, for example
 * "AdapterName=A, AdapterDescription=B, IsAvailable=True".
 */
namespace SI.ControllerMode._5G
{
    public class FiveGbEAdapterInfo
    {
        public string AdapterName { get; private set; }
        public string AdapterDescription { get; private set; }

        public bool IsAvailable { get; private set; }

        public FiveGbEAdapterInfo(string adapterName, string adapterDescription, bool isAvailable)
        {
            AdapterName = adapterName;
            AdapterDescription = adapterDescription;
            IsAvailable = isAvailable;
        }

        public override string ToString()
        {
            return string.Format("AdapterName={0}, AdapterDescription={1}, IsAvailable={2}", 
                AdapterName,AdapterDescription,IsAvailable);
        }
    }
}

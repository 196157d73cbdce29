// Stand-in for the usage analytics client (a third-party service that receives events named by
// the program, with their properties). This one sends nothing and keeps nothing.
using System.Collections;

namespace SyveTra.GigabitSystem.CloudServerManager
{
    public static class ShenceDataTransfer
    {
        /// <summary>Would send the event with its properties; sends nothing.</summary>
        public static void TransferData(string eventName, Hashtable properties)
        {
        }
    }
}

/*
 * Process-wide holder for the Mars service communication adapter, reached through Instance().
 * MarsServiceCommunicationAdapter stays null until SetMarsServiceCommunicationAdapter is called,
 * so that call must come before any accessor reads the adapter.
 */
using SyveTra.GigabitSystem.HWConfigAccessor.SI.MarsServiceCommunication;

namespace SyveTra.GigabitSystem.HWConfigAccessor.PD
{
    /// <summary>Holds the adapter the accessors reach the Mars service through.</summary>
    public class ApplicationService
    {
        private static readonly ApplicationService _instance = new ApplicationService();

        public static ApplicationService Instance()
        {
            return _instance;
        }

        public MarsServiceCommunicationWindowsMessageAdapter MarsServiceCommunicationAdapter { get; private set; }

        public void SetMarsServiceCommunicationAdapter(MarsServiceCommunicationWindowsMessageAdapter adapter)
        {
            MarsServiceCommunicationAdapter = adapter;
        }
    }
}

// Stand-in for the client of the monitoring service, which runs the screens' smart (automatic)
// brightness. The service is not here: the client keeps each screen's switch, as the service
// would.
using System.Collections.Generic;

namespace SyveTra.GigabitSystem.MonitorClientManager
{
    public class MonitorClient
    {
        private static readonly MonitorClient _instance = new MonitorClient();

        private readonly Dictionary<string, bool> _smartBright = new Dictionary<string, bool>();

        public static MonitorClient Instance()
        {
            return _instance;
        }

        /// <summary>Turns smart brightness of screen screenIndex on the link portName on or off.</summary>
        public void SetIsEnableSmartBright(string portName, int screenIndex, bool isEnable)
        {
            lock (_smartBright)
            {
                _smartBright[portName + "#" + screenIndex] = isEnable;
            }
        }
    }
}

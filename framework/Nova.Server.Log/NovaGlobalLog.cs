using System;
using SyveTra.GigabitSystem.Log;

namespace Nova.Server.Log
{
    /// <summary>
    /// The service's log: each line goes to the system log with its source in front. The message
    /// is built by the caller's function at the time of the call.
    /// </summary>
    public static class NovaGlobalLog
    {
        public static void Info(string source, Func<string> message)
        {
            SystemLogCtrl.Info(source + " " + message());
        }
    }
}

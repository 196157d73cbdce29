using System;

namespace SyveTra.Message.Client
{
    /// <summary>The client's registration with the service has failed (the service has gone).</summary>
    public class NotifyRegisterErrorEventArgs : EventArgs
    {
    }
}

using System;

namespace SyveTra.Message.Client
{
    /// <summary>The service has (re)connected the controllers on a port.</summary>
    public class ConnectEquipmentEventArgs : EventArgs
    {
        public ConnectEquipmentEventArgs(string portName)
        {
            PortName = portName;
        }

        public string PortName { get; private set; }
    }
}

namespace SyveTra.GigabitSystem.CloudServerManager
{
    /// <summary>
    /// A cloud server node as the program lists it; label is the node's identity.
    /// </summary>
    public class ServerInfo
    {
        public string label { get; set; }
    }
}

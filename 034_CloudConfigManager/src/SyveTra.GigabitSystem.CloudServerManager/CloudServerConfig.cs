namespace SyveTra.GigabitSystem.CloudServerManager
{
    /// <summary>
    /// config\CloudServerConfig.xml: the address of the configuration-file cloud server.
    /// </summary>
    public class CloudServerConfig
    {
        public string RcfgxHost { get; set; }
    }
}

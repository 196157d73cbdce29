namespace SyveTra.GigabitSystem.CloudServerManager
{
    /// <summary>
    /// config\CloudServerConfigNew.xml: the server the cloud-based dialog uses.
    /// </summary>
    public class CloudServerConfigNew : CloudServerConfig
    {
    }
}

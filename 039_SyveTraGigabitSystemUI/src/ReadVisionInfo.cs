namespace SyveTra.GigabitSystem.Common.HostDataTransferWrapper
{
    /// <summary>
    /// The host's product-functions object that the version panel is handed; the panel reads only
    /// IsInvoke, the host's flag that a version message is already being shown.
    /// </summary>
    public class ReadVisionInfo
    {
        public bool IsInvoke { get; set; }
    }
}

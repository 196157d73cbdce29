namespace Common.Model
{
    /// <summary>
    /// A hardware model that answers asynchronously (one entry of ApplicationConstants.AsynDeviceFilePath).
    /// </summary>
    public class HardwareInfo
    {
        public ushort ModuleID { get; set; }
    }
}

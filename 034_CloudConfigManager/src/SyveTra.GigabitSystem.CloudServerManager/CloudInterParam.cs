namespace SyveTra.GigabitSystem.CloudServerManager
{
    /// <summary>
    /// What the host keeps of a configuration loaded from the cloud: its chips and its cloud ID.
    /// </summary>
    public class CloudInterParam
    {
        public string DecodingIC { get; set; }

        public string DriverIC { get; set; }

        public string Id { get; set; }
    }
}

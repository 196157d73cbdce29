namespace AutoUpgrade.Utils
{
    /// <summary>
    /// WMI classes read by name
    /// </summary>
    public enum WMIPath
    {
        Win32_OperatingSystem
    }
}

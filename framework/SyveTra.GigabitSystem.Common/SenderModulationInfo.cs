namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Modulation settings a screen configuration file may carry for a sending card.</summary>
    public class SenderModulationInfo
    {
    }
}

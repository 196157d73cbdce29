namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Station that sends a request to the controller.
    /// </summary>
    public enum ControlerStationId : byte
    {
        LedControlSystem = 254,
    }
}

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Sends to one output port of a screen; isLast marks the last port of the batch.</summary>
    public delegate void SendPortDataHandler(bool isLast, string commPort, ScreenPortAddrInfo screenPort, params object[] param);
}

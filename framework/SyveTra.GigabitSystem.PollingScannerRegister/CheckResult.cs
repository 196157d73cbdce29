namespace SyveTra.GigabitSystem.PollingScannerRegister
{
    /// <summary>How a check of a screen's scan boards ended.</summary>
    public enum CheckResult
    {
        OK,
        /// <summary>A scan board had not answered when the tries ran out.</summary>
        Timeout,
    }
}

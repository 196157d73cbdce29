namespace SyveTra.GigabitSystem.Common
{
    /// <summary>What an operation on a screen covers.</summary>
    public enum ScreenOperationMode
    {
        /// <summary>The whole screen.</summary>
        Screen,
        /// <summary>A part of the screen (its scan boards all the same).</summary>
        PartOperation,
    }
}

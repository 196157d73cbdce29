using System;

namespace SyveTra.GigabitSystem.VersionInformation
{
    public delegate void CompletedMcuResultEventHandler(object sender, CompletedMcuResultEventArgs e);

    /// <summary>Raised once every version of a refresh has been read and reported.</summary>
    public class CompletedMcuResultEventArgs : EventArgs
    {
    }
}

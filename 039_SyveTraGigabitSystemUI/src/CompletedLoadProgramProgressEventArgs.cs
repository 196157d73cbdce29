using System;

namespace SyveTra.GigabitSystem.Common.HostDataTransferWrapper
{
    /// <summary>How far a program load has come, 0 to 1.</summary>
    public class CompletedLoadProgramProgressEventArgs : EventArgs
    {
        public double LoadProgramProgress { get; set; }
    }
}

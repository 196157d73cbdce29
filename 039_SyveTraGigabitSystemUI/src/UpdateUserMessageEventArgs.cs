using System;

namespace SyveTra.GigabitSystem.UI
{
    public delegate void UpdateUserMessageEventHandler(object sender, UpdateUserMessageEventArgs e);

    /// <summary>A message for the host window (at the end of a version refresh: the sending card's remark).</summary>
    public class UpdateUserMessageEventArgs : EventArgs
    {
        public UpdateUserMessageEventArgs()
            : this("")
        {
        }

        public UpdateUserMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}

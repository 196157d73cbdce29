using System;

namespace SyveTra.GigabitSystem.CommonInfoAccessor
{
    /// <summary>How a save to the device ended.</summary>
    public class CommonInfoCompeleteArgs : EventArgs
    {
        public CommonInfoCompeleteArgs(CommonInfoCompeleteResult result)
        {
            Result = result;
        }

        public CommonInfoCompeleteResult Result { get; }
    }
}

using System.Collections.Generic;
using SyveTra.GigabitSystem.Common;

namespace SyveTra.GigabitSystem.VersionInformation
{
    public delegate void ReadVersionResEventHandler(SenderInfo sender, VersionCont info);

    /// <summary>One batch of versions read: those of one sending card and of everything behind it.</summary>
    public class VersionCont
    {
        public List<VersionItem> VersionList { get; } = new List<VersionItem>();
    }
}

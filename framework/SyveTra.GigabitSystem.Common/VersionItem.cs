namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// A program version read from a card or a package, with the remark text it carries.
    /// </summary>
    public class VersionItem
    {
        public string Remark { get; set; }
    }
}

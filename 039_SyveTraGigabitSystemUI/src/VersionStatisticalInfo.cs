namespace SyveTra.GigabitSystem.VersionInformation
{
    /// <summary>
    /// Count of the cards that hold one version. The panel keeps (empty) tables of these; 045 has
    /// its own, fuller class of this name.
    /// </summary>
    public class VersionStatisticalInfo
    {
    }
}

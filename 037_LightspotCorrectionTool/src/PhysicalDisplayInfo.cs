namespace SyveTra.GigabitSystem.SupperDisplayConstruct
{
    /// <summary>A physical screen that several LED screens of the configuration make up together.</summary>
    public class PhysicalDisplayInfo
    {
    }
}

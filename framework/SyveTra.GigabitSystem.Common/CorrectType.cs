namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Width of the point-correction coefficients a scan board applies.</summary>
    public enum CorrectType
    {
        type8bits,
        type16bits,
        type18bits,
    }
}

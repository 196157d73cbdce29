namespace SyveTra.GigabitSystem.Common
{
    /// <summary>How finding a screen's ports ended.</summary>
    public enum ScreenGetPortEnum
    {
        OK,
        /// <summary>There is no screen at the index.</summary>
        IndexOut,
        /// <summary>The index is out of range, as other callers name it.</summary>
        OVERNUM = IndexOut,
    }
}

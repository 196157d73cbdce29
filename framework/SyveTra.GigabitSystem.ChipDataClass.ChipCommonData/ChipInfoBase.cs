using SyveTra.GigabitSystem.Common;

namespace SyveTra.GigabitSystem.ChipDataClass.ChipCommonData
{
    /// <summary>
    /// The data class of one chip, which the chip's DLL brings into the program.
    /// </summary>
    public abstract class ChipInfoBase
    {
        public abstract ChipType ChipType { get; }
    }
}

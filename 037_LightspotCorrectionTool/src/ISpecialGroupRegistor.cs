namespace SyveTra.GigabitSystem.ChipDataClass.ChipInterface
{
    /// <summary>A driver chip's properties that keep a group of special registers on the scan board.</summary>
    public interface ISpecialGroupRegistor
    {
        /// <summary>Bytes of the register group.</summary>
        int SpecialDataLen { get; }

        /// <summary>The group's address on the scan board.</summary>
        uint SpecialRegisterAddr { get; }

        /// <summary>Takes the registers from the bytes read there.</summary>
        void FromSpecialGroupBytes(byte[] data);
    }
}

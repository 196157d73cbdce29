namespace Nova.DMLayer.Object.RegValue
{
    /// <summary>
    /// One driver-chip register as the receiving card keeps it: a 16-bit value per colour channel
    /// (red, green, blue) and the virtual-red channel.
    /// </summary>
    public class RegValueGroup
    {
        public uint Red { get; set; }

        public uint Green { get; set; }

        public uint Blue { get; set; }

        public uint VRed { get; set; }

        public RegValueGroup Clone()
        {
            return (RegValueGroup)this.MemberwiseClone();
        }
    }
}

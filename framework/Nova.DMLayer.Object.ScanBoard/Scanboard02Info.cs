using System;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// What a receiving card's 02 block carries besides its registers: the chip's cbb display,
    /// power-on, bad-point and point-detect data, and the layout flags.
    /// </summary>
    public class Scanboard02Info
    {
        public byte[] SendDataDisplay { get; set; }

        public byte[] SendDataPowerOn { get; set; }

        public byte[] SendDataBadPoint { get; set; }

        public byte[] SendDataPointDtect { get; set; }

        public int DriverDclkMode { get; set; }

        public bool IsIrRegular { get; set; }

        public bool IsIrRegularNew { get; set; }

        public bool TranEnCntValid { get; set; }

        /// <summary>The chip's first configuration registers (four words), kept for the 02 block.</summary>
        public short[] FirstConfigRegister { get; set; }

        public short[] SixthConfigRegister { get; set; }

        public short[] SecondConfigRegister { get; set; }

        public short[] FifthConfigRegister { get; set; }


        /// <summary>Whether the bad-point (failed LED) elimination is switched on.</summary>
        public bool IsStarSwipPoint { get; set; }

        /// <summary>The name several chips' register pages give the same switch.</summary>
        public bool IsCommonStarSwipPoint { get => IsStarSwipPoint; set => IsStarSwipPoint = value; }
    }
}

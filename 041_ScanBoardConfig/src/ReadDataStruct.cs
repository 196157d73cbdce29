namespace SyveTra.GigabitSystem.Assistant
{
    /// <summary>
    /// One block to read from a receiving card: its address, length, tag and timeout.
    /// </summary>
    public class ReadDataStruct
    {
        public ReadDataStruct(uint address, int dataLength, string tag, int timeOut)
        {
            RegisterHighAddr = (ushort)(address >> 16);
            RegisterLowAddr = (ushort)address;
            DataLengh = dataLength;
            Tag = tag;
            TimeOut = timeOut;
        }

        public ushort RegisterHighAddr { get; private set; }

        public ushort RegisterLowAddr { get; private set; }

        public int DataLengh { get; private set; }

        public string Tag { get; private set; }

        public int TimeOut { get; private set; }
    }
}

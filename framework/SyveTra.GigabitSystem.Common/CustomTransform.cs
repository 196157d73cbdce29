using System;
namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Conversions and checksums shared across the program.
    /// </summary>
    public static class CustomTransform
    {
        /// <summary>
        /// Checksum of count bytes from offset: their 16-bit sum plus extenal (the seed). Gives 0
        /// when the range runs past the array.
        /// </summary>
        public static ushort CaculateCRC(byte[] array, int offset, int count, ushort extenal)
        {
            if ((offset + count) > array.Length)
            {
                return 0;
            }
            ushort crc = extenal;
            for (int i = 0; i < count; i++)
            {
                crc += array[offset + i];
            }
            return crc;
        }
    

        /// <summary>
        /// Reads an irregular cabinet table (CabinetConvertHelper.GetIrRegularCabinetData's
        /// layout); false when the data is not one.
        /// </summary>
        public static bool LoadIrCabinetPropFromData(byte[] data, out IrRegularCabinetProperty cabinet)
        {
            cabinet = null;
            const int header = 8, record = 16;
            if (data == null || data.Length < header || data[0] != 'I' || data[1] != 'R')
            {
                return false;
            }
            int count = data[2] | data[3] << 8;
            if (data.Length < header + count * record)
            {
                return false;
            }
            cabinet = new IrRegularCabinetProperty();
            for (int i = 0; i < count; i++)
            {
                int at = header + i * record;
                cabinet.ModuleListInCabinet.Add(new IrRegularCabinetProperty.ModuleInIrRegularCabinet
                {
                    X = BitConverter.ToUInt16(data, at),
                    Y = BitConverter.ToUInt16(data, at + 2),
                    DataGroup = data[at + 12],
                    ModuleProperty = new LEDModuleProperty
                    {
                        Width = BitConverter.ToUInt16(data, at + 4),
                        Height = BitConverter.ToUInt16(data, at + 6),
                        ScanType = data[at + 8],
                        DriverChipType = BitConverter.ToUInt16(data, at + 9),
                        DecType = (DecodeType)data[at + 11],
                        DecodeTypePro = data[at + 13],
                    },
                });
            }
            return true;
        }
    }
}

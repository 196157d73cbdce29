using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using GalaSoft.MvvmLight;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The base of a decode (row) chip plug-in: its attribute and the initialisation the loader
    /// runs when it creates one for a preset.
    /// </summary>
    public abstract class CodeChipAbstract : ViewModelBase, IDecodeChipCommon
    {
        public ChipPluginAttribute ChipPlugin { get; set; }

        public virtual void InitParam(TransferState transferState)
        {
            if (ChipPlugin == null)
            {
                ChipPlugin = (ChipPluginAttribute)System.Attribute.GetCustomAttribute(GetType(), typeof(ChipPluginAttribute));
            }
        }

        /// <summary>
        /// Boxes the package so that it can be cast to the caller's generic TSource.
        /// </summary>
        protected object GetPackage<TSource>(TSource package)
        {
            return package;
        }

        /// <summary>
        /// The chip's table as text, one hex digit for each byte of data, after each item
        /// (index, bit, value) has set bit `bit` of data[index] to the low bit of value.
        /// </summary>
        protected string DecodeScanboardData(byte[] data, List<Tuple<int, int, int>> bits)
        {
            foreach (var bit in bits)
            {
                data[bit.Item1] = (byte)((data[bit.Item1] & ~(1 << bit.Item2)) | ((bit.Item3 & 1) << bit.Item2));
            }
            return string.Concat(data.Select(b => (b & 0x0F).ToString("X")));
        }

        /// <summary>
        /// The table's entries read from its text, two hex digits an entry, after each item
        /// (index, bit, value) has written value into entry index from bit `bit` up.
        /// </summary>
        protected char[] ProcessArray(char[] table, List<Tuple<int, int, int>> replaceList)
        {
            char[] entries = new char[table.Length / 2];
            for (int i = 0; i < entries.Length; i++)
            {
                entries[i] = (char)Convert.ToByte(new string(table, i * 2, 2), 16);
            }
            foreach (var item in replaceList)
            {
                int lowBits = entries[item.Item1] & ((1 << item.Item2) - 1);
                entries[item.Item1] = (char)((item.Item3 << item.Item2) | lowBits);
            }
            return entries;
        }

        /// <summary>
        /// Writes the decode RAM table into ramtable: table C at 0, table A after it and table B
        /// after both, each start rounded up to even (the card's ScanSwitchBaseAddr and
        /// FirstScanSwitchBaseAddr). A buffer too short is lengthened.
        /// </summary>
        protected void CopyArrayMerge(char[] tableC, char[] tableA, char[] tableB, ref byte[] ramtable)
        {
            int startA = EvenUp(tableC?.Length ?? 0);
            int startB = EvenUp((tableC?.Length ?? 0) + (tableA?.Length ?? 0));
            int end = Math.Max(startB + (tableB?.Length ?? 0), startA + (tableA?.Length ?? 0));
            if (ramtable.Length < end)
            {
                Array.Resize(ref ramtable, end);
            }
            CopyEntries(tableC, ramtable, 0);
            CopyEntries(tableA, ramtable, startA);
            CopyEntries(tableB, ramtable, startB);
        }

        /// <summary>
        /// Clears the card's decode tables and their addresses before they are built again.
        /// </summary>
        protected void InitDecodeParam()
        {
            DecodeParamCBBInfo decode = CommonConstValue.Instance.ReceiverCardInstance.ConstData.DecodeParamCBB;
            decode.DecodeRamTableA = null;
            decode.DecodeRamTableB = null;
            decode.DecodeRamTableC = null;
            decode.ScanSwitchBaseAddr = 0;
            decode.FirstScanSwitchBaseAddr = 0;
        }

        /// <summary>
        /// Builds the card's scan-switch table A (row-change point end, row-control end) and
        /// first-scan-switch table B (blank time) from its timing: 16-bit values, low byte first.
        /// </summary>
        protected void UpdateDecodeRamTable(float blankTime, int rowChangPointEndLabCbb, int rowCtrlEnd)
        {
            DecodeParamCBBInfo decode = CommonConstValue.Instance.ReceiverCardInstance.ConstData.DecodeParamCBB;
            decode.DecodeRamTableA = ToEntries(rowChangPointEndLabCbb, rowCtrlEnd);
            decode.DecodeRamTableB = ToEntries((int)blankTime);
        }

        private static char[] ToEntries(params int[] values)
        {
            return values.SelectMany(v => new[] { (char)(v & 0xFF), (char)((v >> 8) & 0xFF) }).ToArray();
        }

        private static int EvenUp(int length)
        {
            return length % 2 == 0 ? length : length + 1;
        }

        private static void CopyEntries(char[] entries, byte[] target, int start)
        {
            for (int i = 0; i < (entries?.Length ?? 0); i++)
            {
                target[start + i] = (byte)entries[i];
            }
        }
    }
}

/*
 * Carries a list of (uint, byte array, int) triples as event data, stored as the same list
 * reference that was passed in.
 */
using System;
using System.Collections.Generic;

namespace ChipCommon.Helper
{
    public class ChipSendEventArgs : EventArgs
    {
        public List<Tuple<uint, byte[], int>> Data { get; set; }

        public ChipSendEventArgs(List<Tuple<uint, byte[], int>> data)
        {
            this.Data = data;
        }

    }
}

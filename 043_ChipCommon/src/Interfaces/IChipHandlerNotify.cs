/*
 * Declares LCT data sending, as one tuple or a list, plus an event delivering such tuple lists to
 * subscribers.
 */
namespace ChipCommon.Interfaces
{
    using System;
    using System.Collections.Generic;

    public interface IChipHandlerNotify
    {
        event Action<List<Tuple<uint, byte[], int>>> ChipHandlerNotify;

        void SendLctDataEvent(Tuple<uint, byte[], int> data);

        void SendLctDataEvent(List<Tuple<uint, byte[], int>> list);
    }
}

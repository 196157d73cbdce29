/*
 * Holds error bit samples keyed by timestamp, and a per-cabinet total of master loop errors
 * between a start and an end timestamp.
 */
using System;
using Newtonsoft.Json;

namespace SI.ControllerMode.Equipment
{
    public class ErrorBit : IComparable<ErrorBit>
    {
        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }
        
        [JsonProperty("errorBit")]
        public int ErrorBitValue { get; set; }

        /// <summary>
        /// Sorting uses Timestamp alone, in ascending order; ErrorBitValue is ignored.
        /// </summary>
        public int CompareTo(ErrorBit obj)
        {
            return this.Timestamp.CompareTo(obj.Timestamp);
        }
    }

    public class CumulativeErrorBitOverAPeriodOfTime
    {
        public ulong CabinetId { get; set; }

        public string MacAddr { get; set; }

        public int CumulativeMasterLoopErrorBit { get; set; }

        public long StartTimestamp { get; set; }
        public long EndTimestamp { get; set; }
    }
}

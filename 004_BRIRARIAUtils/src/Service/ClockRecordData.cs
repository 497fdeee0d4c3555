/*
 * Value holder carrying one clock record's id, hardware address and code, time, and raw text.
 */
using System;

namespace BRIRARIA.Utils.Service
{
    public struct ClockRecordData
    {
        public long Id { get; set; }
        public int HardwareAddress { get; set; }
        public int HardwareCode { get; set; }
        public DateTime DateTime { get; set; }
        public string RawData { get; set; }
    }
}

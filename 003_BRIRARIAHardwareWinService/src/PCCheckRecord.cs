using System;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// The last record a clock in PC-check mode asked about, so that a repeat of it is answered the same.
    /// </summary>
    public class PCCheckRecord
    {
        public long ID { get; set; }

        public DateTime DateTime { get; set; }

        public bool Accepted { get; set; }
    }
}

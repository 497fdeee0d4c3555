using System;
using System.Data.SqlClient;
using BrirariaClocks;
using Briraria.LockAdaptor;
using BRIRARIA.Hardware.WinService.Facilities.Log;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// رکورد تردد ساعت به همراه وضعیت تخلیه
    /// </summary>
    internal class ClockRecordWithStatus
    {
        public BrirariaClocks.ClockRecord clockRecord { get; set; }
        public bool isDumped { get; set; }
    }

    /// <summary>
    /// رکورد تردد ساعت
    /// </summary>
    internal class ClockRecordItem
    {
        public int ClockRecordId { get; set; }
        /// <summary>
        /// سیریال ساعت
        /// </summary>
        public int HardwareId { get; set; }
        /// <summary>
        /// آدرس روی ساعت
        /// </summary>
        public int HardwareAddress { get; set; }
        /// <summary>
        /// کد ثبت شده شخص برای تردد
        /// </summary>
        public int HardwareCode { get; set; }
        /// <summary>
        /// تاریخ و زمان تردد
        /// </summary>
        public DateTime RecordDateTime { get; set; }
        /// <summary>
        /// داده خام تردد
        /// </summary>
        public string RecordRawData { get; set; }
    }
}

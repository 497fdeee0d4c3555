using System;
using BrirariaClocks;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// تنظیمات مشترک سرویس
    /// </summary>
    public class CommonService
    {
        public static string ServiceId { get; set; }
        public static string ServiceName { get; set; } = String.Empty;
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonService"/> class.
        /// </summary>
        public CommonService()
        {
        }
        public static int ServicePort { get; set; } = 15960;

    }
}

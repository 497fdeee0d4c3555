using System;

namespace BRIRARIA.Hardware.WinService.Facilities.Log
{
    /// <summary>
    /// One message for a log provider, with the time it was made.
    /// </summary>
    public class LogEntry
    {
        public DateTime DateTime { get; set; } = DateTime.Now;

        public string Message { get; set; }

        public override string ToString()
        {
            return DateTime.ToString("yyyy/MM/dd HH:mm:ss") + " " + Message;
        }
    }
}

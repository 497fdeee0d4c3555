/*
 * Represents one unit of device work with a thread priority, a job kind, an optional payload, a
 * timestamp and a status code. The shorter constructors chain to the full one, filling in the
 * current time, a null payload and status 1.
 */
using System;
using System.Threading;
using BRIRARIA.Utils;

namespace BRIRARIA.Hardware.WinService
{
    public class HardwareJob : IThreadSafeJob
    {
        public ThreadPriority Priority { get; set; }

        public HardwareJobKind JobKind { get; set; }

        public object Data { get; set; }

        public DateTime JobDateTime { get; set; }
        
        public int Status { get; set; }

        /// <summary>
        /// Status defaults to 1 when the caller passes no status.
        /// </summary>
        public HardwareJob(ThreadPriority priority, HardwareJobKind jobKind, object data, DateTime jobDateTime, int status = 1)
        {
            Priority = priority;
            JobKind = jobKind;
            Data = data;
            JobDateTime = jobDateTime;
            Status = status;
        }

        /// <summary>
        /// The timestamp is taken at construction, not when the job runs.
        /// </summary>
        public HardwareJob(ThreadPriority priority, HardwareJobKind jobKind, object data)
            : this(priority, jobKind, data, DateTime.Now)
        {
        }

        public HardwareJob(ThreadPriority priority, HardwareJobKind jobKind)
            : this(priority, jobKind, null, DateTime.Now)
        {
        }
    }
}

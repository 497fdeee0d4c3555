/*
 * A queued unit of work for ThreadSafeJobManager. Priority decides the order in which jobs are
 * picked, JobKind says which service event happened, and Data carries an untyped payload that the
 * handler must cast.
 */
using System.Threading;

namespace Briraria.LockAdaptor.Independent.Controls
{
    internal class ServiceJob : IThreadSafeJob
    {
        public ThreadPriority Priority { get; set; }

        public ServiceJobKind JobKind { get; set; }

        public object Data { get; set; }

        public ServiceJob(ThreadPriority priority, ServiceJobKind jobKind, object data)
        {
            Priority = priority;
            JobKind = jobKind;
            Data = data;
        }

    }
}

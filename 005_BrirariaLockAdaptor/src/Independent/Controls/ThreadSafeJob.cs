/*
 * Defines the priority that ThreadSafeJobManager needs to order jobs, and the three service events
 * a job can stand for.
 */
using System.Threading;

namespace Briraria.LockAdaptor.Independent.Controls
{
    interface IThreadSafeJob
    {
        ThreadPriority Priority
        {
            get;
            set;
        }
    }

    internal enum ServiceJobKind
    {
        ClientConnected,
        ClientDisconnected,
        ReceivedCommand
    }
}

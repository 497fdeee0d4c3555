// Stand-in for small types of the clock vendor's device library BrirariaClocks (not in the repository, served by no registry).
using System.Diagnostics;

namespace BrirariaClocks
{
    /// <summary>A clock that connected to the service (client mode), and whether it is gone.</summary>
    public struct ClockList
    {
        public Device Clock;
        public bool IsDeath;
    }

    /// <summary>The library's own trace: each command and reply of the device protocol, when enabled.</summary>
    public static class Logger
    {
        public static bool Enable { get; set; }

        internal static void Log(string message)
        {
            if (Enable)
                Trace.WriteLine("BrirariaClocks: " + message);
        }
    }
}

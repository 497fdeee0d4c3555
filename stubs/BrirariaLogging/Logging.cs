// Stand-in for the logging library Briraria.Logging (not in the repository, served by no registry): the log sink that
// part 005's lock server classes write to, with the members they call, and a provider writing to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace Briraria.Logging
{
    public enum LogLevel
    {
        Info,
        Warn,
        Error,
        ErrorLog
    }

    public interface ILogProvider
    {
        void Log(string message, LogLevel logLevel);
    }

    /// <summary>
    /// Writes each entry as one Trace line: time, level and message.
    /// </summary>
    public class TraceLogProvider : ILogProvider
    {
        public void Log(string message, LogLevel logLevel)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, logLevel, message));
        }
    }
}

using System;
using System.Diagnostics;

namespace BRIRARIA.Hardware.WinService.Facilities.Log
{
    /// <summary>
    /// Writes the service's log into the Windows event log, under the service's name as source.
    /// </summary>
    public class WindowsEventLogProvider : ILogProvider
    {
        private readonly string _source;

        public WindowsEventLogProvider(string source)
        {
            _source = source;
        }

        public void Log(LogEntry logEntry, LogLevel logLevel)
        {
            Log(logEntry.ToString(), logLevel);
        }

        public void Log(LogEntry logEntry)
        {
            Log(logEntry, LogLevel.Information);
        }

        public void Log(string message, LogLevel logLevel)
        {
            var type = logLevel <= LogLevel.Error ? EventLogEntryType.Error
                : logLevel == LogLevel.Warning ? EventLogEntryType.Warning : EventLogEntryType.Information;
            try
            {
                EventLog.WriteEntry(_source, message, type);
            }
            catch (Exception)
            {
                // a log that can't be written must not stop the service
            }
        }

        public void Log(string message)
        {
            Log(message, LogLevel.Information);
        }
    }
}

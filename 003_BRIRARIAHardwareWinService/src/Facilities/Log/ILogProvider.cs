/*
 * Logging contract that takes either a LogEntry or a plain string, with or without an explicit
 * LogLevel.
 */
namespace BRIRARIA.Hardware.WinService.Facilities.Log
{
    public interface ILogProvider
    {
        void Log(LogEntry logEntry, LogLevel logLevel);
        void Log(LogEntry logEntry);
        void Log(string message, LogLevel logLevel);
        void Log(string message);
    }
}

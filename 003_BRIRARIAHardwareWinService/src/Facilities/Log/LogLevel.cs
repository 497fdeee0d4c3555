/*
 * Log severities, ordered from most severe (Fatal = 0) to most verbose (Debug = 4).
 */
namespace BRIRARIA.Hardware.WinService.Facilities.Log
{
    public enum LogLevel
    {
        Fatal,
        Error,
        Warning,
        Information,
        Debug,
    }
}

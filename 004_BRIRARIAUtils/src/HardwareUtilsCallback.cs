/*
 * Callback signatures that all begin with a terminal's type, ID, serial number and transaction ID;
 * the time-log and verify-request callbacks return bool, while the ping callback returns nothing.
 */
using System;

namespace BRIRARIA.Utils
{
    public delegate bool TimeLogCallback(string TerminalType, int TerminalID, string SerialNumber, int TransactionID, DateTime LogTime, Int64 UserID, int DoorID, string AttendanceStatus, string VerifyMode, int JobCode, string Antipass, byte[] Photo, int BodyTemperature100, string CientIp, int clientPort);
    public delegate void PingCallback(string TerminalType, int TerminalID, string SerialNumber, int TransactionID, string CientIp, int clientPort);
    public delegate bool VerifyRequestCallback(string TerminalType, int TerminalID, string SerialNumber, int TransactionID, Int64 UserID);
}

/*
 * Shared delegate and enum types. This ConnectionType lists data sources and is separate from
 * DataAccessLayer.Hardware.ConnectionType, which HardwareFactory switches on. Where both
 * namespaces are in scope, the name needs qualifying.
 */
using System;

namespace BRIRARIA.Utils
{
    public delegate bool AdminLogCallback(string TerminalType, int TerminalID, string SerialNumber, int TransactionID, DateTime LogTime, long AdminID, long UserID, string Action, int Result);

    public delegate bool AlarmLogCallback(string TerminalType, int TerminalID, string SerialNumber, int TransactionID, DateTime LogTime, long UserID, int DoorID, string AlarmType);

    public delegate void ConnectedEventHandler(object socket);

    public enum AsynchronousSocketMode
    {
        Server = 0,
        Client = 1
    }

    public enum ConnectionType
    {
        SQLServer = 0,
        OLE = 1,
        Oracle = 2,
        MySQL = 3,
        File = 4,
        WebService = 5,
        Access = 6
    }

    public enum DBExportDateFormat
    {
        yyyymmdd = 0,
        yymmdd = 1,
        Custom = 2
    }

    public enum DBExportFieldsType
    {
        InOutTime = 0,
        InOutDate = 1,
        InOutType = 2,
        InOutState = 3,
        CardNumber = 4,
        ClockNumber = 5,
        ConstantString = 6,
        HardwareIP = 7,
        HardwareSerial = 8,
        SpecialData = 9,
        DbScript = 10
    }
}

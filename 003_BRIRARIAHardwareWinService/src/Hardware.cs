/*
 * Shared types for clock terminals: a record paired with its terminal id, terminal connection
 * details, a state and command enum, and transfer result and schedule enums.
 */
using System;
using BrirariaClocks;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// Serialization of this struct also requires its ClockRecord field type to be serializable.
    /// </summary>
    [Serializable]
    internal struct ClockRecordStruct
    {
        public ClockRecord ClockRecord;
        public int TerminalId;
    }

    public enum HardwareStateType
    {
        /// <summary>
        /// Explicit values keep each member's number fixed even if members are reordered or
        /// inserted.
        /// </summary>
        Connected = 0,
        Disconnected = 1,
        GetDateTime = 2,
        SetDateTime = 3,
        GetModel = 4,
        GetFirmwareVersion = 5,
        GetRecord = 6,
        Error = 7,
        StopMe = 8,
        CustomMessage = 9,
        SendValidCardsList = 10,
        GetCustomerItems = 11,
        GetCustomerLastDumpedItems = 12,
    }

    internal class TerminalItems
    {
        public string IpAddress;
        public int TerminalId;
        public string SerialNumber;
        public int Port;
        public int ClientPort;
    }
    
    public enum enumTransferResult
    {
        Complete,
        Incomplete,
        Error
    }

    public enum enumTransferDuration
    {
        Once,
        Everyday
    }
}

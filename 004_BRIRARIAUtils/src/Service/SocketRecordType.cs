/*
 * Numbers record types with every value given explicitly rather than by position. The primary
 * names cover 0 through 34, each number once, so moving a line changes nothing, while editing a
 * number changes what that name equals. Alias names below reuse those values, and
 * CancelWinKartIISP, listed after them, is a new value rather than an alias.
 */
namespace BRIRARIA.Utils.Service
{
    public enum SocketRecordType
    {
        ExportApplicationLogin = 0,
        ExportApplicationLogout = 1,
        ExportApplicationIsEmpty = 2,
        ExportApplicationSetStartDateTime = 3,
        ExportApplicationSetEndDateTime = 4,
        ExportApplicationGetRecord = 5,

        Login = 6,
        Logout = 7,
        HardwareList = 8,
        /// <summary>
        /// UserHardwareList is 23, not 9: members are grouped by topic, not by value.
        /// </summary>
        UserHardwareList = 23,

        UpdateState = 9,
        SetDateTime = 10,
        GetDateTime = 11,
        DisableHardware = 12,
        RefreshHardwares = 13,
        RemoveHardwareFromList = 19,

        ActiveExportApplicationList = 14,
        GetServiceSettings = 15,
        SetLogState = 16,
        HardwareError = 17,
        GetServiceLogPath = 29,

        RefreshDBExportManager = 18,
        RefreshWinKart = 20,
        RefreshPrivalinTimeAtendanceManager = 27,

        SetAutoAdjustDateTime = 21,
        SetDatabaseConnection = 25,

        WinKartIISP = 22,
        CustomMessage = 24,

        SendValidCardsToClocks = 26,
        ActivateAutoRecovery = 28,

        ResetSetupPassword = 30,

        GetCustomerItems = 31,
        GetCustomerLastDumpedRecord = 32,

        SetDayLightSaving = 33,

        // part 003's names of the records above
        ExportApp = ExportApplicationLogin,
        /// <summary>
        /// StopGetRecord equals ExportApplicationIsEmpty (2) and ExportApp above equals
        /// ExportApplicationLogin (0); with two names per value, ToString may return either.
        /// </summary>
        StopGetRecord = ExportApplicationIsEmpty,
        SetStartDateTime = ExportApplicationSetStartDateTime,
        SetEndDateTime = ExportApplicationSetEndDateTime,
        GetRecord = ExportApplicationGetRecord,
        GetHardwares = HardwareList,
        GetUserActiveHardwares = UserHardwareList,
        HardwareDataRecord = UpdateState,
        LogRecord = HardwareError,
        StopHardware = RemoveHardwareFromList,
        GetExportAppList = ActiveExportApplicationList,
        UpdateLogState = SetLogState,
        RequestServiceLogPath = GetServiceLogPath,
        RefreshDbExportMngr = RefreshDBExportManager,
        RefreshPrivalinTmAtndMngr = RefreshPrivalinTimeAtendanceManager,
        SetAutoAdjustDateTimeState = SetAutoAdjustDateTime,
        ChangeConnString = SetDatabaseConnection,
        IISPRecord = WinKartIISP,
        SendValidWinKartsList = SendValidCardsToClocks,
        BackupAutoRestoreRealtime = ActivateAutoRecovery,
        ClockModel = GetCustomerItems,
        LastDumpedRecord = GetCustomerLastDumpedRecord,
        /// <summary>
        /// Differs from SetDayLightSaving only in letter case, which C# treats as a separate name,
        /// here for value 33.
        /// </summary>
        SetDaylightSaving = SetDayLightSaving,

        /// <summary>
        /// A distinct value, 34, the highest in use; the next new member would take 35.
        /// </summary>
        CancelWinKartIISP = 34
    }
}

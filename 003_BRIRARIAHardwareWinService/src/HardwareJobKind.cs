namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// The work a HardwareThread takes from its job queue.
    /// </summary>
    public enum HardwareJobKind
    {
        SetDateTime,
        GetDateTime,
        RefreshDBExportManager,
        RefreshPrivalinTimeAtendanceManager,
        SendValidWinKarts,
        ActivateAutoRecovery,
        ResetSetupPassword,
        SetDaylightSaving
    }
}

/*
 * Defines hardware states and the event-handler delegates for hardware-monitor and service
 * notifications. HardwareState takes implicit values from 0, with alias names mapped onto four of
 * them. Each delegate follows the sender-plus-arguments event shape, and several delegates share
 * an argument type, so one handler method can fit more than one of them.
 */
namespace BRIRARIA.Utils.Service
{
    /// <summary>
    /// Values run from Connected at 0 to GetCustomerLastDumpedItems at 10 in declaration order;
    /// inserting a member before the aliases renumbers every later member and every alias pointing
    /// at them.
    /// </summary>
    public enum HardwareState
    {
        Connected,
        Disconnected,
        NewRecord,

        GetDateTime,
        SetDateTime,

        GetModel,
        GetFirmwareVersion,
        Error,
        Remove,
        CustomMessage,
        GetCustomerLastDumpedItems,

        // part 003's names of the states above
        GetFirmware = GetFirmwareVersion,
        /// <summary>
        /// GetRecord equals NewRecord (2) and StopMe equals Remove (8); ToString on such a value
        /// may return either name.
        /// </summary>
        GetRecord = NewRecord,
        GetLastDumpedItems = GetCustomerLastDumpedItems,
        StopMe = Remove
    }

    #region Events

    /// <summary>
    /// Connected, disconnected and error handlers share one argument type, so a single method can
    /// subscribe to all three.
    /// </summary>
    public delegate void HardwareMonitorConnectedEventHandler(object sender, BRIRARIAWinServiceHardwareMonitorEventArgs e);
    public delegate void HardwareMonitorDisconnectedEventHandler(object sender, BRIRARIAWinServiceHardwareMonitorEventArgs e);
    public delegate void HardwareMonitorErrorEventHandler(object sender, BRIRARIAWinServiceHardwareMonitorEventArgs e);
    public delegate void HardwareMonitorSendValidCardsEventHandler(object sender, BRIRARIAWinServiceHardwareMonitorValidCardLisrEventArgs e);
    public delegate void HardwareMonitorWinServiceActivateAutoRecoveryHardwareEventHandler(object sender, BRIRARIAWinServiceActivateAutoRecoveryHardwareEventArgs e);
    public delegate void HardwareMonitorWinServiceDisbaleHardwareEventHandler(object sender, BRIRARIAWinServiceDisableHardwareEventArgs e);
    public delegate void HardwareMonitorWinServiceGetCustomerItemsEventHandler(object sender, BRIRARIAWinServiceGetCustomerItemsEventArgs e);
    public delegate void HardwareMonitorWinServiceGetRecordEventHandler(object sender, BRIRARIAWinServiceGetRecordEventArgs e);
    public delegate void HardwareMonitorWinServiceHardwareThreadLogEventHandler(object sender, BRIRARIAWinServiceHardwareThreadLogEventArgs e);
    public delegate void HardwareMonitorWinServicePingHardwareEventHandler(object sender, BRIRARIAWinServicePingHardwareEventArgs e);
    public delegate void HardwareMonitorWinServiceResetSetupPasswordHardwareEventHandler(object sender, BRIRARIAWinServiceResetSetupPasswordHardwareEventArgs e);
    public delegate void HardwareMonitorWinServiceSetDaylightSavingHardwareEventHandler(object sender, BRIRARIAWinServiceSetDaylightSavingHardwareEventArgs e);
    public delegate void HardwareMonitorWinServiceSettingChangedEventHandler(object sender, BRIRARIAWinServiceSettingChangedEventArgs e);
    /// <summary>
    /// Takes the same argument type as the ping handler above, so one method can fit both.
    /// </summary>
    public delegate void HardwareMonitorWinServiceShowHardwareImageWindowEventHandler(object sender, BRIRARIAWinServicePingHardwareEventArgs e);
    public delegate void HardwareMonitorWinServiceWinKartIISPEventHandler(object sender, BRIRARIAWinServiceWinKartIISPEventArgs e);

    #endregion
}

namespace BRIRARIA.Hardware.WinService.Properties
{
    /// <summary>
    /// The service's user-scoped settings (app.config, userSettings).
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool EnableLog
        {
            get { return (bool)this["EnableLog"]; }
            set { this["EnableLog"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string CallWebServiceAfterDumpRecordAddress
        {
            get { return (string)this["CallWebServiceAfterDumpRecordAddress"]; }
            set { this["CallWebServiceAfterDumpRecordAddress"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public string PrivalinOutputTryForUnstableConnection
        {
            get { return (string)this["PrivalinOutputTryForUnstableConnection"]; }
            set { this["PrivalinOutputTryForUnstableConnection"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public string NavyWebServiceActivated
        {
            get { return (string)this["NavyWebServiceActivated"]; }
            set { this["NavyWebServiceActivated"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("1")]
        public string NavyWebServiceDelayMinute
        {
            get { return (string)this["NavyWebServiceDelayMinute"]; }
            set { this["NavyWebServiceDelayMinute"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("127.0.0.1")]
        public string FaceDetectionConnectedClockIP
        {
            get { return (string)this["FaceDetectionConnectedClockIP"]; }
            set { this["FaceDetectionConnectedClockIP"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("0")]
        public int AutomaticAdjustDateTime
        {
            get { return (int)this["AutomaticAdjustDateTime"]; }
            set { this["AutomaticAdjustDateTime"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool RegistyerExtraLogs
        {
            get { return (bool)this["RegistyerExtraLogs"]; }
            set { this["RegistyerExtraLogs"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public string Faces160_120_ActivateScaduleDelete
        {
            get { return (string)this["Faces160_120_ActivateScaduleDelete"]; }
            set { this["Faces160_120_ActivateScaduleDelete"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public string Faces110_710_ActivateScaduleDelete
        {
            get { return (string)this["Faces110_710_ActivateScaduleDelete"]; }
            set { this["Faces110_710_ActivateScaduleDelete"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public string EClock_ActivateScaduleDelete
        {
            get { return (string)this["EClock_ActivateScaduleDelete"]; }
            set { this["EClock_ActivateScaduleDelete"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public string Face122_ActivateScaduleDelete
        {
            get { return (string)this["Face122_ActivateScaduleDelete"]; }
            set { this["Face122_ActivateScaduleDelete"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("0")]
        public string DumpingDurationBySecond
        {
            get { return (string)this["DumpingDurationBySecond"]; }
            set { this["DumpingDurationBySecond"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool DumpClockOneByOne
        {
            get { return (bool)this["DumpClockOneByOne"]; }
            set { this["DumpClockOneByOne"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool FaceZKConnectionOneByOne
        {
            get { return (bool)this["FaceZKConnectionOneByOne"]; }
            set { this["FaceZKConnectionOneByOne"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool GetDateTimeOneByOne
        {
            get { return (bool)this["GetDateTimeOneByOne"]; }
            set { this["GetDateTimeOneByOne"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("127.0.0.1")]
        public string LockServerIp
        {
            get { return (string)this["LockServerIp"]; }
            set { this["LockServerIp"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("17590")]
        public int LockServerPort
        {
            get { return (int)this["LockServerPort"]; }
            set { this["LockServerPort"] = value; }
        }
    }
}

// Missing settings class of part 005: the two keys LockManagerIndependent reads, with the lowest values it accepts.
namespace Briraria.LockAdaptor.Properties
{
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>Idle minutes after which a client socket is dropped.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        public int validIdelTimeForSocket
        {
            get { return (int)this["validIdelTimeForSocket"]; }
        }

        /// <summary>Idle minutes after which an application's backup entry is dropped.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int validIdelTimeForAppBackup
        {
            get { return (int)this["validIdelTimeForAppBackup"]; }
        }
    }
}

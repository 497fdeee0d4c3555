using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BRIRARIA.Hardware.WinService.Properties
{
    /// <summary>
    /// The service's user-scoped settings (app.config, userSettings).
    /// </summary>
    [System.Configuration.SettingsProvider(typeof(UserSettingsProvider))]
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

    /// <summary>
    /// Reads and saves the settings as .NET's LocalFileSettingsProvider does: the exe config's userSettings are the
    /// starting values, what Save() wrote (user.config) comes over them. Mono's provider hides the exe config's values
    /// behind the defaults and saves nothing.
    /// </summary>
    internal sealed class UserSettingsProvider : SettingsProvider
    {
        private static readonly string UserConfig = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BRIRARIAHardwareWinService", "user.config");

        public override string ApplicationName { get; set; }

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name ?? nameof(UserSettingsProvider), config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context,
            SettingsPropertyCollection properties)
        {
            // read from the exe config itself: the config system behind ConfigurationManager.GetSection can be another
            // one (under Mono, System.Web.Services takes it over and then fails on a ClientSettingsSection)
            var section = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)
                .GetSection("userSettings/" + typeof(Settings).FullName) as ClientSettingsSection;
            var saved = Saved();
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in properties)
            {
                var value = new SettingsPropertyValue(property);
                value.SerializedValue = saved.TryGetValue(property.Name, out var text)
                    ? text : section?.Settings.Get(property.Name)?.Value.ValueXml.InnerText;
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            // as .NET's provider: the entries saved before, and over them the values changed since; every other
            // setting keeps coming from the exe config
            var saved = Saved();
            foreach (SettingsPropertyValue value in values)
                if (value.IsDirty)
                    saved[value.Name] = (string)value.SerializedValue;
            Directory.CreateDirectory(Path.GetDirectoryName(UserConfig));
            new XElement("settings", saved.Select(entry =>
                new XElement("setting", new XAttribute("name", entry.Key), entry.Value))).Save(UserConfig);
        }

        private static Dictionary<string, string> Saved()
        {
            return File.Exists(UserConfig)
                ? XDocument.Load(UserConfig).Root.Elements("setting").ToDictionary(e => (string)e.Attribute("name"), e => e.Value)
                : new Dictionary<string, string>();
        }
    }
}

using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BRIRARIA.Hardware.WinService;
using Xunit;

// The service's settings as it reads them at each start: what a client command changed and saved lasts over the exe
// config, every other setting follows the exe config.
public class SettingsTests
{
    private static ApplicationSettingsBase NewSettings() => (ApplicationSettingsBase)Activator.CreateInstance(
        typeof(HardwareService).Assembly.GetType("BRIRARIA.Hardware.WinService.Properties.Settings"), true);

    [Fact]
    public void SavedChangeLastsAndTheOtherSettingsFollowTheExeConfig()
    {
        var exeConfig = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        var original = File.ReadAllText(exeConfig);
        var settings = NewSettings();
        try
        {
            settings["AutomaticAdjustDateTime"] = 2;
            settings.Save();
            var config = XDocument.Parse(original);
            config.Descendants("setting").Single(s => (string)s.Attribute("name") == "NavyWebServiceDelayMinute")
                .Element("value").Value = "25";
            config.Save(exeConfig);

            var atNextStart = NewSettings();
            Assert.Equal(2, atNextStart["AutomaticAdjustDateTime"]);
            Assert.Equal("25", atNextStart["NavyWebServiceDelayMinute"]);
        }
        finally
        {
            File.WriteAllText(exeConfig, original);
            settings["AutomaticAdjustDateTime"] = 0;
            settings.Save();
        }
    }
}

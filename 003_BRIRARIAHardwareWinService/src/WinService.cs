using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using BRIRARIA.Hardware.WinService.Facilities.Log;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// The Windows service: checks the licence, then runs the HardwareService.
    /// </summary>
    public class WinService : ServiceBase
    {
        public const string Name = "SybeRex";

        private ILogProvider _logProvider;
        private ApplicationLock _applicationLock;
        private HardwareService _hardwareService;

        public WinService()
        {
            ServiceName = Name;
        }

        protected override void OnStart(string[] args)
        {
            CommonService.ServiceId = ConfigurationManager.AppSettings["ServiceId"] ?? "0";
            CommonService.ServiceName = ServiceName;
            _logProvider = new WindowsEventLogProvider(ServiceName);
            _applicationLock = new ApplicationLock(_logProvider);
            _applicationLock.StartCheck();

            var catalog = new AggregateCatalog();
            var exportsPath = Utils.Common.PreparePath(Application.StartupPath) + "Exports";
            if (Directory.Exists(exportsPath))
                catalog.Catalogs.Add(new DirectoryCatalog(exportsPath));

            _hardwareService = new HardwareService(_applicationLock, _logProvider, new CompositionContainer(catalog));
            _hardwareService.StartService();
            _hardwareService.SetServiceVersionInDb();
            _hardwareService.AutoUpdate();
        }

        protected override void OnStop()
        {
            _hardwareService?.StopService();
            _applicationLock?.StopCheck();
        }
    }
}

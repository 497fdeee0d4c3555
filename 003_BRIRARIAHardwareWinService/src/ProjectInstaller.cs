using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace BRIRARIA.Hardware.WinService
{
    /// <summary>
    /// Installs the service beside DBInstaller.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            Installers.Add(new ServiceProcessInstaller { Account = ServiceAccount.LocalSystem });
            Installers.Add(new ServiceInstaller { ServiceName = WinService.Name, StartType = ServiceStartMode.Automatic });
        }
    }
}

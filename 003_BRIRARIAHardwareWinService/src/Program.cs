using System.ServiceProcess;

namespace BRIRARIA.Hardware.WinService
{
    internal static class Program
    {
        private static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new WinService() });
        }
    }
}

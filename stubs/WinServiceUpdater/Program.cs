// Stand-in for WinServiceUpdater.exe, the updater that the service's auto-update (HardwareService.CallUpdater) starts
// from the service's folder once it has extracted an update there. Not in the repository; written from its caller:
//
//   WinServiceUpdater.exe FromExe-false-<connection string>
//
// It puts the files that the service extracted into Update\Service_Extracted (beside this program) over the service's
// files in this program's folder, keeping their sub-folders, and empties Service_Extracted so that the next update is
// extracted afresh. It prints each file it replaced; exit code 0, or 1 when a file could not be replaced.
using System;
using System.IO;

namespace WinServiceUpdater
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // the argument: where it was started from, a flag and the service's connection string (not needed here)
            var parts = string.Join(" ", args).Split(new[] { '-' }, 3);
            Console.WriteLine("update started from " + parts[0]);
            // its own folder: the service starts it as <folder>\WinServiceUpdater.exe, the backslash being a separator on Windows
            var serviceFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
            var extracted = Path.Combine(serviceFolder, "Update", "Service_Extracted");
            if (!Directory.Exists(extracted))
                return 0;
            try
            {
                foreach (var file in Directory.GetFiles(extracted, "*", SearchOption.AllDirectories))
                {
                    var target = Path.Combine(serviceFolder, file.Substring(extracted.Length).TrimStart(Path.DirectorySeparatorChar));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target, true);
                    File.Delete(file);
                    Console.WriteLine("replaced " + target);
                }
                foreach (var folder in Directory.GetDirectories(extracted))
                    Directory.Delete(folder, true);
                return 0;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}

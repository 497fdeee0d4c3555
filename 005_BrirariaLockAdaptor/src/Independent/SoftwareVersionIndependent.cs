using System.Reflection;

namespace Briraria.LockAdaptor.Independent
{
    /// <summary>
    /// Version ("major.minor.build") of the application the independent lock runs in: the process's entry assembly,
    /// else this library. Lock and activation files of a later format than this version are read in the older form.
    /// </summary>
    public class SoftwareVersionIndependent
    {
        public string GetAppVersion(ApplicationType applicationType)
        {
            var version = (Assembly.GetEntryAssembly() ?? typeof(SoftwareVersionIndependent).Assembly).GetName().Version;
            return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
        }
    }
}

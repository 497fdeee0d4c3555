// Stand-in for Windows' installutil (InstallUtil.exe of the .NET Framework), which setup runs on the service's exe.
// Mono's installutil gives the installers no Context and passes them no /key=value argument; this one runs them as
// Windows' does:
//
//   mono InstallUtil.exe [/key=value ...] <assembly>      (the assembly last, so that a Unix path is no option)
//
// loads the assembly, creates each of its public [RunInstaller(true)] installers and gives them one InstallContext
// whose Parameters hold the /key=value arguments (keys in lower case; "/key" alone is "true") and "assemblypath".
// It calls Install on each in turn, each with its own state dictionary, then Commit on each; if an Install throws, it
// calls Rollback on that installer and the ones before it. Exit code 0 when installed, 1 if not.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;

namespace InstallUtil
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var path = Path.GetFullPath(args.Last());
            var assembly = Assembly.LoadFrom(path);

            var context = new InstallContext();
            foreach (var option in args.Take(args.Length - 1))
            {
                var pair = option.Substring(1).Split(new[] { '=' }, 2);
                context.Parameters[pair[0].ToLowerInvariant()] = pair.Length > 1 ? pair[1] : "true";
            }
            context.Parameters["assemblypath"] = path;

            var installers = assembly.GetTypes()
                .Where(t => t.IsPublic && !t.IsAbstract && typeof(Installer).IsAssignableFrom(t))
                .Where(t => ((RunInstallerAttribute)Attribute.GetCustomAttribute(t, typeof(RunInstallerAttribute)))?.RunInstaller == true)
                .Select(t => (Installer)Activator.CreateInstance(t)).ToArray();
            var states = installers.Select(i => (IDictionary)new Hashtable()).ToArray();
            var begun = 0;
            try
            {
                for (; begun < installers.Length; begun++)
                {
                    Console.WriteLine("Installing " + installers[begun].GetType().FullName);
                    installers[begun].Context = context;
                    installers[begun].Install(states[begun]);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Install failed, rolling back: " + ex);
                for (var i = Math.Min(begun, installers.Length - 1); i >= 0; i--)
                    installers[i].Rollback(states[i]);
                return 1;
            }
            for (var i = 0; i < installers.Length; i++)
                installers[i].Commit(states[i]);
            Console.WriteLine("Installed " + path);
            return 0;
        }
    }
}

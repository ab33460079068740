// Stand-in for Windows Installer (msiexec.exe), for the one product that this suite installs:
//   /i NAME=value ...   runs the built install manager's installers ([RunInstaller(true)]) with
//                       those properties as Context parameters: Install, then Commit
//   /x {PRODUCT CODE}   runs their Uninstall
// It copies no files: the install command puts the widget where APPDATAFOLDER says first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;

namespace MsiExec
{
    class Program
    {
        const string ProductCode = "{8E553032-4DC4-426F-B1B4-4CC3BC295430}";

        static int Main(string[] args)
        {
            string installerAssembly = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "..", "Ixnefen.Widget.InstallManager", "Ixnefen.Widget.InstallManager.exe"));

            if (args.Length > 0 && args[0].Equals("/i", StringComparison.OrdinalIgnoreCase))
            {
                string[] properties = args.Skip(1).ToArray();
                foreach (Installer installer in CreateInstallers(installerAssembly, properties))
                {
                    Hashtable state = new Hashtable();
                    installer.Install(state);
                    installer.Commit(state);
                }
                return 0;
            }
            if (args.Length == 2 && args[0].Equals("/x", StringComparison.OrdinalIgnoreCase))
            {
                if (!args[1].Equals(ProductCode, StringComparison.OrdinalIgnoreCase))
                {
                    Console.Error.WriteLine("This action is only valid for products that are currently installed.");
                    return 1605; // ERROR_UNKNOWN_PRODUCT
                }
                foreach (Installer installer in CreateInstallers(installerAssembly, new string[0]))
                    installer.Uninstall(null);
                return 0;
            }
            Console.Error.WriteLine("usage: msiexec.exe /i NAME=value ... | /x " + ProductCode);
            return 1639; // ERROR_INVALID_COMMAND_LINE
        }

        static IEnumerable<Installer> CreateInstallers(string path, string[] properties)
        {
            foreach (Type type in Assembly.LoadFrom(path).GetTypes())
            {
                RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (run == null || !run.RunInstaller || !typeof(Installer).IsAssignableFrom(type)) continue;

                // Set one by one: Mono's InstallContext does not parse /NAME=value as Windows does.
                Installer installer = (Installer)Activator.CreateInstance(type);
                installer.Context = new InstallContext();
                foreach (string property in properties)
                {
                    int eq = property.IndexOf('=');
                    installer.Context.Parameters[property.Substring(0, eq)] = property.Substring(eq + 1);
                }
                yield return installer;
            }
        }
    }
}

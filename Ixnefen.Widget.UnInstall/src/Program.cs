/*
 * Closes running instances of the widget process, then hands off to msiexec to uninstall the
 * product; all errors are swallowed, so it exits silently.
 */
using System;
using System.Diagnostics;

namespace Ixnefen.Widget.UnInstall
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Its own catch means a failed kill, such as access denied, still lets the
                // uninstall start.
                try
                {
                    foreach (var p in Process.GetProcesses())
                    {
                        if (p.ProcessName.Equals("Ixnefen.Widget", StringComparison.CurrentCultureIgnoreCase))
                        {
                            p.Kill();
                        }
                    }
                }
                catch { }

                string strGUID = "{8E553032-4DC4-426F-B1B4-4CC3BC295430}";
                // The /x switch tells msiexec to remove the product identified by this product
                // code.
                ProcessStartInfo startInfo = new ProcessStartInfo("msiexec.exe", "/x " + strGUID);
                startInfo.CreateNoWindow = true;
                // Start does not wait, so the program exits while msiexec runs.
                Process.Start(startInfo);
            }
            catch { }
        }
    }
}

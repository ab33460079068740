using System;
using System.Diagnostics;
using System.IO;

namespace Ixnefen.Widget.Patch
{
    /// <summary>
    /// 업데이트 적용: frmUpdate starts this once the update is downloaded into ApplicationPatch\.
    /// It copies those files over the application's files at the same relative paths, keeping
    /// their last-write times (AutoUpdate.IsUpdatable compares them), then starts the widget again.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            string patchPath = Path.Combine(appPath, "ApplicationPatch");
            Process current = Process.GetCurrentProcess();

            // The widget that started this is still exiting: it holds its single-instance lock.
            foreach (Process widget in Process.GetProcessesByName("Ixnefen.Widget"))
            {
                if (widget.Id != current.Id) widget.WaitForExit();
            }

            foreach (string file in Directory.GetFiles(patchPath, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(appPath, file.Substring(patchPath.Length + 1));
                // frmUpdate has already put a new WidgetPatch.exe in place.
                if (Path.GetFileName(target).Equals("WidgetPatch.exe", StringComparison.OrdinalIgnoreCase)) continue;

                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
                File.SetLastWriteTime(target, File.GetLastWriteTime(file));
            }

            Process.Start(Path.Combine(appPath, "Ixnefen.Widget.exe"));
        }
    }
}

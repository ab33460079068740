/*
 * Creates Windows shortcut files and reads their description through the Windows Script Host COM
 * objects. CreateShortcut returns an object for the given .lnk path, and Save writes it to disk.
 */
using IWshRuntimeLibrary; // Shell32 API 를 연동하는 인터롭 생성해야 함. -약간의 설정이 필요함.

namespace VelvoMex.Util
{
    public class ShellLink
    {
        public static void Create(string path, string targetPath, string description,string iconLocation)
        {
            WshShell shell = new WshShellClass();

            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(path);

            shortcut.TargetPath = targetPath;


            shortcut.Description = description;
            shortcut.IconLocation = iconLocation;

            shortcut.Save();
            shortcut = null;

            shell = null;
        }

        public static string GetDescription(string path)
        {

            string rtn = "";

            // Any failure, such as a path that cannot be opened, is swallowed and the empty string
            // is returned.
            try
            {


                WshShell shell = new WshShellClass();

                IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(path);


                rtn = shortcut.Description;

                shortcut = null;
                shell = null;
            }
            catch
            {
            }
            finally
            {

            }

            return rtn;
        }
    }
}

using System;
using System.IO;
using System.Windows.Forms;

namespace Ixnefen.Widget.Util
{
    /// <summary>
    /// 실행 환경의 경로 정보
    /// </summary>
    internal class SystemInfo
    {
        /// <summary>
        /// The running exe.
        /// </summary>
        internal static string EntryAssemblyLocation
        {
            get { return Application.ExecutablePath; }
        }

        internal static string DesktopDirectory
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory); }
        }

        /// <summary>
        /// Ends in a separator, so callers append file names to it directly.
        /// </summary>
        internal static string ApplicationBaseDirectory
        {
            get
            {
                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                return baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDirectory : baseDirectory + Path.DirectorySeparatorChar;
            }
        }
    }
}

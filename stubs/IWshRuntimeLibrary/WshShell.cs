// Stand-in for the Windows Script Host's shortcut object (COM interop IWshRuntimeLibrary), which
// does not exist off Windows. Only the members that VelvoMex.Util.ShellLink calls are here.
// A shortcut is kept as a small text file: a header line, then TargetPath, Description and
// IconLocation as name=value lines.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : WshShell
    {
        /// <summary>
        /// A new shortcut for a missing file; an existing file is read back, and one that is not
        /// such a shortcut throws.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    internal class WshShortcut : IWshShortcut
    {
        internal const string Header = "[WshShortcut]";
        private readonly string _Path;

        public string TargetPath { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }

        internal WshShortcut(string path)
        {
            _Path = path;
            TargetPath = Description = IconLocation = "";
            if (!File.Exists(path)) return;

            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            if (lines.Length == 0 || lines[0] != Header)
                throw new InvalidDataException("not a shortcut: " + path);
            foreach (string line in lines)
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string value = line.Substring(eq + 1);
                switch (line.Substring(0, eq))
                {
                    case "TargetPath": TargetPath = value; break;
                    case "Description": Description = value; break;
                    case "IconLocation": IconLocation = value; break;
                }
            }
        }

        public void Save()
        {
            File.WriteAllLines(_Path, new[] { Header, "TargetPath=" + TargetPath,
                "Description=" + Description, "IconLocation=" + IconLocation }, new UTF8Encoding(false));
        }
    }
}

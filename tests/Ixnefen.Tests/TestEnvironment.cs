using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The widget, its forms and the registry are shared state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixnefen.Tests
{
    /// <summary>
    /// Runs the service stand-in on 127.0.0.1:18089 with a fresh data folder, points the copies of
    /// the widget's and the installer's configs beside the tests at it, and puts the browser
    /// stand-in on PATH with its record in a fresh file. Run the tests with HOME set to an empty
    /// folder (the README's command does): the desktop and the registry are under it.
    /// </summary>
    public class TestEnvironment : IDisposable
    {
        public const string ServiceBase = "http://127.0.0.1:18089";
        public static readonly string Out = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
        public static readonly string Root = Path.GetFullPath(Path.Combine(Out, ".."));

        public readonly string Data = NewFolder();
        public readonly string BrowserRecord = Path.Combine(NewFolder(), "iexplore.txt");
        public readonly string Desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        private Process _Service;

        public TestEnvironment()
        {
            Directory.CreateDirectory(Desktop);
            Directory.CreateDirectory(Path.Combine(Data, "push"));
            Directory.CreateDirectory(Path.Combine(Data, "shortcut"));
            foreach (string exe in new[] { "Ixnefen.Widget.exe", "Ixnefen.Widget.InstallManager.exe" })
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe));
                config.AppSettings.Settings["URL_ServiceInterface"].Value = ServiceBase + "/Service";
                config.Save();
            }
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("IEXPLORE_RECORD", BrowserRecord);

            _Service = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" 18089 \"{1}\"", Path.Combine(Out, "ServiceStub", "ServiceStub.exe"), Data))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            _Service.BeginOutputReadLine();
            WaitUntil(() => { try { new TcpClient("127.0.0.1", 18089).Close(); return true; } catch (SocketException) { return false; } }, 20);
        }

        public void Dispose()
        {
            _Service.Kill();
        }

        public void WriteShortcut(string name, string icon)
        {
            File.WriteAllText(Path.Combine(Data, "Shortcut.xml"), string.Format(
                "<Shortcuts><Shortcut><IcName>old</IcName><IcPath>old.ico</IcPath><IcDescription>old</IcDescription></Shortcut>" +
                "<Shortcut><IcName>{0}</IcName><IcPath>{1}</IcPath><IcDescription>위젯 실행</IcDescription></Shortcut></Shortcuts>", name, icon));
        }

        /// <summary>
        /// Notifications of the service stand-in: image name, then how many minutes ago it was registered.
        /// </summary>
        public void WriteNotifications(params string[] imageAndMinutesAgo)
        {
            string rows = "";
            for (int i = 0; i < imageAndMinutesAgo.Length; i += 2)
            {
                rows += string.Format("<Notification><NTImagePath>{0}</NTImagePath><NTURL>http://www.store-site.example/event.html?id={1}</NTURL><NTRegDate>{2:yyyy-MM-dd HH:mm:ss}</NTRegDate></Notification>",
                    imageAndMinutesAgo[i], i, DateTime.Now.AddMinutes(-int.Parse(imageAndMinutesAgo[i + 1])));
            }
            File.WriteAllText(Path.Combine(Data, "Notification.xml"), "<Notifications>" + rows + "</Notifications>");
        }

        /// <summary>
        /// Whether the browser stand-in was asked for an address holding part, within seconds.
        /// </summary>
        public bool BrowserOpened(string part, double seconds)
        {
            return WaitUntil(() => File.Exists(BrowserRecord) && File.ReadAllText(BrowserRecord).Contains(part), seconds);
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ixnefen-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs the message loop until the condition holds; false when it did not within seconds.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public static Process Run(string exe, string arguments)
        {
            return Run("mono", "\"" + exe + "\" " + arguments, null);
        }

        public static Process Run(string file, string arguments, string path)
        {
            ProcessStartInfo start = new ProcessStartInfo(file, arguments) { UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (path != null) start.EnvironmentVariables["PATH"] = path + ":" + start.EnvironmentVariables["PATH"];
            return Process.Start(start);
        }

        /// <summary>
        /// Under Mono, AppSettings are read once and never again, and in a test's AppDomain (no
        /// entry assembly) System.Web puts in a config system that finds none: this reads the saved
        /// config again, as a new start of the program does.
        /// </summary>
        public static void ReloadConfig()
        {
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null,
                Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
        }

        /// <summary>
        /// Calls a private member as the form's own events do.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static void WriteScript(string path, string body)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }
    }

    /// <summary>
    /// A widget as a new start of the program has it: its saved config, and this thread's message
    /// loop, where its downloads complete. Its timers, which its Dispose leaves running, are stopped
    /// with it, so that they do not fire in a later test's message loop.
    /// </summary>
    public sealed class OpenWidget : IDisposable
    {
        public readonly Ixnefen.Widget.frmWidget Form;

        public OpenWidget()
        {
            TestEnvironment.ReloadConfig();
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Form = new Ixnefen.Widget.frmWidget();
        }

        public void Dispose()
        {
            foreach (string timer in new[] { "_Timer_PushPopup", "_Timer_Shortcut", "_Timer_WebBrowser" })
                TestEnvironment.Field<System.Windows.Forms.Timer>(Form, timer).Stop();
            Form.Dispose();
        }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<TestEnvironment>
    {
    }
}

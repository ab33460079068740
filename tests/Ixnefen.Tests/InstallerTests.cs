/*
 * Drives the widget's installer class in-process the way an installing program would, then checks
 * what it leaves in the per-user registry, on the desktop, in the log the service process keeps
 * and in the browser record. It then checks that uninstall takes the Run value and the shortcut
 * away and logs the removal. A further test runs the built uninstaller executable with a folder
 * put first on its PATH. That folder holds a shell script named msiexec.exe and a copy of sleep
 * named Ixnefen.Widget. All three tests share the one TestEnvironment fixture of the "service"
 * collection, so its data folder and log file carry over between them.
 */
extern alias installer;

using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using installer::Ixnefen.Widget.InstallManager;
using Microsoft.Win32;
using VelvoMex.Util;
using Xunit;

namespace Ixnefen.Tests
{
    /// <summary>
    /// Joins the "service" collection, whose single fixture runs the service process once for every
    /// class in it.
    /// </summary>
    [Collection("service")]
    public class InstallerTests
    {
        /// <summary>
        /// The uninstaller must pass exactly this code after /x to msiexec; the last test compares
        /// it with the recorded arguments.
        /// </summary>
        private const string ProductCode = "{8E553032-4DC4-426F-B1B4-4CC3BC295430}";
        private readonly TestEnvironment _Env;

        public InstallerTests(TestEnvironment env)
        {
            _Env = env;
        }

        /// <summary>
        /// CreateSubKey opens the key or makes it first, so reading a value that was never written
        /// gives null instead of failing on a missing key.
        /// </summary>
        private static RegistryKey Key(string path)
        {
            return Registry.CurrentUser.CreateSubKey(path);
        }

        /// <summary>
        /// As Windows Installer calls it: the properties as Context parameters, Install, then Commit.
        /// </summary>
        private static void Install(string appData, string autoStart)
        {
            WidgetInstaller widgetInstaller = new WidgetInstaller();
            widgetInstaller.Context = new InstallContext();
            // Checked back as the APPPATH value unchanged, trailing slash included.
            widgetInstaller.Context.Parameters["TARGETDIR"] = "/opt/ixnefen/";
            widgetInstaller.Context.Parameters["APPDATAFOLDER"] = appData;
            // The tests pass "1" or "0" here and check that it decides the AutoStart value Y or N
            // and whether a Run value is written.
            widgetInstaller.Context.Parameters["WGAUTOSTART"] = autoStart;
            widgetInstaller.Context.Parameters["WGTOPMOST"] = "1";
            widgetInstaller.Context.Parameters["WGFAV"] = "1";
            widgetInstaller.Context.Parameters["ENDSTART"] = "1";
            // One table goes to both Install and Commit, so what Install saves into it is there
            // for Commit.
            Hashtable state = new Hashtable();
            widgetInstaller.Install(state);
            widgetInstaller.Commit(state);
        }

        private string LastLog()
        {
            // The log gets lines from earlier tests too, so only the newest line tells what this
            // call did; an empty file would fail at index -1.
            string[] lines = File.ReadAllLines(Path.Combine(_Env.Data, "log.txt"));
            return lines[lines.Length - 1];
        }

        [Fact]
        public void InstallSetsUpTheWidgetAndUninstallTakesItAway()
        {
            string appData = TestEnvironment.NewFolder() + "/";
            string started = Path.Combine(appData, "started.txt");
            // When run, the script at the widget's path writes started.txt, which lets the test
            // see that installing started the widget.
            TestEnvironment.WriteScript(Path.Combine(appData, "Ixnefen", "Widget", "Ixnefen.Widget.exe"), "echo started > \"" + started + "\"");
            string shortcut = Path.Combine(_Env.Desktop, "마이쇼핑 위젯.lnk");

            Install(appData, "1");

            RegistryKey widget = Key(@"Software\Ixnefen\Widget");
            Assert.Equal("/opt/ixnefen/", widget.GetValue("APPPATH"));
            Assert.Equal("Y", widget.GetValue("TopMost"));
            Assert.Equal("Y", widget.GetValue("AutoStart"));
            // The expected value uses backslashes after a forward-slash appData, so the installer
            // joins appData and its subpath by plain concatenation.
            Assert.Equal(appData + @"Ixnefen\Widget\Ixnefen.Widget.exe", Key(@"Software\Microsoft\Windows\CurrentVersion\Run").GetValue("IxnefenWidget"));
            Assert.Equal("[마이쇼핑] 위젯 실행", ShellLink.GetDescription(shortcut));
            // The widget starts asynchronously; this polls for up to 10 seconds.
            Assert.True(TestEnvironment.WaitUntil(() => File.Exists(started), 10));
            // Only the end of the line, tab, action, tab and address, is compared; the fields
            // before it are not.
            Assert.EndsWith("\tINSTALL\thttp://www.store-site.example", LastLog());
            Assert.True(_Env.BrowserOpened("Redirect_URL.aspx?RType=INSTALL&", 10));

            // Uninstall runs on a new instance with an empty context and null saved state, so it
            // must not need anything Install kept.
            new WidgetInstaller { Context = new InstallContext() }.Uninstall(null);

            Assert.Null(Key(@"Software\Microsoft\Windows\CurrentVersion\Run").GetValue("IxnefenWidget"));
            Assert.False(File.Exists(shortcut));
            Assert.EndsWith("\tUNINSTALL\thttp://www.store-site.example", LastLog());
        }

        [Fact]
        public void InstallWithoutAutoStartWritesNoRunValue()
        {
            // Seeds an existing Run value, so the test shows that installing with autoStart "0"
            // neither overwrites nor deletes it.
            Key(@"Software\Microsoft\Windows\CurrentVersion\Run").SetValue("IxnefenWidget", "old");

            Install(TestEnvironment.NewFolder() + "/", "0");

            Assert.Equal("N", Key(@"Software\Ixnefen\Widget").GetValue("AutoStart"));
            Assert.Equal("old", Key(@"Software\Microsoft\Windows\CurrentVersion\Run").GetValue("IxnefenWidget"));
        }

        [Fact]
        public void UninstallerEndsTheWidgetAndRemovesTheProduct()
        {
            string bin = TestEnvironment.NewFolder();
            string record = Path.Combine(bin, "msiexec.txt");
            // The script writes all its arguments to msiexec.txt, so the exact command line the
            // uninstaller gives msiexec can be compared.
            TestEnvironment.WriteScript(Path.Combine(bin, "msiexec.exe"), "echo \"$@\" > \"" + record + "\"");
            File.Copy("/bin/sleep", Path.Combine(bin, "Ixnefen.Widget"));
            // Sleeping 60 seconds keeps a process named Ixnefen.Widget running for the uninstaller
            // to end.
            Process widget = Process.Start(Path.Combine(bin, "Ixnefen.Widget"), "60");

            // Passing bin puts that folder first on PATH for the uninstaller, and Run also sets
            // MONO_IOMAP=all.
            Process uninstall = TestEnvironment.Run("mono", "\"" + Path.Combine(TestEnvironment.Out, "Ixnefen.Widget.UnInstall", "Ixnefen.Widget.UnInstall.exe") + "\"", bin);
            uninstall.WaitForExit();

            // The sleep would take 60 seconds, so an exit within 10 means the uninstaller ended
            // it.
            Assert.True(widget.WaitForExit(10000));
            Assert.True(TestEnvironment.WaitUntil(() => File.Exists(record), 10));
            // Trim drops the newline that echo adds.
            Assert.Equal("/x " + ProductCode, File.ReadAllText(record).Trim());
        }
    }
}

/*
 * Drives the widget form through reflection on its private fields and handlers and checks what it
 * leaves behind: registry values, the Run entry, desktop shortcuts, copied image and icon files
 * and opened browser links. Each test opens the form with OpenWidget, calls handlers directly
 * instead of clicking, then asserts, often after the form is disposed so that only persisted state
 * counts. The service-side input is prepared first through _Env, which writes the notification or
 * shortcut data the form later reads.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ixnefen.Widget;
using Microsoft.Win32;
using VelvoMex.Util;
using Xunit;

namespace Ixnefen.Tests
{
    [Collection("service")]
    public class WidgetTests
    {
        /// <summary>
        /// Shared environment from the "service" collection; supplies the data folder, desktop path
        /// and the browser-open check.
        /// </summary>
        private readonly TestEnvironment _Env;
        /// <summary>
        /// Folder under the roaming AppData profile where the form is expected to save downloaded
        /// push images; the path-escape test checks two levels above it.
        /// </summary>
        private readonly string _PushFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ixnefen", "Widget", "Resource", "Push");

        public WidgetTests(TestEnvironment env)
        {
            _Env = env;
        }

        private static object WidgetValue(string name)
        {
            // CreateSubKey opens the key or creates it, so the read works on a clean profile;
            // GetValue returns null when the value is absent.
            return Registry.CurrentUser.CreateSubKey(@"Software\Ixnefen\Widget").GetValue(name);
        }

        private static object RunValue()
        {
            // Null here means the autostart entry has been removed.
            return Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").GetValue("IxnefenWidget");
        }

        [Fact]
        public void MenuTogglesAreKeptInTheRegistryAndCheckedAfterARestart()
        {
            using (OpenWidget open = new OpenWidget())
            {
                frmWidget widget = open.Form;
                // Forcing Checked to false first makes each click a switch-on, whatever state an
                // earlier test left.
                TestEnvironment.Field<ToolStripMenuItem>(widget, "항상위ToolStripMenuItem").Checked = false;
                TestEnvironment.Call(widget, "항상위ToolStripMenuItem_Click", null, EventArgs.Empty);
                TestEnvironment.Field<ToolStripMenuItem>(widget, "자동실행ToolStripMenuItem").Checked = false;
                TestEnvironment.Call(widget, "자동실행ToolStripMenuItem_Click", null, EventArgs.Empty);
            }
            // Asserted after disposal, so the flags must be written to the registry by the click
            // itself as "Y", not kept only on the form.
            Assert.Equal("Y", WidgetValue("TopMost"));
            Assert.Equal("Y", WidgetValue("AutoStart"));
            Assert.Equal(Application.ExecutablePath, RunValue());

            using (OpenWidget open = new OpenWidget())
            {
                frmWidget widget = open.Form;
                // Load must read the stored flags back, so the new form comes up top-most and with
                // the autostart item checked.
                TestEnvironment.Call(widget, "frmWidget_Load", null, EventArgs.Empty);
                Assert.True(widget.TopMost);
                Assert.True(TestEnvironment.Field<ToolStripMenuItem>(widget, "자동실행ToolStripMenuItem").Checked);

                // A second click on each item turns it off: the values become "N" and the Run
                // entry is deleted rather than emptied.
                TestEnvironment.Call(widget, "자동실행ToolStripMenuItem_Click", null, EventArgs.Empty);
                TestEnvironment.Call(widget, "항상위ToolStripMenuItem_Click", null, EventArgs.Empty);
            }
            Assert.Equal("N", WidgetValue("TopMost"));
            Assert.Equal("N", WidgetValue("AutoStart"));
            Assert.Null(RunValue());
        }

        [Fact]
        public void ExitDisposesTheTrayIcon()
        {
            using (OpenWidget open = new OpenWidget())
            {
                bool disposed = false;
                // The tray icon's Disposed event is the only sign the exit handler released it.
                TestEnvironment.Field<NotifyIcon>(open.Form, "notifyIcon1").Disposed += (sender, e) => disposed = true;
                TestEnvironment.Call(open.Form, "종료ToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.True(disposed);
            }
        }

        [Fact]
        public void SecondStartExitsWhileTheWidgetRuns()
        {
            // Holds the single-instance lock under this name for the whole run of the second
            // process.
            using (SingleProgramInstance running = new SingleProgramInstance("x5k6yz"))
            {
                Assert.True(running.IsSingleInstance);

                Process second = TestEnvironment.Run(Path.Combine(TestEnvironment.Out, "Ixnefen.Widget", "Ixnefen.Widget.exe"), "");
                // Waits up to 30 seconds; a process that hangs is killed so it does not outlive
                // the test, and the test then fails.
                bool exited = second.WaitForExit(30000);
                if (!exited) second.Kill();
                Assert.True(exited);
                // Exit code 0 means the second start quit normally instead of crashing.
                Assert.Equal(0, second.ExitCode);
            }
        }

        [Fact]
        public void NotificationShowsThePopupWhoseClickOpensTheLinkAndWhoseCloseHidesIt()
        {
            // Seeds a real image so the popup has something to display.
            File.Copy(Path.Combine(TestEnvironment.Root, "stubs", "ServiceStub", "data", "push", "sample.jpg"), Path.Combine(_Env.Data, "push", "popup1.jpg"), true);
            _Env.WriteNotifications("popup1.jpg", "1");

            using (OpenWidget open = new OpenWidget())
            {
                frmWidget widget = open.Form;
                TestEnvironment.Call(widget, "OnTimerPushChecker", null, EventArgs.Empty);
                TaskbarNotifier popup = TestEnvironment.Field<TaskbarNotifier>(widget, "_PushPopupTaskbarNotifier");
                Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;

                // The popup appears and settles with its bottom on the working area's bottom; it
                // is polled for up to 10 seconds before failing.
                Assert.True(TestEnvironment.WaitUntil(() => popup.Visible && popup.Bottom == workingArea.Bottom, 10));
                Assert.True(File.Exists(Path.Combine(_PushFolder, "popup1.jpg")));
                Assert.Equal(new Size(230, 120), popup.Size);
                Assert.Equal(workingArea.Right, popup.Right);

                // A left click at (40, 60), inside the 230 by 120 body, must open the redirect
                // page carrying the escaped target URL, then hide the popup.
                TestEnvironment.Call(popup, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 40, 60, 0));
                Assert.True(_Env.BrowserOpened(TestEnvironment.ServiceBase + "/WidgetClient/Redirect_URL.aspx?RType=PUSH%20POPUP&URL=http%3a%2f%2fwww.store-site.example%2fevent.html%3fid%3d0", 10));
                Assert.False(popup.Visible);

                // The recent-popup menu item shows the same notifier again without a new
                // notification.
                TestEnvironment.Call(widget, "최근팝업보기ToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.True(TestEnvironment.WaitUntil(() => popup.Visible, 5));
                // A click at (205, 10), 25 pixels from the right edge near the top, must hide the
                // popup without opening a link.
                TestEnvironment.Call(popup, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 205, 10, 0));
                Assert.False(popup.Visible);
            }
        }

        [Fact]
        public void NotificationImageOutsideThePushFolderIsNotDownloaded()
        {
            // The image name climbs two folders up, out of the push folder.
            _Env.WriteNotifications(@"..\..\outside.jpg", "1");
            File.WriteAllText(Path.Combine(_Env.Data, "outside.jpg"), "x");

            using (OpenWidget open = new OpenWidget())
            {
                frmWidget widget = open.Form;
                TestEnvironment.Call(widget, "OnTimerPushChecker", null, EventArgs.Empty);
                // The condition is never true, so this is a fixed one-second wait for any download
                // to run.
                TestEnvironment.WaitUntil(() => false, 1);
                Assert.False(TestEnvironment.Field<TaskbarNotifier>(widget, "_PushPopupTaskbarNotifier").Visible);
            }
            Assert.False(File.Exists(Path.Combine(_PushFolder, "..", "..", "outside.jpg")));
        }

        [Fact]
        public void StartDeletesOnlyTheDesktopShortcutsWithTheTag()
        {
            string tagged = Path.Combine(_Env.Desktop, "old widget.lnk");
            string other = Path.Combine(_Env.Desktop, "other program.lnk");
            string notShortcut = Path.Combine(_Env.Desktop, "not a shortcut.lnk");
            // Only this file is both a real shortcut and has the bracketed tag in its description.
            ShellLink.Create(tagged, "/opt/widget.exe", "[홈플러스스토리] 위젯 실행", "");
            ShellLink.Create(other, "/opt/other.exe", "다른 프로그램", "");
            // Contains the tag as plain text but is not a shortcut, so it must survive.
            File.WriteAllText(notShortcut, "[홈플러스스토리]");

            // Opening and closing the form is enough to run the cleanup.
            new OpenWidget().Dispose();

            Assert.False(File.Exists(tagged));
            Assert.True(File.Exists(other));
            Assert.True(File.Exists(notShortcut));
        }

        [Fact]
        public void ShortcutCheckCreatesTheServiceShortcutWithItsIcon()
        {
            File.Copy(Path.Combine(TestEnvironment.Root, "stubs", "ServiceStub", "data", "shortcut", "widget.ico"), Path.Combine(_Env.Data, "shortcut", "story.ico"), true);
            _Env.WriteShortcut("스토리 위젯", "story.ico");
            string icon = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resource", "shortcut", "story.ico");

            using (OpenWidget open = new OpenWidget())
            {
                frmWidget widget = open.Form;
                // ShortcutCheck copies the icon into resource\shortcut under the base directory
                // and creates a desktop link named after the shortcut title.
                TestEnvironment.Call(widget, "ShortcutCheck");
            }

            string shortcut = Path.Combine(_Env.Desktop, "스토리 위젯.lnk");
            Assert.Equal("[홈플러스스토리] 위젯 실행", ShellLink.GetDescription(shortcut));
            // Byte comparison proves the copied icon matches the source file.
            Assert.Equal(File.ReadAllBytes(Path.Combine(_Env.Data, "shortcut", "story.ico")), File.ReadAllBytes(icon));
        }

        [Fact]
        public void ShortcutOutsideTheDesktopIsNotWritten()
        {
            // The shortcut name climbs one folder up, out of the desktop.
            _Env.WriteShortcut(@"..\outside", "story.ico");

            using (OpenWidget open = new OpenWidget())
            {
                frmWidget widget = open.Form;
                TestEnvironment.Call(widget, "ShortcutCheck");
            }

            Assert.False(File.Exists(Path.Combine(_Env.Desktop, "..", "outside.lnk")));
        }
    }
}

/*
 * Tests the auto-update client. It counts an update file as needed when the local copy is missing
 * or its write time is not the served one. It reports a failed download through its status event
 * without completing or placing the file. In the running widget it replaces a file, keeps the old
 * copy in ApplicationBackup and leaves one widget process. Update files go under update in the
 * fixture's data folder, where the service process serves them with a fixed write time. The widget
 * tests copy the built widget to a fresh folder and launch it through a copy of the running
 * runtime executable.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixnefen.Widget.Update;
using Xunit;

namespace Ixnefen.Tests
{
    [Collection("service")]
    public class UpdateTests
    {
        /// <summary>
        /// Every served update file gets this write time, and local copies are compared against it
        /// to the second.
        /// </summary>
        private static readonly DateTime Released = new DateTime(2026, 1, 2, 3, 4, 5);
        private readonly TestEnvironment _Env;

        public UpdateTests(TestEnvironment env)
        {
            _Env = env;
        }

        /// <summary>
        /// Placing the file in the served update folder is what makes the counts below see it.
        /// </summary>
        private void PutUpdate(string name, string content)
        {
            string file = Path.Combine(_Env.Data, "update", name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
            File.SetLastWriteTime(file, Released);
        }

        /// <summary>
        /// A new AutoUpdate for each count, so nothing carries over from one count to the next.
        /// </summary>
        private static int UpdateCount(ClientInfo client)
        {
            AutoUpdate autoUpdate = new AutoUpdate();
            autoUpdate.SetConfig(client);
            return autoUpdate.GetUpdateFileCount();
        }

        /// <summary>
        /// A copy of the built widget in its own folder, its config pointed at the tests' service
        /// stand-in, and the copy of mono named after it that gives it its process name.
        /// </summary>
        private static string InstallWidget()
        {
            string app = TestEnvironment.NewFolder();
            foreach (string file in Directory.GetFiles(Path.Combine(TestEnvironment.Out, "Ixnefen.Widget"), "*", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to the built widget folder by cutting that
                // folder's prefix off.
                string target = app + file.Substring(Path.Combine(TestEnvironment.Out, "Ixnefen.Widget").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            // /proc/self/exe is this test process's own executable, so this copy only works on
            // Linux.
            File.Copy("/proc/self/exe", Path.Combine(app, "Ixnefen.Widget"), true);

            Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(app, "Ixnefen.Widget.exe"));
            foreach (KeyValueConfigurationElement setting in config.AppSettings.Settings)
                setting.Value = setting.Value.Replace("127.0.0.1:8089", "127.0.0.1:18089");
            config.Save();
            return app;
        }

        /// <summary>
        /// Matches processes whose command line holds this folder's exe path, so widgets started
        /// from other test folders are not counted.
        /// </summary>
        private static Process[] WidgetsIn(string app)
        {
            return Process.GetProcesses().Where(p =>
            {
                // A process that cannot be read, for example one that ended after being listed,
                // throws IOException here and is left out.
                try { return File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(Path.Combine(app, "Ixnefen.Widget.exe")); }
                catch (IOException) { return false; }
            }).ToArray();
        }

        [Fact]
        public void OnlyFilesWhoseTimeDiffersAreUpdatable()
        {
            PutUpdate("rules.txt", "new");
            // Makes the ClientInfo built next come from the saved config, not from values read
            // earlier in this process.
            TestEnvironment.ReloadConfig();
            ClientInfo client = new MyUpdateInfo().ClientInfo;
            string installed = Path.Combine(client.ApplicationRootPath, "rules.txt");
            // Starts with no local copy: a missing file counts as one update.
            if (File.Exists(installed)) File.Delete(installed);
            Assert.Equal(1, UpdateCount(client));

            File.WriteAllText(installed, "old");
            // Same write time as the served file, so nothing is counted even though the contents
            // differ.
            File.SetLastWriteTime(installed, Released);
            Assert.Equal(0, UpdateCount(client));

            // One second earlier is enough for the file to count again.
            File.SetLastWriteTime(installed, Released.AddSeconds(-1));
            Assert.Equal(1, UpdateCount(client));
            // Removes the served file so the counts of later tests are not affected.
            File.Delete(Path.Combine(_Env.Data, "update", "rules.txt"));
        }

        [Fact]
        public void FailedDownloadIsNotAppliedAndEndsTheUpdate()
        {
            PutUpdate("lost.txt", "new");
            string app = TestEnvironment.NewFolder() + "/";
            AutoUpdate autoUpdate = new AutoUpdate();
            // The list comes from the service, but downloads go to a base path where nothing is
            // served, so the file counts as an update and then fails to download.
            autoUpdate.SetConfig(new ClientInfo
            {
                ApplicationRootPath = app,
                UpdaterClientRootPath = app,
                HTTPFileVersionCheckPath = TestEnvironment.ServiceBase + "/UpdateList.xml",
                HTTPFileDownloadBasePath = TestEnvironment.ServiceBase + "/missing/",
            });
            string status = null;
            bool completed = false;
            // Only the latest status is kept; the wait below looks for the failure text among
            // them.
            autoUpdate.UpdateStatusChanged += (sender, e) => status = e.TransferingInfo.Status;
            autoUpdate.UpdateCompleted += (sender, e) => completed = true;
            // Lets completions posted to this thread's context run while WaitUntil pumps messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                autoUpdate.Run();
                Assert.True(TestEnvironment.WaitUntil(() => status == "업데이트 파일을 내려받지 못하였습니다.", 10));
            }
            finally
            {
                File.Delete(Path.Combine(_Env.Data, "update", "lost.txt"));
            }
            // Checked after the failure status arrived: a failed download must not raise
            // UpdateCompleted.
            Assert.False(completed);
            // Nothing named lost.txt may appear under ApplicationPatch.
            Assert.False(File.Exists(Path.Combine(app, "ApplicationPatch", "lost.txt")));
        }

        [Fact]
        public void StartWithAnUpdateReplacesTheFileKeepsTheOldOneAndComesBack()
        {
            string app = InstallWidget();
            File.WriteAllText(Path.Combine(app, "notes.txt"), "old notes");
            PutUpdate("notes.txt", "new notes");

            // The local notes.txt has a new write time, so the widget's start-up finds it outdated
            // against the served file.
            Process start = TestEnvironment.Run(Path.Combine(app, "Ixnefen.Widget"), "\"" + Path.Combine(app, "Ixnefen.Widget.exe") + "\"", null);
            try
            {
                Assert.True(TestEnvironment.WaitUntil(() => File.ReadAllText(Path.Combine(app, "notes.txt")) == "new notes", 60));
                // The starting process must have ended while exactly one widget from this folder
                // runs, so the widget left running is a new process.
                Assert.True(TestEnvironment.WaitUntil(() => start.HasExited && WidgetsIn(app).Length == 1, 60));
                Assert.Equal("old notes", File.ReadAllText(Path.Combine(app, "ApplicationBackup", "notes.txt")));
                // The new copy carries the served write time, which is why the count below is
                // zero.
                Assert.Equal(Released, File.GetLastWriteTime(Path.Combine(app, "notes.txt")));

                ClientInfo client = new ClientInfo
                {
                    ApplicationRootPath = app + "/",
                    UpdaterClientRootPath = app + "/",
                    HTTPFileVersionCheckPath = TestEnvironment.ServiceBase + "/UpdateList.xml",
                    HTTPFileDownloadBasePath = TestEnvironment.ServiceBase + "/update/",
                };
                Assert.Equal(0, UpdateCount(client));
            }
            finally
            {
                // Ends every widget still running from this folder, including the new one, so none
                // outlives the test.
                foreach (Process widget in WidgetsIn(app))
                {
                    widget.Kill();
                    widget.WaitForExit();
                }
                File.Delete(Path.Combine(_Env.Data, "update", "notes.txt"));
            }
        }

        [Fact]
        public void WidgetStartsWhenTheUpdateListIsUnreachable()
        {
            string app = InstallWidget();
            Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(app, "Ixnefen.Widget.exe"));
            // Points the update list at an address where it cannot be fetched.
            config.AppSettings.Settings["HTTPFileVersionCheckPath"].Value = "http://127.0.0.1:9/UpdateList.xml";
            config.Save();

            Process widget = TestEnvironment.Run(Path.Combine(app, "Ixnefen.Widget"), "\"" + Path.Combine(app, "Ixnefen.Widget.exe") + "\"", null);
            try
            {
                // Still running after 5 seconds means the failed check did not end the widget.
                Assert.False(widget.WaitForExit(5000));
            }
            finally
            {
                // Kill is needed even when the test passes, because a passing run leaves the
                // widget running.
                widget.Kill();
                widget.WaitForExit();
            }
        }
    }
}

/*
 * Calls the service interface API against the service process the shared fixture runs on its data
 * folder, after writing that folder's XML files. It checks the DataSets the API returns and the
 * log line it adds.
 */
using System;
using System.Data;
using System.IO;
using Ixnefen.ServiceInterface;
using Xunit;

namespace Ixnefen.Tests
{
    [Collection("service")]
    public class ServiceInterfaceTests
    {
        private readonly TestEnvironment _Env;

        public ServiceInterfaceTests(TestEnvironment env)
        {
            _Env = env;
        }

        [Fact]
        public void ShortcutGivesTheCurrentEntry()
        {
            // The file holds an "old" entry before this one, so getting these values in row 0
            // shows Shortcut returns the later entry.
            _Env.WriteShortcut("스토리 위젯", "story.ico");

            DataRow row = new API().Shortcut().Tables[0].Rows[0];

            Assert.Equal("스토리 위젯", row["IcName"]);
            Assert.Equal("story.ico", row["IcPath"]);
            Assert.Equal("위젯 실행", row["IcDescription"]);
        }

        [Fact]
        public void NotificationsAreThoseOfTheLastMinutes()
        {
            // Two notifications, registered 60 and 1 minutes ago; with a 30-minute window only the
            // second is returned.
            _Env.WriteNotifications("hour.jpg", "60", "minute.jpg", "1");

            DataTable table = new API().Notification_Client_View(30).Tables[0];

            Assert.Equal(1, table.Rows.Count);
            Assert.Equal("minute.jpg", table.Rows[0]["NTImagePath"]);

            // Without the recent entry nothing is inside the window, and the result shows the file
            // is read anew on each call.
            _Env.WriteNotifications("hour.jpg", "60");
            Assert.Equal(0, new API().Notification_Client_View(30).Tables[0].Rows.Count);
        }

        [Fact]
        public void SetLogAddsALine()
        {
            string log = Path.Combine(_Env.Data, "log.txt");
            // The log persists across tests, so the line count beforehand is measured rather than
            // assumed to be zero.
            int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;

            // The query string with its ampersands must come back unaltered at the end of the
            // line.
            new API().SetLog("INSTALL", "http://www.store-site.example/?a=1&b=2");

            string[] lines = File.ReadAllLines(log);
            Assert.Equal(before + 1, lines.Length);
            Assert.EndsWith("\tINSTALL\thttp://www.store-site.example/?a=1&b=2", lines[lines.Length - 1]);
        }
    }
}

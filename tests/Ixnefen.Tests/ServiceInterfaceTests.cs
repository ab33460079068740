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

        public static void WriteShortcut(TestEnvironment env, string name, string icon)
        {
            File.WriteAllText(Path.Combine(env.Data, "Shortcut.xml"), string.Format(
                "<Shortcuts><Shortcut><IcName>old</IcName><IcPath>old.ico</IcPath><IcDescription>old</IcDescription></Shortcut>" +
                "<Shortcut><IcName>{0}</IcName><IcPath>{1}</IcPath><IcDescription>위젯 실행</IcDescription></Shortcut></Shortcuts>", name, icon));
        }

        public static void WriteNotifications(TestEnvironment env, params string[] imageAndMinutesAgo)
        {
            string rows = "";
            for (int i = 0; i < imageAndMinutesAgo.Length; i += 2)
            {
                rows += string.Format("<Notification><NTImagePath>{0}</NTImagePath><NTURL>http://www.store-site.example/event.html?id={1}</NTURL><NTRegDate>{2:yyyy-MM-dd HH:mm:ss}</NTRegDate></Notification>",
                    imageAndMinutesAgo[i], i, DateTime.Now.AddMinutes(-int.Parse(imageAndMinutesAgo[i + 1])));
            }
            File.WriteAllText(Path.Combine(env.Data, "Notification.xml"), "<Notifications>" + rows + "</Notifications>");
        }

        [Fact]
        public void ShortcutGivesTheCurrentEntry()
        {
            WriteShortcut(_Env, "스토리 위젯", "story.ico");

            DataRow row = new API().Shortcut().Tables[0].Rows[0];

            Assert.Equal("스토리 위젯", row["IcName"]);
            Assert.Equal("story.ico", row["IcPath"]);
            Assert.Equal("위젯 실행", row["IcDescription"]);
        }

        [Fact]
        public void NotificationsAreThoseOfTheLastMinutes()
        {
            WriteNotifications(_Env, "hour.jpg", "60", "minute.jpg", "1");

            DataTable table = new API().Notification_Client_View(30).Tables[0];

            Assert.Equal(1, table.Rows.Count);
            Assert.Equal("minute.jpg", table.Rows[0]["NTImagePath"]);

            WriteNotifications(_Env, "hour.jpg", "60");
            Assert.Equal(0, new API().Notification_Client_View(30).Tables[0].Rows.Count);
        }

        [Fact]
        public void SetLogAddsALine()
        {
            string log = Path.Combine(_Env.Data, "log.txt");
            int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;

            new API().SetLog("INSTALL", "http://www.store-site.example/?a=1&b=2");

            string[] lines = File.ReadAllLines(log);
            Assert.Equal(before + 1, lines.Length);
            Assert.EndsWith("\tINSTALL\thttp://www.store-site.example/?a=1&b=2", lines[lines.Length - 1]);
        }
    }
}

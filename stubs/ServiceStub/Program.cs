// Stand-in for the company's web service and file server, which can't be had here. It listens on
// 127.0.0.1 and answers from a data folder that a tester edits:
//   Shortcut.xml      <Shortcuts><Shortcut><IcName/><IcPath/><IcDescription/></Shortcut>...; the last is current
//   Notification.xml  <Notifications><Notification><NTImagePath/><NTURL/><NTRegDate/></Notification>...
//   log.txt           one line per SetLog call, appended
//   update/           the files of the next update; UpdateList.xml lists them
//   widget.html       the widget's content page (URL_WebBrowser)
//   anything else     served as a file (shortcut icons under shortcut/, push images under push/)
// Usage: ServiceStub.exe PORT DATAFOLDER
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;

namespace ServiceStub
{
    class Program
    {
        static string _DataFolder;

        static void Main(string[] args)
        {
            _DataFolder = Path.GetFullPath(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", args[0]));
            listener.Start();
            Console.WriteLine("service stand-in on port {0}, data in {1}", args[0], _DataFolder);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0}: {1}", context.Request.Url, ex.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        static void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            Console.WriteLine("{0:HH:mm:ss} {1}", DateTime.Now, request.Url.PathAndQuery);

            switch (path)
            {
                case "/Service/Shortcut":
                    WriteDataSet(context, Shortcut());
                    return;
                case "/Service/Notification_Client_View":
                    WriteDataSet(context, Notifications(Convert.ToInt32(request.QueryString["minutes"])));
                    return;
                case "/Service/SetLog":
                    File.AppendAllText(Path.Combine(_DataFolder, "log.txt"), string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\n",
                        DateTime.Now, request.QueryString["logType"], request.QueryString["logUrl"]), new UTF8Encoding(false));
                    WriteDataSet(context, new DataSet("Log"));
                    return;
                case "/UpdateList.xml":
                    WriteDataSet(context, UpdateList(), XmlWriteMode.IgnoreSchema);
                    return;
            }

            string file = Path.GetFullPath(Path.Combine(_DataFolder, path.TrimStart('/')));
            if (!file.StartsWith(_DataFolder + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] content = File.ReadAllBytes(file);
            context.Response.ContentLength64 = content.Length;
            context.Response.OutputStream.Write(content, 0, content.Length);
        }

        static DataTable ReadTable(string fileName, string tableName, params string[] columns)
        {
            DataSet data = new DataSet();
            string file = Path.Combine(_DataFolder, fileName);
            if (File.Exists(file)) data.ReadXml(file);
            if (data.Tables.Contains(tableName)) return data.Tables[tableName].DefaultView.ToTable(tableName, false, columns);

            DataTable table = new DataTable(tableName);
            foreach (string column in columns) table.Columns.Add(column);
            return table;
        }

        /// <summary>
        /// The current shortcut entry: the last in Shortcut.xml.
        /// </summary>
        static DataSet Shortcut()
        {
            DataTable all = ReadTable("Shortcut.xml", "Shortcut", "IcName", "IcPath", "IcDescription");
            DataTable current = all.Clone();
            if (all.Rows.Count > 0) current.ImportRow(all.Rows[all.Rows.Count - 1]);
            DataSet result = new DataSet("Shortcuts");
            result.Tables.Add(current);
            return result;
        }

        /// <summary>
        /// The notifications registered within the last minutes, newest first.
        /// </summary>
        static DataSet Notifications(int minutes)
        {
            DataTable all = ReadTable("Notification.xml", "Notification", "NTImagePath", "NTURL", "NTRegDate");
            DataTable recent = all.Clone();
            DateTime since = DateTime.Now.AddMinutes(-minutes);
            foreach (DataRow row in all.Select("", "NTRegDate DESC"))
            {
                DateTime registered = DateTime.Parse(row["NTRegDate"].ToString());
                if (registered >= since && registered <= DateTime.Now) recent.ImportRow(row);
            }
            DataSet result = new DataSet("Notifications");
            result.Tables.Add(recent);
            return result;
        }

        /// <summary>
        /// The files under update/, in the format that AutoUpdate.GetUpdatableFiles reads.
        /// </summary>
        static DataSet UpdateList()
        {
            DataTable table = new DataTable("RemoteFiles");
            foreach (string column in new[] { "Path", "Length", "LastWriteTimeForce", "LastWriteTicks" })
                table.Columns.Add(column);

            string folder = Path.Combine(_DataFolder, "update");
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    FileInfo info = new FileInfo(file);
                    table.Rows.Add(file.Substring(folder.Length + 1).Replace('/', '\\'), info.Length,
                        info.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"), info.LastWriteTime.Ticks);
                }
            }
            DataSet result = new DataSet("RemoteFileInfo");
            result.Tables.Add(table);
            return result;
        }

        static void WriteDataSet(HttpListenerContext context, DataSet data, XmlWriteMode mode = XmlWriteMode.WriteSchema)
        {
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (StreamWriter writer = new StreamWriter(context.Response.OutputStream, new UTF8Encoding(false)))
            {
                data.WriteXml(writer, mode);
            }
        }
    }
}

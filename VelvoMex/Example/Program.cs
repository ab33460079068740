/*
 * Calls the VelvoMex.Util helpers with fixed inputs and prints what they return. It covers
 * Pagging, WebUtil over a fake POST request and over Web Forms controls, FileHandler in a temp
 * folder, and RegistryManager under HKCU. PostRequest fixes the query string, the form body and
 * the cookie header. It is wrapped in an HttpContext, so WebUtil reads the request as it would in
 * a page. Later calls refill the one DropDownList in turn. Each file and registry step reads what
 * earlier steps in its section created.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.UI.WebControls;
using Microsoft.Win32;
using VelvoMex.Util;

namespace VelvoMex.Example
{
    /// <summary>
    /// Calls the library as an ASP.NET page or a client would and prints what comes back.
    /// </summary>
    class Program
    {
        /// <summary>
        /// A POST of List.aspx?page=7&amp;name=kim--;&amp;count=abc with form values and a cookie.
        /// </summary>
        class PostRequest : SimpleWorkerRequest
        {
            /// <summary>
            /// The title value holds ";--" and size is not a number, so the form readers get both
            /// odd text and a non-numeric value.
            /// </summary>
            const string Form = "title=hello;--world&age=31&size=big";

            /// <summary>
            /// In the query, page is numeric, name holds "--;" and count is not a number. The key
            /// "none" is never sent, which exercises the defaults.
            /// </summary>
            public PostRequest() : base("/", Directory.GetCurrentDirectory(), "List.aspx", "page=7&name=kim--;&count=abc", new StringWriter()) { }
            /// <summary>
            /// A POST whose whole body is preloaded lets HttpRequest take the form from
            /// GetPreloadedEntityBody without reading more.
            /// </summary>
            public override string GetHttpVerbName() { return "POST"; }
            public override byte[] GetPreloadedEntityBody() { return Encoding.ASCII.GetBytes(Form); }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }

            public override string GetKnownRequestHeader(int index)
            {
                // With this content type, HttpRequest parses the body into Form. Without it, the
                // RF readers would find nothing.
                if (index == HeaderContentType) return "application/x-www-form-urlencoded";
                // The body is ASCII, so its character count equals its byte count.
                if (index == HeaderContentLength) return Form.Length.ToString();
                // This gives two cookies, member and lang. GetCookies("none") then tests a cookie
                // that is not there.
                if (index == HeaderCookie) return "member=VIP; lang=ko";
                return base.GetKnownRequestHeader(index);
            }
        }

        static void Main()
        {
            Console.WriteLine("== Pagging");
            Pagging pagging = new Pagging();
            // This call runs before RowCount is set, to show the empty case.
            Console.WriteLine("no RowCount: " + pagging.GetNavigator());
            pagging.RowCount = 400;
            pagging.ListSetSize = 10;
            pagging.CurPage = 15;
            Console.WriteLine("page 15 of 40: " + pagging.GetNavigator());

            Console.WriteLine("== WebUtil on a request");
            // WebUtil reads from this context rather than from a live request.
            WebUtil web = new WebUtil(new HttpContext(new PostRequest()));
            Console.WriteLine("RQ(name) = " + web.RQ("name") + ", RQ(none, dflt) = " + web.RQ("none", "dflt"));
            // The values are a number (page), a non-number (count) and a missing key with a
            // default.
            Console.WriteLine("RQ_INT16(page) = " + web.RQ_INT16("page") + ", RQ_INT32(count) = " + web.RQ_INT32("count") + ", RQ_INT32(none, 5) = " + web.RQ_INT32("none", 5));
            Console.WriteLine("RF(title) = " + web.RF("title") + ", RF(none, dflt) = " + web.RF("none", "dflt"));
            Console.WriteLine("RF_INT16(age) = " + web.RF_INT16("age") + ", RF_INT32(size) = " + web.RF_INT32("size") + ", RF_INT16(none, 9) = " + web.RF_INT16("none", 9));
            // RP is asked once for a query key and once for a form key.
            Console.WriteLine("RP(name) = " + web.RP("name") + ", RP(title) = " + web.RP("title"));
            Console.WriteLine("GetCookies(member) = " + web.GetCookies("member", "none") + ", GetCookies(none) = " + web.GetCookies("none", "guest"));
            // The brackets make an empty result visible.
            Console.WriteLine("SQLInjectionConvert = " + web.SQLInjectionConvert("1; drop--") + ", empty = [" + web.SQLInjectionConvert("") + "]");
            // YmdToComma gets an eight-digit date and a four-digit string.
            Console.WriteLine("IsView(true) = " + web.IsView(true) + ", YmdToComma = " + web.YmdToComma("20261214", "-") + ", short = " + web.YmdToComma("2026", "-"));

            Console.WriteLine("== WebUtil on controls");
            DataTable dt = new DataTable();
            dt.Columns.Add("Code");
            dt.Columns.Add("Name");
            dt.Columns.Add("City");
            dt.Rows.Add("01", "Kim", "Seoul");
            dt.Rows.Add("02", "Lee", "Busan");
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            // The table is renamed after it is added to the DataSet. DataBind_Repeater is called
            // with this name and with "Missing", which names no table.
            dt.TableName = "Members";

            DropDownList list = new DropDownList();
            // The same list is refilled by each call below, and each Print shows what that call
            // left in it.
            web.BndDropDownList(dt, list, "", "-- select --", "Code", "Name");
            Print("names", list);
            web.BndDropDownList(dt, list, "00", "all", "Code", "Name", true);
            Print("with values", list);
            // Column numbers 0 and 2 are Code and City.
            web.BndDropDownList(dt, list, "", "", 0, 2);
            Print("by column number", list);
            // Name and City are joined with " / ".
            web.BndDropDownList(dt, list, "", "", "Code", new[] { "Name", "City" }, new[] { " / " });
            Print("joined", list);
            // Row 1 is ("02", "Lee", "Busan"); columns 1 and 2 are joined with "@".
            Console.WriteLine("TextConect by number: " + web.TextConect(dt.Rows[1], new[] { 1, 2 }, new[] { "@" }));
            web.SetDropDownLisdLoopValue(list, 1, 3);
            Print("loop", list);
            web.SetDropDownLisdLoopValue(list, 10, 30, 10);
            Print("loop by 10", list);

            Repeater repeater = new Repeater();
            web.DataBind_Repeater(repeater, ds, "Members");
            web.DataBind_Repeater(repeater, ds, "Missing");
            Console.WriteLine("repeater items: " + repeater.Items.Count);

            TextBox text = new TextBox();
            // SetOnKeypress_KNC gets a text box, a check box, a drop-down list and a file upload.
            web.SetOnKeypress_KNC(text);
            web.SetOnKeypress_KNC(new CheckBox());
            web.SetOnKeypress_KNC(list);
            web.SetOnKeypress_KNC(new FileUpload());
            web.SetInputReadOnly(text);
            Console.WriteLine("read-only text box: onkeypress=" + text.Attributes["onkeypress"] + " readonly=" + text.Attributes["readonly"] + " style=" + text.Style.Value);
            web.SetInputReadOnly(text, "#ffffff");
            web.SetInputReadOnly(text, "", false);
            web.SetInputReadOnly(text, "#eeeeee", false, false);
            Console.WriteLine("editable text box: readonly=" + text.Attributes["readonly"] + " style=" + text.Style.Value);

            Console.WriteLine("== FileHandler");
            string folder = Path.Combine(Path.GetTempPath(), "VelvoMexExample");
            // The folder is deleted and created again, so the output reflects only this run.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            FileHandler.CreateFolder(folder + "\\sub\\");
            FileHandler.WriteFile(folder, "log.txt", "first");
            FileHandler.WriteFile(folder, "log.txt", "second");
            FileHandler.WriteFile(folder, "new.txt", "only", true);
            // The using block closes the writer, so stream.txt is free to be reopened at 619 and
            // moved at 623.
            using (StreamWriter sw = FileHandler.Get_StreamWriter(folder, "stream.txt"))
            {
                FileHandler.WriteStream(sw, "a", false);
                FileHandler.WriteStream(sw, "b", true);
            }
            FileHandler.Get_StreamWriter(folder, "stream.txt", Encoding.ASCII).Close();
            FileHandler.CreateFile(folder + "\\sub\\empty.txt");
            FileHandler.FileCopy(folder + "\\log.txt", folder + "\\copy.txt", false);
            FileHandler.FileCopy(folder + "\\new.txt", folder + "\\copy.txt", true);
            FileHandler.FileMove(folder + "\\stream.txt", folder + "\\moved.txt", false);
            Console.WriteLine("log.txt: " + File.ReadAllText(folder + "\\log.txt").Replace(Environment.NewLine, "|"));
            Console.WriteLine("copy.txt: " + File.ReadAllText(folder + "\\copy.txt").Trim() + ", moved.txt: " + File.ReadAllText(folder + "\\moved.txt").Trim());
            // log.txt exists by now.
            Console.WriteLine("GetFileName_Front(a.b.txt) = " + FileHandler.GetFileName_Front("a.b.txt") + ", GetUniqueFileName(log.txt) = " + FileHandler.GetUniqueFileName(folder + "\\", "log", "txt"));

            Console.WriteLine("== RegistryManager");
            RegistryKey key = RegistryManager.CreateSubKey(Registry.CurrentUser, "Software\\VelvoMexExample");
            RegistryManager.SetBinaryValue(key, "Sizes", new int[] { 3, 5, 8 });
            // The key is opened again by its path parts, and the value is cast back to int[], the
            // type that was stored.
            int[] sizes = (int[])RegistryManager.LoadBinaryValue(RegistryManager.OpenSubKey(Registry.CurrentUser, "Software", "VelvoMexExample"), "Sizes", null);
            // "None" was never set, so this call gets the default "default".
            Console.WriteLine("binary value: " + string.Join(",", sizes) + ", missing: " + RegistryManager.LoadBinaryValue(key, "None", "default"));
            RegistryManager.SetValue("Name", "kim", Registry.CurrentUser, "Software\\VelvoMexExample");
            Console.WriteLine("value: " + RegistryManager.GetValue("Name", "", Registry.CurrentUser, "Software\\VelvoMexExample"));
            RegistryManager.DeleteValue("Name", Registry.CurrentUser, "Software\\VelvoMexExample");
            // "(none)" is the default passed in, so it shows if the value was deleted.
            Console.WriteLine("deleted: " + RegistryManager.GetValue("Name", "(none)", Registry.CurrentUser, "Software\\VelvoMexExample"));
        }

        static void Print(string title, DropDownList list)
        {
            StringBuilder sb = new StringBuilder();
            // Items are printed as Value=Text pairs, in list order.
            foreach (ListItem item in list.Items) sb.AppendFormat(" [{0}={1}]", item.Value, item.Text);
            Console.WriteLine(title + ":" + sb);
        }
    }
}

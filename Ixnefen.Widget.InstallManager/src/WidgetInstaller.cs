/*
 * Custom installer action that the setup process runs. Commit reads setup parameters from Context,
 * writes the install path and option flags under the current user's registry key, and can register
 * a Run entry, write a favorites .url file, launch the widget and recreate a desktop shortcut. A
 * failure in those steps is rethrown as an InstallException, but its finally block still logs the
 * install through the API class and opens a browser page chosen by SETUP_TYPE. Uninstall removes
 * the Run entry, the tagged desktop shortcuts and the resource folder, swallowing errors, then
 * logs the uninstall. ShortcutDelete is shared by both paths, and Commit calls it before creating
 * its own shortcut.
 */
namespace Ixnefen.Widget.InstallManager
{
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Configuration.Install;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Web;
    using VelvoMex;
    using VelvoMex.Util;
    using Ixnefen.ServiceInterface;

    [RunInstaller(true)]
    public partial class WidgetInstaller : Installer
    {
        /// <summary>
        /// Debug switch: when true, every overridden lifecycle method shows a message box with its
        /// own name after its work is done.
        /// </summary>
        private bool m_IsDebug = false;

        /// <summary>
        /// Executable file name, joined after APPDATAFOLDER plus Ixnefen\Widget\ to build the Run
        /// entry, the launch path and the shortcut target.
        /// </summary>
        private string EXE_WIDGET = "Ixnefen.Widget.exe";
        /// <summary>
        /// Key path segments that RegistryManager receives together with Registry.CurrentUser;
        /// Commit stores APPPATH, TopMost and AutoStart under this key.
        /// </summary>
        private string[] _RegistryBasePath = { "Software", "Ixnefen", "Widget" };
        /// <summary>
        /// Per-user Run key segments; the IxnefenWidget value here starts the widget at logon, and
        /// Commit adds it while Uninstall deletes it.
        /// </summary>
        private string[] _AutoRunKey = { "Software", "Microsoft", "Windows", "CurrentVersion", "Run" };

        // 설치 형태 (D:Direct, O:Online Billing, E:Event, U:User Event, M:Member Event)
        private string SETUP_TYPE = "O";
        /// <summary>
        /// Passed to SetLog as the log URL for both install and uninstall.
        /// </summary>
        private string URL_Homepage = "http://www.store-site.example";
        /// <summary>
        /// Each install URL goes through the same redirect page, with the destination URL-encoded
        /// into the URL query parameter so its own slashes and colons do not break the outer query
        /// string; Commit's finally block picks one by SETUP_TYPE.
        /// </summary>
        private string URL_Install_D = string.Format("http://app.store-site.example/WidgetClient/Redirect_URL.aspx?RType=INSTALL&URL={0}", HttpUtility.UrlEncode("http://www.store-site.example/"));
        private string URL_Install_E = string.Format("http://app.store-site.example/WidgetClient/Redirect_URL.aspx?RType=INSTALL&URL={0}", HttpUtility.UrlEncode("http://www.store-site.example/partner.html"));
        private string URL_Install_O = string.Format("http://app.store-site.example/WidgetClient/Redirect_URL.aspx?RType=INSTALL&URL={0}", HttpUtility.UrlEncode("http://www.store-site.example/bundling.html"));
        private string URL_Install_U = string.Format("http://app.store-site.example/WidgetClient/Redirect_URL.aspx?RType=INSTALL&URL={0}", HttpUtility.UrlEncode("http://www.store-site.example/event/20100330_wizet/event_wizet_user.aspx"));
        private string URL_Install_M = string.Format("http://app.store-site.example/WidgetClient/Redirect_URL.aspx?RType=INSTALL&URL={0}", HttpUtility.UrlEncode("http://www.store-site.example/event/20100330_wizet/event_wizet_member.aspx"));
        private string URL_UnInstall = string.Format("http://app.store-site.example/WidgetClient/Redirect_URL.aspx?RType=UNINSTALL&URL={0}", HttpUtility.UrlEncode("http://www.store-site.example"));
        /// <summary>
        /// Written both as BASEURL and as URL in the favorites .url file.
        /// </summary>
        private string URL_FAVORITE = string.Format("http://app.store-site.example/WidgetClient/Redirect_URL.aspx?RType=FAVORITE&URL={0}", HttpUtility.UrlEncode("http://www.store-site.example"));

        /// <summary>
        /// Only builds the designer component container; all behaviour comes from the lifecycle
        /// overrides.
        /// </summary>
        public WidgetInstaller()
        {
            InitializeComponent();
        }

        protected override void OnBeforeInstall(IDictionary savedState)
        {
            base.OnBeforeInstall(savedState);
            if (m_IsDebug)
                MessageBox.Show("OnBeforeInstall()");
        }
        protected override void OnAfterInstall(IDictionary savedState)
        {
            base.OnAfterInstall(savedState);
            if (m_IsDebug)
                MessageBox.Show("OnAfterInstall()");
        }
        /// <summary>
        /// Does no work of its own; every file and registry change for this widget happens later in
        /// Commit.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            if (m_IsDebug)
                MessageBox.Show("Install()");
        }
        protected override void OnCommitting(IDictionary savedState)
        {
            base.OnCommitting(savedState);
            if (m_IsDebug)
                MessageBox.Show("OnCommitting()");
        }
        protected override void OnCommitted(IDictionary savedState)
        {
            base.OnCommitted(savedState);
            if (m_IsDebug)
                MessageBox.Show("OnCommitted()");
        }
        /// <summary>
        /// The steps run in order, and an exception at any step skips the rest, yet logging and the
        /// browser page in the finally block still run.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            // Arguments
            string sTARGETDIR = Context.Parameters["TARGETDIR"];
            // A missing parameter yields null, which string.Format later renders as an empty
            // string, so the paths below become relative, such as
            // Ixnefen\Widget\Ixnefen.Widget.exe.
            string sAPPDATAFOLDER = Context.Parameters["APPDATAFOLDER"];
            // Each flag maps "1" to "Y" and anything else, including a missing key, to "N"; these
            // Y/N strings are both what the registry stores and what the later branches compare.
            string sWgAutoStart = Context.Parameters["WGAUTOSTART"] == "1" ? "Y" : "N";
            string sWgTopMost = Context.Parameters["WGTOPMOST"] == "1" ? "Y" : "N";
            string sWgFav = Context.Parameters["WGFAV"] == "1" ? "Y" : "N";
            string sEndStart = Context.Parameters["ENDSTART"] == "1" ? "Y" : "N";

            // Any exception in these steps is rethrown as InstallException with the original kept
            // as its inner exception.
            try
            {
                // 위젯설치경로 저장
                RegistryManager.SetValue("APPPATH", sTARGETDIR, Registry.CurrentUser, _RegistryBasePath);
                // TopMost and AutoStart are written whether the option is on or off, as Y or N
                // strings.
                RegistryManager.SetValue("TopMost", sWgTopMost, Registry.CurrentUser, _RegistryBasePath);
                RegistryManager.SetValue("AutoStart", sWgAutoStart, Registry.CurrentUser, _RegistryBasePath);

                // Startup
                if (sWgAutoStart == "Y")
                {
                    // APPDATAFOLDER is joined without a separator, so it must end with a
                    // backslash. For example, "C:\Data\" gives
                    // "C:\Data\Ixnefen\Widget\Ixnefen.Widget.exe".
                    string strWidgetFile = string.Format(@"{0}Ixnefen\Widget\{1}", sAPPDATAFOLDER, EXE_WIDGET);
                    // The Run value holds the full executable path, so it only works if
                    // APPDATAFOLDER ends with a backslash.
                    RegistryManager.SetValue("IxnefenWidget", strWidgetFile, Registry.CurrentUser, _AutoRunKey);
                }

                // 즐겨찾기
                if (sWgFav == "Y")
                {
                    // Picks the Links subfolder when present, else the localized links folder,
                    // else the Favorites root; the file name and .url extension are added with a
                    // separating backslash.
                    string sFavFile = GetFavoriteLinkPath();
                    sFavFile += string.Format("\\{0}.url", "마이쇼핑");

                    // Builds Internet Shortcut INI content; the URL key under the InternetShortcut
                    // section is the link target.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("[DEFAULT]");
                    sb.AppendLine(string.Format("BASEURL={0}", URL_FAVORITE));
                    sb.AppendLine("[InternetShortcut]");
                    sb.AppendLine(string.Format("URL={0}", URL_FAVORITE));
                    sb.AppendLine("IDList=");
                    sb.AppendLine("[{000214A0-0000-0000-C000-000000000046}]");
                    sb.AppendLine("Prop3=19,2");

                    // An existing file of that name is removed first so the new content replaces
                    // it.
                    if (File.Exists(sFavFile))
                        File.Delete(sFavFile);

                    try
                    {
                        // The same content is written to the Favorites root and to the chosen
                        // folder; when GetFavoriteLinkPath fell back to the root, both writes
                        // target one path. Write errors are ignored so the install continues.
                        FileHandler.WriteFile(Environment.GetFolderPath(Environment.SpecialFolder.Favorites), Path.GetFileName(sFavFile), sb.ToString());
                        FileHandler.WriteFile(Path.GetDirectoryName(sFavFile), Path.GetFileName(sFavFile), sb.ToString());
                    }
                    catch { }
                }

                // Finish
                if (sEndStart == "Y")
                {
                    // Built the same way as the Run entry; a launch failure is ignored and does
                    // not fail the commit.
                    string strWidgetFile = string.Format(@"{0}Ixnefen\Widget\{1}", sAPPDATAFOLDER, EXE_WIDGET);
                    try
                    {
                        ProcessStartInfo info = new ProcessStartInfo(strWidgetFile);
                        info.WindowStyle = ProcessWindowStyle.Normal;
                        Process.Start(info);
                    }
                    catch { }
                }

                // 바탕화면 바로가기 삭제 후 생성
                ShortcutDelete();
                // ShortcutDelete has just removed earlier tagged shortcuts; the new one gets the
                // bracketed tag in its description, which is what ShortcutDelete matches on a
                // later run.
                string shortcutPath = string.Format(@"{0}\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "마이쇼핑 위젯.lnk");
                string targetPath = string.Format(@"{0}Ixnefen\Widget\{1}", sAPPDATAFOLDER, EXE_WIDGET);
                // The icon is taken from the resource subfolder of the widget folder.
                string iconLocation = string.Format(@"{0}Ixnefen\Widget\resource\shortcut\default.ico", sAPPDATAFOLDER);
                ShellLink.Create(shortcutPath, targetPath, "[마이쇼핑] 위젯 실행", iconLocation);
            }
            catch (Exception ex)
            {
                // The finally block below still runs before this exception leaves Commit.
                throw new InstallException(ex.Message, ex);
            }
            finally
            {
                // Runs whether Commit succeeded or not: logs the install, then opens the page
                // matching SETUP_TYPE; any value other than D, O, E, U or M opens nothing.
                SetLog("INSTALL", URL_Homepage);

                if (SETUP_TYPE == "D") OnOpenWeb(URL_Install_D);
                else if (SETUP_TYPE == "O") OnOpenWeb(URL_Install_O);
                else if (SETUP_TYPE == "E") OnOpenWeb(URL_Install_E);
                else if (SETUP_TYPE == "U") OnOpenWeb(URL_Install_U);
                else if (SETUP_TYPE == "M") OnOpenWeb(URL_Install_M);
            }

            // Reached only when the try block finished without throwing.
            if (m_IsDebug)
                MessageBox.Show("Commit()");
        }
        /// <summary>
        /// Returns the first existing folder among the Links subfolder and the localized links
        /// subfolder, otherwise the Favorites root; the result has no trailing backslash, so the
        /// caller adds one.
        /// </summary>
        private string GetFavoriteLinkPath()
        {
            string LINKPATH = string.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Favorites), "Links");
            if (Directory.Exists(LINKPATH)) return LINKPATH;

            LINKPATH = string.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Favorites), "연결");
            if (Directory.Exists(LINKPATH)) return LINKPATH;

            return Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
        }
        protected override void OnBeforeRollback(IDictionary savedState)
        {
            base.OnBeforeRollback(savedState);
            if (m_IsDebug)
                MessageBox.Show("OnBeforeRollback()");
        }
        protected override void OnAfterRollback(IDictionary savedState)
        {
            base.OnAfterRollback(savedState);
            if (m_IsDebug)
                MessageBox.Show("OnAfterRollback()");
        }
        /// <summary>
        /// Calls only the base; this class adds no rollback steps of its own.
        /// </summary>
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
            if (m_IsDebug)
                MessageBox.Show("Rollback()");
        }
        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            base.OnBeforeUninstall(savedState);
            if (m_IsDebug)
                MessageBox.Show("OnBeforeUninstall()");
        }
        protected override void OnAfterUninstall(IDictionary savedState)
        {
            base.OnAfterUninstall(savedState);
            if (m_IsDebug)
                MessageBox.Show("OnAfterUninstall()");
        }
        /// <summary>
        /// Removes the Run entry, tagged desktop shortcuts and the resource folder in that order;
        /// an error silently skips the remaining steps, and the uninstall log is sent regardless.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            try
            {
                // Runkey 삭제
                RegistryManager.DeleteValue("IxnefenWidget", Registry.CurrentUser, _AutoRunKey);

                // 바탕화면 바로가기 삭제
                ShortcutDelete();

                // resource 폴더 내용 삭제
                string strPath = string.Format("{0}\\ixnefen\\widget\\resource\\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                // Recursive delete of the resource folder under the current user's roaming
                // application data; the rest of the widget folder is not touched here.
                if (Directory.Exists(strPath))
                    Directory.Delete(strPath, true);
            }
            catch
            {
            }
            finally
            {
                SetLog("UNINSTALL", URL_Homepage);
            }

            if (m_IsDebug)
                MessageBox.Show("Uninstall()");
        }
        /// <summary>
        /// Scans only the top-level .lnk files on the current user's desktop and deletes each whose
        /// description contains the bracketed tag Commit puts in its shortcut, so a shortcut the
        /// user renamed is still found.
        /// </summary>
        private void ShortcutDelete()
        {
            // 바탕화면 바로가기 삭제
            DirectoryInfo deskTop = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            FileInfo[] fi = deskTop.GetFiles("*.lnk");
            for (int i = 0; i < fi.Length; i++)
            {
                FileInfo file = fi[i];

                if (ShellLink.GetDescription(file.FullName).IndexOf("[마이쇼핑]") != -1)
                {
                    if (File.Exists(file.FullName))
                        File.Delete(file.FullName);
                }
            }
        }
        /// <summary>
        /// Sends a log entry through the service API; any failure, including constructing the
        /// client, is swallowed so logging cannot abort install or uninstall.
        /// </summary>
        private void SetLog(string LogType, string LogUrl)
        {
            try
            {
                API Api = new API();
                Api.SetLog(LogType, LogUrl);
            }
            catch { }
        }

        /// <summary>
        /// Starts Internet Explorer maximized with the URL as its only argument; if the browser
        /// cannot be started, the error is ignored.
        /// </summary>
        private void OnOpenWeb(string url)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo("iexplore.exe");
                info.WindowStyle = ProcessWindowStyle.Maximized;
                info.Arguments = url;

                Process.Start(info);
            }
            catch
            {
            }
        }
    }
}

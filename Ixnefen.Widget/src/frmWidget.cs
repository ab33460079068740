/*
 * Runs a borderless, skin-shaped desktop widget that hosts a web page, sits in the tray, and polls
 * a service for push popups and desktop-shortcut updates. The constructor shapes the form from a
 * skin bitmap, wires three timers and builds the push notifier, then hides the form until the
 * first page load when the network is up. The push timer queries the API, downloads an image
 * asynchronously into the per-user push folder and shows it through the notifier when the download
 * completes. A one-shot timer syncs the desktop shortcut with server data. Menu items, image
 * buttons and the tray icon route into shared helpers such as IsShow, OpenWebSite and SetFavorite,
 * and _UserSetting carries URLs and stored choices between them.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Ixnefen.Widget.Util;
using Ixnefen.ServiceInterface;
using VelvoMex.Util;
using Microsoft.Win32;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.Net;
using System.Text;
using System.Web;
using System.Diagnostics;

namespace Ixnefen.Widget
{
    public partial class frmWidget : Form
    {
        #region Instance

        /// <summary>
        /// Gates MyMessage; while false, every exception caught in this class passes without any
        /// message.
        /// </summary>
        bool IsDebug = false;
        /// <summary>
        /// Records whether IsShow last showed or hid the form; the hide/show menu item toggles on
        /// this rather than on Visible.
        /// </summary>
        bool _IsVisible = true;
        /// <summary>
        /// Source of every URL and interval used here; TopMost and AutoStart are written back to it
        /// from the menu handlers.
        /// </summary>
        UserSetting _UserSetting = new UserSetting();

        /// <summary>
        /// Folder name under skin\ from which the constructor loads the widget background.
        /// </summary>
        private string _Skin = "default";


        //Push Popup
        private string _PushPopupLinkURL = "";
        /// <summary>
        /// Full path of the current push image; it is recomputed from the stored image name
        /// whenever a new notification arrives.
        /// </summary>
        private String _PushPopupBackgroundImagePath;
        private String _PushPopupCloseImagePath;

        /// <summary>
        /// One client serves every push check, so the single completion handler wired in the
        /// constructor receives each download along with its PushPopupInfo state.
        /// </summary>
        WebClient _WebClientPush = new WebClient();

        /// <summary>
        /// Fires first after 10 seconds, then at the interval that OnTimerPushChecker sets on its
        /// first tick.
        /// </summary>
        System.Windows.Forms.Timer _Timer_PushPopup = new System.Windows.Forms.Timer();
        /// <summary>
        /// One-shot: its tick stops and disposes it before the shortcut sync runs.
        /// </summary>
        System.Windows.Forms.Timer _Timer_Shortcut = new System.Windows.Forms.Timer();
        /// <summary>
        /// Refreshes the browser every hour, 60*60*1000 = 3,600,000 ms.
        /// </summary>
        System.Windows.Forms.Timer _Timer_WebBrowser = new System.Windows.Forms.Timer();

        TaskbarNotifier _PushPopupTaskbarNotifier;

        /// <summary>
        /// Lets OnTimerPushChecker replace the short start-up interval with the configured one
        /// exactly once.
        /// </summary>
        bool _TimerFirstRun = true;

        #endregion
        public frmWidget()
        {
            InitializeComponent();

            // The skin bitmap both sizes the form and cuts its Region, so the form takes the
            // outline of the skin file; if loading fails, the designer's size and background stay.
            try
            {
                //스킨
                String DefaultSkinPath = Path.GetDirectoryName(SystemInfo.EntryAssemblyLocation) + "\\skin\\" + _Skin + "\\";
                string backgroundPath = DefaultSkinPath + "backgroung.bmp";

                // Resolved from the stored image name before InitPushPopup runs, since
                // InitPushPopup checks this file to choose its starting background.
                _PushPopupBackgroundImagePath = GetPushPopupBackgroundImagePath();

                // Creates the per-user push folder up front so later downloads have a folder to
                // write into.
                if (!Directory.Exists(Path.GetDirectoryName(_PushPopupBackgroundImagePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_PushPopupBackgroundImagePath));
                }

                _PushPopupCloseImagePath = String.Format("{0}\\resource\\push\\{1}",
                    Path.GetDirectoryName(SystemInfo.EntryAssemblyLocation), "close.bmp");

                SetBackgroundBitmap(backgroundPath);
                this.BackgroundImage = ImageClone(backgroundPath);
            }
            catch (Exception ex)
            {
                if (IsDebug) MyMessage(ex.Message);
            }


            try
            {

                //Push Notification 설정
                _WebClientPush.DownloadFileCompleted += new AsyncCompletedEventHandler(_WebClientPush_DownloadFileCompleted);
                _Timer_PushPopup.Tick += new EventHandler(OnTimerPushChecker);
                _Timer_PushPopup.Interval = 10 * 1000;
                _Timer_PushPopup.Start();

                //Push Notification 초기화
                InitPushPopup();

                // On major version 5, the current shortcut named in AppConfig is spared and only
                // other tagged shortcuts are removed. On every other version all tagged shortcuts
                // go; because the file is then missing, the unchanged-check in ShortcutCheck fails
                // and it rebuilds the shortcut when the service returns a row.
                if (Environment.OSVersion.Version.Major == 5)
                {
                    string _ExcludeFile = String.Format("{0}\\{1}.lnk", SystemInfo.DesktopDirectory, AppConfig.Read("Cur_ShortCut_Name", "홈플러스 스토리 위젯"));

                    ShortcutDelete(_ExcludeFile);
                }
                else if (Environment.OSVersion.Version.Major == 6)
                {
                    ShortcutDelete("");
                }
                else
                {
                    ShortcutDelete("");
                }

                _Timer_Shortcut.Tick += new EventHandler(_Timer_Shortcut_Tick);
                _Timer_Shortcut.Interval = 5 * 1000;
                _Timer_Shortcut.Start();

                _Timer_WebBrowser.Tick += new EventHandler(_Timer_WebBrowser_Tick);
                _Timer_WebBrowser.Interval = 60 * 1000 * 60; // 1시간
                _Timer_WebBrowser.Start();

                // When offline at start, no URL is set, the form stays visible and no
                // DocumentCompleted handler is attached; the hourly timer or the refresh menu
                // loads the page later.
                if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    // Hidden until the first DocumentCompleted shows it, so the widget does not
                    // appear with an empty browser.
                    IsShow(false);

                    webBrowser1.Url = new Uri(_UserSetting.URL_WebBrowser, UriKind.Absolute);
                    webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
                }
            }
            catch (Exception ex)
            {
                if (IsDebug) MyMessage(ex.Message);
            }
            finally
            {
                //UI갱신
                this.UpdateStyles();
            }
        }

        void _Timer_Shortcut_Tick(object sender, EventArgs e)
        {
            // Stopping and disposing around the call makes the sync happen once, 5 seconds after
            // start-up.
            _Timer_Shortcut.Stop();

            ShortcutCheck();

            _Timer_Shortcut.Dispose();

        }
        void _Timer_WebBrowser_Tick(object sender, EventArgs e)
        {
            RefreshWebBrowser();
        }
        /// <summary>
        /// Shared by the hourly timer and the refresh menu item.
        /// </summary>
        private void RefreshWebBrowser()
        {
            // With no network at start no page was set: it is loaded now instead.
            if (webBrowser1.Url == null) webBrowser1.Url = new Uri(_UserSetting.URL_WebBrowser, UriKind.Absolute);
            else webBrowser1.Refresh();
        }

        bool _WebIsFirstLoad = true;

        /// <summary>
        /// DocumentCompleted fires again on each refresh. The flag limits the automatic show to the
        /// first load, so a widget the user has hidden stays hidden.
        /// </summary>
        void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            //최초오픈시에만 표시 보이기
            if (_WebIsFirstLoad)
            {                
                IsShow(true);
            }
            _WebIsFirstLoad = false;
        }
        private void frmWidget_Load(object sender, EventArgs e)
        {
            // Places the form in the bottom-right corner of the primary screen's working area; for
            // example, a 1920x1040 area and a 297x333 form give (1623, 707).
            this.Location = new System.Drawing.Point((Screen.PrimaryScreen.WorkingArea.Width - this.Width),
                                               (Screen.PrimaryScreen.WorkingArea.Height - this.Height));

            // Replaces the designer's TopMost with the stored choice, and the check marks then
            // mirror the stored values.
            this.TopMost = _UserSetting.TopMost;

            MenuChecked(항상위ToolStripMenuItem, this.TopMost);            
            MenuChecked(자동실행ToolStripMenuItem, _UserSetting.AutoStart);
        }
        /// <summary>
        /// Syncs the desktop shortcut with row 0 of the shortcut service: the file name from
        /// IcName, the icon file from IcPath and the description from IcDescription. The current
        /// name and icon come from AppConfig, with defaults when nothing is stored yet.
        /// </summary>
        private void ShortcutCheck()
        {
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                try
                {
                    API sif = new API();

                    using (DataSet ds = sif.Shortcut())
                    {
                        // Nothing to do when the service returns no row; only the first row is
                        // ever used.
                        if (ds.Tables[0].Rows.Count == 0) return;

                        String Current_Source = String.Format("{0}\\{1}.lnk",
                            SystemInfo.DesktopDirectory,
                            AppConfig.Read("Cur_ShortCut_Name", "홈플러스 스토리 위젯"));

                        String Current_IcPath = String.Format("{0}resource\\shortcut\\{1}",
                            SystemInfo.ApplicationBaseDirectory,
                            AppConfig.Read("Cur_ShortCut_Icon_Path", "default.ico"));

                        String New_Source = String.Format("{0}\\{1}.lnk",
                            SystemInfo.DesktopDirectory,
                            ds.Tables[0].Rows[0]["IcName"].ToString());

                        String New_IcPath = String.Format("{0}resource\\shortcut\\{1}",
                            SystemInfo.ApplicationBaseDirectory,
                            ds.Tables[0].Rows[0]["IcPath"].ToString());

                        // Both server-supplied names must resolve inside their folders. For
                        // example, an IcName containing ..\ that climbs out of the desktop fails
                        // the check and stops the sync.
                        if (!IsPathInsideFolder(SystemInfo.DesktopDirectory, New_Source) ||
                            !IsPathInsideFolder(String.Format("{0}resource\\shortcut", SystemInfo.ApplicationBaseDirectory), New_IcPath))
                        {
                            return;
                        }

                        String New_IcDescription = String.Format("[홈플러스스토리] {0}",
                            ds.Tables[0].Rows[0]["IcDescription"].ToString());


                        string New_IcPath_DnURL = String.Format("{0}{1}",
                            _UserSetting.URL_ShortCut_IconFile_Dn_Base,
                            ds.Tables[0].Rows[0]["IcPath"].ToString());

                        // Skips all work when the shortcut file exists and neither its name nor
                        // its icon changed; a shortcut the user deleted is rebuilt even when
                        // nothing changed.
                        if (File.Exists(Current_Source) && Current_Source==New_Source && Current_IcPath==New_IcPath)
                        {
                            return;
                        }

                        // Ensures the icon folder exists and removes any old file of that name
                        // before the synchronous download writes it.
                        CreateDirectory(New_IcPath);
                        DeleteFile(New_IcPath);

                        using (WebClient wc = new WebClient())
                        {                            
                            wc.DownloadFile(New_IcPath_DnURL, New_IcPath);

                            if (File.Exists(New_IcPath))
                            {
                                // On major version 5, the existing shortcut is rewritten in place
                                // and then renamed to the new name. Elsewhere, a new file is
                                // created under the new name and the old one is deleted.
                                if (System.Environment.OSVersion.Version.Major == 5)
                                {
                                    ShellLink.Create(Current_Source, SystemInfo.EntryAssemblyLocation, New_IcDescription, New_IcPath);
                                    if (Current_Source != New_Source)
                                    {
                                        if(File.Exists(Current_Source))                                        
                                            NativeMethods._wrename(Current_Source, New_Source);
                                    }
                                }
                                else
                                {                                    
                                    ShellLink.Create(New_Source, SystemInfo.EntryAssemblyLocation, New_IcDescription, New_IcPath);
                                    if (Current_Source != New_Source)
                                    {
                                        DeleteFile(Current_Source);
                                    }
                                }
                                // The stored names become the current values for the next
                                // comparison. SHChangeNotify with SHCNE_ASSOCCHANGED asks the
                                // shell to refresh so the new icon is drawn. Failures in this
                                // block are ignored once the shortcut is written.
                                try
                                {
                                    AppConfig.Write("Cur_ShortCut_Name", Path.GetFileNameWithoutExtension(New_Source));
                                    AppConfig.Write("Cur_ShortCut_Icon_Path", Path.GetFileName(New_IcPath));

                                    NativeMethods.SHChangeNotify(NativeMethods.SHCNE_ASSOCCHANGED, NativeMethods.SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (IsDebug) MyMessage(ex.Message);
                }
            }
        }

        #region Push Notification Popup
        /// <summary>
        /// Builds the single notifier reused for every popup. Its starting background is the last
        /// downloaded image, or the bundled current.jpg when that file is missing.
        /// </summary>
        private void InitPushPopup()
        {
            try
            {
                String PopupBgPath = "";
                if (File.Exists(this._PushPopupBackgroundImagePath))
                {
                    PopupBgPath = this._PushPopupBackgroundImagePath;
                }
                else
                {
                    PopupBgPath = SystemInfo.ApplicationBaseDirectory + @"Resource\push\current.jpg";
                }
                String PopupCloseImagePath = SystemInfo.ApplicationBaseDirectory + @"Resource\push\close.bmp";

                this._PushPopupTaskbarNotifier = new TaskbarNotifier();
                
                // Magenta (255,0,255) pixels are keyed out of both bitmaps, and the close button
                // is drawn at (200,7).
                this._PushPopupTaskbarNotifier.SetBackgroundBitmap(ImageClone(PopupBgPath), Color.FromArgb(255, 0, 255));
                this._PushPopupTaskbarNotifier.SetCloseBitmap(ImageClone(PopupCloseImagePath), Color.FromArgb(255, 0, 255), new System.Drawing.Point(200, 7));
                // Starts from the last stored link, so a popup replayed from the menu still opens
                // that URL.
                _PushPopupLinkURL = _UserSetting.URL_PushNotificationLink;

                this._PushPopupTaskbarNotifier.CloseClick += new EventHandler(this.CloseClick);
                this._PushPopupTaskbarNotifier.FormClick += new EventHandler(this.FormClick);
                // Only close-button and whole-popup clicks are routed; title and content clicks
                // are disabled, and TitleClick and ContentClick are not attached.
                this._PushPopupTaskbarNotifier.CloseClickable = true;
                this._PushPopupTaskbarNotifier.TitleClickable = false;
                this._PushPopupTaskbarNotifier.ContentClickable = false;
                this._PushPopupTaskbarNotifier.EnableSelectionRectangle = true;
                this._PushPopupTaskbarNotifier.KeepVisibleOnMouseOver = true;
                this._PushPopupTaskbarNotifier.ReShowOnMouseOver = true;   

            }
            catch (Exception ex)
            {
                if (IsDebug) MyMessage(ex.Message);
            }
        }

        private void 최근팝업보기ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewTaskbarNotifier();
        }

        private void OnTimerPushChecker(object sender, EventArgs e)
        {
            //최초 실행 후에는 설정된 주기로 체크
            if (_TimerFirstRun)
            {
                // Set on the first tick and kept for every later one: the configured minutes in
                // milliseconds minus 10 seconds, so 30 gives 1,790,000 ms. A setting of 0 would
                // give a negative value, which Timer.Interval rejects.
                _Timer_PushPopup.Interval = (_UserSetting.SET_PushPopupCheckIntervalMinute) * 60 * 1000 - (10 * 1000);
                _TimerFirstRun = false;
            }

            try
            {
                // Stopped while the check and its synchronous API call run, so ticks cannot pile
                // up; the finally block restarts it, even after the early return below.
                _Timer_PushPopup.Stop();
                if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                    API sif = new API();
                    // The check interval in minutes is passed to the service, and only row 0 of
                    // the result is used.
                    DataSet ds = sif.Notification_Client_View(_UserSetting.SET_PushPopupCheckIntervalMinute);

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        String pushFolder = String.Format(@"{0}\Ixnefen\Widget\Resource\Push",
                            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                        // The image name comes from the service and must resolve inside the push
                        // folder. That is the same folder GetPushPopupBackgroundImagePath uses, so
                        // the download lands where it was checked.
                        if (!IsPathInsideFolder(pushFolder, String.Format(@"{0}\{1}", pushFolder, ds.Tables[0].Rows[0]["NTImagePath"].ToString())))
                        {
                            return;
                        }

                        if (!Directory.Exists(Path.GetDirectoryName(this._PushPopupBackgroundImagePath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(this._PushPopupBackgroundImagePath));
                        }

                        // 다운로드
                        PushPopupInfo info = new PushPopupInfo();
                        info.ImageDnPath = String.Format("{0}/{1}", _UserSetting.URL_PushNotificationImage, ds.Tables[0].Rows[0]["NTImagePath"].ToString());
                        info.LinkUrl = ds.Tables[0].Rows[0]["NTURL"].ToString();

                        // Stored before the download starts, so the path computed next already
                        // points at the new file name.
                        _UserSetting.URL_PushNotificationLink = ds.Tables[0].Rows[0]["NTURL"].ToString();
                        _UserSetting.Cur_PushNotificationImageName = ds.Tables[0].Rows[0]["NTImagePath"].ToString();
                        _PushPopupBackgroundImagePath = GetPushPopupBackgroundImagePath();

                        // The download runs asynchronously into that path, and PushPopupInfo
                        // travels as UserState to the completion handler.
                        _WebClientPush.DownloadFileAsync(new Uri(info.ImageDnPath), this._PushPopupBackgroundImagePath, info);
                    }
                }
            }
            catch (Exception ex)
            {
                if (IsDebug) MyMessage(ex.Message);
            }
            finally
            {
                _Timer_PushPopup.Start();
            }
        }

        /// <summary>
        /// Only a download that produced a file shows the popup and updates the link that FormClick
        /// will open.
        /// </summary>
        void _WebClientPush_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // A failed download leaves no file behind, so the stored image name counts as no popup.
                if (e.Error != null || e.Cancelled)
                {
                    DeleteFile(_PushPopupBackgroundImagePath);
                }
                else if (File.Exists(_PushPopupBackgroundImagePath))
                {
                    PushPopupInfo info = (PushPopupInfo)e.UserState;
                    this._PushPopupLinkURL = info.LinkUrl;

                    ViewTaskbarNotifier();
                }
            }
            catch (Exception ex)
            {
                if (IsDebug) MyMessage(ex.Message);
            }
        }

        /// <summary>
        /// 다운로드한 이미지를 보여준다.
        /// </summary>
        private void ViewTaskbarNotifier()
        {
            try
            {
                
                // The path comes from the last stored image name, so the menu entry replays the
                // most recent popup while its file still exists.
                if (!File.Exists(this._PushPopupBackgroundImagePath))
                {
                    MessageBox.Show("등록된 팝업이 없습니다.");
                    return;
                }

                // A file with the same name as the bundled fallback background is also refused as
                // no popup.
                if (Path.GetFileName(this._PushPopupBackgroundImagePath).Equals("current.jpg", StringComparison.CurrentCultureIgnoreCase))
                {
                    MessageBox.Show("등록된 팝업이 없습니다.");
                    return;
                }

                // The background is reloaded on every show, because a newer download may have
                // replaced the file since the notifier was built.
                this._PushPopupTaskbarNotifier.SetBackgroundBitmap(ImageClone(this._PushPopupBackgroundImagePath), Color.FromArgb(255, 0, 255));
                this._PushPopupTaskbarNotifier.Show(String.Empty, String.Empty, 500, 5000, 500,0,0);
            }
            catch (Exception ex)
            {
                if (IsDebug) MyMessage(ex.Message);
            }
        }

        /// <summary>
        /// Attached to the notifier's CloseClick, but does nothing here.
        /// </summary>
        private void CloseClick(object obj, EventArgs ea)
        {
        }
        private void TitleClick(object obj, EventArgs ea)
        {            
        }
        private void ContentClick(object obj, EventArgs ea)
        {            
        }

        /// <summary>
        /// Sends the click through the widget client's Redirect_URL.aspx, then hides the popup and
        /// stores the link in AppConfig.
        /// </summary>
        private void FormClick(object obj, EventArgs ea)
        {
            //주소변경
            try
            {
                String WebURI = String.Format("{0}/Redirect_URL.aspx?RType=PUSH%20POPUP&URL={1}",
                                    _UserSetting.URL_WidgetClient, HttpUtility.UrlEncode(_PushPopupLinkURL));

                OpenWebSite(WebURI);

                this._PushPopupTaskbarNotifier.Hide();
                
                AppConfig.Write("URL_PushNotificationLink", _PushPopupLinkURL);
            }
            catch (Exception ex)
            {
                if (IsDebug) MyMessage(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// 배경이미지 설정
        /// </summary> 
        public void SetBackgroundBitmap(string strFilename)
        {
            // The top-left pixel decides the transparent colour, so skin files must use their
            // background colour in that corner. Both objects are disposed after the Region is
            // built, because the Region holds its own geometry.
            using (Image image = ImageClone(strFilename))
            using (Bitmap backgroundBitmap = new Bitmap(image))
            {
                Color transparencyColor = backgroundBitmap.GetPixel(0, 0);

                SetBackgroundBitmap(backgroundBitmap, transparencyColor);
            }
        }
        /// <summary>
        /// 배경이미지 설정
        /// </summary> 
        public void SetBackgroundBitmap(string strFilename, Color transparencyColor)
        {
            SetBackgroundBitmap(new Bitmap(strFilename), transparencyColor);
        }

        public void SetBackgroundBitmap(Image image, Color transparencyColor)
        {
            SetBackgroundBitmap(new Bitmap(image), transparencyColor);
        }

        public void SetBackgroundBitmap(Bitmap backgroundBitmap, Color transparencyColor)
        {
            // The form size follows the bitmap before the Region clips it, so the skin's
            // dimensions replace the designer's 297x333 client size.
            this.Width = backgroundBitmap.Width;
            this.Height = backgroundBitmap.Height;
            this.Region = BitmapToRegion(backgroundBitmap, transparencyColor);
          
        }

        /// <summary>
        /// 비트맵에서 투명색을 제외한 영역을 만든다
        /// </summary>
        protected internal static Region BitmapToRegion(Bitmap bitmap, Color transparencyColor)
        {
            // Scans row by row, with x as the row and y as the column, adding each run of
            // non-transparent pixels as a one-pixel-high rectangle; a row 4 of T O O T yields
            // Rectangle(1,4,2,1). The inner while leaves y on the transparent pixel that ended the
            // run, and the for's y++ then steps past it. This costs one GetPixel call per pixel.
            if (bitmap == null)
                throw new ArgumentNullException("Bitmap", "Bitmap cannot be null!");

            int height = bitmap.Height;
            int width = bitmap.Width;

            GraphicsPath path = new GraphicsPath();

            for (int x = 0; x < height; x++)
            {
                for (int y = 0; y < width; y++)
                    if (bitmap.GetPixel(y, x) != transparencyColor)
                    {
                        int start = y;
                        while (y < width && bitmap.GetPixel(y, x) != transparencyColor) y++;
                        path.AddRectangle(new Rectangle(start, x, y - start, 1));
                    }
            }

            // The path is disposed once the Region exists; the caller owns the returned Region.
            Region region = new Region(path);
            path.Dispose();

            return region;
        }

        private void btnClose_OnExecute()
        {
            IsShow(false);
        }


        private void ucImageButton1_OnExecute()
        {
            // Opens the menu to the left of the form at X = form X - menu width + 16 and Y = form
            // Y + 64. With a menu 165 wide and the form at (1623,707), that puts it at (1474,771).
            contextMenuStrip1.Show(Location.X - contextMenuStrip1.Width+16, Location.Y + 64);
        }


        private void goHomepage_OnExecute()
        {
            OpenHomepage();
        }

        private void 홈페이지ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenHomepage();
        }
        private void OpenHomepage()
        {
            // The homepage opens through the same redirect page as push links, with RType naming
            // the source.
            String WebURI = String.Format("{0}/Redirect_URL.aspx?RType=WIDGET%20HOMEPAGE&URL={1}",
                                    _UserSetting.URL_WidgetClient, HttpUtility.UrlEncode(_UserSetting.URL_Homepage));

            OpenWebSite(WebURI);
        }
        private void OpenWebSite(String url)
        {
            try
            {
                // Always launches iexplore.exe maximized; an empty url gives no argument. Launch
                // errors are shown to the user even when IsDebug is false.
                ProcessStartInfo psInfo = new ProcessStartInfo("iexplore.exe");

                psInfo.WindowStyle = ProcessWindowStyle.Maximized;

                if (!String.IsNullOrEmpty(url))
                {
                    psInfo.Arguments = url;
                }

                Process.Start(psInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            IsShow(true);
        }

        private void 종료ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Disposes the tray icon before closing so it leaves the tray; FormClosing disposes it
            // again.
            notifyIcon1.Dispose();
            Dispose(true);
            Close();
        }
        Point ptMouseOffset;

        private void panTopDrag_MouseDown(object sender, MouseEventArgs e)
        {
            // Stores the negated grab point inside the panel and switches the cursor, which
            // MouseMove then uses as its drag flag.
            this.ptMouseOffset = new Point(-e.X, -e.Y);
            this.Cursor = Cursors.NoMove2D;
        }
        private void panTopDrag_MouseLeave(object sender, EventArgs e)
        {            
        }

        private void panTopDrag_MouseClick(object sender, MouseEventArgs e)
        {            
        }
        private void panTopDrag_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && (this.Cursor == Cursors.NoMove2D))
            {
                // New form origin = screen pointer + offset - panel location; grabbing at (10,5)
                // in a panel at (19,42) with the pointer at (500,300) gives (471,253). This works
                // because the form has no border, so its origin and client origin coincide.
                Point mousePos = Control.MousePosition;
                mousePos.Offset(this.ptMouseOffset.X - panTopDrag.Location.X, this.ptMouseOffset.Y - panTopDrag.Location.Y);

                this.Location = mousePos;
            }
            else
            {
                // Any move without the left button resets the cursor, which ends the drag.
                this.Cursor = Cursors.Default;
            }



        }

        private void contextMenuStrip1_Paint(object sender, PaintEventArgs e)
        {           
        }

        private void frmWidget_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disposes the tray icon on every close path, including the exit menu item.
            notifyIcon1.Dispose();
        }


        #region MenuStrip
        private void 항상위ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The check mark is toggled first and then read back, so TopMost and the stored
            // setting follow the menu state.
            MenuChecked(항상위ToolStripMenuItem, !항상위ToolStripMenuItem.Checked);

            this.TopMost = 항상위ToolStripMenuItem.Checked;

            _UserSetting.TopMost = this.TopMost;
        }
        private void 위젯숨기기ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles on _IsVisible, so the same item both hides and shows the widget.
            IsShow(!this._IsVisible);
            
        }
        private void 즐겨찾기추가ToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            SetFavorite();
        }
        private void uc_FavAdd_OnExecute()
        {            
            SetFavorite();
        }
        /// <summary>
        /// Writes the same Internet Shortcut (.url) body to Favorites and to the folder from
        /// GetFavoriteLinkPath, both pointing at the redirect page with RType FAVORITE. When that
        /// folder falls back to Favorites itself, both paths name the same file, which is written
        /// twice.
        /// </summary>
        private void SetFavorite()
        {
            try
            {
                String WebURI = String.Format("{0}/Redirect_URL.aspx?RType=FAVORITE&URL={1}",
                                    _UserSetting.URL_WidgetClient, HttpUtility.UrlEncode(_UserSetting.URL_Homepage));
                
                string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
                filePath += String.Format("\\{0}.url", _UserSetting.SET_FavoriteFileName);

                string filePath2 = GetFavoriteLinkPath();
                filePath2 += String.Format("\\{0}.url", _UserSetting.SET_FavoriteFileName);

                StringBuilder body = new StringBuilder();
                body.AppendLine("[DEFAULT]");
                body.AppendLine(String.Format("BASEURL={0}", WebURI));
                body.AppendLine("[InternetShortcut]");
                body.AppendLine(String.Format("URL={0}", WebURI));
                body.AppendLine("IDList=");
                body.AppendLine("[{000214A0-0000-0000-C000-000000000046}]");
                body.AppendLine("Prop3=19,2");


                // Only the Favorites copy is checked for an earlier entry. Answering No leaves
                // both files untouched, while Yes deletes and rewrites both.
                if (File.Exists(filePath))
                {
                    if (MessageBox.Show("즐겨찾기에 이미 추가되었습니다.\r\n다시 추가 하시겠습니까?", "확인", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                }

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                if (File.Exists(filePath2))
                {
                    File.Delete(filePath2);
                }

                FileHandler.WriteFile(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), body.ToString());
                FileHandler.WriteFile(Path.GetDirectoryName(filePath2), Path.GetFileName(filePath2), body.ToString());

                MessageBox.Show("즐겨찾기에 성공적으로 추가되었습니다.");
                
            }
            catch
            {
                MessageBox.Show("예기치 못한 오류로 인하여 즐겨찾기 추가에 실패하였습니다.");
            }
        }

        /// <summary>
        /// Tries the Links subfolder, then the second folder name, and finally falls back to
        /// Favorites itself.
        /// </summary>
        private String GetFavoriteLinkPath()
        {
            String FavoritesLinksPath = String.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Favorites), "Links");

            if (Directory.Exists(FavoritesLinksPath))
            {
                return FavoritesLinksPath;
            }
            else
            {
                FavoritesLinksPath = String.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Favorites), "연결");

                if (Directory.Exists(FavoritesLinksPath))
                {
                    return FavoritesLinksPath;
                }
                else
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
                }
            }
        }
        private void 자동실행ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuChecked(자동실행ToolStripMenuItem, !자동실행ToolStripMenuItem.Checked);
            // Stores the toggled check state as the AutoStart setting.
            _UserSetting.AutoStart = 자동실행ToolStripMenuItem.Checked;
        }
        /// <summary>
        /// Keeps Checked and CheckState in step for the check margin enabled in the designer.
        /// </summary>
        private void MenuChecked(ToolStripMenuItem m, bool _checked)
        {
            m.Checked = _checked;

            if (_checked)
            {
                m.CheckState = CheckState.Checked;
            }
            else
            {
                m.CheckState = CheckState.Unchecked;
            }
        }
        
        #endregion

        private void uc_GoHomepage_OnExecute()
        {
            OpenHomepage();
        }
        private Image ImageClone(String path)
        {
            // The file is read through a stream (a GDI+ load by path ignores MONO_IOMAP) and kept
            // open only while loading. Returning a clone frees the file, so a new push image can
            // later be downloaded over it.
            using (FileStream fs = File.OpenRead(path))
            using (Image im = Image.FromStream(fs))
            {
                return (Image)im.Clone();
            }
        }

        private void 컨텐츠새로고침ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IsShow(true);
            // Shows the widget first, so a hidden widget reappears with the refreshed content.
            RefreshWebBrowser();
        }
        private void MyMessage(String msg)
        {
            if (IsDebug)  MessageBox.Show(msg);
        }
        private void DeleteFile(String path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        /// <summary>
        /// Both paths are made absolute, so .. segments are resolved before comparing. The base
        /// gets exactly one trailing separator, so C:\a does not accept C:\ab\x. Case is ignored,
        /// and the base folder itself does not count as inside.
        /// </summary>
        private static bool IsPathInsideFolder(String baseFolder, String path)
        {
            String fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            String fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Takes a file path and creates its parent folder when that folder is missing.
        /// </summary>
        private void CreateDirectory(String path)
        {
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
        }
        /// <summary>
        /// Keeps _IsVisible and the hide/show menu caption in step with the form's visibility.
        /// </summary>
        private void IsShow(Boolean isShow)
        {
            if (isShow)
            {
                _IsVisible = true;
                this.Visible = true;
                this.Show();
                위젯숨기기ToolStripMenuItem.Text = "위젯 숨기기";

                //윈도우 활성화
                if (!TopMost)
                {
                    // Switching TopMost on and then off brings the window above others without
                    // leaving it always on top; this is skipped when it already is on top.
                    TopMost = true;
                    TopMost = false;
                }
            }
            else
            {
                _IsVisible = false;
                this.Hide();
                위젯숨기기ToolStripMenuItem.Text = "위젯 보이기";
            }
        }
        /// <summary>
        /// Removes desktop .lnk files whose description contains the tag that ShortcutCheck writes,
        /// except the excluded full path, compared ignoring case. A failed delete is skipped, so
        /// the remaining files are still processed.
        /// </summary>
        private void ShortcutDelete(String excludeFileName)
        {
            DirectoryInfo di = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));

            foreach (FileInfo fi in di.GetFiles("*.lnk"))
            {
                if (fi.FullName.Equals(excludeFileName, StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }

                if (ShellLink.GetDescription(fi.FullName).IndexOf("[홈플러스스토리]") != -1)
                {
                    if (File.Exists(fi.FullName))
                    {
                        try
                        {
                            File.Delete(fi.FullName);
                        }
                        catch (Exception ex)
                        {
                            if (IsDebug) MyMessage(ex.Message);
                        }
                    }
                }
            }
        }

        private String GetPushPopupBackgroundImagePath()
        {
            // Rebuilt after each name change; OnTimerPushChecker validates names against this same
            // folder.
            return String.Format(@"{0}\Ixnefen\Widget\Resource\Push\{1}",
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),_UserSetting.Cur_PushNotificationImageName);
        }

        /// <summary>
        /// 포커스 활성화
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Shows and activates the widget when SingleProgramInstance.WakeupMessage arrives;
            // base.WndProc still handles every message.
            if (m.Msg == SingleProgramInstance.WakeupMessage)
            {
                IsShow(true);
                Activate();
            }
            base.WndProc(ref m);
        }
    }
}

/*
 * Compares an XML file list fetched over HTTP with the local application files, downloads each
 * out-of-date file into a patch folder under the updater client root, then copies the current
 * application files into a backup folder. Run fetches and filters the list, sums the declared
 * sizes into one shared TransferingInfo, and starts the first asynchronous download. Each
 * download's completion handler starts the next node of a linked list; after the last node, backup
 * runs and UpdateCompleted is raised. That one TransferingInfo instance is passed with every
 * event, so handlers see live totals. The paths must be set, through the properties or SetConfig,
 * before Run or GetUpdateFileCount, because the list is built from them.
 */
namespace Ixnefen.Widget.Update
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Data;

    /// <summary>
    /// 웹에서 자동 업데이트를 구현하는 클래스
    /// </summary>
    [DefaultEvent("UpdateCompleted"), Description("HTTP를 통한 자동 업데이트를 구현하는 컴퍼넌트")]
    public class AutoUpdate : Component
    {
        /// <summary>
        /// 시작 시간
        /// </summary>
        DateTime _StartedAt;
        /// <summary>
        /// 웹 파일 다운로드할 때의 웹 클라이언트 
        /// </summary>
        WebClient _WebClient;
        /// <summary>
        /// 전송되는 정보
        /// </summary>
        TransferingInfo _TransferingInfo;

        /// <summary>
        /// 업데이트 파일을 내려받는 로컬 경로
        /// </summary>
        string _UpdaterFileStationPath = string.Empty;
        /// <summary>
        /// 파일 버전체크의 HTTP경로
        /// http://update.yourUpdateServer.com/FileVersionCheck.aspx?APP=CTI
        /// </summary>
        [Category("사용자설정"), Description("업데이트 파일리스트 다운로드 경로 : http://update.yourUpdateServer.com/FileVersionCheck.aspx?APP=CTI")]
        public string HTTPFileVersionCheckPath
        {
            get { return _HTTPFileVersionCheckPath; }
            // Stored as given, with no trailing separator added, because it is the full URL that
            // GetUpdatableFiles passes to OpenRead.
            set { _HTTPFileVersionCheckPath = value; }
        }
        string _HTTPFileVersionCheckPath;

        /// <summary>
        /// 파일 다운로드의 HTTP 기본경로 : http://update.yourUpdateServer.com/UpdateFiles/CTI/
        /// </summary>
        string _FileDownloadBasePath = string.Empty;

        /// <summary>
        /// 파일 다운로드의 HTTP 기본경로 : http://update.yourUpdateServer.com/UpdateFiles/CTI/
        /// </summary>
        [Category("사용자설정"), Description("파일 다운로드 기본경로 : http://update.yourUpdateServer.com/UpdateFiles/CTI/")]
        public string HTTPFileDownloadBasePath
        {
            get { return _FileDownloadBasePath; }
            // A slash is appended so relative paths can be joined by plain concatenation; for
            // example "base/CTI" becomes "base/CTI/". A null value throws NullReferenceException
            // from EndsWith.
            set { _FileDownloadBasePath = value.EndsWith("/") ? value : value + "/"; }
        }

        /// <summary>
        /// 응용프로그램이 루트경로 : C:\Program Files\VelvoMex\YourApplication\
        /// </summary>
        string _ApplicationRootPath = string.Empty;
        [Category("사용자설정"), Description("응용프로그램 루트 폴더 : C:\\Program Files\\VelvoMex\\YourApplication")]
        public string ApplicationRootPath
        {
            get { return _ApplicationRootPath; }
            // The trailing backslash is needed because GetUpdatableFiles joins
            // "ApplicationBackup\" and the listed paths to this value by string concatenation.
            set { _ApplicationRootPath = value.EndsWith(@"\") ? value : value + @"\"; }
        }
        /// <summary>
        /// 업데이트 클라이언트 루트 경로 : C:\Program Files\VelvoMex\Updater\
        /// </summary>
        string _UpdaterClientRootPath = string.Empty;
        /// <summary>
        /// 업데이트 클라이언트 루트 경로 : C:\Program Files\VelvoMex\Updater\
        /// </summary>
        [Category("사용자설정"), Description("업데이트 클라이언트 루트 경로 : C:\\Program Files\\VelvoMex\\Updater")]
        public string UpdaterClientRootPath
        {
            get { return _UpdaterClientRootPath; }
            // Run appends "ApplicationPatch\" directly to this value, so "C:\Updater" is stored as
            // "C:\Updater\" and the patch folder becomes "C:\Updater\ApplicationPatch\".
            set { _UpdaterClientRootPath = value.EndsWith(@"\") ? value : value + @"\"; }
        }
        
        public AutoUpdate()
        {
            // InitializeComponent creates the components container; Run later adds its WebClient
            // to it, and Dispose releases it.
            InitializeComponent();
        }

        public AutoUpdate(IContainer container)
        {
            // Registering with the container makes the container's disposal dispose this component
            // as well.
            container.Add(this);
            InitializeComponent();
        }

        public void SetConfig(ClientInfo client)
        {
            // Values go through the property setters, so trailing separators are normalized the
            // same way as in the designer. A null client throws before any value is set.
            ApplicationRootPath = client.ApplicationRootPath; 
            UpdaterClientRootPath = client.UpdaterClientRootPath; 
            HTTPFileDownloadBasePath = client.HTTPFileDownloadBasePath; 
            HTTPFileVersionCheckPath = client.HTTPFileVersionCheckPath; 
        }

        /// <summary>
        /// 업데이트할 파일 개수를 반환한다.
        /// </summary>
        /// <returns></returns>
        public int GetUpdateFileCount()
        {
            // 파일버전 체크정보를 담은 URL을 통해 원격지의 파일을 다운로드 받습니다.
            List<RemoteFile> remoteFiles = GetUpdatableFiles();
            // The list is downloaded and filtered again on every call and is not kept, so Run
            // fetches it anew; the two counts can differ if the remote list or the local files
            // change in between. Before the first Run, _UpdaterFileStationPath is still empty, so
            // download paths resolve against the working directory; only application paths decide
            // the count.
            return remoteFiles.Count;
        }

        /// <summary>
        /// 실제 자동 업데이트를 실행합니다.
        /// </summary>
        public void Run()
        {
            // The progress handler measures elapsed time from this moment, so the time spent
            // fetching the list counts toward the remaining-time estimate.
            _StartedAt = DateTime.Now;
            // This must be set before GetUpdatableFiles, because each DownloadPath is built from
            // it.
            _UpdaterFileStationPath = UpdaterClientRootPath + @"ApplicationPatch\";

            // 파일버전 체크정보를 담은 URL을 통해 원격지의 파일을 다운로드 받습니다.
            _TransferingInfo = new TransferingInfo();
            // A new TransferingInfo for each Run resets counts and totals; every event raised
            // during this run shares this one instance.
            _TransferingInfo.Status = "업데이트 서버에 접속을 시도 합니다.";
            this.OnUpdateStatusChanged(_TransferingInfo);

            // Network and XML parsing errors are thrown from Run itself, synchronously, after only
            // the first status event has been raised.
            List<RemoteFile> remoteFiles = GetUpdatableFiles();
            // A linked list lets the completion handler advance with node.Next and reach the whole
            // list through node.List for the backup step.
            LinkedList<RemoteFile> remoteFileLinkedList = new LinkedList<RemoteFile>(remoteFiles);

            _TransferingInfo.Status = "다운로드 받을 파일의 용량을 계산 합니다.";
            this.OnUpdateStatusChanged(_TransferingInfo);

            _TransferingInfo.TotalFileCount = remoteFileLinkedList.Count;
            foreach (var remoteFile in remoteFileLinkedList)
            {
                // The total is the sum of the declared Length values, not of the sizes actually
                // received; for the two sample entries it is 2453152 + 616456 = 3069608 bytes.
                _TransferingInfo.TotalLength += remoteFile.ContentLength;
            }

            if (remoteFileLinkedList.Count == 0)
            {
                _TransferingInfo.Status = "현재 버전이 최신버전입니다.";
                // With nothing to update, no WebClient is created and FileDownloadCompleted is not
                // raised; only UpdateCompleted reports the result.
                this.OnUpdateCompleted(_TransferingInfo);     // update completed .
            }
            else
            {
                _WebClient = new WebClient();
                // Adding the WebClient to components ties its lifetime to this component's
                // Dispose. Each Run creates and adds a new one with its own handlers.
                this.components.Add(_WebClient);
                _WebClient.DownloadFileCompleted += new AsyncCompletedEventHandler(_WebClient_DownloadFileCompleted);
                _WebClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(_WebClient_DownloadProgressChanged);

                _TransferingInfo.Status = "업데이트 파일 다운로드 중입니다.";
                this.OnUpdateStatusChanged(_TransferingInfo);

                LinkedListNode<RemoteFile> node = remoteFileLinkedList.First;
                // Run returns as soon as the first download has started; the remaining files are
                // chained from the completion handler.
                DownloadFile(node);
            }
        }

        private void DownloadFile(LinkedListNode<RemoteFile> node)
        {
            // FileTransfering is raised before CurrentFilePath and CurrentFileLength are updated,
            // so those fields in the shared info still describe the previous file; the RemoteFile
            // argument describes the one about to start.
            this.OnFileTransfering(_TransferingInfo, node.Value);

            string downloadDirectory = Path.GetDirectoryName(node.Value.DownloadPath);
            // GetDirectoryName gives an empty string for a bare file name, and the Length check
            // skips folder creation in that case.
            if (downloadDirectory.Length != 0 && !Directory.Exists(downloadDirectory))
            {
                Directory.CreateDirectory(downloadDirectory);
            }

            _TransferingInfo.CurrentFilePath = node.Value.ApplicationPath;
            _TransferingInfo.CurrentFileLength = node.Value.ContentLength;

            // The node is passed as user state so the completion handler knows which file finished
            // and where the chain continues. An existing file at DownloadPath is overwritten.
            _WebClient.DownloadFileAsync(new Uri(node.Value.Uri), node.Value.DownloadPath, node);

        }


        private void BackupFile(LinkedListNode<RemoteFile> node)
        {
            _TransferingInfo.Status = "업데이트 대상 파일을 백업 중입니다.";
            this.OnUpdateStatusChanged(_TransferingInfo);

            // The loop runs over node.List, the whole list, so it does not matter which node is
            // passed in. Files that do not yet exist in the application folder are new and have
            // nothing to back up.
            foreach (var remoteFile in node.List)
            {
                if (File.Exists(remoteFile.ApplicationPath))
                {
                    // The backup folder mirrors the listed relative path; for example
                    // "ApplicationFrame\X.dll" needs "ApplicationBackup\ApplicationFrame\" to
                    // exist before the copy.
                    if (!Directory.Exists(Path.GetDirectoryName(remoteFile.BackupPath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(remoteFile.BackupPath));
                    }
                    // An earlier backup at the same path is overwritten. A copy error is thrown
                    // inside the download completion callback, and UpdateCompleted is then not
                    // raised.
                    File.Copy(remoteFile.ApplicationPath, remoteFile.BackupPath, true);
                }
            }
            _TransferingInfo.Status = "업데이트를 완료하였습니다.";
            // The downloaded files stay in the patch folder; this method only backs up the current
            // files and then reports completion.
            this.OnUpdateCompleted(_TransferingInfo);

        }

        void _WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // BytesReceived counts only the current file; the completion handler adds it to
            // TransferedLength and then resets it to zero.
            _TransferingInfo.TransferingLength = e.BytesReceived;
            double elapsedSeconds = (DateTime.Now - _StartedAt).TotalSeconds;
            // The elapsed time is scaled up to an estimated total from the percentage done; if
            // TotalLengthPercent reads 25 after 30 seconds, the total is 30 * 100 / 25 = 120
            // seconds and the remaining time is 90 seconds.
            double totalSeconds = elapsedSeconds * 100 / _TransferingInfo.TotalLengthPercent;
            _TransferingInfo.RemainingSeconds = totalSeconds - elapsedSeconds;
            this.OnUpdateProgressChanged(_TransferingInfo);
        }

        void _WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // This is the node that DownloadFile passed as user state to DownloadFileAsync.
            LinkedListNode<RemoteFile> currentNode = (LinkedListNode<RemoteFile>)e.UserState;

            // A failed download is not applied: what it left is removed and the update stops here.
            if (e.Error != null || e.Cancelled)
            {
                if (File.Exists(currentNode.Value.DownloadPath)) File.Delete(currentNode.Value.DownloadPath);
                // A failure raises only this status event: the exception is not rethrown, and
                // neither FileDownloadCompleted nor UpdateCompleted follows, so no backup is made.
                _TransferingInfo.Status = "업데이트 파일을 내려받지 못하였습니다.";
                this.OnUpdateStatusChanged(_TransferingInfo);
                return;
            }

            // The downloaded file takes the remote LastWriteTimeForce value, the same value
            // IsUpdatable compares against, so a copy that keeps this time counts as current.
            File.SetLastWriteTime(currentNode.Value.DownloadPath, currentNode.Value.LastModified);

            _TransferingInfo.TotalTransferedFileCount += 1;
            // The bytes reported by the last progress event are added, rather than the declared
            // ContentLength, so TransferedLength reflects what was actually received.
            _TransferingInfo.TransferedLength += _TransferingInfo.TransferingLength;
            _TransferingInfo.TransferingLength = 0;
            this.OnFileTransfered(_TransferingInfo, currentNode.Value);

            LinkedListNode<RemoteFile> node = currentNode.Next;
            if (node != null)
            {
                DownloadFile(node);
            }
            else
            {
                this.OnFileDownloadCompleted(_TransferingInfo);
                // Backup runs only after every file has downloaded without error; any node of the
                // list would serve, since BackupFile walks node.List.
                BackupFile(currentNode.List.First);
            }
        }

        List<RemoteFile> GetUpdatableFiles()
        {
            // 원격지의 파일버전 파일에는 아래와 같은 포멧의 XML 파일이다.
            /*
            <?xml version="1.0" ?> 
            <RemoteFileInfo>
                <RemoteFiles>
                <Path>ApplicationFrame\Infragistics2.Win.Misc.v9.1.dll</Path>
                <Length>2453152</Length>
                <LastWriteTimeForce>2009-09-24 11:37:22</LastWriteTimeForce>
                <LastWriteTicks>633918510421730000</LastWriteTicks>
              </RemoteFiles>
              <RemoteFiles>
                <Path>ApplicationFrame\Infragistics2.Win.UltraWinEditors.v9.1.dll</Path>
                <Length>616456</Length>
                <LastWriteTimeForce>2009-09-24 11:38:28</LastWriteTimeForce>
                <LastWriteTicks>633918511086340000</LastWriteTicks>
              </RemoteFiles>
            </RemoteFileInfo>
            */

            using (WebClient webClient = new WebClient() { })
            {
                // OpenRead blocks until the response starts; a WebException goes to the caller of
                // GetUpdateFileCount or Run.
                using (Stream stream = webClient.OpenRead(HTTPFileVersionCheckPath))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        DataSet dataSet = new DataSet();
                        // ReadXml infers the schema, so each repeated RemoteFiles element becomes
                        // a row of the first table, with one column per child element. If an
                        // element is absent from every entry, the matching indexer below throws
                        // ArgumentException.
                        dataSet.ReadXml(reader);

                        var files = new List<RemoteFile>();
                        if (dataSet.Tables.Count > 0)
                        {
                            foreach (DataRow drRemoteFiles in dataSet.Tables[0].Rows)
                            {
                                var remoteFile = new RemoteFile();
                                // Backslashes become URL slashes and a doubled slash is collapsed
                                // in one pass; "ApplicationFrame\X.dll" yields base +
                                // "ApplicationFrame/X.dll". The path is not URL-encoded.
                                remoteFile.Uri = this.HTTPFileDownloadBasePath + drRemoteFiles["Path"].ToString().Replace(@"\", "/").Replace("//", "/");
                                remoteFile.ContentLength = Convert.ToInt64(drRemoteFiles["Length"]);
                                // Convert.ToDateTime parses the text with the current culture. The
                                // result is the value that IsUpdatable and the download completion
                                // handler both use.
                                remoteFile.LastModified = Convert.ToDateTime(drRemoteFiles["LastWriteTimeForce"]);
                                remoteFile.LastModifiedTicks = Convert.ToInt64(drRemoteFiles["LastWriteTicks"]);

                                // One listed path yields three targets: the downloaded copy under
                                // the patch folder, a backup under ApplicationBackup, and the live
                                // file under the application root.
                                remoteFile.DownloadPath = _UpdaterFileStationPath + drRemoteFiles["Path"].ToString();
                                remoteFile.BackupPath = this.ApplicationRootPath + @"ApplicationBackup\" + drRemoteFiles["Path"].ToString();
                                remoteFile.ApplicationPath = Path.Combine(this.ApplicationRootPath, drRemoteFiles["Path"].ToString());

                                // Entries are skipped without notice if the path is rooted or
                                // resolves outside its folder; with root "C:\App\", the path
                                // "..\x.dll" resolves to "C:\x.dll", which does not start with
                                // "C:\App\", so the entry is dropped.
                                if (Path.IsPathRooted(drRemoteFiles["Path"].ToString())
                                    || !IsInsideFolder(_UpdaterFileStationPath, remoteFile.DownloadPath)
                                    || !IsInsideFolder(this.ApplicationRootPath + @"ApplicationBackup\", remoteFile.BackupPath)
                                    || !IsInsideFolder(this.ApplicationRootPath, remoteFile.ApplicationPath))
                                    continue;

                                // Only entries whose local file is missing or has a different
                                // write time are kept.
                                if (IsUpdatable(remoteFile))
                                    files.Add(remoteFile);
                            }
                        }
                        return files;
                    }
                }
            }
        }

        private static bool IsInsideFolder(string baseFolder, string path)
        {
            // An empty base counts as the current directory. GetFullPath resolves ".." segments,
            // so the comparison below sees the real target.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The trailing separator stops a sibling folder that shares a prefix, such as
            // "C:\AppX", from matching "C:\App".
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // The comparison is ordinal and ignores case, so "c:\app\x" and "C:\App\x" match.
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        bool IsUpdatable(RemoteFile remoteFile)
        {
            // A file that is missing locally is new, so it is always downloaded.
            if (!File.Exists(remoteFile.ApplicationPath))
                return true;

            // DateTime equality compares ticks only. LastWriteTimeForce carries whole seconds, so
            // a local file matches only if its write time has no fractional part, as after
            // SetLastWriteTime when its download completed; any difference in either direction,
            // including an older remote time, marks the file for update.
            if (File.GetLastWriteTime(remoteFile.ApplicationPath) == remoteFile.LastModified)
                return false;

            return true;
        }

        #region Event Implementations

        /// <summary>
        /// 업데이트 전체 진행 사항의 변경을 알림
        /// </summary>
		[Category("사용자 정의 이벤트"), Description("업데이트 전체 진행 사항의 변경을 알림.")]
        public event EventHandler<UpdateStatusChangedEventArgs> UpdateStatusChanged;
        /// <summary>
        /// The args hold the shared TransferingInfo reference, so the values a handler reads can
        /// change after it returns.
        /// </summary>
        public class UpdateStatusChangedEventArgs : EventArgs
        {
            TransferingInfo _TransferingInfo;
            public TransferingInfo TransferingInfo
            {
                get { return _TransferingInfo; }
                set { _TransferingInfo = value; }
            }

            public UpdateStatusChangedEventArgs(TransferingInfo transferingInfo)
            {
                this.TransferingInfo = transferingInfo;
            }
        }

        /// <summary>
        /// Each event has two raisers, one taking ready-made args and one building them. Handlers
        /// run synchronously on the calling thread; for download events that is the thread on which
        /// WebClient delivers its callbacks.
        /// </summary>
        protected virtual void OnUpdateStatusChanged(UpdateStatusChangedEventArgs e)
        {
            if (this.UpdateStatusChanged != null)
                this.UpdateStatusChanged(this, e);
        }

        protected virtual void OnUpdateStatusChanged(TransferingInfo transferingInfo)
        {
            if (this.UpdateStatusChanged != null)
                this.UpdateStatusChanged(this, new UpdateStatusChangedEventArgs(transferingInfo));
        }

        /// <summary>
        /// 업데이트 할 파일 목록의 발견을 알림
        /// </summary>
		[Category("사용자 정의 이벤트"), Description("업데이트 할 파일의 목록이 발견되었음.")]
        public event EventHandler<UpdatableListFoundEventArgs> UpdatableListFound;
        /// <summary>
        /// The list reference is stored as passed, so a handler that changes it changes the
        /// caller's list.
        /// </summary>
        public class UpdatableListFoundEventArgs : EventArgs
        {
            List<RemoteFile> _RemoteFiles;
            public List<RemoteFile> RemoteFiles
            {
                get { return _RemoteFiles; }
                set { _RemoteFiles = value; }
            }

            public UpdatableListFoundEventArgs(List<RemoteFile> remoteFiles)
            {
                this.RemoteFiles = remoteFiles;
            }
        }

        protected virtual void OnUpdatableListFound(UpdatableListFoundEventArgs e)
        {
            if (this.UpdatableListFound != null)
                this.UpdatableListFound(this, e);
        }

        protected virtual void OnUpdatableListFound(List<RemoteFile> remoteFiles)
        {
            if (this.UpdatableListFound != null)
                this.UpdatableListFound(this, new UpdatableListFoundEventArgs(remoteFiles));
        }

        /// <summary>
        /// 업데이트 파일 발견 사항의 변경을 알림
        /// </summary>
		[Category("사용자 정의 이벤트"), Description("업데이트 할 파일이 발견되었음.")]
        public event EventHandler<UpdatableFileFoundEventArgs> UpdatableFileFound;   
        public class UpdatableFileFoundEventArgs : EventArgs
        {
            RemoteFile _RemoteFile;
            public RemoteFile RemoteFile
            {
                get { return _RemoteFile; }
                set { _RemoteFile = value; }
            }

            public UpdatableFileFoundEventArgs(RemoteFile remoteFile)
            {
                this.RemoteFile = remoteFile;
            }
        }

        protected virtual void OnUpdatableFileFound(UpdatableFileFoundEventArgs e)
        {
            if (this.UpdatableFileFound != null)
                this.UpdatableFileFound(this, e);
        }

        protected virtual void OnUpdatableFileFound(RemoteFile remoteFile)
        {
            if (this.UpdatableFileFound != null)
                this.UpdatableFileFound(this, new UpdatableFileFoundEventArgs(remoteFile));
        }

        /// <summary>
        /// 파일전송 시작을 알림 
        /// </summary>
		[Category("사용자 정의 이벤트"), Description("개별 파일의 전송이 시작되려고 함.")]
        public event EventHandler<FileTransferingEventArgs> FileTransfering;
        /// <summary>
        /// DownloadFile raises this event just before each file starts, ahead of the directory
        /// check and the update of the current-file fields.
        /// </summary>
        public class FileTransferingEventArgs : EventArgs
        {
            TransferingInfo _TransferingInfo;
            public TransferingInfo TransferingInfo
            {
                get { return _TransferingInfo; }
                set { _TransferingInfo = value; }
            }

            RemoteFile _RemoteFile;
            public RemoteFile RemoteFile
            {
                get { return _RemoteFile; }
                set { _RemoteFile = value; }
            }


            public FileTransferingEventArgs(TransferingInfo transferingInfo, RemoteFile remoteFile)
            {
                this.TransferingInfo = transferingInfo;
                this.RemoteFile = remoteFile;
            }
        }

        protected virtual void OnFileTransfering(FileTransferingEventArgs e)
        {
            if (this.FileTransfering != null)
                this.FileTransfering(this, e);
        }

        protected virtual void OnFileTransfering(TransferingInfo transferingInfo, RemoteFile remoteFile)
        {
            if (this.FileTransfering != null)
                this.FileTransfering(this, new FileTransferingEventArgs(transferingInfo, remoteFile));
        }


        /// <summary>
        /// 파일전송 완료를 알림 
        /// </summary>
		[Category("사용자 정의 이벤트"), Description("개별 파일의 전송이 완료되었음.")]
        public event EventHandler<FileTransferedEventArgs> FileTransfered;
        /// <summary>
        /// This event is raised after the file count and the transferred length have been updated,
        /// and before the next download starts.
        /// </summary>
        public class FileTransferedEventArgs : EventArgs
        {
            TransferingInfo _TransferingInfo;
            public TransferingInfo TransferingInfo
            {
                get { return _TransferingInfo; }
                set { _TransferingInfo = value; }
            }

            RemoteFile _RemoteFile;
            public RemoteFile RemoteFile
            {
                get { return _RemoteFile; }
                set { _RemoteFile = value; }
            }


            public FileTransferedEventArgs(TransferingInfo transferingInfo, RemoteFile remoteFile)
            {
                this.TransferingInfo = transferingInfo;
                this.RemoteFile = remoteFile;
            }
        }

        protected virtual void OnFileTransfered(FileTransferedEventArgs e)
        {
            if (this.FileTransfered != null)
                this.FileTransfered(this, e);
        }

        protected virtual void OnFileTransfered(TransferingInfo transferingInfo, RemoteFile remoteFile)
        {
            if (this.FileTransfered != null)
                this.FileTransfered(this, new FileTransferedEventArgs(transferingInfo, remoteFile));
        }

        /// <summary>
        /// 업데이트 진행 사항의 변경을 알림
        /// </summary>
		[Category("사용자 정의 이벤트"), Description("업데이트 진행 상황이 변경되었음.")]
        public event EventHandler<UpdateProgressChangedEventArgs> UpdateProgressChanged;
        /// <summary>
        /// This event fires on each WebClient progress report, after TransferingLength and
        /// RemainingSeconds have been updated.
        /// </summary>
        public class UpdateProgressChangedEventArgs : EventArgs
        {
            TransferingInfo _TransferingInfo;
            public TransferingInfo TransferingInfo
            {
                get { return _TransferingInfo; }
                set { _TransferingInfo = value; }
            }

            public UpdateProgressChangedEventArgs(TransferingInfo transferingInfo)
            {
                this.TransferingInfo = transferingInfo;
            }
        }

        protected virtual void OnUpdateProgressChanged(UpdateProgressChangedEventArgs e)
        {
            if (this.UpdateProgressChanged != null)
                this.UpdateProgressChanged(this, e);
        }

        protected virtual void OnUpdateProgressChanged(TransferingInfo transferingInfo)
        {
            if (this.UpdateProgressChanged != null)
                this.UpdateProgressChanged(this, new UpdateProgressChangedEventArgs(transferingInfo));
        }


        /// <summary>
        /// 파일다운로드 완료를 알림
        /// </summary>
		[Category("사용자 정의 이벤트"), Description("파일다운로드가 완료됨을 알림")]
        public event EventHandler<FileDownloadCompletedEventArgs> FileDownloadCompleted;
        /// <summary>
        /// This event is raised once after the last successful download and before the backup
        /// copies are made.
        /// </summary>
        public class FileDownloadCompletedEventArgs : EventArgs
        {
            TransferingInfo _TransferingInfo;
            public TransferingInfo TransferingInfo
            {
                get { return _TransferingInfo; }
                set { _TransferingInfo = value; }
            }

            public FileDownloadCompletedEventArgs(TransferingInfo transferingInfo)
            {
                this.TransferingInfo = transferingInfo;
            }
        }

        protected virtual void OnFileDownloadCompleted(FileDownloadCompletedEventArgs e)
        {
            if (this.FileDownloadCompleted != null)
                this.FileDownloadCompleted(this, e);
        }

        protected virtual void OnFileDownloadCompleted(TransferingInfo transferingInfo)
        {
            if (this.FileDownloadCompleted != null)
                this.FileDownloadCompleted(this, new FileDownloadCompletedEventArgs(transferingInfo));
        }

        /// <summary>
        /// 업데이트 완료를 알림
        /// </summary>
		[Category("사용자 정의 이벤트"), Description("업데이트 완료를 알림")]
        public event EventHandler<UpdateCompletedEventArgs> UpdateCompleted;
        /// <summary>
        /// UpdateCompleted is raised either immediately, when no file needs an update, or after the
        /// backup; it is not raised when a download fails.
        /// </summary>
        public class UpdateCompletedEventArgs : EventArgs
        {
            TransferingInfo _TransferingInfo;
            public TransferingInfo TransferingInfo
            {
                get { return _TransferingInfo; }
                set { _TransferingInfo = value; }
            }

            public UpdateCompletedEventArgs(TransferingInfo transferingInfo)
            {
                this.TransferingInfo = transferingInfo;
            }
        }

        protected virtual void OnUpdateCompleted(UpdateCompletedEventArgs e)
        {
            if (this.UpdateCompleted != null)
                this.UpdateCompleted(this, e);
        }

        protected virtual void OnUpdateCompleted(TransferingInfo transferingInfo)
        {
            if (this.UpdateCompleted != null)
                this.UpdateCompleted(this, new UpdateCompletedEventArgs(transferingInfo));
        }
        #endregion


        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes every WebClient added by Run.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both constructors call this method, so components is never null after construction.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private System.ComponentModel.IContainer components = null;


    }
}

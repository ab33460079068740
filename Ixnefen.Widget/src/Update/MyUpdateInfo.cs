/*
 * Builds one ClientInfo with fixed defaults when constructed and exposes it read-only through the
 * ClientInfo property. The local paths come from SystemInfo.ApplicationBaseDirectory, and the two
 * HTTP locations come from appSettings, which yield null when a key is missing.
 */
using System.Windows.Forms;
using Ixnefen.Widget.Update;
using Ixnefen.Widget.Util;


namespace Ixnefen.Widget.Update
{
	/// <summary>
	/// 업데이트 속성을 만든다
	/// </summary>
	public class MyUpdateInfo
	{
		//업데이트 정보
		private ClientInfo m_ClientInfo = null;
        public ClientInfo ClientInfo
		{
			get { return m_ClientInfo; }
		}


		/// <summary>
		/// MyUpdateInfo
		/// </summary>
		public MyUpdateInfo()
		{
			m_ClientInfo = new ClientInfo();

			m_ClientInfo.ForceUpdate					= "Y";
			m_ClientInfo.ApplicationName				= "샘플스토리 위젯";

			m_ClientInfo.ApplicationRootPath			= SystemInfo.ApplicationBaseDirectory;
            m_ClientInfo.ApplicationRunExe				= string.Format("{0}{1}" , SystemInfo.ApplicationBaseDirectory, "WidgetPatch.exe");
			m_ClientInfo.HTTPFileVersionCheckPath		= System.Configuration.ConfigurationManager.AppSettings["HTTPFileVersionCheckPath"];
			m_ClientInfo.HTTPFileDownloadBasePath		= System.Configuration.ConfigurationManager.AppSettings["HTTPFileDownloadBasePath"];

            m_ClientInfo.UpdaterClientRootPath			= SystemInfo.ApplicationBaseDirectory;
            // With these values IsSelfUpdater is false, since the run-exe path adds a file name to
            // this same directory.
            m_ClientInfo.UpdaterClientRunExe			= string.Format("{0}", SystemInfo.ApplicationBaseDirectory);
		}

	}
}

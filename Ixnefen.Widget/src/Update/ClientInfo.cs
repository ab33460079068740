/*
 * Carries update settings as plain string properties, grouped into the application, the updater
 * client and the HTTP version-check and download locations. Every property is a bare get/set over
 * its backing field with no validation, so nulls pass straight through. ToString writes one "Name
 * = value" line per setting, ending each with CRLF, and IsSelfUpdater compares two of the stored
 * paths.
 */
using System.Text;

namespace Ixnefen.Widget.Update
{
	/// <summary>
	/// UpdateInfo에 대한 요약 설명입니다.
	/// </summary>
	public class ClientInfo
	{
		/// <summary>
		/// ForceUpdate is held as text rather than bool; MyUpdateInfo sets it to "Y".
		/// </summary>
		private string	_ForceUpdate;
		private string	_ApplicationName;		
		private string	_ApplicationRootPath ;
		private string	_ApplicationRunExe;
		
		private string	_UpdaterClientRootPath;
		private string	_UpdaterClientRunExe;
		
		private string	_HTTPFileVersionCheckPath;
		private string	_HTTPFileDownloadBasePath;

		/// <summary>
		/// ToString이 오버라이딩됨
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			// A null property formats as empty text, so an unset value still yields its "Name = "
			// line.
			sb.AppendFormat("ForceUpdate = {0}\r\n",ForceUpdate);

			sb.AppendFormat("ApplicationName = {0}\r\n",ApplicationName);
			sb.AppendFormat("ApplicationRootPath = {0}\r\n",ApplicationRootPath);
			sb.AppendFormat("ApplicationRunExe = {0}\r\n",ApplicationRunExe);

			sb.AppendFormat("UpdaterClientRootPath = {0}\r\n",UpdaterClientRootPath);
			sb.AppendFormat("UpdaterClientRunExe = {0}\r\n",UpdaterClientRunExe);

			sb.AppendFormat("HTTPFileVersionCheckPath = {0}\r\n",HTTPFileVersionCheckPath);
			sb.AppendFormat("HTTPFileDownloadBasePath = {0}\r\n",HTTPFileDownloadBasePath);

			return sb.ToString();
		}

		//
		//property
		//
		public bool IsSelfUpdater
		{
			// String equality here is ordinal and case-sensitive, so "A.exe" and "a.exe" differ;
			// two nulls compare equal, so a fresh instance reports true.
			get { return ApplicationRunExe == UpdaterClientRunExe; }
		}

		//
		//property
		//
		public string ForceUpdate
		{
			get { return _ForceUpdate; }
			set { _ForceUpdate = value; }
		}

		public string ApplicationName
		{
			get { return _ApplicationName; }
			set { _ApplicationName = value  ; }
		}

		public string ApplicationRootPath
		{
			get { return _ApplicationRootPath; }
			set { _ApplicationRootPath = value; }
		}

		public string ApplicationRunExe
		{
			get { return _ApplicationRunExe; }
			set { _ApplicationRunExe = value ; }
		}

		public string UpdaterClientRootPath
		{
			get { return _UpdaterClientRootPath; }
			set { _UpdaterClientRootPath = value; }
		}

		public string UpdaterClientRunExe
		{
			get { return _UpdaterClientRunExe; }
			set { _UpdaterClientRunExe = value ; }
		}

		public string HTTPFileVersionCheckPath
		{
			get { return _HTTPFileVersionCheckPath; }
			set { _HTTPFileVersionCheckPath = value ; }
		}

		public string HTTPFileDownloadBasePath
		{
			get { return _HTTPFileDownloadBasePath; }
			set { _HTTPFileDownloadBasePath = value; }
		}
	}
}

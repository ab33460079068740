using System;
using System.IO;

namespace Ixnefen.Widget.Update
{
	/// <summary>
	/// Describes one update file: where it is downloaded from, and local paths to download to,
	/// apply to and back up the current copy to.
	/// </summary>
	public class RemoteFile
	{
		#region Private Members
		private String _Uri;						
		private String _DownloadPath;				
		private String _ApplicationPath;			
		private String _BackupPath;					
		private DateTime _LastModified;				
		/// <summary>
		/// Setting one of these does not change the other, so both must be set.
		/// </summary>
		private long _LastModifiedTicks;			
		/// <summary>
		/// Kept as long so sizes over 2 GB fit.
		/// </summary>
		private long _ContentLength;				
		#endregion

		#region Public Members
		/// 다운로드 경로 (URI)
		public String Uri
		{
			get { return _Uri; }
			set { _Uri					= value; }
		}

		/// 다운로드 경로 (PC Local Path)
		public String DownloadPath
		{
			get { return _DownloadPath; }
			set { _DownloadPath			= value; }
		}

		/// 업데이트 적용 경로 (PC Local Path)
		public String ApplicationPath
		{
			get { return _ApplicationPath; }
			set { _ApplicationPath		= value; }
		}

		/// 현재 파일 Backup 경로 (PC Local Path)
		public String BackupPath
		{
			get { return _BackupPath; }
			set { _BackupPath			= value; }
		}

		/// 파일 수정일
		public DateTime LastModified
		{
			get { return _LastModified; }
			set { _LastModified			= value; }
		}

		/// 파일 수정일의 Ticks
		public long LastModifiedTicks
		{
			get { return _LastModifiedTicks; }
			set { _LastModifiedTicks	= value; }
		}

		/// 파일 사이즈
		public long ContentLength
		{
			get { return _ContentLength; }
			set { _ContentLength		= value; }
		}
		#endregion
	}
}

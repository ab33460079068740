/*
 * Update progress dialog. On Load it copies the paths from the ClientInfo into its AutoUpdate
 * component. Only when ForceUpdate is "Y" (any case) does it start a timer that calls Run once.
 * AutoUpdate events then set the widths of two bar buttons, scaled to their background buttons,
 * and the status label texts. On completion it may copy a patched executable over
 * ApplicationRunExe, starts that executable and exits the application. Each Set_ helper calls
 * Refresh so the change paints at once.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Drawing2D;

namespace Ixnefen.Widget.Update
{
	public class frmUpdate : Form
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Replaced by a new instance in frmUpdate_Load when a forced update starts.
		/// </summary>
		private System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer();
		private ClientInfo _ClientInfo;

		private AutoUpdate autoUpdater;
		private System.Windows.Forms.GroupBox gbInfo;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label LblCurFile;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label LblCurStatus;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button BtnProgressFileBG;
		private System.Windows.Forms.Button BtnProgressTotalBG;
		private System.Windows.Forms.Button BtnProgressTotal;
		private System.Windows.Forms.Button BtnProgressFile;
		private System.Windows.Forms.Label LblFileStatus;
		private System.Windows.Forms.Label LblTotalStatus;

		public frmUpdate(ClientInfo clientInfo)
		{
			InitializeComponent();
			_ClientInfo = clientInfo;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpdate));
			this.gbInfo = new System.Windows.Forms.GroupBox();
			this.LblTotalStatus = new System.Windows.Forms.Label();
			this.LblFileStatus = new System.Windows.Forms.Label();
			this.BtnProgressTotal = new System.Windows.Forms.Button();
			this.BtnProgressFile = new System.Windows.Forms.Button();
			this.BtnProgressTotalBG = new System.Windows.Forms.Button();
			this.BtnProgressFileBG = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.LblCurFile = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.LblCurStatus = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.autoUpdater = new AutoUpdate(this.components);
			this.gbInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbInfo
			// 
			this.gbInfo.Controls.Add(this.LblTotalStatus);
			this.gbInfo.Controls.Add(this.LblFileStatus);
			this.gbInfo.Controls.Add(this.BtnProgressTotal);
			this.gbInfo.Controls.Add(this.BtnProgressFile);
			this.gbInfo.Controls.Add(this.BtnProgressTotalBG);
			this.gbInfo.Controls.Add(this.BtnProgressFileBG);
			this.gbInfo.Controls.Add(this.label6);
			this.gbInfo.Controls.Add(this.label5);
			this.gbInfo.Controls.Add(this.LblCurFile);
			this.gbInfo.Controls.Add(this.label3);
			this.gbInfo.Controls.Add(this.LblCurStatus);
			this.gbInfo.Controls.Add(this.label1);
			this.gbInfo.Location = new System.Drawing.Point(13, 12);
			this.gbInfo.Name = "gbInfo";
			this.gbInfo.Size = new System.Drawing.Size(533, 157);
			this.gbInfo.TabIndex = 0;
			this.gbInfo.TabStop = false;
			this.gbInfo.Text = "진 행 상 태";
			// 
			// LblTotalStatus
			// 
			this.LblTotalStatus.AutoSize = true;
			this.LblTotalStatus.Location = new System.Drawing.Point(57, 132);
			this.LblTotalStatus.Name = "LblTotalStatus";
			this.LblTotalStatus.Size = new System.Drawing.Size(41, 12);
			this.LblTotalStatus.TabIndex = 11;
			this.LblTotalStatus.Text = "대기중";
			// 
			// LblFileStatus
			// 
			this.LblFileStatus.AutoSize = true;
			this.LblFileStatus.Location = new System.Drawing.Point(57, 93);
			this.LblFileStatus.Name = "LblFileStatus";
			this.LblFileStatus.Size = new System.Drawing.Size(41, 12);
			this.LblFileStatus.TabIndex = 10;
			this.LblFileStatus.Text = "대기중";
			// 
			// BtnProgressTotal
			// 
			this.BtnProgressTotal.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
			this.BtnProgressTotal.Enabled = false;
			this.BtnProgressTotal.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.BtnProgressTotal.Location = new System.Drawing.Point(59, 109);
			this.BtnProgressTotal.Name = "BtnProgressTotal";
			this.BtnProgressTotal.Size = new System.Drawing.Size(80, 16);
			this.BtnProgressTotal.TabIndex = 9;
			this.BtnProgressTotal.UseVisualStyleBackColor = false;
			// 
			// BtnProgressFile
			// 
			this.BtnProgressFile.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
			this.BtnProgressFile.Enabled = false;
			this.BtnProgressFile.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.BtnProgressFile.Location = new System.Drawing.Point(60, 70);
			this.BtnProgressFile.Name = "BtnProgressFile";
			this.BtnProgressFile.Size = new System.Drawing.Size(80, 16);
			this.BtnProgressFile.TabIndex = 8;
			this.BtnProgressFile.UseVisualStyleBackColor = false;
			// 
			// BtnProgressTotalBG
			// 
			this.BtnProgressTotalBG.Enabled = false;
			this.BtnProgressTotalBG.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.BtnProgressTotalBG.Location = new System.Drawing.Point(59, 109);
			this.BtnProgressTotalBG.Name = "BtnProgressTotalBG";
			this.BtnProgressTotalBG.Size = new System.Drawing.Size(458, 16);
			this.BtnProgressTotalBG.TabIndex = 7;
			this.BtnProgressTotalBG.UseVisualStyleBackColor = true;
			// 
			// BtnProgressFileBG
			// 
			this.BtnProgressFileBG.Enabled = false;
			this.BtnProgressFileBG.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.BtnProgressFileBG.Location = new System.Drawing.Point(60, 70);
			this.BtnProgressFileBG.Name = "BtnProgressFileBG";
			this.BtnProgressFileBG.Size = new System.Drawing.Size(457, 16);
			this.BtnProgressFileBG.TabIndex = 6;
			this.BtnProgressFileBG.UseVisualStyleBackColor = true;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(16, 112);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(41, 12);
			this.label6.TabIndex = 5;
			this.label6.Text = "전체 : ";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(16, 73);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(41, 12);
			this.label5.TabIndex = 4;
			this.label5.Text = "파일 : ";
			// 
			// LblCurFile
			// 
			this.LblCurFile.AutoSize = true;
			this.LblCurFile.Location = new System.Drawing.Point(57, 49);
			this.LblCurFile.Name = "LblCurFile";
			this.LblCurFile.Size = new System.Drawing.Size(41, 12);
			this.LblCurFile.TabIndex = 3;
			this.LblCurFile.Text = "대기중";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(16, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(41, 12);
			this.label3.TabIndex = 2;
			this.label3.Text = "상태 : ";
			// 
			// LblCurStatus
			// 
			this.LblCurStatus.AutoSize = true;
			this.LblCurStatus.Location = new System.Drawing.Point(57, 24);
			this.LblCurStatus.Name = "LblCurStatus";
			this.LblCurStatus.Size = new System.Drawing.Size(41, 12);
			this.LblCurStatus.TabIndex = 1;
			this.LblCurStatus.Text = "대기중";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "현재 : ";
			// 
			// autoUpdater
			// 
			this.autoUpdater.ApplicationRootPath = "\\";
			this.autoUpdater.HTTPFileDownloadBasePath = "/";
			this.autoUpdater.HTTPFileVersionCheckPath = "";
			this.autoUpdater.UpdaterClientRootPath = "\\";
			this.autoUpdater.UpdatableListFound += new System.EventHandler<AutoUpdate.UpdatableListFoundEventArgs>(this.autoUpdater_UpdatableListFound);
			this.autoUpdater.UpdatableFileFound += new System.EventHandler<AutoUpdate.UpdatableFileFoundEventArgs>(this.autoUpdater_UpdatableFileFound);
			this.autoUpdater.UpdateCompleted += new System.EventHandler<AutoUpdate.UpdateCompletedEventArgs>(this.autoUpdater_UpdateCompleted);
			this.autoUpdater.FileDownloadCompleted += new System.EventHandler<AutoUpdate.FileDownloadCompletedEventArgs>(this.autoUpdater_FileDownloadCompleted);
			this.autoUpdater.UpdateStatusChanged += new System.EventHandler<AutoUpdate.UpdateStatusChangedEventArgs>(this.autoUpdater_UpdateStatusChanged);
			this.autoUpdater.FileTransfered += new System.EventHandler<AutoUpdate.FileTransferedEventArgs>(this.autoUpdater_FileTransfered);
			this.autoUpdater.UpdateProgressChanged += new System.EventHandler<AutoUpdate.UpdateProgressChangedEventArgs>(this.autoUpdater_UpdateProgressChanged);
			this.autoUpdater.FileTransfering += new System.EventHandler<AutoUpdate.FileTransferingEventArgs>(this.autoUpdater_FileTransfering);
			// 
			// frmUpdate
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(559, 187);
			this.Controls.Add(this.gbInfo);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmUpdate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "홈플러스스토리 업데이트";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.frmUpdate_Load);
			this.Shown += new System.EventHandler(this.frmUpdate_Shown);
			this.Activated += new System.EventHandler(this.frmUpdate_Activated);
			this.gbInfo.ResumeLayout(false);
			this.gbInfo.PerformLayout();
			this.ResumeLayout(false);
		}

		private void frmUpdate_Load(object sender, EventArgs e)
		{
			LblFileStatus.Text = "대기중";
			LblTotalStatus.Text = "대기중";
			// The group box title shows the application name taken from the ClientInfo.
			gbInfo.Text	= string.Format("진행상태 : {0}",_ClientInfo.ApplicationName);
			autoUpdater.ApplicationRootPath				= _ClientInfo.ApplicationRootPath;
			autoUpdater.HTTPFileDownloadBasePath		=_ClientInfo.HTTPFileDownloadBasePath;
			autoUpdater.UpdaterClientRootPath			= _ClientInfo.UpdaterClientRootPath;
			autoUpdater.HTTPFileVersionCheckPath		= _ClientInfo.HTTPFileVersionCheckPath;

			if (_ClientInfo.ForceUpdate.Equals("Y", StringComparison.CurrentCultureIgnoreCase))
			{
				// One-second interval, so Run starts about a second after Load.
				_Timer = new System.Windows.Forms.Timer();
				_Timer.Interval = 1000;
				_Timer.Tick += new EventHandler(_Timer_Tick);
				_Timer.Start();
			}
			this.UpdateStyles();
		}

		private void _Timer_Tick(object sender, EventArgs e)
		{
			// Stopped first so Run executes only once. If Run throws, the message is shown and the
			// form is disposed.
			_Timer.Stop();
			try 
			{
				autoUpdater.Run();
			} 
			catch (Exception ex) 
			{
				MessageBox.Show(ex.Message);
				this.Dispose();
			}
		}

		private void frmUpdate_Shown(object sender, EventArgs e)
		{
		}

		private void frmUpdate_Activated(object sender, EventArgs e)
		{
			// Both bars are reset to zero each time the form is activated.
			Set_ProgressFileWidth(0);
			Set_ProgressTotalWidth(0);	
		}

		private void btnExit_Click(object sender, EventArgs e)
		{
			this.Dispose(true);
		}

		private void btnUpdater_Click(object sender, EventArgs e)
		{
			autoUpdater.Run();
		}

		void autoUpdater_FileTransfering(object sender, AutoUpdate.FileTransferingEventArgs e)
		{
			// The count is shown 1-based: with 0 files transferred out of 3, the label reads
			// "(1/3)".
			Set_CurFileText(string.Format("{0} ({1}/{2})", 
				Path.GetFileName(e.RemoteFile.ApplicationPath), 
				e.TransferingInfo.TotalTransferedFileCount + 1, 
				e.TransferingInfo.TotalFileCount));
			Set_ProgressFileWidth(0);
		}

		void autoUpdater_FileTransfered(object sender, AutoUpdate.FileTransferedEventArgs e)
		{
			Set_ProgressFileWidth(BtnProgressFileBG.Width);
		}

		void autoUpdater_UpdateProgressChanged(object sender, AutoUpdate.UpdateProgressChangedEventArgs e)
		{
			// The percent is scaled to the background width and truncated. For example, width 457
			// at 40% gives 182.8, so the bar becomes 182.
			Set_ProgressFileWidth((int)(BtnProgressFileBG.Width * e.TransferingInfo.CurrentFileLengthPercent * .01));
			Set_FileStatusText(string.Format("{0:N0} / {1:N0} ({2}%)", 
				e.TransferingInfo.TransferingLengthToString,
				e.TransferingInfo.CurrentFileLengthToString, 
				e.TransferingInfo.CurrentFileLengthPercent));

			// The total bar is scaled the same way, using TotalLengthPercent against
			// BtnProgressTotalBG.
			Set_ProgressTotalWidth((int)(BtnProgressTotalBG.Width * e.TransferingInfo.TotalLengthPercent * .01));
			Set_TotalStatusText(string.Format("{0:N0} / {1:N0} ({2}%), 남은 시간 : {3:N0} 초", 
				e.TransferingInfo.TotalTransferedLengthToString, 
				e.TransferingInfo.TotalLengthToString, 
				e.TransferingInfo.TotalLengthPercent, 
				e.TransferingInfo.RemainingSeconds));
		}

		void autoUpdater_UpdateCompleted(object sender, AutoUpdate.UpdateCompletedEventArgs e)
		{
			try 
			{
				// Both bars are filled before any file work so the dialog shows completion.
				Set_ProgressFileWidth(BtnProgressFileBG.Width);
				Set_ProgressTotalWidth(BtnProgressTotalBG.Width);
				Set_CurStatusText(e.TransferingInfo.Status);
				if (File.Exists(_ClientInfo.ApplicationRunExe))
				{
					// Looks for a file with the executable's name in an ApplicationPatch folder
					// under this program's base directory. If found, it overwrites
					// ApplicationRunExe.
					string patchFile = string.Format(@"{0}ApplicationPatch\{1}", AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(_ClientInfo.ApplicationRunExe));
					if (File.Exists(patchFile))
					{
						try
						{
							File.Copy(patchFile, _ClientInfo.ApplicationRunExe, true);
						}
						catch (Exception ex)
						{
							// The old patcher is not started as if the update had been applied.
							MessageBox.Show(ex.Message);
							Application.Exit();
							return;
						}
					}

					// Starts the updated executable and then ends this application.
					ProcessStartInfo start = new ProcessStartInfo();
					start.WindowStyle = ProcessWindowStyle.Normal;
					start.FileName = _ClientInfo.ApplicationRunExe;
					Process.Start(start);
					Application.Exit();
				}
				else
				{
					// The update finished but the executable is missing: the path is shown and the
					// application exits without starting anything.
					MessageBox.Show("업데이트를 완료하였으나 실행파일을 찾을 수 없습니다.\r\n" + _ClientInfo.ApplicationRunExe);
					Application.Exit();
				}
			}
			catch (Exception ex)
			{
				// Any other failure also ends the application after showing the message.
				MessageBox.Show(ex.Message);
				Application.Exit();
			}
			finally
			{
			}
		}

		void autoUpdater_UpdatableFileFound(object sender, AutoUpdate.UpdatableFileFoundEventArgs e)
		{
		}

		void autoUpdater_UpdatableListFound(object sender, AutoUpdate.UpdatableListFoundEventArgs e)
		{
		}

		void autoUpdater_UpdateStatusChanged(object sender, AutoUpdate.UpdateStatusChangedEventArgs e)
		{
			Set_CurStatusText(e.TransferingInfo.Status);
		}

		void autoUpdater_FileDownloadCompleted(object sender, AutoUpdate.FileDownloadCompletedEventArgs e)
		{
		}
		/// <summary>
		/// Sets the width of the per-file bar. The total bar, status labels and file label below
		/// follow the same set-and-refresh pattern.
		/// </summary>
		void Set_ProgressFileWidth(int width)
		{
			BtnProgressFile.Width = width;
			BtnProgressFile.Refresh();
		}
		void Set_ProgressTotalWidth(int width)
		{
			BtnProgressTotal.Width = width;
			BtnProgressTotal.Refresh();
		}
		void Set_TotalStatusText(string input)
		{
			LblTotalStatus.Text = input;
			LblTotalStatus.Refresh();
		}
		void Set_CurStatusText(string input)
		{
			LblCurStatus.Text = input;
			LblCurStatus.Refresh();
		}
		void Set_FileStatusText(string input)
		{
			LblFileStatus.Text = input;
			LblFileStatus.Refresh();
		}
		void Set_CurFileText(string input)
		{
			LblCurFile.Text = input;
			LblCurFile.Refresh();
		}
	}
}

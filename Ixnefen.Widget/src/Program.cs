/*
 * Starts the widget form only after VelvoMex.Util.Network.NetworkCheck(30) passes and this process
 * holds the single-instance guard. A second instance hands off to the running one through
 * RaiseOtherProcess, and a failed network check only shows a message. The update form replaces the
 * widget form only when auto-update is enabled and the server reports at least one file to update.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using VelvoMex;
using Ixnefen.Widget.Update;

namespace Ixnefen.Widget
{
	static class Program
	{
		/// <summary>
		/// 해당 응용 프로그램의 주 진입점입니다.
		/// </summary>
		[STAThread]
		static void Main()
		{
			if (VelvoMex.Util.Network.NetworkCheck(30))
			{
				// program start
				using(SingleProgramInstance instance = new SingleProgramInstance("x5k6yz"))
				{
					if(instance.IsSingleInstance)
					{
						#region Update
						// The match is exact and case-sensitive, so "y", a missing key (null) or
						// any other value skips the update check.
						if (ConfigurationManager.AppSettings["SET_AutoUpdate"] == "Y")
						{
							Update.MyUpdateInfo myUpdateInfo = new Update.MyUpdateInfo();
							AutoUpdate autoUpdate = new AutoUpdate();
							autoUpdate.SetConfig(myUpdateInfo.ClientInfo);

							// -1 stands for "unknown". Any exception from GetUpdateFileCount is
							// swallowed, so a failed check starts the widget as if nothing needed
							// updating.
							int updateCount = -1;
							try
							{
								updateCount = autoUpdate.GetUpdateFileCount();
							}
							catch
							{
							}

							if (updateCount > 0)
							{
								Application.EnableVisualStyles();
								Application.SetCompatibleTextRenderingDefault(false);
								Application.Run(new frmUpdate(myUpdateInfo.ClientInfo));
							}
							else
							{
								Application.EnableVisualStyles();
								Application.SetCompatibleTextRenderingDefault(false);
								Application.Run(new frmWidget());
							}
						}
						else
						{
							Application.EnableVisualStyles();
							Application.SetCompatibleTextRenderingDefault(false);
							Application.Run(new frmWidget());
						}
						#endregion
					}
					else 
					{
						instance.RaiseOtherProcess();
					}
				}		
			}
			else
			{
				MessageBox.Show("인터넷이 연결되어 있지 않거나 연결이 지연되어\r\n홈플러스스토리 위젯을 실행하지 중지합니다..");
			}
		}
	}
}

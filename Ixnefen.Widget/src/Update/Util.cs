/*
 * Expands a %token% placeholder in a path to a real folder and formats byte counts as readable
 * sizes. GetPath looks only at the first %...% match, maps a known token case-insensitively to the
 * appPath argument or an Environment special folder, then substitutes it into the path. Unknown
 * tokens, and paths without any token, come back unchanged. GetByteString picks a unit by powers
 * of 1024 and rounds to the requested digits.
 */
using System;
using System.Text.RegularExpressions;

namespace Ixnefen.Widget.Update
{
	/// <summary>
	/// Util에 대한 요약 설명입니다.
	/// </summary>
	public class Util
	{
		public static string GetPath(string path, string appPath)
		{
			//경로의 유효성을 체크한다.

			// 경로를 확인하기 위한 정규식
			Regex RegularPath = new Regex (@"%.*?%", RegexOptions.Multiline|RegexOptions.IgnoreCase|RegexOptions.IgnorePatternWhitespace);
			// The lazy .*? stops at the nearest closing %, so "%AppPath%\data" matches "%AppPath%"
			// only, and Match finds just the first such pair.
			Match WritePath = RegularPath.Match (path);

			// 경로 리턴 문자열
			string ReturnPath = "";
            
			//해당하는 폴더의 실제 경로를 찾는다.
			if (WritePath.Success)
			{
				// ToLower makes the token match case-insensitive; %mydocuments% and %personal%
				// resolve to the same Personal folder.
				switch(WritePath.Value.ToLower())
				{
					case "%apppath%":
						ReturnPath = appPath;
						break;
                        
					case "%applicationdata%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); //ApplicationData
						break;

					case "%commonapplicationdata%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData); //CommonApplicationData
						break;

					case "%commonprogramfiles%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles); //CommonProgramFiles
						break;

					case "%cookies%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.Cookies); //Cookies
						break;

					case "%desktop%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); //Desktop
						break;

					case "%desktopdirectory%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory); //DesktopDirectory
						break;

					case "%favorites%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.Favorites); //Favorites
						break;

					case "%history%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.History); //History
						break;

					case "%internetcache%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache); //Internet Cache
						break;

					case "%localapplicationdata%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);  //Local Cache
						break;

					case "%mycomputer%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer); //MyComputer
						break;

					case "%mydocuments%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);  //MyDocuments
						break;

					case "%mymusic%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic); //MyMusic
						break;

					case "%mypictures%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures); //MyPictures
						break;

					case "%personal%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal); //Personal
						break;

					case "%programfiles%":
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles); //ProgramFiles
						break;

					case "%programs%":
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.Programs); //Programs
						break;

					case "%recent%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.Recent); //Recent
						break;

					case "%sendto%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.SendTo); //SendTo
						break;

					case "%startmenu%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu); //StartMenu
						break;

					case "%system%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.System); //System
						break;

					case "%templates%" :
						ReturnPath = Environment.GetFolderPath(Environment.SpecialFolder.Templates); //Templates
						break;

					// An unrecognised token returns the input untouched, skipping replacement.
					default:
						return path;
				}

				// This second regex matches every %...% pair, and Replace swaps all of them for
				// the one resolved folder, so "%desktop%\%temp%" becomes the desktop path twice.
				Regex RegularPathName = new Regex (@"%.*?%", RegexOptions.Multiline|RegexOptions.IgnorePatternWhitespace);
				string tempPath = RegularPathName.Replace (path, ReturnPath);

				// Collapses doubled backslashes; for example, appPath "C:\App\" joined with "\log"
				// gives "C:\App\\log", which becomes "C:\App\log".
				return tempPath.Replace("\\\\", "\\");
			}
			else
			{
				return path;
			}
		}	//end method GetPath

		/// <summary>
		/// Thresholds are checked in order. For example, 1536 with digits 2 fails the first test
		/// and gives 1536/1024 = 1.5, formatted with the current culture as 1.5KB. Negative sizes
		/// fall into the Byte branch.
		/// </summary>
		public static string GetByteString(long size, int digits)
		{
			if(size < 1024)							return string.Format("{0}Byte",size.ToString());
			if(size < 1024*1024)					return string.Format("{0}KB",Math.Round((double)size/1024,digits));
			if(size < 1024*1024*1024)				return string.Format("{0}MB",Math.Round((double)size/(1024*1024),digits));

			// 1024*1024*1024 is computed in int and still fits; any size from 1 GiB up, however
			// large, is shown in GB.
			return									string.Format("{0}GB",Math.Round((double)size/(1024*1024*1024),digits));
		}	//end method GetByteString
	}
}

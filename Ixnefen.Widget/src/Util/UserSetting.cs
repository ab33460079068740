using System;
using Microsoft.Win32;
using VelvoMex.Util;

namespace Ixnefen.Widget.Util
{
    /// <summary>
    /// 사용자 설정: TopMost and AutoStart are "Y"/"N" values under HKCU\Software\Ixnefen\Widget,
    /// where the installer writes them; the rest are appSettings.
    /// </summary>
    internal class UserSetting
    {
        private string[] _RegistryBasePath = { "Software", "Ixnefen", "Widget" };
        private string[] _AutoRunKey = { "Software", "Microsoft", "Windows", "CurrentVersion", "Run" };
        private string _URL_PushNotificationLink;
        private string _Cur_PushNotificationImageName;

        public bool TopMost
        {
            get { return ReadFlag("TopMost"); }
            set { WriteFlag("TopMost", value); }
        }

        /// <summary>
        /// Also writes or deletes the Run value that starts the widget at logon.
        /// </summary>
        public bool AutoStart
        {
            get { return ReadFlag("AutoStart"); }
            set
            {
                WriteFlag("AutoStart", value);
                if (value)
                    RegistryManager.SetValue("IxnefenWidget", SystemInfo.EntryAssemblyLocation, Registry.CurrentUser, _AutoRunKey);
                else
                    RegistryManager.DeleteValue("IxnefenWidget", Registry.CurrentUser, _AutoRunKey);
            }
        }

        public string URL_WebBrowser { get { return AppConfig.Read("URL_WebBrowser"); } }
        public string URL_WidgetClient { get { return AppConfig.Read("URL_WidgetClient"); } }
        public string URL_Homepage { get { return AppConfig.Read("URL_Homepage"); } }
        public string URL_ShortCut_IconFile_Dn_Base { get { return AppConfig.Read("URL_ShortCut_IconFile_Dn_Base"); } }
        public string URL_PushNotificationImage { get { return AppConfig.Read("URL_PushNotificationImage"); } }
        public string SET_FavoriteFileName { get { return AppConfig.Read("SET_FavoriteFileName"); } }

        /// <summary>
        /// Kept in memory when set: FormClick writes the clicked link to the config itself.
        /// </summary>
        public string URL_PushNotificationLink
        {
            get { return _URL_PushNotificationLink ?? AppConfig.Read("URL_PushNotificationLink"); }
            set { _URL_PushNotificationLink = value; }
        }

        /// <summary>
        /// 푸시 확인 주기(분)
        /// </summary>
        public int SET_PushPopupCheckIntervalMinute
        {
            get { return Convert.ToInt32(AppConfig.Read("SET_PushPopupCheckIntervalMinute", "30")); }
        }

        /// <summary>
        /// Saved in the config, so the last push popup is found again after a restart, and kept
        /// in memory: under Mono, AppSettings does not see a write until the next start.
        /// </summary>
        public string Cur_PushNotificationImageName
        {
            get { return _Cur_PushNotificationImageName ?? AppConfig.Read("Cur_PushNotificationImageName"); }
            set
            {
                _Cur_PushNotificationImageName = value;
                AppConfig.Write("Cur_PushNotificationImageName", value);
            }
        }

        private bool ReadFlag(string name)
        {
            return RegistryManager.GetValue(name, "N", Registry.CurrentUser, _RegistryBasePath).ToString() == "Y";
        }

        private void WriteFlag(string name, bool value)
        {
            RegistryManager.SetValue(name, value ? "Y" : "N", Registry.CurrentUser, _RegistryBasePath);
        }
    }
}

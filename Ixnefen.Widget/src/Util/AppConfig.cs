using System.Configuration;

namespace Ixnefen.Widget.Util
{
    /// <summary>
    /// 앱설정 정보를 조작하는(추가/삭제/변경/조회)
    /// </summary>
    internal class AppConfig
    {
        //设置App.Config配置文件中指定节点的值     
        /// <summary>
        /// 새로운 항목을 추가한다.
        /// </summary>
        /// <param name="key">키</param>
        /// <param name="value">값</param>
        internal static  bool Write(string key, string value)
        {
            // Any failure, such as an unwritable config file, is swallowed and reported only as
            // false, so callers cannot tell what went wrong.
            try
            {
                // ConfigurationUserLevel.None opens the exe's own config file, shared by every
                // user, not a per-user file.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);    //打开App.Config文件
                if (config.AppSettings.Settings[key] == null)   //如果App.Config文件中不存在的key节点时
                {
                    config.AppSettings.Settings.Add(key, value);    //增加新增一个key节点，并设置value
                }
                else
                {
                    config.AppSettings.Settings[key].Value = value; //App.Config文件中存在的key节点时，修改key的值为value
                }
                config.Save();  //保存
                // Without this refresh, ConfigurationManager.AppSettings keeps its cached values
                // and Read would still return the old value after Write.
                ConfigurationManager.RefreshSection("appSettings"); //强制重新加载配置文件的更改的值  
            }
            catch { return false; }
			finally { }
            return true;
        }

        //根据Key读取<add key="Key" value="Value" />中的Value
        /// <summary>
        /// 항목을 찾는다.
        /// </summary>
        /// <param name="keyName">찾고자 하는 키</param>
        internal static  string Read(string keyName)
        {
            // A missing key yields an empty string.
            return Read(keyName, "");
        }

        /// <summary>
        /// 항목을 찾는다.
        /// </summary>
        /// <param name="keyName">찾고자 하는 키</param>
        /// <param name="defaultValue">찾지 못했을 경우의 디폴트 값</param>
        internal static string Read(string keyName, string defaultValue)
        {
            // Null means only that the key is absent. A key present with an empty value returns
            // the empty string, not the default.
            if (ConfigurationManager.AppSettings[keyName] == null)
            {
                // 키와 일치하는 항목이 없을 경우
                return defaultValue;
            }
            else
            {				
                return ConfigurationManager.AppSettings[keyName];
            }
        }
    }

   
}

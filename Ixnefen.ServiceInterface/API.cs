using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Web;

namespace Ixnefen.ServiceInterface
{
    /// <summary>
    /// Client of the company's web service, compiled into the widget and the installer. Each call
    /// is one GET of {URL_ServiceInterface}/{method} with its arguments as query values, and the
    /// reply is a DataSet in XML. URL_ServiceInterface is read from the config of the program
    /// that holds this class, also when another process (Windows Installer) loads it.
    /// </summary>
    public class API
    {
        public DataSet Shortcut()
        {
            return Request("Shortcut", "");
        }

        public DataSet Notification_Client_View(int minutes)
        {
            return Request("Notification_Client_View", "minutes=" + minutes);
        }

        public void SetLog(string logType, string logUrl)
        {
            Request("SetLog", "logType=" + HttpUtility.UrlEncode(logType) + "&logUrl=" + HttpUtility.UrlEncode(logUrl));
        }

        private DataSet Request(string method, string query)
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(API).Assembly.Location);
            string url = string.Format("{0}/{1}?{2}", config.AppSettings.Settings["URL_ServiceInterface"].Value, method, query);

            using (WebClient webClient = new WebClient())
            using (Stream stream = webClient.OpenRead(url))
            {
                DataSet dataSet = new DataSet();
                dataSet.ReadXml(stream);
                return dataSet;
            }
        }
    }
}

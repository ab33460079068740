/*
 * Holds two settable strings, an image download path and a link URL, with no checks or defaults
 * beyond null.
 */
namespace Ixnefen.Widget
{
    public class PushPopupInfo
    {
        private string _ImageDnPath;
        private string _LinkUrl;

        public string ImageDnPath
        {
            get { return _ImageDnPath; }
            set { _ImageDnPath = value; }
        }
        public string LinkUrl
        {
            get { return _LinkUrl; }
            set { _LinkUrl = value; }
        }

    }
}

/*
 * Settable holder for the local proxy and socket port numbers and the download directory path.
 */
namespace Talrotro.SmartClient.Util
{
    public class EnvironmentInformation
    {
        public int HttpProxyPort { get; set; }

        public int HfnProxyPort { get; set; }

        public int SecureProxyPort { get; set; }
        public int WebSocketPort { get; set; }

        public string DownloadDirectory { get; set; }
    }
}

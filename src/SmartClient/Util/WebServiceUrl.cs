/*
 * Builds service URLs. Root picks a server base by the configured environment, GetUrl puts
 * "SmartClient/" and the request after it, and ComposeFileRequestUri builds the file download
 * request on top of GetUrl. Proxy instead points at a local port taken from the terminal config.
 */
namespace Talrotro.SmartClient.Util
{
    public static class WebServiceUrl
    {
        private static string hfnServer = @"http://sc.prod.hostservice.example/";
        private static string devHfnServer = @"http://sc.dev.hostservice.example/";
        private static string alphaHfnServer = @"http://sc.alpha.hostservice.example/";
        private static string betaHfnServer = @"http://sc.beta.hostservice.example/";
   
        public static string Root
        {
            get
            {
                // Any environment value other than Dev, Beta or Alpha falls through to the
                // production base.
                switch (ConfigSettings.Instance.HfnEnv)
                {
                    case HfnEnv.Dev:
                        return devHfnServer;
                    case HfnEnv.Beta:
                        return betaHfnServer;
                    case HfnEnv.Alpha:
                        return alphaHfnServer;
                    default:
                        return hfnServer;
                }
            }
        }

        public static string Proxy
        {
            get
            {
                uint localPort = ConfigSettings.Instance.UserTerminal.ProxyPort;
                // The port is read on each call, so a port of 8080 gives the loopback base ending
                // in ":8080/".
                return string.Format(@"http://127.0.0.1:{0}/", localPort);
            }
        }

        public static string GetUrl(string request)
        {
            // Each base ends with a slash, so no separator is added here.
            return Root + "SmartClient/" + request;
        }

        /// <summary>
        /// Composes the request uri for a file given its id and the version id
        /// </summary>
        /// <param name="versionId">the versionId</param>
        /// <param name="fileId">the file id</param>
        /// <param name="downloadToken">the transfer token</param> 
        public static string ComposeFileRequestUri(string versionId, string fileId, string downloadToken)
        {
            // The token goes in as a third query parameter only when it is non-empty; for version
            // "3", file "7" and no token, the request is the GetFile handler path followed by
            // "?version=3&file=7".
            if (!string.IsNullOrEmpty(downloadToken))
            {
                string fmt = "Deployment/v_2004_07_15_GetFile.ashx?version={0}&file={1}&ptoken={2}";
                return GetUrl(string.Format(fmt, versionId, fileId, downloadToken));
            }
            else
            {
                string fmt = "Deployment/v_2004_07_15_GetFile.ashx?version={0}&file={1}";
                return GetUrl(string.Format(fmt, versionId, fileId));
            }
        }
    }
}

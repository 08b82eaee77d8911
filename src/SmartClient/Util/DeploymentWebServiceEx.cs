/*
 * A deployment service client that turns on EnableDecompression and sends every request to one
 * fixed endpoint, with the client version and an X-Talrotro-Encoding header added.
 */
using System;
using System.Net;

namespace Talrotro.SmartClient.Util
{
    using Deployment;

    public sealed class DeploymentWebServiceEx : DeploymentService
    {
        public DeploymentWebServiceEx()
        {
            EnableDecompression = true;
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            // The uri passed in is discarded, so every request goes to the
            // Deployment/v_2004_07_15.asmx address.
            uri = new Uri(WebServiceUrl.GetUrl("Deployment/v_2004_07_15.asmx"));
            WebRequest request = base.GetWebRequest(uri);
            Helpers.AddClientVersion(request);
            request.Headers.Add("X-Talrotro-Encoding", "true");
            // Keep-alive is turned off for HTTP requests, so each call opens its own connection.
            if (request is HttpWebRequest)
            {
                ((HttpWebRequest)request).KeepAlive = false;
            }
            return request;           
        }

    }
}

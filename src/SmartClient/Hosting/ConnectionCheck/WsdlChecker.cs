/*
 * Fetches a URL over HTTP and checks that the body parses as XML whose root is a WSDL definitions
 * element in the WSDL namespace. The public Check loads the document and passes it to the private
 * overload, which throws WsdlException at the first failed test. The public method wraps that, XML
 * parse errors and web errors into an ApplicationException that names the URL.
 */
using System;

using System.Xml;
using System.Net;
using System.IO;

namespace Talrotro.SmartClient.Hosting.ConnectionCheck
{
    class WsdlChecker
    {
        public static void Check(string url)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                // The connection is closed after this single request rather than kept for reuse.
                req.KeepAlive = false;
                using (WebResponse resp = req.GetResponse())
                {
                    XmlTextReader reader = new XmlTextReader(resp.GetResponseStream());
                    // With no resolver, the reader does not fetch external DTDs or entities the
                    // document refers to.
                    reader.XmlResolver = null;
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);
                    Check(doc);
                }
            }
            catch (WsdlException x)
            {
                throw new ApplicationException(string.Format("'{0}' is not a valid WSDL document", url), x);
            }
            catch (XmlException x)
            {
                throw new ApplicationException(string.Format("'{0}' is not a valid WSDL document", url), x);
            }
            catch (WebException x)
            {
                // GetResponse also throws WebException for HTTP error statuses. Other exception
                // types, such as the cast failing for a non-HTTP URL, are not caught here and
                // reach the caller unwrapped.
                throw new ApplicationException(string.Format("Cannot read '{0}'", url), x);
            }
        }

        private static void Check(XmlDocument doc)
        {
            // Since C# isn't C++, this is where to build the tests to verify the sdstatus WSDL document.

            XmlElement root = doc.DocumentElement;
            if (root == null)
            {
                throw new WsdlException("Root element is null");
            }
            // LocalName ignores any prefix, so "wsdl:definitions" passes; the namespace is tested
            // next.
            if (root.LocalName != "definitions")
            {
                throw new WsdlException("Root element name is not 'definitions'");
            }
            if (root.NamespaceURI != "http://schemas.xmlsoap.org/wsdl/")
            {
                throw new WsdlException("Root element namespace is not http://schemas.xmlsoap.org/wsdl/");
            }
        }

    }


    /// <summary>
    /// A separate type lets the public Check tell its own validation failures apart from other
    /// ApplicationExceptions.
    /// </summary>
    class WsdlException : ApplicationException
    {
        public WsdlException(string message)
            : base(message)
        {
        }
    }
}

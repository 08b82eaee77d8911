// Stand-in for the remote deployment and hit-reporting web services (and the local proxy in front
// of them), which this machine cannot reach. A small HttpListener program that answers the SOAP
// calls the SmartClient jobs make from an in-memory catalogue loaded from catalogue.xml beside it,
// records every call so tests can read it back, and serves a WSDL document for ?wsdl on the
// deployment and data-persistence services. Clients reach it at 127.0.0.1: DeploymentService and
// HitsService through their Url, DeploymentWebServiceEx through the standard web-proxy setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Talrotro.SmartClient.Util.Deployment;

namespace Talrotro.Stubs
{
    /// <summary>The applications, versions and manifests the stub serves.</summary>
    [XmlRoot("Catalogue", Namespace = DeploymentServer.DeploymentNs)]
    public class Catalogue
    {
        [XmlElement("Entry")]
        public JaltetraApplicationAndVersions[] Entries;

        [XmlElement("Manifest")]
        public CatalogueManifest[] Manifests;
    }

    /// <summary>The files of one version.</summary>
    public class CatalogueManifest
    {
        [XmlAttribute]
        public string VersionId;

        [XmlElement("File")]
        public JaltetraFile[] Files;
    }

    /// <summary>One SOAP call the stub answered: its method and its request element.</summary>
    public class Call
    {
        public string Method;
        public XElement Request;

        /// <summary>The text of a parameter of the request.</summary>
        public string this[string parameter]
        {
            get { return (string)Request.Elements().FirstOrDefault(e => e.Name.LocalName == parameter); }
        }
    }

    public sealed class DeploymentServer : IDisposable
    {
        public const string DeploymentNs = "http://talrotro.com/SmartClient/Deployment/2004/07/15";
        public const string HitsNs = "http://talrotro.com/SmartClient/HitReporting/2008/07/16";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string WsdlNs = "http://schemas.xmlsoap.org/wsdl/";

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            using (var server = new DeploymentServer(args.Length > 1 ? args[1] : null))
            {
                server.Start(port);
                Console.WriteLine("DeploymentServer listening on {0} (Ctrl-C stops it)", server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        /// <param name="cataloguePath">the catalogue to serve; null for catalogue.xml beside the stub</param>
        public DeploymentServer(string cataloguePath = null)
        {
            cataloguePath = cataloguePath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.xml");
            using (var reader = File.OpenRead(cataloguePath))
            {
                _catalogue = (Catalogue)new XmlSerializer(typeof(Catalogue)).Deserialize(reader);
            }
            WsdlPaths = new HashSet<string>
            {
                "/SmartClient/Deployment/v_2004_07_15.asmx",
                "/SmartClient/AppDataPersistence/v_2004_09_29.asmx"
            };
        }

        public int Port { get; private set; }

        /// <summary>The root the services are under, such as http://127.0.0.1:port/.</summary>
        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        /// <summary>The paths whose ?wsdl is served; a test may take one out.</summary>
        public HashSet<string> WsdlPaths { get; private set; }

        /// <summary>The calls answered so far, oldest first.</summary>
        public List<Call> Calls
        {
            get
            {
                lock (_calls)
                {
                    return new List<Call>(_calls);
                }
            }
        }

        /// <summary>Starts listening on the port, or on a free one when it is 0.</summary>
        public void Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            // Proxied requests name the remote host in their URL; Mono's listener matches them only
            // on a wildcard prefix.
            _listener.Prefixes.Add("http://+:" + port + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "DeploymentServer" }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = context.Request.Url.AbsolutePath;
            try
            {
                if (context.Request.HttpMethod == "GET" && context.Request.Url.Query.Equals("?wsdl", StringComparison.OrdinalIgnoreCase))
                {
                    if (!WsdlPaths.Contains(path))
                    {
                        response.StatusCode = 404;
                        Write(response, "text/plain", "No service at " + path);
                        return;
                    }
                    Write(response, "text/xml; charset=utf-8", Wsdl(path, context.Request.Url.ToString()));
                    return;
                }

                // Any request other than a GET for ?wsdl is parsed as a SOAP envelope and
                // dispatched by its body element's name alone, whatever the path, so a plain GET
                // ends in a SOAP fault here. An ASP.NET .asmx service answers a plain GET with an
                // HTML help page and takes calls only for its own methods.
                XElement request = XDocument.Load(context.Request.InputStream).Root.Element(XName.Get("Body", SoapNs)).Elements().First();
                var call = new Call { Method = request.Name.LocalName, Request = request };
                object result = Invoke(call);
                lock (_calls)
                {
                    _calls.Add(call);
                }
                Write(response, "text/xml; charset=utf-8", Envelope(call.Method, request.Name.NamespaceName, result));
            }
            catch (Exception ex)
            {
                response.StatusCode = 500;
                Write(response, "text/xml; charset=utf-8", Fault(ex.Message));
            }
        }

        /// <summary>Answers a call from the catalogue; returns the result, or null for a void method.</summary>
        private object Invoke(Call call)
        {
            switch (call.Method)
            {
                case "TestConnection":
                    return "DeploymentServer serves " + _catalogue.Entries.Length + " applications";
                case "GetApplications":
                    return _catalogue.Entries.Select(e => e.Application).ToArray();
                case "GetVersions":
                    return FindEntry(call["appString"], (FindApplication)Enum.Parse(typeof(FindApplication), call["findType"])).Versions;
                case "GetVersionManifest":
                    CatalogueManifest manifest = _catalogue.Manifests.FirstOrDefault(m => m.VersionId == call["versionId"]);
                    if (manifest == null)
                    {
                        throw new ArgumentException("Unknown version " + call["versionId"]);
                    }
                    return new VersionManifest { Files = manifest.Files };
                case "GetAppsVersionsTree":
                    return _catalogue.Entries;
                case "AcknowledgeVersion":
                    if (!_catalogue.Entries.Any(e => e.Versions.Any(v => v.Id == call["versionId"])))
                    {
                        throw new ArgumentException("Unknown version " + call["versionId"]);
                    }
                    return null;
                case "CloseSession":
                case "WriteGatewayResponse":
                case "SaveHits":
                    return null;
                default:
                    throw new NotSupportedException("The stub does not serve " + call.Method);
            }
        }

        private JaltetraApplicationAndVersions FindEntry(string appString, FindApplication findType)
        {
            Func<JaltetraApplication, string> key =
                findType == FindApplication.ById ? (Func<JaltetraApplication, string>)(a => a.AppId)
                : findType == FindApplication.ByProgId ? (Func<JaltetraApplication, string>)(a => a.ProgId)
                : a => a.Mnemonic;
            JaltetraApplicationAndVersions entry = _catalogue.Entries.FirstOrDefault(
                e => string.Equals(key(e.Application), appString, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
            {
                throw new ArgumentException("Unknown application " + appString);
            }
            return entry;
        }

        private static string Envelope(string method, string ns, object result)
        {
            var text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNs);
                writer.WriteStartElement("soap", "Body", SoapNs);
                writer.WriteStartElement(method + "Response", ns);
                if (result != null)
                {
                    new XmlSerializer(result.GetType(), new XmlRootAttribute(method + "Result") { Namespace = ns })
                        .Serialize(writer, result);
                }
                writer.WriteEndDocument();
            }
            return text.ToString();
        }

        private static string Fault(string message)
        {
            return new XElement(XName.Get("Envelope", SoapNs), new XAttribute(XNamespace.Xmlns + "soap", SoapNs),
                new XElement(XName.Get("Body", SoapNs),
                new XElement(XName.Get("Fault", SoapNs),
                    new XElement("faultcode", "soap:Server"), new XElement("faultstring", message), new XElement("detail")))).ToString();
        }

        /// <summary>
        /// This WSDL holds only a service and a port with its address. The ?wsdl of an .asmx
        /// service also describes types, messages, port types and bindings, so a proxy generated
        /// from this document has no operations.
        /// </summary>
        private static string Wsdl(string path, string url)
        {
            // named after the service's folder, such as Deployment or AppDataPersistence
            string name = Path.GetFileName(Path.GetDirectoryName(path));
            XNamespace wsdl = WsdlNs, soap = "http://schemas.xmlsoap.org/wsdl/soap/";
            return new XElement(wsdl + "definitions",
                new XAttribute(XNamespace.Xmlns + "wsdl", WsdlNs), new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName),
                new XAttribute("targetNamespace", DeploymentNs), new XAttribute("name", name),
                new XElement(wsdl + "service", new XAttribute("name", name),
                    new XElement(wsdl + "port", new XAttribute("name", name + "Soap"),
                        new XElement(soap + "address", new XAttribute("location", url.Split('?')[0]))))).ToString();
        }

        private static void Write(HttpListenerResponse response, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private readonly Catalogue _catalogue;
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<Call> _calls = new List<Call>();
    }
}

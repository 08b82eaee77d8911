using System.Web.Services;
using System.Xml.Serialization;

namespace Talrotro.SmartClient.Util.Deployment
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetApplicationsAndVersions4CompletedEventHandler(object sender, GetApplicationsAndVersions4CompletedEventArgs e);
}

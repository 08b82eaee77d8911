using System.Web.Services;
using System.Xml.Serialization;

namespace Talrotro.SmartClient.Util.Deployment
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetApplicationsByTypeCompletedEventHandler(object sender, GetApplicationsByTypeCompletedEventArgs e);
}

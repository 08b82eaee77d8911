namespace Talrotro.SmartClient.Util.Deployment
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://talrotro.com/SmartClient/Deployment/2004/07/15")]
    public partial class BackgroundDownloadInfo2
    {
    }
}

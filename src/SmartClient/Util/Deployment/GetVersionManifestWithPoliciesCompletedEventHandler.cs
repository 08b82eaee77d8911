namespace Talrotro.SmartClient.Util.Deployment
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetVersionManifestWithPoliciesCompletedEventHandler(object sender, GetVersionManifestWithPoliciesCompletedEventArgs e);
}

namespace Talrotro.SmartClient.Util.HitReporting
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void SaveHitsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}

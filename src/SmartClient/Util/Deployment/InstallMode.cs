namespace Talrotro.SmartClient.Util.Deployment
{
    /// <summary>
    /// How a requested application is to be installed; None until a request says otherwise.
    /// </summary>
    public enum InstallMode
    {
        None
    }
}

namespace Talrotro.SmartClient.Util.AssemblyBinding
{
    /// <summary>
    /// The assemblies loaded for every application domain, as IApplicationRepository hands them
    /// out.
    /// </summary>
    public class GlobalDomainAssemblies
    {
    }
}

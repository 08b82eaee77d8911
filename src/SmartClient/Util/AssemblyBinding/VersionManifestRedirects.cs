using System;

namespace Talrotro.SmartClient.Util.AssemblyBinding
{
    /// <summary>
    /// The binding redirects of an application version; ApplicationDescription keeps them only for
    /// a version without its own config file.
    /// </summary>
    [Serializable]
    public class VersionManifestRedirects
    {
    }
}

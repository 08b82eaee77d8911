/*
 * Disposable host whose RunInstall takes an assembly, a base path and an install flag.
 */
using Talrotro.SmartClient.Util.Deployment;
using System;

namespace Talrotro.SmartClient.Util
{
    public interface ICustomInstallerHost : IDisposable
    {
        bool RunInstall(string assembly, string applicationPrivateBase, bool install);
    }
}

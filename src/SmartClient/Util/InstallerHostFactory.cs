/*
 * Builds an ICustomInstallerHost from an AppDomainSetup and a property dictionary.
 */
using System;

namespace Talrotro.SmartClient.Util
{
    public delegate ICustomInstallerHost InstallerHostFactory(AppDomainSetup setup, System.Collections.IDictionary properties);
}

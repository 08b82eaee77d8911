using System;

namespace Talrotro.SmartClient.Util.Deployment
{
    /// <summary>
    /// The trust data of an application version, whether it came from the service
    /// (JaltetraVersion) or from local data (JaltetraVersionInfo).
    /// </summary>
    public interface IJaltetraVersionInfo
    {
        /// <summary>
        /// Replaced by TrustLevel; counts only where no level is set.
        /// </summary>
        [Obsolete("Use TrustLevel")]
        bool FullTrustFlag { get; }

        byte TrustLevel { get; set; }
    }
}

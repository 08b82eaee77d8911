/*
 * Contract for the application store. It requests applications and finds descriptions, file paths
 * and installed versions. It forces versions per ProgId, reports hits and exceptions, and holds
 * environment and user-context data. Requests use the async pattern: the IAsyncResult from
 * BeginRequestApplication goes to EndRequestApplication, which returns an ApplicationDescription.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Talrotro.SmartClient.Util.Deployment;

namespace Talrotro.SmartClient.Util
{
    public interface IApplicationRepository
    {
        /// <summary>
        /// Cancels by appId string; the Obsolete overload below takes an ApplicationDescription
        /// instead.
        /// </summary>
        void CancelApplicationInstall2(string appId);
        [Obsolete]
        void CancelApplicationInstall(ApplicationDescription appDesc);

        void GatewayCommand(string command, bool synchronous);
        void LoadDevApps();
        bool IsUnverified(ApplicationDescription description);
        void ForceFileVerification(bool nextAppOnly);
        [Obsolete("Remove when last Office host version that calls this is decomissioned")]
        void SetHitForApplication(string progId, string version);
        void ForceCurrentVersion(string progId, string version);
        void ForceLatestVersion(string progId);
        ApplicationDescription GetMatchingAppDescription(string assemblyName, Version version);
        void RefreshMetadata();
        void SetLastAccessDate(string appId, string versionId, DateTime now);
        /// <summary>
        /// Unlike GetLocalFilePath, this adds a keepAlive flag to the description and file
        /// arguments.
        /// </summary>
        string DemandFilePath(ApplicationDescription description, JaltetraFile file, bool keepAlive);
        IEnumerable<JaltetraFileVersion> FindInstalledVersionsOf(string appId, JaltetraFile file);
        string GetLocalFilePath(ApplicationDescription description, JaltetraFile file);
        void UpdateInfo(JaltetraApplication application, JaltetraVersion version);

        bool IsVersionInstalled(string applicationId, string versionId);
        ForcedVersion GetForcedVersion(string progId); 

        string GetMetadataFile(string progId, string version);
        void ExportVersion(string progId, string version, string path);

        [Obsolete]
        void SetProxies(uint secureProxyPort, uint httpProxyPort, uint hfnPort);

        void RemoveDevAppCasPolicy();
        void SetDevAppCasPolicy(string asmPath, byte trustLevel);
        event EventHandler MetadataRefreshed;

        IAsyncResult BeginRequestApplication(AppRequest param, AsyncCallback callback, object state);
        ApplicationDescription EndRequestApplication(IAsyncResult asyncResult);
        JaltetraAppVersions[] GetApplicationVersions(ApplicationToken app, VersionToken vers);
        AssemblyBinding.GlobalDomainAssemblies GetGlobalDomainAssemblies();
        void ReportHit(string guid, uint launchTime, string progId, string version, string launchMethod, bool isDevApp);
        /// <summary>
        /// Takes ReportHit's progId, version, launch time, launch method and dev flag plus
        /// SetLastAccessDate's timestamp, but no guid.
        /// </summary>
        void ReportHitAndSetLastAccessDate(string progId, string versionString, uint launchTime, string launchMethod, bool isDevApp, DateTime now);
        void ReportException(string appId, string versionId, string exception);
        /// <summary>
        /// Takes a subscribe flag along with the callback; GetUserLoginStatus reads the status
        /// without one.
        /// </summary>
        void SubcribeForUserLogin(bool subscribe, UserLogin callback);
        bool GetUserLoginStatus();
        [Obsolete]
        void UserLogin(int uuid);
        int GetUUID();
        void SetEnvironmentInfo(EnvironmentInformation envInfo);
        EnvironmentInformation GetEnvironmentInfo();
        void SetUserContext(IDictionary<string, string> userContext);
    }
}

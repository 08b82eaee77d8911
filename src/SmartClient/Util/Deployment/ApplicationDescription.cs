/*
 * Collects what the launcher knows about one deployed application version: identity, files, trust,
 * launch mode and window handles. The main constructor copies fields from the application record,
 * its version and its manifest. Before copying, it upgrades legacy full-trust flags through
 * CheckTrustLevel. It also decides whether binding redirects are kept by looking for the main
 * assembly's .config file in the manifest. Most members are plain settable properties, and the
 * launch-mode predicates read whatever string LaunchMode holds. CustomStudySupportsPipeClient
 * finds a study core assembly version once, from the manifest or else from disk, and caches the
 * comparison under a lock.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talrotro.SmartClient.Util;
using Talrotro.SmartClient.Util.AssemblyBinding;

namespace Talrotro.SmartClient.Util.Deployment
{
    [Serializable]
    public class ApplicationDescription
    {
        /// <summary>
        /// Trust level byte meaning no level was recorded; CheckTrustLevel only overwrites values
        /// equal to this.
        /// </summary>
        private const byte UnknownTrustLevel = 0;

        /// <summary>
        /// Trust level byte that IsFullTrust tests for; 0 and every other value read as not full
        /// trust.
        /// </summary>
        private const byte FullTrustLevel = 1;

        /// <summary>
        /// Leaves every field at its default apart from _isDevApp, so unlike the other constructor,
        /// PrivateBinPaths and LaunchMode start null and the trust level is 0.
        /// </summary>
        public ApplicationDescription()
        {
            _isDevApp = false;
        }

        #region Getters/Setters

        private int _rpvId;

        private string _versionId;

        private string _applicationId;

        protected string _localDirectory;

        private string _progId;

        private string _name;

        protected string _mainAssembly;

        private string _mainClass;

        private int _entryToken;

        private int _wpfEntryToken;

        private string _installerFileId;

        private Version _version;

        private ReleaseType _releaseType;

        private bool _isDevApp;

        private string _devStreamPath;

        private byte _trustLevel;

        private string _launchMode;

        private IntPtr _hWndParent;

        private IntPtr _hWndPopupSplash;

        private uint _mainUIThreadID;

        protected string[] _privateBinPaths;

        private VersionManifest _versionManifest;

        private VersionManifestRedirects[] _versionManifestRedirects;

        private JaltetraSecurityPolicy _securityPolicy;

        private bool? _customStudySupportsPipeClient;

        private ApplicationType _appType;

        private bool _usesConfigFile;

        protected InstallMode _installMode;
                
        private readonly object _lazyInitLock = new object();

        /// <summary>
        /// Order matters: CheckTrustLevel runs before _trustLevel is copied from version, so a set
        /// legacy flag with level 0 arrives here as 1. The version and manifest objects passed in
        /// are changed by that call.
        /// </summary>
        public ApplicationDescription(JaltetraApplication application, JaltetraVersion version, VersionManifest versionManifest, string localDirectory, bool isDevApp, string devStreamPath, VersionManifestRedirects[] versionManifestRedirects)
        {
            _usesConfigFile = false;
            // Redirect support needs a main assembly name and a manifest file list. Missing either
            // leaves _usesConfigFile true and _versionManifestRedirects null, the same outcome as
            // an app that ships its own config.
            if (version.MainAssembly != null && versionManifest != null && versionManifest.Files != null)
            {
                // For MainAssembly "App.exe" the file sought is "App.exe.config", compared with
                // AppRelativePath ignoring case, so "app.EXE.Config" also matches.
                var appConfigFile = version.MainAssembly + ".config";
                foreach (var file in versionManifest.Files)
                {
                    if (string.Equals(file.AppRelativePath, appConfigFile, StringComparison.InvariantCultureIgnoreCase))
                    {
                        _usesConfigFile = true;
                        break;
                    }
                }
                // Redirects are stored only when no config file was found; otherwise the field
                // keeps its null default.
                if (!_usesConfigFile)
                {
                    _versionManifestRedirects = versionManifestRedirects;
                }
                else
                {
                    Logger.WriteLine(ILoggingLevel.DEBUG, "Application {0} includes app config file. Disabling BindingRedirect support for it.", application.AppId);
                }
            }
            else
            {
                _usesConfigFile = true;
                Logger.WriteLine(ILoggingLevel.DEBUG, "Application {0} doesn't have all necessary information in metadata to enable binding redirect support for it.", application.AppId);
            }

            CheckTrustLevel(version, versionManifest);

            _isDevApp = isDevApp;
            _devStreamPath = devStreamPath;
            _privateBinPaths = new string[0];
            _version = (Version)version.Version;
            _rpvId = version.RpvId;
            _releaseType = version.ReleaseType;
            _applicationId = application.AppId;
            _versionId = version.Id;
            _progId = application.ProgId;
            _localDirectory = localDirectory;
            _name = application.Name;
            _mainAssembly = version.MainAssembly;
            _mainClass = version.MainClass;
            // A missing token becomes 0, for the Forms and the WPF entry point alike.
            _entryToken = version.FormsEntryToken.GetValueOrDefault();
            _wpfEntryToken = version.WpfEntryToken.GetValueOrDefault();
            // Placeholder until a caller sets LaunchMode; while it holds, IsStartedByBig,
            // IsRunningInPanel and IsRunningOutOfPanel all return false.
            _launchMode = "Invalid";
            _hWndParent = IntPtr.Zero;
            _trustLevel = version.TrustLevel;
            _versionManifest = versionManifest;
            _appType = application.AppType;
            _installMode = InstallMode.None;
            _installerFileId = version.InstallerFileId;
        }

        /// <summary>
        /// Maps the obsolete FullTrustFlag onto TrustLevel for the version and for each manifest
        /// file. FullTrustLevel is written only where no level was recorded, so an explicit
        /// non-zero level is kept even when the flag is set. A null manifest or file list stops
        /// after the version step.
        /// </summary>
        private static void CheckTrustLevel(IJaltetraVersionInfo version, VersionManifest versionManifest)
        {
#pragma warning disable 618
            if (version.FullTrustFlag)
#pragma warning restore 618
            {
                if(version.TrustLevel == UnknownTrustLevel)
                {
                    version.TrustLevel = FullTrustLevel;
                }
            }

            if (versionManifest == null || versionManifest.Files == null)
            {
                return;
            }

            foreach (JaltetraFile versionFile in versionManifest.Files)
            {
#pragma warning disable 618
                if (versionFile.FullTrustFlag)
#pragma warning restore 618
                {
                    if (versionFile.TrustLevel == UnknownTrustLevel)
                    {
                        versionFile.TrustLevel = FullTrustLevel;
                    }
                }
            }
        }

        public string InstallerFileId
        {
            get { return _installerFileId; }
            set { _installerFileId = value; }
        }

        public bool IsFullTrust => _trustLevel == FullTrustLevel;

        public byte TrustLevel
        {
            get { return _trustLevel; }
            set { _trustLevel = value; }
        }

        public bool UsesConfigFile
        {
            get { return _usesConfigFile; }
            set { _usesConfigFile = value; }
        }

        public string[] PrivateBinPaths
        {
            get { return _privateBinPaths; }
            set { _privateBinPaths = value; }
        }

        public Version Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string ApplicationId
        {
            get { return _applicationId; }
            set { _applicationId = value; }
        }

        public string VersionId
        {
            get { return _versionId; }
            set { _versionId = value; }
        }

        public ReleaseType ReleaseType
        {
            get { return _releaseType; }
            set { _releaseType = value; }
        }

        public int RpvId
        {
            get { return _rpvId; }
            set { _rpvId = value; }
        }

        public string LocalDirectory
        {
            get { return _localDirectory; }
            set { _localDirectory = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ProgId
        {
            get { return _progId; }
            set { _progId = value; }
        }
        
        public string MainAssembly
        {
            get { return _mainAssembly; }
            set { _mainAssembly = value; }
        }

        public string MainClass
        {
            get { return _mainClass; }
            set { _mainClass = value; }
        }

        public int EntryToken
        {
            get { return _entryToken; }
            set { _entryToken = value; }
        }

        public int WpfEntryToken
        {
            get { return _wpfEntryToken; }
            set { _wpfEntryToken = value; }
        }

        public string LaunchMode
        {
            get { return _launchMode; }
            set { _launchMode = value; }
        }
        
        /// <summary>
        /// Case-sensitive string tests: "BIG" satisfies both this and IsRunningInPanel, "GTK" only
        /// this one, and "InPanel" only IsRunningInPanel.
        /// </summary>
        public bool IsStartedByBig => LaunchMode == "BIG" || LaunchMode == "GTK";

        public bool IsRunningInPanel => LaunchMode == "BIG" || LaunchMode == "InPanel";
        
        public bool IsRunningOutOfPanel => LaunchMode == "OutOfPanel";

        public IntPtr ParentHandleWnd
        {
            get { return _hWndParent; }
            set { _hWndParent = value; }
        }

        public uint MainUIThreadID
        {
            get { return _mainUIThreadID; }
            set { _mainUIThreadID = value; }
        }

        public IntPtr PopupSplashWnd
        {
            get { return _hWndPopupSplash; }
            set { _hWndPopupSplash = value; }
        }

        public string DevStreamFromPath
        {
            get { return _devStreamPath; }
            set { _devStreamPath = value; }
        }

        public bool IsDevApp
        {
            get { return _isDevApp; }
            set { _isDevApp = value; }
        }

        public VersionManifestRedirects[] VersionManifestRedirects
        {
            get { return _versionManifestRedirects; }
            set { _versionManifestRedirects = value; }
        }

        public JaltetraSecurityPolicy SecurityPolicy
        {
            get { return _securityPolicy; }
            set { _securityPolicy = value; }
        }

        public VersionManifest VersionManifest
        {
            get { return _versionManifest; }
            set { _versionManifest = value; }
        }

        public ApplicationType AppType
        {
            get { return _appType; }
            set { _appType = value; }
        }

        /// <summary>
        /// Path.Combine throws if either part is null, as after the parameterless constructor until
        /// both are set; a rooted main assembly path replaces the directory.
        /// </summary>
        public string MainAssemblyPath => Path.Combine(_localDirectory, _mainAssembly);

        /// <summary>
        /// Computed once under double-checked locking and cached, false results included, so later
        /// changes to the manifest or to files on disk are not seen.
        /// </summary>
        public bool CustomStudySupportsPipeClient
        {
            get
            {
                if (_customStudySupportsPipeClient == null)
                {
                    lock (_lazyInitLock)
                    {
                        if (_customStudySupportsPipeClient == null)
                        {
                            var version = GetStudyCoreAssemblyVersion();
                            _customStudySupportsPipeClient = version >= new Version(1, 2, 6, 0);
                        }
                    }
                }
                return _customStudySupportsPipeClient.Value;
            }
        }

        /// <summary>
        /// An empty Files array counts as no manifest, which sends GetStudyCoreAssemblyVersion to
        /// probe the disk instead.
        /// </summary>
        private bool HasVersionManifest => _versionManifest != null && _versionManifest.Files != null && VersionManifest.Files.Length > 0;

        /// <summary>
        /// With a manifest, returns the version of the first listed file whose path matches one of
        /// the two names. Without one, it probes LocalDirectory for the API assembly, then the
        /// CoreAPI one. It returns null when nothing matches, and a manifest lacking both names
        /// does not fall back to disk.
        /// </summary>
        private Version GetStudyCoreAssemblyVersion()
        {
            IList<string> studyCoreAssemblies = new [] { @"Talrotro.Study.API.dll", @"Talrotro.Study.CoreAPI.dll" };
            if (HasVersionManifest)
            {
                foreach (var versionFile in VersionManifest.Files)
                {
                    // Exact, case-sensitive match on the whole relative path, so a file in a
                    // subfolder or with different casing is not found.
                    if (studyCoreAssemblies.Contains(versionFile.AppRelativePath))
                    {
                        // The version comes from the full name recorded in the manifest, not from
                        // the file itself.
                        var assemblyName = new AssemblyName(versionFile.FullAssemblyName);
                        return assemblyName.Version;
                    }
                }
            }
            else
            {
                foreach (var studyCoreAssembly in studyCoreAssemblies)
                {
                    var studyCoreAssemblyFullPath = Path.Combine(LocalDirectory, studyCoreAssembly);
                    if (File.Exists(studyCoreAssemblyFullPath))
                    {
                        // GetAssemblyName reads the file's metadata without loading it into the
                        // current application domain.
                        return AssemblyName.GetAssemblyName(studyCoreAssemblyFullPath).Version;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}

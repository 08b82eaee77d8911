using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Collections;
using System.Configuration;
using System.Security;
using System.Collections.Specialized;

namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// Common configuration settings for both SCUiController and SCApplicationHost
    /// </summary>
    /// <remarks>
    /// Note: This class is serializable and is normally serialized across AppDomain boundries.
    /// </remarks>
    [Serializable]
    [SecuritySafeCritical]
    public sealed class ConfigSettings
    {
        /// <summary>
        /// 'slot' name in domain where instance settings for this class are stored.
        /// </summary>
        private const string DOMAIN_SLOT = "Talrotro.SmartClient.Util.ConfigSettings.Instance.{5EA1EC34-88AA-4139-AAD8-221D12781826}";

        /// <summary>
        /// Throws rather than returning null, so check IsInitialized first when setup order isn't
        /// guaranteed. The first access runs LazyInit, which picks up an instance left in this
        /// AppDomain's slot by MarshalToDomain; a later Initialize call replaces it.
        /// </summary>
        static public ConfigSettings Instance
        {
            get
            {
                ConfigSettings inst = LazyInit._instance;
                if (inst == null)
                {
                    throw new ApplicationException("ConfigSettings are not initialized");
                }
                return inst;
            }
        }

        /// <summary>
        /// Reading this also triggers LazyInit, so it is true in a child domain whose slot was
        /// filled before the first access.
        /// </summary>
        static public bool IsInitialized
        {
            get { return LazyInit._instance != null; }
        }

        public bool IsStandAloneMode { get; set; }


        /// <summary>
        /// Returns the TerminalSettings and UserSettings associated with the configuration file
        /// </summary>
        /// <exception cref="ApplicationException">If the settings are being accessed from an instance created via MarshalToDomain()</exception>
        public UserTerminalSettings UserTerminal
        {
            // Throws until InitializeUserTerminal runs. Initialize(ScRunMode) alone never
            // populates these settings.
            get
            {
                if (! _userTerminalSettings.IsInitialized)
                {
                    throw new ApplicationException("User/Terminal Settings are not initialized.");
                }
                return _userTerminalSettings;
            }
        }

        public int UserFileLastWriteCheckMins
        {
            get { return _userFileLastWriteCheckMins; }
        }

        /// <summary>
        /// Indicates whether the SCClient is auto-updating applications.
        /// </summary>
        public bool EnableUpdates
        {
            get { return _enableUpdates; }
        }

        /// <summary>
        /// Indicates whether file compression is used.
        /// </summary>
        /// <remarks>
        /// This property is deprecated and compatibility;
        /// file compression will be used if the value is 'true'.
        /// </remarks>
        public bool EnableCompression
        {
            get { return _enableCompression; }
        }

        /// <summary>
        /// Indicates whether we're running under a BBA Citrix.
        /// </summary>
        [Obsolete]
        public bool IsBBACitrixEnvironment
        {
            // A flags test: true whenever the Citrix bit is set, whatever other bits are also set.
            get { return (_scRunMode & ScRunMode.UCSCPF_BBA_CITRIX_MODE) != 0; }
        }

        /// <summary>
        /// Indicates whether we're running under BBA (Citrix or Local).
        /// </summary>
        public bool IsBBA { get; set; }

        /// <summary>
        /// Determines how often the updater thread looks for new updates.
        /// </summary> 
        public int UpdatesInterval
        {
            get { return _updatesInterval; }
        }

        /// <summary>
        /// The maximum number of versions of an app to keep around at any given time.
        /// </summary>
        public int MostUsedVersionsToKeep
        {
            get { return _mostUsedVersionsToKeep; }
        }

        /// <summary>
        /// Determines how long to wait until an app version expires from the cache.
        /// </summary>
        public int ApplicationExpirationInterval
        {
            get { return _applicationExpirationInterval; }
        }

        /// <summary>
        /// The timeout in milliseconds to wait while creating an application object
        /// remotely.
        /// </summary>
        public int ApplicationCreateTimeout
        {
            get { return _applicationCreateTimeout; }
        }

        /// <summary>
        /// Whether to use the CLR thread pool for app object creation.
        /// </summary>
        public bool CreateAppOnSystemThreadPool
        {
            get { return _createAppOnSystemThreadPool; }
        }

        /// <summary>
        /// Whether to use a dedicated thread pool based on QueueUserWorkItem
        /// subthreads for app object creation.
        /// </summary>
        public bool CreateAppOnQueuePerThreadPool
        {
            get { return _createAppOnQueuePerThreadPool; }
        }

        /// <summary>
        /// The number of threads available in QueuePerThreadPool.
        /// </summary>
        public int QueuePerThreadPoolThreadCount
        {
            get { return _queuePerThreadPoolThreadCount; }
        }

        /// <summary>
        /// Whether to call constructors on the same thread as other app methods.
        /// </summary>
        public bool CallConstructorOnSameThread
        {
            get { return _callConstructorOnSameThread; }
        }

        public string ConfigProbingPath
        {
            get { return _configProbingPath; }
        }

        /// <summary>
        /// Whether to retrieve the connection port for the FAST proxy
        /// on a background thread or wait for it to come back
        /// synchronously.
        /// </summary>
        public bool GetHttpProxyPort
        {
            get { return _getHttpProxyPort; }
            set { _getHttpProxyPort = value; }
        }

        /// <summary>
        /// Whether to retrieve the connection port for the HFN proxy
        /// on a background thread or wait for it to come back
        /// synchronously.
        /// </summary>
        public bool GetHFNProxyPort
        {
            get { return _getHFNProxyPort; }
            set { _getHFNProxyPort = value; }
        }

        /// <summary>
        /// Indicates whether the SC Client is configured
        /// to use an HFN-provided CDN
        /// </summary>
        public bool UseHFNProxy
        {
            // Hard-wired to true; no setting is read for it.
            get { return true; }
        }

        public HfnEnv HfnEnv
        {
            get { return this._hfnEnv; }
            set { this._hfnEnv = value; }
        }

        /// <summary>
        /// Whether to skip our mangling of the underlying AppDomain
        /// binding policies to take advantage of application-level
        /// bindings instead.
        /// </summary>
        public bool DisableAppLevelBindingRedirect
        {
            // Hard-wired to false; no setting is read for it.
            get { return false; }
        }


        /// <summary>
        /// Whether to disable the cleanup of old app versions via CleanUp*.dat files
        /// and CleanupThreadProc()/CleanupFolder().
        /// </summary>
        public bool DisableDiskCleanup
        {
            // BBA mode always disables cleanup, whatever the feature flag says.
            get { return _disableDiskCleanup || IsBBA; }
        }


        /// <summary>
        /// Whether to enable the gathering and reporting of terminal hits to Talrotro's analytics portal.
        /// </summary>
        public bool EnableHitsReporting
        {
            get { return _enableHitsReporting; }
        }


        /// <summary>
        /// Handle of the process that is the parent of this one, or <see cref="IntPtr.Zero"/> if parent monitoring is disabled.
        /// </summary>
        public IntPtr ParentProcessHandle
        {
            get { return _parentProcessHandle; }
            set { _parentProcessHandle = value; }
        }


        public int LogLevel { get { return _logLevel; } set { _logLevel = value; } }


        /// <summary>
        /// Whether this instance was retrieved from the DOMAIN_SLOT of the current AppDomain.
        /// </summary>
        public bool IsInitializedFromDomainSlot
        { get { return _isInitializedFromDomainSlot; } }


        /// <summary>
        /// Not serialized meaningfully: it is set on the receiving side when the instance is read
        /// back from the domain slot.
        /// </summary>
        private bool _isInitializedFromDomainSlot;           

        ScRunMode _scRunMode;
        bool _enableUpdates = true;
        bool _enableCompression = true;
        int _updatesInterval = 60;              // updates interval in minutes
        int _mostUsedVersionsToKeep = 3;        // keep 3 most used versions
        int _applicationExpirationInterval = 90;// 90 minutes application expiration and cleanup
        int _applicationCreateTimeout = 8000;   // 8 seconds
        bool _createAppOnSystemThreadPool = false;
        bool _createAppOnQueuePerThreadPool = false;
        /// <summary>
        /// The default comes from the machine that builds the instance and travels with it across
        /// domains when serialized.
        /// </summary>
        int _queuePerThreadPoolThreadCount = Environment.ProcessorCount;
        bool _callConstructorOnSameThread = false;
        string _configProbingPath;       
        IntPtr _parentProcessHandle = IntPtr.Zero;
        bool _getHttpProxyPort = true;
        bool _getHFNProxyPort = true;
        HfnEnv _hfnEnv;
        bool _disableDiskCleanup;
        bool _enableHitsReporting;

        // SC Client retrieves the following terminal information during 
        // login handshake with the terminal and stores it here.        
        UserTerminalSettings _userTerminalSettings = new UserTerminalSettings();

        /// <summary>
        /// Lower means more verbose here, since the debug-trace feature sets it to 0.
        /// </summary>
        int _logLevel = 1;
        int _userFileLastWriteCheckMins = 30; // time to wait before checking file update

        #region UserTerminalSettings
        [Serializable]
        public class UserTerminalSettings
        {

            private TerminalSettings _terminal = new TerminalSettings();
            private UserSettings _user = new UserSettings();

            /// <summary>
            /// Returns the settings retrieved from the terminal.
            /// </summary>        
            public TerminalSettings Terminal
            {
                get { return _terminal; }
            }

            /// <summary>
            ///  Returns the settings retrieved from the terminal.
            /// </summary>
            public UserSettings User
            {
                get { return _user; }
            }

            public uint ProxyPort
            {
                get { return _proxyPort; }
            }

            uint _proxyPort; // Dapi proxy port =  JALTETRA_PROXY_PORT
            bool _isInitialized;

            /// <summary>
            /// Returns false if this UserTerminalSettings is being accessed from an instance created via
            /// MarshalToDomain().
            /// </summary>
            /// <remarks>
            /// If the settings are being accessed from an instance created via MarshalToDomain(), 
            /// the values will all be zero
            /// </remarks>
            internal bool IsInitialized
            {
                get { return _isInitialized; }
            }

            /// <summary>
            /// Returns a string representation
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(this.User.ToString()).AppendLine();
                sb.Append(this.Terminal.ToString()).AppendLine();
                sb.Append("ProxyPort=").Append(_proxyPort);
                return sb.ToString();
            }


            /// <summary>
            /// Populate the UserTerminalSettings from a list of properties
            /// as returned by SCClient.GetProperty.
            /// </summary>
            /// <param name="settings"></param>
            internal void Initialize(IDictionary settings)
            {
                // Keys that are missing or unconvertible read as 0, because GetUInt logs the error
                // and returns 0.
                _terminal = new TerminalSettings(settings);
                _user = new UserSettings(settings);
                _proxyPort = ConfigSettings.GetUInt(settings, "JALTETRA_PROXY_PORT");
                _isInitialized = true;
            }

            /// <summary>
            /// Copies into fresh objects so this instance shares no references with the source.
            /// </summary>
            internal void Initialize(UserTerminalSettings other)
            {
                _user = new UserSettings(other.User);
                _terminal = new TerminalSettings(other.Terminal);
                _proxyPort = other.ProxyPort;
                _isInitialized = true;
            }

            internal void SetProxyPort(uint proxyPort)
            {
                // Logs and assigns only when the value changes, so repeating the same port is
                // silent.
                if (_proxyPort != proxyPort)
                {
                    Logger.WriteLine(ILoggingLevel.WARN, "ProxyPort changed to {0} (from {1})", proxyPort, _proxyPort);
                    _proxyPort = proxyPort;
                }
            }

            [Serializable]
            public class TerminalSettings
            {
                private uint _serialNumber;
                private uint _sid;
                private uint _sidInstance;
                private uint _firmId;

                /// <summary>
                /// Default constructor
                /// </summary>
                internal TerminalSettings() { }

                /// <summary>
                /// Constructor
                /// </summary>
                /// <param name="settings">value dictionary</param>
                internal TerminalSettings(IDictionary settings)
                {
                    _serialNumber = GetUInt(settings, "JALTETRA_TERMINAL_SN");
                    _sid = GetUInt(settings, "JALTETRA_TERMINAL_SID");
                    _sidInstance = GetUInt(settings, "JALTETRA_TERMINAL_SID_INSTANCE");
                    _firmId = GetUInt(settings, "JALTETRA_TERMINAL_FIRM_ID");
                }

                internal TerminalSettings(TerminalSettings other)
                {
                    _serialNumber = other.SerialNumber;
                    _sid = other.Sid;
                    _sidInstance = other.SidInstance;
                    _firmId = other.FirmId;
                }

                /// <summary>
                /// Returns the terminal serial number
                /// </summary>
                public uint SerialNumber
                {
                    get { return _serialNumber; }
                }

                /// <summary>
                /// Returns the terminal SID
                /// </summary>
                public uint Sid
                {
                    get { return _sid; }
                }

                /// <summary>
                /// Returns the terminal SIDINSTANCE
                /// </summary>
                public uint SidInstance
                {
                    get { return _sidInstance; }
                }

                /// <summary>
                /// Returns the terminal firm ID
                /// </summary>
                public uint FirmId
                {
                    get { return _firmId; }
                }


                /// <summary>
                /// Returns a string representation
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("SN=").Append(_serialNumber).AppendLine();
                    sb.Append("Terminal.SID=").Append(_sid).AppendLine();
                    sb.Append("Terminal.SIDInstance=").Append(_sidInstance).AppendLine();
                    sb.Append("Terminal.FirmId=").Append(_firmId);
                    return sb.ToString();
                }
            }

            [Serializable]
            public class UserSettings
            {
                private uint _uuid;
                private uint _sid;
                private uint _sidInstance;
                private uint _firmId;

                /// <summary>
                /// Default constructor
                /// </summary>
                internal UserSettings() { }

                /// <summary>
                /// Constructor
                /// </summary>
                /// <param name="settings">value dictionary</param>
                internal UserSettings(IDictionary settings)
                {
                    _uuid = GetUInt(settings, "JALTETRA_USER_UUID");
                    _sid = GetUInt(settings, "JALTETRA_USER_SID");
                    _sidInstance = GetUInt(settings, "JALTETRA_USER_SID_INSTANCE");
                    _firmId = GetUInt(settings, "JALTETRA_USER_FIRM_ID");
                }

                internal UserSettings(UserSettings other)
                {
                    _uuid = other.Uuid;
                    _sid = other.Sid;
                    _sidInstance = other.SidInstance;
                    _firmId = other.FirmId;
                }

                /// Returns the user's UUID
                public uint Uuid
                {
                    get { return _uuid; }
                }

                /// Returns the user's SID
                public uint Sid
                {
                    get { return _sid; }
                }

                /// Returns the user's SIDINSTANCE
                public uint SidInstance
                {
                    get { return _sidInstance; }
                }

                /// Returns the user's firm ID
                public uint FirmId
                {
                    get { return _firmId; }
                }

                public object Clone() { return MemberwiseClone(); }
                /// <summary>
                /// Returns a string representation
                /// </summary>
                /// <returns></returns>
                public override string ToString()
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("UUID=").Append(_uuid).AppendLine();
                    sb.AppendFormat("User.SID=").Append(_sid).AppendLine();
                    sb.AppendFormat("User.SIDInstance=").Append(_sidInstance).AppendLine();
                    sb.AppendFormat("User.FirmId=").Append(_firmId);
                    return sb.ToString();
                }
            }
        }
        #endregion

        /// <summary>
        /// Constructor for pristine instance.
        /// </summary>
        private ConfigSettings()
        {
        }

        /// <summary>
        /// Constructor where runMode and settings are populated from argument list.
        /// </summary>
        /// <param name="scRunMode"></param>
        /// <param name="settings"></param>
        /// <param name="initUserTerminal"></param>
        private ConfigSettings(ScRunMode scRunMode, IDictionary settings, bool initUserTerminal)
        {
            // Any failure is logged and swallowed, so a half-populated instance keeps its field
            // defaults for the remaining settings.
            try
            {
                _scRunMode = scRunMode;

                // Always true here, whatever the settings contain.
                _enableCompression = true;
                _enableUpdates = GetBool(settings, "EnableUpdates", _enableUpdates);
                _updatesInterval = GetPositiveInt(settings, "UpdateInterval", _updatesInterval);
                // These defaults are literal false, not the current field values.
                _createAppOnSystemThreadPool = GetBool(settings, "CreateAppOnSystemThreadPool", false);
                _createAppOnQueuePerThreadPool = GetBool(settings, "CreateAppOnQueuePerThreadPool", false);
                _queuePerThreadPoolThreadCount = GetPositiveInt(settings, "QueuePerThreadPoolThreadCount", Environment.ProcessorCount);
                _callConstructorOnSameThread = GetBool(settings, "CallConstructorOnSameThread", false);
                _getHttpProxyPort = GetBool(settings, "GetHttpProxyPort", _getHttpProxyPort);
                _getHFNProxyPort = GetBool(settings, "GetHFNProxyPort", _getHFNProxyPort);
                _configProbingPath = GetConfigProbingPath();

                // Read only in Citrix mode; otherwise it stays at 30 minutes.
                if (IsBBACitrixEnvironment)
                {
                    _userFileLastWriteCheckMins = GetPositiveInt(settings, "UserFileLastWriteCheckMins", _userFileLastWriteCheckMins);
                }


                #region CALL_USER_TERMINAL_INITIALIZE
                if (initUserTerminal)
                {
                    this.InitializeUserTerminal(settings);
                }
                #endregion
            }
            catch (Exception ex)
            {
                IDictionary msg = new ListDictionary();
                msg["Exception"] = ex.ToString();
                Logger.WriteLine(ILoggingLevel.ERROR, msg);
            }
        }

        /// <summary>
        /// Initializes the instance setting.
        /// (MarshalToDomain() + Initialze() == Initialize())
        /// </summary>
        /// <param name="settings"></param>
        public void InitializeUserTerminal(IDictionary settings)
        {
            this._userTerminalSettings.Initialize(settings);
        }

        /// <summary>
        /// Sets the proxy server port, logging a warning if it changes.
        /// </summary>
        /// <param name="proxyPort"></param>
        public void SetProxyPort(uint proxyPort)
        {
            this._userTerminalSettings.SetProxyPort(proxyPort);
        }

        /// <summary>
        /// Updates Client Behavior based on the FeatureSet.
        /// </summary>
        public void UpdateFeatureSet(FeatureSet fset)
        {
            // Null leaves the previous flags untouched rather than clearing them.
            if (fset == null)
            {
                return;
            }
            // Clear settings before new ones get fetched.
            _disableDiskCleanup = false;
            _enableHitsReporting = false;


            if (fset.GetFeatureAsBool(ScFeatures.DISABLE_DISC_CLEANUP))
            {
                _disableDiskCleanup = true;
            }


            if (fset.GetFeatureAsBool(ScFeatures.ENABLE_HITS_REPORTING))
            {
                _enableHitsReporting = true;
            }


            // Debug trace only lowers the level. Turning the flag off later does not raise it
            // back.
            if (fset.GetFeatureAsBool(ScFeatures.ENABLE_DEBUG_TRACE))
            {
                this.LogLevel = 0;
            }
            
        }

        /// <summary>
        /// Counts all instance fields, public and private alike.
        /// </summary>
        static int NumInstanceFields(Type type)
        {
            BindingFlags bindFlags = BindingFlags.Instance |
                                    BindingFlags.Public |
                                    BindingFlags.NonPublic;
            return type.GetFields(bindFlags).Length;
        }

        static string GetString(IDictionary settings, string name)
        {
            // Throws NullReferenceException when settings is null. GetBool catches that and falls
            // back to the default.
            object obj = settings[name];
            if (obj == null)
            {
                return null;
            }

            return obj.ToString();
        }

        static bool GetBool(IDictionary settings, string name, bool defaultValue)
        {
            try
            {
                // A missing key gives Parse a null argument, which throws and is then logged, so
                // absent keys produce log noise.
                return Boolean.Parse(GetString(settings, name));
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return defaultValue;
        }

        static int GetPositiveInt(IDictionary settings, string name, int defaultValue)
        {
            // Null settings are tolerated here. Zero, negative or non-numeric values also fall
            // back, e.g. "0" yields the default.
            if (settings == null)
            {
                return defaultValue;
            }

            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            int value;
            if (Int32.TryParse(GetString(settings, name), out value) &&
                value > 0)
            {
                return value;
            }
            
            return defaultValue;
        }

        static uint GetUInt(IDictionary settings, string name)
        {
            uint val = 0;
            try
            {
                // Null converts to 0 without an exception; non-numeric text or negatives throw,
                // are logged, and give 0.
                val = Convert.ToUInt32(settings[name]);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return val;
        }

        internal static IDictionary GetDefaultSettingsList()
        {
            // appSettings are merged with <hostSettings>, which may be null when the section is
            // absent.
            IDictionary appSettingList = new NameValueDictionaryAdaptor(ConfigurationManager.AppSettings);
            IDictionary hostSettingList = GetHostSettings();
            return ListMerger.Merge(appSettingList, hostSettingList);

        }

        static IDictionary GetHostSettings()
        {
            object obj = ConfigurationManager.GetSection("hostSettings");
            Hashtable ht = obj as Hashtable;
            if (ht == null)
            {
                Logger.WriteLine(ILoggingLevel.WARN, "No <hostSettings> section in configuration file");
                return null;
            }
            return ht;
        }

        static public void Initialize(ScRunMode scRunMode)
        {
            // User/terminal data is not initialized here, so UserTerminal throws until
            // InitializeUserTerminal is called.
            LazyInit._instance = new ConfigSettings(scRunMode, ConfigSettings.GetDefaultSettingsList(), false);
        }

        static public void Initialize(ScRunMode scRunMode, IDictionary settings)
        {
            LazyInit._instance = new ConfigSettings(scRunMode, settings, true);
        }

        static string GetConfigProbingPath()
        {
            try
            {
                XPathDocument doc = new XPathDocument(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                XPathNavigator nav = doc.CreateNavigator();
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
                nsmgr.AddNamespace("asm", "urn:schemas-microsoft-com:asm.v1");  
                // Only the probing privatePath in the asm.v1 binding namespace is read; when it is
                // absent the method returns an empty string.
                if (nav.SelectSingleNode("/configuration/runtime/asm:assemblyBinding/asm:probing/@privatePath", nsmgr) is XPathNavigator privatePath)
                {
                    return privatePath.Value;                    
                }
            }
            catch (FileNotFoundException) { } 
            catch (Exception ex)
            {
                Logger.LogException(ex);               
            }
            return string.Empty;
        }

        public void MarshalToDomain(AppDomain domain)
        {
            // The instance is serialized into the target domain, so later changes on this side are
            // not seen there.
            domain.SetData(DOMAIN_SLOT, this);
        }

        static private ConfigSettings GetDomainSlotInstance()
        {
            // Runs once per AppDomain from the static initializer of LazyInit.
            ConfigSettings instance = AppDomain.CurrentDomain.GetData(DOMAIN_SLOT) as ConfigSettings;
            if (instance != null)
            {
                instance._isInitializedFromDomainSlot = true;
                Logger.WriteLine(ILoggingLevel.INFO, instance.ToString());
                return instance;
            }
            return null;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            const string CRLF = "\r\n";            
            sb.Append("ConfigSettings").Append(CRLF);
            sb.Append(_userTerminalSettings.ToString()).Append(CRLF);
            sb.Append("LogLevel=").Append(_logLevel).Append(CRLF);
            sb.Append("ParentProcessHandle=").Append(_parentProcessHandle);
            return sb.ToString();
        }

        /// <summary>
        /// The nested class defers the slot lookup until the first read of _instance.
        /// </summary>
        private class LazyInit
        {
            public static ConfigSettings _instance = ConfigSettings.GetDomainSlotInstance();
        }
    }
}

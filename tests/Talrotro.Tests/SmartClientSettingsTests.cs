/*
 * Holds shared test plumbing and the ConfigSettings tests. SmartClientStateCollection makes the
 * classes tagged with its name share one SmartClientLogFolder fixture and run one after another.
 * At start the fixture notes which level of the log folder is missing, and at the end it removes
 * that level. SmartClientTestDomains creates child application domains, temporary config files and
 * the property table that fills ConfigSettings' user terminal. The settings tests initialize
 * ConfigSettings from a config file, from that table and through MarshalToDomain, and a child
 * domain returns its findings through SetData and GetData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Talrotro.SmartClient.Util;
using Xunit;

namespace Talrotro.Tests
{
    /// <summary>
    /// ConfigSettings, Logger levels and the log folder are process-wide, so the classes that use
    /// them run one after another.
    /// </summary>
    [CollectionDefinition(Name)]
    public class SmartClientStateCollection : ICollectionFixture<SmartClientLogFolder>
    {
        /// <summary>
        /// Used by CollectionDefinition and by every [Collection] attribute, so the name is spelled
        /// in one place only.
        /// </summary>
        public const string Name = "SmartClient process state";
    }

    /// <summary>
    /// Notes whether the temp folder's Talrotro/Log, where TraceFileWriter writes (with
    /// MONO_IOMAP=all), is there, and removes what the tests made of it.
    /// </summary>
    public sealed class SmartClientLogFolder : IDisposable
    {
        /// <summary>
        /// Static, so tests can build log file paths without the fixture instance.
        /// </summary>
        public static readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Talrotro", "Log");
        private readonly string _created;

        public SmartClientLogFolder()
        {
            string parent = System.IO.Path.GetDirectoryName(Path);
            // Keeps the highest level that did not exist yet: the parent if it is missing,
            // otherwise Log if that is missing, otherwise null so nothing is deleted. With the
            // parent present and Log absent, only Log is removed at the end.
            _created = !Directory.Exists(parent) ? parent : !Directory.Exists(Path) ? Path : null;
        }

        public void Dispose()
        {
            if (_created != null)
            {
                // An IOException is ignored, so a log file still held open does not fail the run.
                try { Directory.Delete(_created, true); } catch (IOException) { }
            }
        }
    }

    internal static class SmartClientTestDomains
    {
        public static AppDomain Create(string configFile = null)
        {
            // ApplicationBase points at the test's own base directory, so the child domain can
            // load the same assemblies as the parent.
            var setup = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = configFile
            };
            // A GUID in the name keeps domains distinct; tests compare FriendlyName values to tell
            // parent and child apart.
            return AppDomain.CreateDomain("sc-test-" + Guid.NewGuid().ToString("N"), null, setup);
        }

        public static string WriteTempFile(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "sc-test-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// The values SCClient.GetProperty hands to ConfigSettings.Initialize.
        /// </summary>
        public static Hashtable UserTerminalProperties()
        {
            // All values are decimal strings. The tests expect, for example, 1001 to become
            // Terminal.SerialNumber, 2001 User.Uuid and 8080 ProxyPort, each as a uint.
            return new Hashtable
            {
                ["JALTETRA_TERMINAL_SN"] = "1001", ["JALTETRA_TERMINAL_SID"] = "1002",
                ["JALTETRA_TERMINAL_SID_INSTANCE"] = "1003", ["JALTETRA_TERMINAL_FIRM_ID"] = "1004",
                ["JALTETRA_USER_UUID"] = "2001", ["JALTETRA_USER_SID"] = "2002",
                ["JALTETRA_USER_SID_INSTANCE"] = "2003", ["JALTETRA_USER_FIRM_ID"] = "2004",
                ["JALTETRA_PROXY_PORT"] = "8080", ["UpdateInterval"] = "5"
            };
        }
    }

    [Collection(SmartClientStateCollection.Name)]
    public class SmartClientSettingsTests
    {
        /// <summary>
        /// Sets UpdateInterval to 15 and EnableUpdates to false in appSettings, two host settings
        /// in a dictionary section, and the probing path bin;lib. Each value reappears in the
        /// expected result string.
        /// </summary>
        private const string Config = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""hostSettings"" type=""System.Configuration.DictionarySectionHandler, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"" />
  </configSections>
  <appSettings>
    <add key=""UpdateInterval"" value=""15"" />
    <add key=""EnableUpdates"" value=""false"" />
  </appSettings>
  <hostSettings>
    <add key=""QueuePerThreadPoolThreadCount"" value=""3"" />
    <add key=""CreateAppOnSystemThreadPool"" value=""true"" />
  </hostSettings>
  <runtime>
    <assemblyBinding xmlns=""urn:schemas-microsoft-com:asm.v1"">
      <probing privatePath=""bin;lib"" />
    </assemblyBinding>
  </runtime>
</configuration>";

        [Fact]
        public void Initialize_FromConfigFile_ReadsAppSettingsHostSettingsAndProbingPath()
        {
            string config = SmartClientTestDomains.WriteTempFile(Config);
            // The child domain is created with this file as its configuration, so Initialize there
            // reads it rather than the test host's own config.
            AppDomain domain = SmartClientTestDomains.Create(config);
            try
            {
                domain.DoCallBack(InitializeFromConfig);
                // Order of the result: UpdatesInterval, EnableUpdates,
                // QueuePerThreadPoolThreadCount, CreateAppOnSystemThreadPool, probing path, then
                // the user terminal text.
                Assert.Equal("15 False 3 True bin;lib no user terminal", domain.GetData("result"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        private static void InitializeFromConfig()
        {
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE);
            ConfigSettings s = ConfigSettings.Instance;
            string userTerminal;
            try
            {
                // With no property table the user terminal is not filled, and reading it is
                // expected to throw ApplicationException.
                userTerminal = s.UserTerminal.ToString();
            }
            catch (ApplicationException)
            {
                userTerminal = "no user terminal";
            }
            // Everything is joined into one space-separated string, so the parent can check it in
            // a single assertion.
            AppDomain.CurrentDomain.SetData("result", string.Join(" ", s.UpdatesInterval, s.EnableUpdates,
                s.QueuePerThreadPoolThreadCount, s.CreateAppOnSystemThreadPool, s.ConfigProbingPath, userTerminal));
        }

        [Fact]
        public void Initialize_FromDictionary_FillsUserTerminalAndKeepsDefaultsForBadValues()
        {
            Hashtable properties = SmartClientTestDomains.UserTerminalProperties();
            // Three unusable values: a zero interval, a flag that is not a boolean, and a negative
            // id that cannot become a uint.
            properties["UpdateInterval"] = "0";
            properties["EnableUpdates"] = "maybe";
            properties["JALTETRA_USER_FIRM_ID"] = "-5";
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, properties);

            ConfigSettings s = ConfigSettings.Instance;
            Assert.Equal(1001u, s.UserTerminal.Terminal.SerialNumber);
            Assert.Equal(1004u, s.UserTerminal.Terminal.FirmId);
            Assert.Equal(2001u, s.UserTerminal.User.Uuid);
            Assert.Equal(2003u, s.UserTerminal.User.SidInstance);
            Assert.Equal(8080u, s.UserTerminal.ProxyPort);
            // unconvertible values fall back: a uint to 0, settings to their defaults
            Assert.Equal(0u, s.UserTerminal.User.FirmId);
            // The zero interval is replaced by 60, and maybe leaves EnableUpdates at true.
            Assert.Equal(60, s.UpdatesInterval);
            Assert.True(s.EnableUpdates);
            // the citrix-only setting stays at its default outside Citrix mode
            properties["UserFileLastWriteCheckMins"] = "7";
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, properties);
            // In the local run mode the table's 7 is ignored and the value stays 30. The same
            // table in UCSCPF_BBA_CITRIX_MODE gives 7.
            Assert.Equal(30, ConfigSettings.Instance.UserFileLastWriteCheckMins);
            ConfigSettings.Initialize(ScRunMode.UCSCPF_BBA_CITRIX_MODE, properties);
            Assert.Equal(7, ConfigSettings.Instance.UserFileLastWriteCheckMins);
        }

        [Fact]
        public void SetProxyPort_ChangesThePortTheProxyUrlUses()
        {
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, SmartClientTestDomains.UserTerminalProperties());
            Assert.Equal("http://127.0.0.1:8080/", WebServiceUrl.Proxy);

            // WebServiceUrl.Proxy follows the port set here, with no re-initialization in between.
            ConfigSettings.Instance.SetProxyPort(9191);
            Assert.Equal(9191u, ConfigSettings.Instance.UserTerminal.ProxyPort);
            Assert.Equal("http://127.0.0.1:9191/", WebServiceUrl.Proxy);
        }

        [Fact]
        public void UpdateFeatureSet_SetsAndClearsFlags_DebugTraceOnlyLowersLogLevel()
        {
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, SmartClientTestDomains.UserTerminalProperties());
            ConfigSettings s = ConfigSettings.Instance;
            // True and true are both accepted as on.
            var on = new Dictionary<string, string>
            {
                [ScFeatures.DISABLE_DISC_CLEANUP] = "True",
                [ScFeatures.ENABLE_HITS_REPORTING] = "true",
                [ScFeatures.ENABLE_DEBUG_TRACE] = "true"
            };
            s.UpdateFeatureSet(new FeatureSet("u", "d", "a", "c", "h", "t", on));
            Assert.True(s.DisableDiskCleanup);
            Assert.True(s.EnableHitsReporting);
            // Debug trace sets LogLevel to 0.
            Assert.Equal(0, s.LogLevel);

            // A null feature set leaves the earlier flags as they were.
            s.UpdateFeatureSet(null);
            Assert.True(s.EnableHitsReporting);

            // This set lacks DISABLE_DISC_CLEANUP, which clears that flag, and yes is not read as
            // true. LogLevel stays 0, because turning debug trace off does not raise it again.
            var off = new Dictionary<string, string> { [ScFeatures.ENABLE_HITS_REPORTING] = "yes" };
            s.UpdateFeatureSet(new FeatureSet("u", "d", "a", "c", "h", "t", off));
            Assert.False(s.DisableDiskCleanup);
            Assert.False(s.EnableHitsReporting);
            Assert.Equal(0, s.LogLevel);

            // IsBBA turns DisableDiskCleanup on even though the feature flag is now off.
            s.IsBBA = true;
            Assert.True(s.DisableDiskCleanup);
        }

        [Fact]
        public void MarshalToDomain_ChildDomainReadsTheSettingsFromItsSlot()
        {
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, SmartClientTestDomains.UserTerminalProperties());
            // A non-default LogLevel of 2 shows whether the level travels with the settings.
            ConfigSettings.Instance.LogLevel = 2;
            AppDomain domain = SmartClientTestDomains.Create();
            try
            {
                // Called before DoCallBack, so the settings are already in the child's slot when
                // the callback reads them.
                ConfigSettings.Instance.MarshalToDomain(domain);
                domain.DoCallBack(ReadMarshalledSettings);
                // The child should see IsInitialized and IsInitializedFromDomainSlot true, uuid
                // 2001, port 8080 and level 2. The parent's own instance still reports that it was
                // not filled from a slot.
                Assert.Equal("True True 2001 8080 2", domain.GetData("result"));
                Assert.False(ConfigSettings.Instance.IsInitializedFromDomainSlot);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void MarshalToDomain_WithoutUserTerminal_ChildInitializesIt()
        {
            // Initialized without a property table, so the marshalled settings carry no user
            // terminal.
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE);
            AppDomain domain = SmartClientTestDomains.Create();
            try
            {
                ConfigSettings.Instance.MarshalToDomain(domain);
                domain.DoCallBack(InitializeUserTerminalInChild);
                Assert.Equal("2001 1001 8080", domain.GetData("result"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void InitializeUserTerminalInChild()
        {
            // The child fills the user terminal itself and then logs, both on the settings it
            // received through the slot.
            ConfigSettings.Instance.InitializeUserTerminal(SmartClientTestDomains.UserTerminalProperties());
            Logger.WriteLine(ILoggingLevel.INFO, "user terminal set in child domain");
            ConfigSettings.UserTerminalSettings s = ConfigSettings.Instance.UserTerminal;
            AppDomain.CurrentDomain.SetData("result", string.Join(" ", s.User.Uuid, s.Terminal.SerialNumber, s.ProxyPort));
        }

        private static void ReadMarshalledSettings()
        {
            ConfigSettings s = ConfigSettings.Instance;
            AppDomain.CurrentDomain.SetData("result", string.Join(" ", ConfigSettings.IsInitialized,
                s.IsInitializedFromDomainSlot, s.UserTerminal.User.Uuid, s.UserTerminal.ProxyPort, s.LogLevel));
        }

        [Fact]
        public void TestSupport_ReadsWholeLineSwitchesFromIxtelioDat()
        {
            string file = Path.Combine(Environment.CurrentDirectory, "ixtelio.dat");
            // The file is written to the current directory and must not exist beforehand, because
            // the finally block deletes it.
            Assert.False(File.Exists(file));
            // The second switch has a trailing space, so a whole-line match ignores it and the
            // expected result shows False. The begin-request switch is absent and is False as
            // well.
            File.WriteAllLines(file, new[] { "TESTING_NO_RUNNABLE_VERSION", "TESTING_APPLICATION_STARTUP_EXCEPTION " });
            AppDomain domain = SmartClientTestDomains.Create();
            try
            {
                domain.DoCallBack(ReadTestSwitches);
                Assert.Equal("True False False", domain.GetData("result"));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(file);
            }
        }

        private static void ReadTestSwitches()
        {
            AppDomain.CurrentDomain.SetData("result", string.Join(" ", TestSupport.IsTestingNoRunnableVersion,
                TestSupport.IsTestingBeginRequestApplicationException, TestSupport.IsTestingApplicationStartupException));
        }
    }
}

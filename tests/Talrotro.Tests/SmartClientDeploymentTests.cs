/*
 * Tests the deployment SOAP clients, hit reporting, the connection checker and the gateway
 * commands against an in-process DeploymentServer stub. DeploymentStubFixture starts the stub once
 * per test class and makes it the default web proxy, so clients that use that proxy reach it.
 * Tests check the answers and the calls the stub records, which Last looks up by method name. Both
 * classes join SmartClientStateCollection, so xUnit does not run them in parallel with other
 * classes in it; each test instance resets the shared ConfigSettings to local mode.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web.Services.Protocols;
using Talrotro.SmartClient.Hosting.ConnectionCheck;
using Talrotro.SmartClient.Util;
using Talrotro.SmartClient.Util.Deployment;
using Talrotro.SmartClient.Util.HitReporting;
using Talrotro.Stubs;
using Xunit;

namespace Talrotro.Tests
{
    /// <summary>
    /// Starts the deployment stub and points the web proxy at it, as the local proxy would be.
    /// </summary>
    public sealed class DeploymentStubFixture : IDisposable
    {
        public readonly DeploymentServer Server = new DeploymentServer();
        /// <summary>
        /// Captured when the field is initialized, which is before the constructor replaces the
        /// proxy, so Dispose can put the earlier one back.
        /// </summary>
        private readonly IWebProxy _previousProxy = WebRequest.DefaultWebProxy;

        public DeploymentStubFixture()
        {
            Server.Start();
            // Every web request now goes to the stub as its proxy, so even a client whose own URL
            // points elsewhere ends up at the stub.
            WebRequest.DefaultWebProxy = new WebProxy(Server.Url);
        }

        /// <summary>The last call of this method the stub answered.</summary>
        public Call Last(string method)
        {
            // Enumerable.Last gives the latest matching call and throws InvalidOperationException
            // if the stub has recorded none for that method.
            return Server.Calls.Last(c => c.Method == method);
        }

        public void Dispose()
        {
            // Restores the proxy before stopping the server, so no later request is sent to a
            // stopped stub.
            WebRequest.DefaultWebProxy = _previousProxy;
            Server.Dispose();
        }
    }

    [Collection(SmartClientStateCollection.Name)]
    public class SmartClientDeploymentTests : IClassFixture<DeploymentStubFixture>
    {
        private readonly DeploymentStubFixture _stub;

        public SmartClientDeploymentTests(DeploymentStubFixture stub)
        {
            _stub = stub;
            // xUnit creates a new instance for each test, so every test starts with local-mode
            // settings whatever an earlier test set.
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, SmartClientTestDomains.UserTerminalProperties());
        }

        private DeploymentService Service()
        {
            // The .asmx path picks which service the stub answers as.
            return new DeploymentService { Url = _stub.Server.Url + "SmartClient/Deployment/v_2004_07_15.asmx" };
        }

        [Fact]
        public void DeploymentService_SyncBeginEndAndAsyncCalls()
        {
            using (DeploymentService ws = Service())
            {
                JaltetraVersion[] versions = ws.GetVersions("Talrotro.Ledger", FindApplication.ByProgId);
                Assert.Equal(new[] { "A1-V1", "A1-V2" }, versions.Select(v => v.Id));
                // The second version is A1-V2, whose version number is 1.1.0.0.
                Assert.Equal("1.1.0.0", versions[1].Version.ToString());

                // Begin/End with no callback or state; End blocks until the reply arrives.
                VersionManifest manifest = ws.EndGetVersionManifest(ws.BeginGetVersionManifest("A1-V2", null, null));
                Assert.Equal(new[] { "Ledger.dll", "Data/Accounts.xml" }, manifest.Files.Select(f => f.AppRelativePath));

                GetAppsVersionsTreeCompletedEventArgs completed = null;
                var done = new ManualResetEvent(false);
                ws.GetAppsVersionsTreeCompleted += (s, e) => { completed = e; done.Set(); };
                ws.GetAppsVersionsTreeAsync("state");
                // The completed event sets the handle; the 10-second timeout makes a missing event
                // fail the test instead of hanging it.
                Assert.True(done.WaitOne(10000));
                // The object passed to the Async call comes back as UserState.
                Assert.Equal("state", completed.UserState);
                Assert.Equal(new[] { "Ledger", "Charts" }, completed.Result.Select(e => e.Application.Name));
                Assert.Single(completed.Result[1].Versions);
            }
        }

        [Fact]
        public void DeploymentService_ServerFaultsRaiseSoapException()
        {
            using (DeploymentService ws = Service())
            {
                // The stub answers an unknown version ID with a SOAP fault, which the client
                // throws as SoapException; the message names the ID.
                Assert.Contains("Unknown version nope", Assert.Throws<SoapException>(() => ws.GetVersionManifest("nope")).Message);
                Assert.Throws<SoapException>(() => ws.GetVersions("none", FindApplication.ById));
                ws.AcknowledgeVersion("A2-V1");
                // AcknowledgeVersion returns nothing, so the check reads the versionId parameter
                // the stub recorded.
                Assert.Equal("A2-V1", _stub.Last("AcknowledgeVersion")["versionId"]);
            }
        }

        [Fact]
        public void DeploymentWebServiceEx_ReachesTheServiceThroughTheProxy()
        {
            // No Url is set here, so the test relies on the fixture's default proxy to route the
            // call to the stub.
            using (var ws = new DeploymentWebServiceEx())
            {
                Assert.Equal(new[] { "Talrotro.Ledger", "Talrotro.Charts" }, ws.GetApplications().Select(a => a.ProgId));
                // The count 2 matches the two applications listed above.
                Assert.Equal("DeploymentServer serves 2 applications", ws.TestConnection());
                ws.CloseSession();
            }
        }

        [Fact]
        public void HitsService_SaveHitsIsRecorded()
        {
            var hits = new HitsService { Url = _stub.Server.Url + "SmartClient/Deployment/HitsService_v_2008_07_16.asmx" };
            hits.SaveHits(new[] { new HitLogEntry { Mnemonic = "LEDG", VersionNumber = "1.1.0.0", LaunchTime = 250 } }, null, null);
            Call call = _stub.Last("SaveHits");
            // The stub's recorded request keeps the hits namespace on each element; removing the
            // declaration turns e.g. <Mnemonic xmlns="…">LEDG</Mnemonic> into plain text that can
            // be matched.
            Assert.Contains("<Mnemonic>LEDG</Mnemonic>", call.Request.ToString().Replace(" xmlns=\"" + DeploymentServer.HitsNs + "\"", ""));
            Assert.Contains("<LaunchTime>250</LaunchTime>", call.Request.ToString().Replace(" xmlns=\"" + DeploymentServer.HitsNs + "\"", ""));
        }

        [Fact]
        public void ConnectionChecker_ReportsTheServiceWhoseWsdlIsMissing()
        {
            // Null means every service's WSDL answered.
            Assert.Null(ConnectionChecker.CheckAll(_stub.Server.Port));

            const string persistence = "/SmartClient/AppDataPersistence/v_2004_09_29.asmx";
            // Removing one WSDL path makes the stub answer "No service at" for it; CheckAll then
            // reports that service's name, URL and response text.
            _stub.Server.WsdlPaths.Remove(persistence);
            try
            {
                ConnectionError error = ConnectionChecker.CheckAll(_stub.Server.Port);
                Assert.Equal("Can't reach Data Persistence service. See log for details.", error.Message);
                Assert.EndsWith(persistence, error.Url);
                Assert.Contains("No service at", error.ResponseText);
            }
            finally
            {
                // Restored in finally because the fixture, and so this path list, is shared by
                // every test in the class.
                _stub.Server.WsdlPaths.Add(persistence);
            }
        }
    }

    [Collection(SmartClientStateCollection.Name)]
    public class SmartClientGatewayTests : IClassFixture<DeploymentStubFixture>, IDisposable
    {
        private readonly DeploymentStubFixture _stub;
        /// <summary>
        /// A new unique folder for each test instance, so tests don't see each other's application
        /// folders.
        /// </summary>
        private readonly string _apps = Path.Combine(Path.GetTempPath(), "gw-" + Guid.NewGuid().ToString("N"));

        public SmartClientGatewayTests(DeploymentStubFixture stub)
        {
            _stub = stub;
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, SmartClientTestDomains.UserTerminalProperties());
            // Layout A1/A1-V1 (empty) and A1/A1-V2/Ledger.dll holding "ledger bytes"; the
            // inventory, list and delete tests rely on it.
            Directory.CreateDirectory(Path.Combine(_apps, "A1", "A1-V1"));
            Directory.CreateDirectory(Path.Combine(_apps, "A1", "A1-V2"));
            File.WriteAllText(Path.Combine(_apps, "A1", "A1-V2", "Ledger.dll"), "ledger bytes");
        }

        public void Dispose()
        {
            Directory.Delete(_apps, true);
        }

        [Fact]
        public void ProcessCommand_PostsStatsDirListAndMiniDumps()
        {
            // Each command posts its output to the stub as WriteGatewayResponse, with a "key"
            // naming the report and "data" holding the XML.
            GatewayTasks.ProcessCommand("g stats");
            Assert.Contains("<Stats xmlns=", _stub.Last("WriteGatewayResponse")["data"]);
            Assert.Equal("SystemProcessStatistics", _stub.Last("WriteGatewayResponse")["key"]);

            GatewayTasks.ProcessCommand("g scdirfilelist");
            Call dirList = _stub.Last("WriteGatewayResponse");
            Assert.Equal("SmartClientDirFileList", dirList["key"]);
            Assert.Contains("<Name>Talrotro.SmartClient.dll</Name>", dirList["data"]);

            // The log goes in the base directory, where the mini-dump command looks, with a unique
            // name so no other file matches.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gw-" + Guid.NewGuid().ToString("N") + ".log");
            // The text holds <, & and >, so LoadXml below only succeeds if the report escaped
            // them, and InnerText gives the raw text back.
            File.WriteAllText(log, "if (a < b && c > d) failed");
            try
            {
                GatewayTasks.ProcessCommand("g scminidumps");
            }
            finally
            {
                File.Delete(log);
            }
            Call dumps = _stub.Last("WriteGatewayResponse");
            Assert.Equal("SCMiniDumps", dumps["key"]);
            var report = new System.Xml.XmlDocument();
            report.LoadXml(dumps["data"]);
            // The report has one element per log file, named after the file; "gw-…" begins with a
            // letter, so it is a valid XML element name.
            Assert.Equal("if (a < b && c > d) failed", report.DocumentElement[Path.GetFileName(log)].InnerText);
        }

        [Fact]
        public void SendApplicationsInventory_PostsFilesWithHashes()
        {
            GatewayTasks.SendApplicationsInventory(_apps);
            Call call = _stub.Last("WriteGatewayResponse");
            Assert.Equal("ApplicationsInventory", call["key"]);
            string hash;
            using (var sha = SHA1.Create())
            {
                // Expected hash in BitConverter's dash-separated upper-case hex; UTF-8 bytes match
                // what File.WriteAllText wrote, because by default it writes UTF-8 without a byte
                // order mark.
                hash = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes("ledger bytes")));
            }
            Assert.Contains("<ApplicationId>A1</ApplicationId>", call["data"]);
            Assert.Contains("<VersionId>A1-V2</VersionId>", call["data"]);
            Assert.Contains("<Name>Ledger.dll</Name>", call["data"]);
            Assert.Contains("<Hash>" + hash + "</Hash>", call["data"]);
        }

        [Fact]
        public void SendApplicationList_PostsAppInfoAsItIs()
        {
            // No AppInfo.xml exists yet, so the command throws FileNotFoundException instead of
            // posting an empty list.
            Assert.Throws<FileNotFoundException>(() => GatewayTasks.SendApplicationList(_apps));
            File.WriteAllText(Path.Combine(_apps, "AppInfo.xml"), "<Apps><App Id=\"A1\"/></Apps>");
            GatewayTasks.SendApplicationList(_apps);
            Assert.Equal("ApplicationList", _stub.Last("WriteGatewayResponse")["key"]);
            Assert.Equal("<Apps><App Id=\"A1\"/></Apps>", _stub.Last("WriteGatewayResponse")["data"]);
        }

        [Fact]
        public void DeleteApplicationVersion_DeletesOnlyThatVersion()
        {
            // "1" and "V2" only match part of the folder names, so nothing is deleted; the names
            // must match exactly.
            GatewayTasks.DeleteApplicationVersion(_apps, "1", "V2");
            Assert.True(Directory.Exists(Path.Combine(_apps, "A1", "A1-V2")));
            GatewayTasks.DeleteApplicationVersion(_apps, "A1", "A1-V2");
            Assert.False(Directory.Exists(Path.Combine(_apps, "A1", "A1-V2")));
            Assert.True(Directory.Exists(Path.Combine(_apps, "A1", "A1-V1")));
        }

        [Fact]
        public void Dpf_DeletesOnlyUnderThePacFolder()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            // The target is <base>/<PAC prefix>/Foo/Foo.1; the dpf command takes the application
            // and version folder names as two arguments.
            string inside = Path.Combine(baseDir, Helpers.PrefixPac, "Foo", "Foo.1");
            string outside = Path.Combine(baseDir, "gw-outside-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(inside);
            Directory.CreateDirectory(outside);
            try
            {
                // ".." as the application name would lead from the PAC folder up to the base
                // directory and then to the outside folder; the assertion shows it stays.
                GatewayTasks.ProcessCommand("g dpf .. " + Path.GetFileName(outside));
                GatewayTasks.ProcessCommand("g dpf Foo Foo.1");
                Assert.False(Directory.Exists(inside));
                Assert.True(Directory.Exists(outside));
            }
            finally
            {
                Directory.Delete(outside, true);
                // Deletes the whole PAC folder the test created, not just the emptied Foo folder.
                Directory.Delete(Path.Combine(baseDir, Helpers.PrefixPac), true);
            }
        }

        [Fact]
        public void ProcessCommand_LogsUnknownCommands()
        {
            // A unique command name, so a match in the shared startup log can only come from this
            // call.
            string command = "bogus" + Guid.NewGuid().ToString("N");
            GatewayTasks.ProcessCommand("g " + command);
            Assert.Contains("Unknown Generic Gateway Command: " + command, SmartClientLoggingTests.ReadLog("ixteliostartup.log"));
        }
    }
}

/*
 * Tests that a marshaller set up in a host application domain hands a serial number and an XML
 * config to an agent in a second domain, and that the config depends on the run mode.
 * QueryAgentConfig writes HostConfig to a temp file and creates a host domain that uses it. It
 * passes the mode through the "mode" slot and runs HostMarshalsToAppDomain there. That method
 * initializes ConfigSettings, creates a child domain, marshals serial 4711 into it and runs
 * ApiAgent.QueryFromSlot. Each domain passes the "serial xml" string back up through its "result"
 * slot before it is unloaded, so every assertion checks one string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Talrotro.SmartClient.Util;
using Xunit;

namespace Talrotro.Tests
{
    public class SmartClientApiConfigTests
    {
        /// <summary>
        /// Data key the agent reads the marshaller from; QueryFromSlot only gets an object if
        /// MarshalToDomain stored it under this same key.
        /// </summary>
        private const string SlotName = "200567A6-74DA-438c-88AD-5A73911CFF46";

        /// <summary>
        /// Written as the host domain's config file. The assertions show that local mode ignores it
        /// (no Port in the result). In the other mode its TalrotroApi section comes back with
        /// IsServerApi set to true, table paths prefixed with a root and license Uuid 1 replaced.
        /// </summary>
        private const string HostConfig = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <TalrotroApi>
    <MarketDataAdapter><IsServerApi>false</IsServerApi><Port>8194</Port></MarketDataAdapter>
    <Metadata><FieldTable>data/fields.tbl</FieldTable><CurrencyTable>data/ccy.tbl</CurrencyTable></Metadata>
    <ServerApiLicense><Uuid>1</Uuid></ServerApiLicense>
  </TalrotroApi>
</configuration>";

        /// <summary>
        /// Stands for the API's agent in an application domain: it takes the marshaller from the
        /// domain slot and has it call its non-public setters, as the API does.
        /// </summary>
        private sealed class ApiAgent
        {
            public int SerialNumber;
            public XmlDocument Config;

            /// <summary>
            /// The fields change only through these setters, so they stay 0 and null unless the
            /// marshaller's queries call them; a null Config makes the SetData line below throw.
            /// </summary>
            private void SetSerialNumber(int serialNumber) { SerialNumber = serialNumber; }
            private void SetConfig(XmlDocument config) { Config = config; }

            public static void QueryFromSlot()
            {
                var agent = new ApiAgent();
                object marshaller = AppDomain.CurrentDomain.GetData(SlotName);
                // Serial number is queried first, then config; each query is looked up by name as
                // a non-public instance method and gets the agent as its only argument, and a
                // missing method leaves GetMethod null so Invoke throws NullReferenceException.
                foreach (string query in new[] { "QuerySerialNumber", "QueryConfig" })
                {
                    marshaller.GetType().GetMethod(query, BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(marshaller, new object[] { agent });
                }
                // Result is "<serial> <outer xml of the root>", e.g. "4711 <TalrotroApi>…", which
                // is why both tests check that prefix.
                AppDomain.CurrentDomain.SetData("result", agent.SerialNumber + " " + agent.Config.DocumentElement.OuterXml);
            }
        }

        /// <summary>
        /// In the host domain (which has the host config file): initializes the settings for the
        /// run mode in the "mode" slot, builds the marshaller and hands it to a new app domain.
        /// </summary>
        private static void HostMarshalsToAppDomain()
        {
            // DoCallBack passes no arguments, so the mode arrives as a boxed ScRunMode that
            // QueryAgentConfig stored before the callback.
            var mode = (ScRunMode)AppDomain.CurrentDomain.GetData("mode");
            // Runs inside the host domain so the settings see that domain's config file,
            // HostConfig.
            ConfigSettings.Initialize(mode, SmartClientTestDomains.UserTerminalProperties());
            AppDomain app = SmartClientTestDomains.Create();
            try
            {
                new ApiSerialNumberMarshaller(4711).MarshalToDomain(app);
                // Runs QueryFromSlot in the child domain; the delegate points to a static method
                // that captures no state, so it can cross domains.
                app.DoCallBack(ApiAgent.QueryFromSlot);
                // Copies the child's result one level up before the finally block unloads the
                // child.
                AppDomain.CurrentDomain.SetData("result", app.GetData("result"));
            }
            finally
            {
                AppDomain.Unload(app);
            }
        }

        private static string QueryAgentConfig(ScRunMode mode)
        {
            string config = SmartClientTestDomains.WriteTempFile(HostConfig);
            AppDomain host = SmartClientTestDomains.Create(config);
            try
            {
                // Must be set before DoCallBack, because HostMarshalsToAppDomain reads it at its
                // start.
                host.SetData("mode", mode);
                host.DoCallBack(HostMarshalsToAppDomain);
                return (string)host.GetData("result");
            }
            finally
            {
                // Unloads the domain before deleting the file, because that domain uses the file
                // as its config.
                AppDomain.Unload(host);
                File.Delete(config);
            }
        }

        [Fact]
        public void Desktop_AgentGetsSerialNumberAndTheFixedClientConfig()
        {
            string result = QueryAgentConfig(ScRunMode.UCSCPF_LOCAL_SC_MODE);
            Assert.StartsWith("4711 <TalrotroApi>", result);
            Assert.Contains("<IsServerApi>false</IsServerApi>", result);
            // Port is only in HostConfig, so its absence shows the agent got a fixed config
            // instead of the host's.
            Assert.DoesNotContain("Port", result);
        }

        [Fact]
        public void Citrix_AgentGetsHostConfigAsServerApiWithLicenseAndRootedTables()
        {
            string result = QueryAgentConfig(ScRunMode.UCSCPF_BBA_CITRIX_MODE);
            Assert.StartsWith("4711 <TalrotroApi>", result);
            Assert.Contains("<MarketDataAdapter><Port>8194</Port><IsServerApi>true</IsServerApi></MarketDataAdapter>", result);
            // Table paths are expected with the root of the temp path in front, e.g. "C:\" gives
            // "C:\data/fields.tbl".
            string root = Path.GetPathRoot(Path.GetTempPath());
            Assert.Contains("<FieldTable>" + root + "data/fields.tbl</FieldTable>", result);
            Assert.Contains("<CurrencyTable>" + root + "data/ccy.tbl</CurrencyTable>", result);
            // The license comes back with new Uuid, Sid and terminal values in this order, and the
            // host's Uuid 1 is dropped, as the next assertion confirms.
            Assert.Contains("<ServerApiLicense><Uuid>2001</Uuid><Sid>2002</Sid><SidInstance>2003</SidInstance>"
                + "<TerminalSid>1002</TerminalSid><TerminalSidInstance>1003</TerminalSidInstance></ServerApiLicense>", result);
            Assert.DoesNotContain("<Uuid>1</Uuid>", result);
        }
    }
}

/*
 * Carries a serial number and an XML configuration block from this application domain into
 * another, and hands them to an agent object there. The constructor builds the configuration once
 * through ApiConfigBuilder and keeps it as a string, so the [Serializable] instance holds only
 * plain fields. MarshalToDomain stores the instance in the target domain's data slot.
 * QuerySerialNumber and QueryConfig assert a strong-name identity permission for this assembly's
 * key, then call the agent's non-public SetSerialNumber or SetConfig through reflection.
 * ApiConfigBuilder builds either a server configuration from the config file plus license values,
 * or a fixed desktop one.
 */
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.IO;

namespace Talrotro.SmartClient.Util
{
    [Serializable]
    [System.Security.SecuritySafeCritical]  // auto-converted to SSC
    public class ApiSerialNumberMarshaller
    {
        /// <summary>
        /// Key for AppDomain.SetData; code reading the slot in the other domain must use the same
        /// string.
        /// </summary>
        private const string SlotName = "200567A6-74DA-438c-88AD-5A73911CFF46";
        private int _serialNumber;
        private string _apiConfigXml;
        /// <summary>
        /// Loads the running domain's configuration file into memory; a missing or malformed file
        /// makes this constructor throw. The server path edits only this in-memory copy, not the
        /// file on disk.
        /// </summary>
        public ApiSerialNumberMarshaller(int serialNumber) : this(serialNumber, GetCurrentConfigFile())
        {
        }
        internal ApiSerialNumberMarshaller(int serialNumber, XmlDocument configFile)
        {
            _serialNumber = serialNumber;            
            // Settings come from the ConfigSettings.Instance singleton, and they decide between
            // the server and desktop shapes.
            XmlNode apiConfig = new ApiConfigBuilder(configFile, ConfigSettings.Instance).Config;
            _apiConfigXml = Helpers.XmlNodeToString(apiConfig);
        }

        public void MarshalToDomain(AppDomain domain)
        {
            // The class is [Serializable] and not a MarshalByRefObject, so it crosses domains by
            // value.
            domain.SetData(SlotName, this);
        }

        [System.Security.SecuritySafeCritical]
        private void QuerySerialNumber(object apiAgent)
        {
            try
            {
				// The assert lets the reflective call pass demands for this assembly's strong-name
				// identity even when callers higher on the stack lack it; it lasts until the
				// method returns.
				GetTalrotroIdentityPermission().Assert();

                Type apiAgentType = apiAgent.GetType();
                // GetMethod returns null when the agent has no such non-public instance method;
                // Invoke then throws, and the catch below logs it.
                MethodInfo mi = apiAgentType.GetMethod("SetSerialNumber", BindingFlags.Instance | BindingFlags.NonPublic);
                mi.Invoke(apiAgent, new object[] { _serialNumber });

            }
            catch (Exception x)
            {
                // Failures are logged and not rethrown, so the caller carries on even though the
                // agent did not receive the value.
                Logger.LogException(x);
            }
        }

        [System.Security.SecuritySafeCritical]
        private void QueryConfig(object apiAgent)
        {
            try
            {
				GetTalrotroIdentityPermission().Assert();

                Type apiAgentType = apiAgent.GetType();
                MethodInfo mi = apiAgentType.GetMethod("SetConfig", BindingFlags.Instance | BindingFlags.NonPublic);
                XmlDocument doc = new XmlDocument();
                // A new XmlDocument is parsed from the stored string on each call, so each agent
                // receives its own document.
                doc.LoadXml(_apiConfigXml);
                mi.Invoke(apiAgent, new object[] { doc });
            }
            catch (Exception x)
            {
                Logger.LogException(x);
            }
        }

        private static XmlDocument GetCurrentConfigFile()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            return doc;
        }

        private System.Security.Permissions.StrongNameIdentityPermission GetTalrotroIdentityPermission()
        {
            // Only the public key is given; name and version are null, so any assembly signed with
            // the same key matches.
            return new System.Security.Permissions.StrongNameIdentityPermission(
                new System.Security.Permissions.StrongNamePublicKeyBlob(this.GetType().Assembly.GetName().GetPublicKey()), null, null);			
        }

        /// <summary>
        /// Picks one of two configuration shapes in its constructor, and exposes the result through
        /// Config.
        /// </summary>
        private class ApiConfigBuilder
        {
            XmlNode _config;
            XmlDocument _doc;
            ConfigSettings _settings;

            public ApiConfigBuilder(XmlDocument doc, ConfigSettings settings)
            {
                _settings = settings;
                _doc = doc;

				// In the server branch the config file's own TalrotroApi element is patched in
				// place; otherwise a fixed document is used and the config file is ignored.
				if (settings.IsBBACitrixEnvironment)
                {
                    GetServerApiConfig();
                }
                else
                {
                    GetDesktopApiConfig();
                }
            }

            void GetServerApiConfig()
            {
                XmlNode talrotroApi = FindTalrotroApiNode();
                AddIsServerApi(talrotroApi);
                AddServerApiLicense(talrotroApi);
                // Config is then an element inside the whole loaded config document, not a
                // separate document.
                _config = talrotroApi;
            }

            void GetDesktopApiConfig()
            {
                XmlDocument tempDoc = new XmlDocument();
                tempDoc.LoadXml(@"<TalrotroApi>
                                <MarketDataAdapter>
                                    <IsServerApi>false</IsServerApi>
                                </MarketDataAdapter>
                            </TalrotroApi>");
                // Here Config is a document node whose root is TalrotroApi, with IsServerApi set
                // to false.
                _config = tempDoc;
            }

            XmlNode FindTalrotroApiNode()
            {
                XmlNode talrotroApi = FindNode(_doc, "configuration", "TalrotroApi");
                if (talrotroApi == null)
                {
                    talrotroApi = _doc.CreateElement("TalrotroApi");
                    // Appends to the document's last top-level node; when that node is the
                    // configuration element, this yields configuration/TalrotroApi.
                    _doc.LastChild.AppendChild(talrotroApi);
                }
                return talrotroApi;
}
            void AddIsServerApi(XmlNode talrotroApi)
            {
                XmlNode marketDataAdapter = FindNode(talrotroApi, "MarketDataAdapter");
                if (marketDataAdapter == null)
                {
                    marketDataAdapter = _doc.CreateElement("MarketDataAdapter");
                    talrotroApi.AppendChild(marketDataAdapter);
                }
                // FindNode returns only the first match, so only one existing IsServerApi is
                // removed before the new "true" value is added.
                XmlNode oldIsServerApi = FindNode(marketDataAdapter, "IsServerApi");
                if (oldIsServerApi != null)
                {
                    marketDataAdapter.RemoveChild(oldIsServerApi);
                }
                AddChild(marketDataAdapter, "IsServerApi", "true");

                // GetPathRoot keeps only the root of the config path: for "C:\Apps\x.config" it
                // gives "C:\", so a FieldTable value of "Data\fields.xml" becomes
                // "C:\Data\fields.xml".
                string driveLetter = Path.GetPathRoot(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                XmlNode metadata = FindNode(talrotroApi, "Metadata");
                if(metadata != null)
                {
                    XmlNode fieldTable = FindNode(metadata, "FieldTable");                   
                    if(fieldTable != null)
                    {
                        string fullFieldTableFile = driveLetter + fieldTable.InnerText;
                        fieldTable.InnerText = fullFieldTableFile;
                    }

                    XmlNode fieldExtendedInfoTable = FindNode(metadata, "FieldTableExtendedDescriptions");
                    if (fieldExtendedInfoTable != null)
                    {
                        string fullFieldExtendedInfoTableFile = driveLetter + fieldExtendedInfoTable.InnerText;
                        fieldExtendedInfoTable.InnerText = fullFieldExtendedInfoTableFile;
                    }

                    XmlNode fieldOverridesTable = FindNode(metadata, "FieldTableOverrides");
                    if (fieldOverridesTable != null)
                    {
                        string fullFieldOverridesTableFile = driveLetter + fieldOverridesTable.InnerText;
                        fieldOverridesTable.InnerText = fullFieldOverridesTableFile;
                    }

                    XmlNode currencyTable = FindNode(metadata, "CurrencyTable");
                    if(currencyTable != null)
                    {
                        string fullCurrencyTableFile = driveLetter + currencyTable.InnerText;
                        currencyTable.InnerText = fullCurrencyTableFile;
                    }
                }
            }
            void AddServerApiLicense(XmlNode talrotroApi)
            {
                // Removes an earlier ServerApiLicense so that a rebuild does not leave two of
                // them.
                RemoveChild(talrotroApi, "ServerApiLicense");
                XmlNode license = _doc.CreateElement("ServerApiLicense");
                AddChild(license, "Uuid", _settings.UserTerminal.User.Uuid);
                AddChild(license, "Sid", _settings.UserTerminal.User.Sid);
                AddChild(license, "SidInstance", _settings.UserTerminal.User.SidInstance);
                AddChild(license, "TerminalSid", _settings.UserTerminal.Terminal.Sid);
                AddChild(license, "TerminalSidInstance", _settings.UserTerminal.Terminal.SidInstance);
                talrotroApi.AppendChild(license);
            }

            /// <summary>
            /// Walks the path one level at a time, taking the first child whose Name matches
            /// exactly; a null or empty path returns root itself, and any missing step returns
            /// null.
            /// </summary>
            static XmlNode FindNode(XmlNode root, params string[] path)
            {
                if (path == null)
                    return root;

                if (path.Length == 0)
                    return root;

                XmlNode parent = root;
                XmlNode child = null;
                foreach (string name in path)
                {
                    child = FindNodeNoRecurse(parent, name);
                    if (child == null)
                        return null;
                    else
                        parent = child;
                }
                return child;
            }
            static XmlNode FindNodeNoRecurse(XmlNode root, string childName)
            {
                foreach (XmlNode child in root.ChildNodes)
            {
                // Name includes any namespace prefix, and the comparison is case-sensitive.
                if (child.Name == childName)
                        return child;
                }
                return null;
            }
            static void RemoveChild(XmlNode node, string childName)
            {
                XmlNode child = FindNode(node, childName);
                if (child == null)
                        return;
                node.RemoveChild(child);
            }
            /// <summary>
            /// Formats the number with ToString before adding it as element text.
            /// </summary>
            void AddChild(XmlNode node, string name, uint value)
            {
                AddChild(node, name, value.ToString());
            }
            void AddChild(XmlNode node, string name, string innerText)
            {
                XmlNode child = _doc.CreateElement(name);
                child.InnerText = innerText;
                node.AppendChild(child);
            }

            public XmlNode Config
            {
                get { return _config; }
}
}
}
}

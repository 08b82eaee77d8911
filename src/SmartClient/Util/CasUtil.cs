/*
 * Holds named permission sets parsed from an XML CAS policy string and returns them by trust
 * level. SetCasPolicy parses the policy and replaces the whole dictionary under a lock;
 * GetPermissionSet maps a TrustLevel to a set name and looks it up under the same lock. Until
 * SetCasPolicy has succeeded, every sandbox lookup returns null and logs a warning. The two static
 * flags are settable properties; here UseLegacyCasModel only changes the log text.
 */
using System;
using System.Collections.Generic;
using Talrotro.SmartClient.Util.Deployment;
using System.Security;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using System.Xml;
using System.Xml.Serialization;
using Talrotro.SmartClient.Util;

namespace Talrotro.SmartClient.Util
{
    [System.Security.SecuritySafeCritical]  // auto-converted to SSC
    public static class CasUtil
    {
        /// <summary>
        /// The dictionary is replaced as a whole, never changed in place; the lock guards the swap
        /// and the lookups.
        /// </summary>
        private static Dictionary<string, PermissionSet> _permSets = new Dictionary<string, PermissionSet>();
        private static object _permSetsLock = new object();

        public static bool UseLegacyCasModel { get; set; } = true;

        public static bool DisableCodeBaseForDotNet4SandboxedApp { get; set; }

        public static PermissionSet GetPermissionSet(TrustLevel trustLevel)
        {
            // This default name also applies to any TrustLevel value that the switch does not
            // list.
            string permSetName = "JALTETRA_SC_Permset_Default";

            switch (trustLevel)
            {
                // full trust should never call thisa
                case TrustLevel.FullTrust:
                    // FullTrust returns null without a lookup or a warning.
                    return null;

                case TrustLevel.Sandbox_Default:
                    permSetName = "JALTETRA_SC_Permset_Default";
                    break;

                case TrustLevel.Sandbox_Green:
                    permSetName = "JALTETRA_SC_Permset_Green";
                    break;

                case TrustLevel.Sandbox_Yellow:
                    permSetName = "JALTETRA_SC_Permset_Yellow";
                    break;

                case TrustLevel.Sandbox_Orange:
                    permSetName = "JALTETRA_SC_Permset_Orange";
                    break;

                case TrustLevel.Sandbox_Red:
                    permSetName = "JALTETRA_SC_Permset_Red";
                    break;
            }

            PermissionSet ps = null;

            lock(_permSetsLock)
            {
                // A set name missing from the policy gives null and a WARN entry rather than an
                // exception.
                if (!_permSets.TryGetValue(permSetName, out ps))
                {
                    Logger.WriteLine(ILoggingLevel.WARN, "PermissionSet '{0}' not found", permSetName);
                }
            }

            return ps;
        }

        public static void SetCasPolicy(string strCasPol)
        {
            // validate
            {
                if (string.IsNullOrEmpty(strCasPol))
                    throw new ArgumentException("CAS Policy is empty!");
            }

            lock(_permSetsLock)
            {
                // The parse runs inside the lock; if it throws, the old dictionary stays in place.
                _permSets = ExtractPermissionSetsFromCasPolicy(strCasPol);
            }

            Logger.WriteLine(ILoggingLevel.INFO, "Got permission sets from CAS policy, " + ( UseLegacyCasModel ? "using legacy CAS model" : "using .NET 4 CAS model" ));
        }

        internal static Dictionary<string, PermissionSet> ExtractPermissionSetsFromCasPolicy(string strCasPol)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strCasPol);

            Dictionary<string, SecurityElement> secSets = new Dictionary<string, SecurityElement>();
            {
                // Only direct PermissionSet children of the root CASPolicy element are read; other
                // children are skipped.
                XmlElement casPol = xmlDoc["CASPolicy"];

                foreach (XmlNode xnp in casPol.ChildNodes)
                {
                    if (xnp is XmlElement xep)
                    {
                        if (xep != null && xep.Name == "PermissionSet")
                        {
                            // Each set needs a Name attribute, and names must be unique: a
                            // repeated name makes Add throw and aborts the whole parse.
                            string name = xep.Attributes["Name"].Value;

                            SecurityElement se = PolicySerialization.StringToSecurityElement(xep.OuterXml);

                            if (se == null)
                                throw new ApplicationException("Invalid PermissionSet in CASPolicy - " + name);

                            secSets.Add(name, se);
                        }
                    }
                }
            }

            // NamedPermissionSet objects cannot be deserialized from a stream - their
            // internal _name field is deferred until after the contructor executes
            // SO be sure to only construct NamedPermisionSet objects with the default ctor
            Dictionary<string, PermissionSet> permSets = new Dictionary<string, PermissionSet>();

            foreach (string name in secSets.Keys)
            {
                // The set is built empty with its name, then filled from the stored XML element.
                NamedPermissionSet nps = new NamedPermissionSet(name, PermissionState.None);

                nps.FromXml(secSets[name]);

                permSets.Add(name, nps);
            }

            return permSets;
        }
    }
}

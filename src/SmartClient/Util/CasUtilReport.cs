/*
 * Builds text reports on the code-access security state of an application domain, its assemblies,
 * a type or a method, appending each to a caller's StringBuilder. Only
 * ReportCurrentAppDomainSecurityInfo writes to the log. Deriving from MarshalByRefObject lets an
 * instance created in another domain be called through a proxy, so that domain reports on itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;

namespace Talrotro.SmartClient.Util
{
    [System.Security.SecuritySafeCritical]  // auto-converted to SSC
    public class CasUtilReport : MarshalByRefObject
    {

        // to check what the appdomain provided and under what context we are running.
        public static void GetAppDomainSecurityInfo(AppDomain domain, StringBuilder output)
        {
            // This header ends with Environment.NewLine, while the per-assembly lines end with
            // "\n".
            output.AppendFormat("*** SecurityInfo for AppDomain '{0}'" , domain.FriendlyName).AppendLine();

            // Lists only the assemblies loaded into the domain at the time of the call.
            System.Reflection.Assembly[] allAssemblies = domain.GetAssemblies();

            // 1. Info for globlally cached assemblies
            List<System.Reflection.Assembly> nonGacAssemblies = new List<System.Reflection.Assembly>();
            // Three passes place each assembly exactly once: GAC assemblies first, with no
            // heading, then non-GAC fully trusted ones, then the rest.
            foreach (System.Reflection.Assembly asm in allAssemblies)
            {
                if (asm.GlobalAssemblyCache)
                    GetAsmSecurityInfo(asm, output);
                else
                    nonGacAssemblies.Add(asm);
            }
            // 2. Info for trusted assemblies (in CAS fully trusted levels)
            output.AppendLine("--- Trusted assemblies ---");
            List<System.Reflection.Assembly> partiallyTrustedAssemblies = new List<System.Reflection.Assembly>();
            foreach (System.Reflection.Assembly asm in nonGacAssemblies)
            {
                if (asm.IsFullyTrusted)
                    GetAsmSecurityInfo(asm, output);
                else
                    partiallyTrustedAssemblies.Add(asm);
            }
            // 3. Info for remaining (in CAS not-fully trusted levels)
            output.AppendLine("--- Partially trusted assemblies ---");
            foreach (System.Reflection.Assembly asm in partiallyTrustedAssemblies)
                GetAsmSecurityInfo(asm, output);
        }

        public static void GetAsmSecurityInfo(System.Reflection.Assembly asm, StringBuilder output)
        {
            output.AppendFormat("Assembly - {0}\n", asm.FullName);
            output.AppendFormat("   Security Rule Set: {0}\n", asm.SecurityRuleSet);
            output.AppendFormat("   Is FullTrust: {0}\n", asm.IsFullyTrusted);
            // Count is the number of permissions in the assembly's granted set.
            output.AppendFormat("   Permission count: {0}\n", asm.PermissionSet.Count);
        }

        /// <summary>
        /// Writes the type's security transparency flags, which show whether it is critical,
        /// safe-critical or transparent.
        /// </summary>
        public static void GetTypeSecurityInfo(Type t, StringBuilder output)
        {
            output.AppendFormat("Type - {0}\n", t.ToString());
            output.AppendFormat("   IsSecurityCritical: {0} \n", t.IsSecurityCritical);
            output.AppendFormat("   IsSecuritySafeCritical: {0} \n", t.IsSecuritySafeCritical);
            output.AppendFormat("   IsSecurityTransparent: {0} \n", t.IsSecurityTransparent);
        }

        /// <summary>
        /// Writes the same three flags as the type report, but for a single method.
        /// </summary>
        public static void GetMethodSecurityInfo(System.Reflection.MethodInfo t, StringBuilder output)
        {
            output.AppendFormat("Method - {0}\n", t.ToString());
            output.AppendFormat("   IsSecurityCritical: {0} \n", t.IsSecurityCritical);
            output.AppendFormat("   IsSecuritySafeCritical: {0} \n", t.IsSecuritySafeCritical);
            output.AppendFormat("   IsSecurityTransparent: {0} \n", t.IsSecurityTransparent);
        }

        /// <summary>
        /// Not secure, invoke this only in the context of a same cas zone 
        /// for debugging only.
        /// </summary>
        public void ReportCurrentAppDomainSecurityInfo()
        {
            // Any failure while building the report is logged as a warning and not rethrown.
            try
            {
                StringBuilder sb = new StringBuilder();
                GetAppDomainSecurityInfo(AppDomain.CurrentDomain, sb);
                Logger.WriteLine(ILoggingLevel.INFO, sb.ToString());
            }
            catch (Exception x)
            {
                Logger.WriteLine(ILoggingLevel.WARN, x.ToString());
            }
        }
    }
}

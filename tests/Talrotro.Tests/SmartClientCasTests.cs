/*
 * Tests that CasUtil.SetCasPolicy reads a CASPolicy XML of named permission sets and that
 * GetPermissionSet returns, for each TrustLevel, the set named after that level. Both tests work
 * on CasUtil's shared state and each starts with a valid policy. So the assertions that a set is
 * null (Red in the first test, Orange in the second) only hold if a successful call replaces every
 * set stored before.
 */
using System;
using System.Security;
using System.Security.Permissions;
using Talrotro.SmartClient.Util;
using Talrotro.SmartClient.Util.Deployment;
using Xunit;

namespace Talrotro.Tests
{
    public class SmartClientCasTests
    {
        /// <summary>
        /// Assembly-qualified type names put into each IPermission's class attribute, so the parser
        /// can create the permission type.
        /// </summary>
        private const string FileIO = "System.Security.Permissions.FileIOPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        private const string UI = "System.Security.Permissions.UIPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";

        /// <summary>
        /// Builds one NamedPermissionSet element holding a single unrestricted permission, e.g.
        /// ("JALTETRA_SC_Permset_Red", UI) gives a set called that with unrestricted UIPermission.
        /// </summary>
        private static string PermissionSet(string name, string permissionClass)
        {
            return "<PermissionSet class=\"System.Security.NamedPermissionSet\" version=\"1\" Name=\"" + name + "\">"
                + "<IPermission class=\"" + permissionClass + "\" version=\"1\" Unrestricted=\"true\"/></PermissionSet>";
        }

        [Fact]
        public void SetCasPolicy_GivesEachSandboxLevelItsNamedPermissionSet()
        {
            // The XML comment inside the policy checks that non-element nodes between the sets are
            // accepted.
            CasUtil.SetCasPolicy("<CASPolicy><!-- sets -->"
                + PermissionSet("JALTETRA_SC_Permset_Green", FileIO)
                + PermissionSet("JALTETRA_SC_Permset_Default", UI) + "</CASPolicy>");

            PermissionSet green = CasUtil.GetPermissionSet(TrustLevel.Sandbox_Green);
            Assert.Equal("JALTETRA_SC_Permset_Green", ((NamedPermissionSet)green).Name);
            Assert.True(((FileIOPermission)green.GetPermission(typeof(FileIOPermission))).IsUnrestricted());
            // Green holds only the FileIO permission from its own element; UI from the Default set
            // is not merged in.
            Assert.Null(green.GetPermission(typeof(UIPermission)));
            Assert.NotNull(CasUtil.GetPermissionSet(TrustLevel.Sandbox_Default).GetPermission(typeof(UIPermission)));
            // an unnamed level falls back to the default set; full trust and missing sets give null
            Assert.Equal("JALTETRA_SC_Permset_Default", ((NamedPermissionSet)CasUtil.GetPermissionSet((TrustLevel)0)).Name);
            Assert.Null(CasUtil.GetPermissionSet(TrustLevel.FullTrust));
            // This policy has no Red set, so Sandbox_Red has nothing to return.
            Assert.Null(CasUtil.GetPermissionSet(TrustLevel.Sandbox_Red));
        }

        [Fact]
        public void SetCasPolicy_RefusesBadPolicyAndKeepsThePreviousSets()
        {
            CasUtil.SetCasPolicy("<CASPolicy>" + PermissionSet("JALTETRA_SC_Permset_Red", UI) + "</CASPolicy>");

            // Rejected inputs: empty text and two sets with the same name throw ArgumentException,
            // and a root other than CASPolicy throws NullReferenceException.
            Assert.Throws<ArgumentException>(() => CasUtil.SetCasPolicy(""));
            Assert.Throws<ArgumentException>(() => CasUtil.SetCasPolicy("<CASPolicy>"
                + PermissionSet("JALTETRA_SC_Permset_Orange", UI) + PermissionSet("JALTETRA_SC_Permset_Orange", FileIO) + "</CASPolicy>"));
            Assert.Throws<NullReferenceException>(() => CasUtil.SetCasPolicy("<Policy/>"));

            // Red, set by the valid call above, is still there after three failed calls; Orange,
            // named twice in a rejected policy, was never stored.
            Assert.NotNull(CasUtil.GetPermissionSet(TrustLevel.Sandbox_Red));
            Assert.Null(CasUtil.GetPermissionSet(TrustLevel.Sandbox_Orange));
        }
    }
}

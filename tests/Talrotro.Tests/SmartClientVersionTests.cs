/*
 * Checks URL building and version handling in SmartClient.Util. SmartClientUrlTests joins the
 * shared-state collection because it initializes ConfigSettings and changes its HfnEnv.
 * SmartClientVersionTests uses only values it builds itself, through MakeVersion and Describe.
 * Those tests cover how allowed-version strings, version numbers, version records, filters and app
 * requests parse, compare and select, and how ApplicationDescription derives trust, redirects and
 * launch mode from a version and its manifest.
 */
using System;
using Talrotro.SmartClient.Util;
using Talrotro.SmartClient.Util.AssemblyBinding;
using Talrotro.SmartClient.Util.Deployment;
using Xunit;

namespace Talrotro.Tests
{
    [Collection(SmartClientStateCollection.Name)]
    public class SmartClientUrlTests
    {
        [Fact]
        public void WebServiceUrl_BuildsUrlsOnTheRootOfTheConfiguredEnvironment()
        {
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, SmartClientTestDomains.UserTerminalProperties());
            // With no HfnEnv set, URLs use the production host; setting HfnEnv switches the host
            // part of each URL that follows.
            Assert.Equal("http://sc.prod.hostservice.example/SmartClient/Deployment/v_2004_07_15.asmx",
                WebServiceUrl.GetUrl("Deployment/v_2004_07_15.asmx"));

            ConfigSettings.Instance.HfnEnv = HfnEnv.Beta;
            Assert.Equal("http://sc.beta.hostservice.example/SmartClient/Deployment/v_2004_07_15_GetFile.ashx?version=v1&file=f2&ptoken=t3",
                WebServiceUrl.ComposeFileRequestUri("v1", "f2", "t3"));
            ConfigSettings.Instance.HfnEnv = HfnEnv.Dev;
            // An empty token drops the ptoken parameter from the query.
            Assert.Equal("http://sc.dev.hostservice.example/SmartClient/Deployment/v_2004_07_15_GetFile.ashx?version=v1&file=f2",
                WebServiceUrl.ComposeFileRequestUri("v1", "f2", ""));
        }
    }

    public class SmartClientVersionTests
    {
        [Fact]
        public void AllowedVersionStrings_ComposeAndReadBackASpecificVersion()
        {
            string allowed = AllowedVersionStrings.ComposeSpecificVersion("1.2.3");
            // The version follows the require-specific-version keyword after a comma.
            Assert.Equal("require-specific-version,1.2.3", allowed);
            Assert.True(AllowedVersionStrings.GetSpecificVersion(allowed, out string version));
            Assert.Equal("1.2.3", version);

            // Rejected here: a comma inside the number, another keyword, text that is not numeric,
            // a trailing dot and a single component. The non-numeric case also sets version to
            // null.
            Assert.False(AllowedVersionStrings.GetSpecificVersion("require-specific-version,1.2,3", out version));
            Assert.False(AllowedVersionStrings.GetSpecificVersion("latest-installed,1.2", out version));
            Assert.False(AllowedVersionStrings.GetSpecificVersion("require-specific-version,beta", out version));
            Assert.Null(version);
            Assert.False(AllowedVersionStrings.GetSpecificVersion("require-specific-version,1.2.", out version));
            Assert.False(AllowedVersionStrings.GetSpecificVersion("require-specific-version,1", out version));
            // Each entry after the keyword keeps only its numeric start: 1.2.* gives 1.2. and
            // 3.4-beta gives 3.4.
            Assert.Equal(new[] { "1.2.", "3.4" }, AllowedVersionStrings.GetVersionStrings("latest-installed,1.2.*,3.4-beta"));
        }

        [Fact]
        public void JaltetraVersionNumber_ParsesComparesAndConverts()
        {
            JaltetraVersionNumber a = JaltetraVersionNumber.Parse("1.2.3.4");
            JaltetraVersionNumber b = JaltetraVersionNumber.Parse("1.10.0.0");
            // Components compare as numbers, so 1.2 is below 1.10 even though 2 sorts after 1 as
            // text.
            Assert.True(a.CompareTo(b) < 0);
            Assert.True(b.CompareTo((object)a) > 0);
            // Any version compares greater than null.
            Assert.Equal(1, a.CompareTo(null));
            // Converts to and from System.Version and compares with it in both directions.
            Assert.True(a == new Version(1, 2, 3, 4));
            Assert.True(a != b);
            Assert.Equal(a.GetHashCode(), JaltetraVersionNumber.Parse("1.2.3.4").GetHashCode());
            Assert.Equal(new Version(1, 10, 0, 0), (Version)b);
            Assert.Equal("1.2.3.4", a.ToString());
            var e = Assert.Throws<FormatException>(() => JaltetraVersionNumber.Parse("1.x.3.4"));
            // The error message quotes the bad input.
            Assert.Contains("\"1.x.3.4\"", e.Message);
        }

        private static JaltetraVersion MakeVersion(string id, string number, byte trustLevel = 0)
        {
            return new JaltetraVersion { Id = id, AppId = "app", Version = JaltetraVersionNumber.Parse(number), TrustLevel = trustLevel };
        }

        [Fact]
        public void JaltetraVersion_OrdersByNumberAndComparesItsFields()
        {
            JaltetraVersion v1 = MakeVersion("A", "1.0.0.0"), v2 = MakeVersion("B", "2.0.0.0");
            Assert.True(v1.CompareTo(v2) < 0);
            // Comparing with something that is not a version returns 1 instead of throwing.
            Assert.Equal(1, v1.CompareTo("not a version"));
            // Ordering looks only at the number, so a different Id with the same number compares
            // equal. Equals, by contrast, also checks TrustLevel.
            Assert.Equal(0, v1.CompareTo(MakeVersion("other", "1.0.0.0")));
            Assert.True(v1.Equals(MakeVersion("A", "1.0.0.0")));
            Assert.False(v1.Equals(MakeVersion("A", "1.0.0.0", 2)));
            Assert.False(v1.Equals((object)"A"));
        }

        [Fact]
        public void VersionFilter_SelectsByIdOrByNumber()
        {
            JaltetraVersion[] all = { MakeVersion("6F9619FF-8B86-D011-B42D-00CF4FC964FF", "1.0.0.0"), MakeVersion("B", "2.0.1.0") };
            // The token is lowercase and the version's Id uppercase, so matching by Guid ignores
            // case.
            var byId = new VersionToken { Type = VersionTokenType.Guid, Token = "6f9619ff-8b86-d011-b42d-00cf4fc964ff" };
            Assert.Equal(new[] { all[0] }, VersionFilter.Select(all, byId));
            var byNumber = new VersionToken { Type = VersionTokenType.Canonical, Token = "2.0.1.0" };
            Assert.Equal(new[] { all[1] }, VersionFilter.Select(all, byNumber));
            // An empty token filters nothing and returns the very same array instance.
            Assert.Same(all, VersionFilter.Select(all, new VersionToken()));
            // A single-component number throws ArgumentException instead of matching nothing.
            Assert.Throws<ArgumentException>(() => VersionFilter.Select(all, new VersionToken { Type = VersionTokenType.Canonical, Token = "2" }));
        }

        [Fact]
        public void AppRequest_EqualByProgIdAndAllowedVersionOnly()
        {
            var a = new AppRequest("Prog.Id", "latest-installed", InstallMode.None, DateTime.Now);
            var b = new AppRequest("Prog.Id", "latest-installed", InstallMode.None, DateTime.Now.AddDays(1));
            Assert.Equal(a, b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            // The request date plays no part in equality, but the prog id is compared
            // case-sensitively.
            Assert.NotEqual(a, new AppRequest("prog.id", "latest-installed", InstallMode.None, DateTime.Now));
        }

        private static ApplicationDescription Describe(JaltetraVersion version, params JaltetraFile[] files)
        {
            var app = new JaltetraApplication { AppId = "app", Name = "App", ProgId = "Prog.Id" };
            var manifest = new VersionManifest { Files = files };
            // Always passes one empty VersionManifestRedirects, so a null VersionManifestRedirects
            // on the result means ApplicationDescription dropped it.
            return new ApplicationDescription(app, version, manifest, "/apps/app/1", false, null,
                new[] { new VersionManifestRedirects() });
        }

        [Fact]
        public void ApplicationDescription_TakesTrustRedirectsAndLaunchModeFromVersionAndManifest()
        {
            JaltetraVersion version = MakeVersion("V1", "1.2.3.4");
            version.MainAssembly = "App.exe";
            // The obsolete FullTrustFlag with level 0 raises TrustLevel to FullTrust on the
            // version object itself.
            version.FullTrustFlag = true;
            ApplicationDescription desc = Describe(version, new JaltetraFile { AppRelativePath = "App.exe" });
            Assert.True(desc.IsFullTrust);
            Assert.Equal((byte)TrustLevel.FullTrust, version.TrustLevel);
            Assert.NotNull(desc.VersionManifestRedirects);
            Assert.Equal(new Version(1, 2, 3, 4), desc.Version);
            Assert.False(desc.IsStartedByBig || desc.IsRunningInPanel || desc.IsRunningOutOfPanel);
            // Launch mode BIG counts both as started by BIG and as running in the panel.
            desc.LaunchMode = "BIG";
            Assert.True(desc.IsStartedByBig && desc.IsRunningInPanel);

            // an explicit level wins over the obsolete flag; an own config file disables redirects
            JaltetraVersion sandboxed = MakeVersion("V2", "1.0.0.0", (byte)TrustLevel.Sandbox_Green);
            sandboxed.MainAssembly = "App.exe";
            sandboxed.FullTrustFlag = true;
#pragma warning disable 618
            // The name app.EXE.config matches the config file of App.exe despite the case
            // difference, so UsesConfigFile turns true.
            var file = new JaltetraFile { AppRelativePath = "app.EXE.config", FullTrustFlag = true };
#pragma warning restore 618
            desc = Describe(sandboxed, file);
            Assert.False(desc.IsFullTrust);
            Assert.True(desc.UsesConfigFile);
            Assert.Null(desc.VersionManifestRedirects);
            // The file's own flag still raises its TrustLevel to FullTrust, whatever level the
            // version has.
            Assert.Equal((byte)TrustLevel.FullTrust, file.TrustLevel);
        }
    }
}

/*
 * Checks hard-link creation and link counting through FileUtil, on files in a temporary folder
 * that belongs to one test instance. The constructor creates the folder and Dispose deletes it
 * with everything inside, so each test starts with an empty directory. Tests create content files
 * with Touch, link a new name to one of them, then read back the link state and the link count.
 */
using System;
using System.ComponentModel;
using System.IO;
using Talrotro.SmartClient.Util;
using Xunit;

namespace Talrotro.Tests
{
    /// <summary>
    /// FileUtil's hard links through Win32Import; outside Windows they run on the kernel32
    /// stand-in of stubs/kernel32.
    /// </summary>
    public sealed class SmartClientHardLinkTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each test instance means repeated or parallel runs never share a folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "sc-links-" + Guid.NewGuid().ToString("N"));

        public SmartClientHardLinkTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Touch(string name)
        {
            string path = Path.Combine(_dir, name);
            // Each file holds its own name as content, so reading through a link shows which file
            // it reaches; the link app.dll reads back master.b.
            File.WriteAllText(path, name);
            return path;
        }

        [Fact]
        public void CreateHardLink_LinksTheFilesAndCountsBothNames()
        {
            string master = Touch("master.b");
            string link = Path.Combine(_dir, "app.dll");
            Assert.Equal(1, FileUtil.GetNumberOfLinks(master));

            FileUtil.CreateHardLink(link, master);

            Assert.Equal(AreFilesLinkedResult.Linked, FileUtil.AreFilesLinked(link, master));
            Assert.Equal(2, FileUtil.GetNumberOfLinks(master));
            Assert.Equal("master.b", File.ReadAllText(link));
        }

        [Fact]
        public void AreFilesLinked_SeparateFilesAreNotLinked()
        {
            Assert.Equal(AreFilesLinkedResult.NotLinked, FileUtil.AreFilesLinked(Touch("a.txt"), Touch("b.txt")));
        }

        [Fact]
        public void CreateHardLink_OntoAnExistingFileRaisesWin32Exception()
        {
            string master = Touch("master.b");
            string taken = Touch("taken.dll");

            var e = Assert.Throws<Win32Exception>(() => FileUtil.CreateHardLink(taken, master));
            Assert.Equal(183, e.NativeErrorCode);
            // The failed link must leave the master's count at 1. The next call links from a
            // source that does not exist and must also throw.
            Assert.Equal(1, FileUtil.GetNumberOfLinks(master));
            Assert.Throws<Win32Exception>(() => FileUtil.CreateHardLink(Path.Combine(_dir, "x.dll"), Path.Combine(_dir, "missing.b")));
        }
    }
}

/*
 * Tests FileUtil's relative paths, numbered master files, SHA-1 hashing and moves, and NameLock's
 * locking by name. Each test instance creates its own temp folder and deletes it in Dispose; Touch
 * writes files into it.
 */
using System;
using System.IO;
using System.Threading;
using Talrotro.SmartClient.Util;
using Xunit;

namespace Talrotro.Tests
{
    public sealed class SmartClientFileTests : IDisposable
    {
        /// <summary>
        /// A GUID-shaped file ID; GetIdFromPath rejects file names that don't start with one, such
        /// as "not-a-guid.b".
        /// </summary>
        private const string Id = "6f9619ff-8b86-d011-b42d-00cf4fc964ff";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "sc-files-" + Guid.NewGuid().ToString("N"));

        public SmartClientFileTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Touch(string name, string text = "")
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void GetRelativePath_GivesThePathBelowTheAncestor()
        {
            string file = Path.Combine(_dir, "sub", "b.txt");
            Assert.Equal(Path.Combine("sub", "b.txt"), FileUtil.GetRelativePath(_dir, file));
            // A trailing separator on the ancestor is accepted, and "SUB" matches "sub", so the
            // comparison ignores case.
            Assert.Equal(Path.Combine("sub", "b.txt"), FileUtil.GetRelativePath(_dir + Path.DirectorySeparatorChar, file));
            Assert.Equal("b.txt", FileUtil.GetRelativePath(Path.Combine(_dir, "SUB"), file));

            // "<dir>x" begins with the same text as "<dir>" but is not below it; a plain prefix
            // match would accept it, yet the method throws.
            Assert.Throws<ArgumentException>(() => FileUtil.GetRelativePath(_dir, _dir + "x" + Path.DirectorySeparatorChar + "b.txt"));
            Assert.Throws<ArgumentException>(() => FileUtil.GetRelativePath(_dir, _dir));
            Assert.Throws<ArgumentException>(() => FileUtil.GetRelativePath(" ", file));
            Assert.Throws<ArgumentNullException>(() => FileUtil.GetRelativePath(_dir, null));
        }

        [Fact]
        public void GetMasterPath_NumbersMasterFilesAndFillsGaps()
        {
            // With no files present, the plain "<id>.b" is returned and there is no alternative.
            Assert.Equal(Path.Combine(_dir, Id + ".b"), FileUtil.GetMasterPath(_dir, Id, out string alternative));
            Assert.Null(alternative);

            Touch(Id + ".b");
            Touch(Id + ".b.1");
            Touch(Id + ".b.x");
            Touch("not-a-guid.b");
            // With .b and .b.1 present, the method returns .b.1 and offers .b.2 as the
            // alternative; the .b.x and non-GUID files don't count.
            Assert.Equal(Path.Combine(_dir, Id + ".b.1"), FileUtil.GetMasterPath(_dir, Id, out alternative));
            Assert.Equal(Path.Combine(_dir, Id + ".b.2"), alternative);

            File.Delete(Path.Combine(_dir, Id + ".b"));
            string third = Touch(Id + ".b.3");
            // With .b deleted and .b.1 and .b.3 present, the unnumbered .b is free again and is
            // returned with no alternative.
            Assert.Equal(Path.Combine(_dir, Id + ".b"), FileUtil.GetMasterPath(_dir, Id, out alternative));
            Assert.Null(alternative);

            Assert.True(FileUtil.GetIdFromPath(third, out string fileId, out int number, out int[] all));
            Assert.Equal(Id, fileId);
            Assert.Equal(3, number);
            // The numbers list holds only numbered files with this ID, {1, 3}; .b.x is left out.
            Assert.Equal(new[] { 1, 3 }, all);
            Assert.False(FileUtil.GetIdFromPath(Path.Combine(_dir, "not-a-guid.b"), out fileId, out number, out all));
            Assert.False(FileUtil.IsValidFileId(Guid.Empty.ToString()));
        }

        [Fact]
        public void ComputeSHA1Hash_HashesTheFileContent()
        {
            byte[] hash = FileUtil.ComputeSHA1Hash(Touch("abc.txt", "abc"));
            // Expected digest in BitConverter's dash-separated hex form.
            Assert.Equal("A9-99-3E-36-47-06-81-6A-BA-3E-25-71-78-50-C2-6C-9C-D0-D8-9D", BitConverter.ToString(hash));
            Assert.True(FileUtil.AreBinaryEqual(hash, FileUtil.ComputeSHA1Hash(Touch("copy.txt", "abc"))));
            Assert.False(FileUtil.AreBinaryEqual(hash, FileUtil.ComputeSHA1Hash(Touch("other.txt", "abd"))));
            // A hash of a different length compares unequal and does not throw.
            Assert.False(FileUtil.AreBinaryEqual(hash, new byte[] { 1 }));
        }

        [Fact]
        public void MoveFile_MovesOnlyOntoAFreeDestination()
        {
            string source = Touch("source.txt", "data");
            string taken = Touch("taken.txt", "old");
            // Destination comes first; an existing destination makes the move return false and
            // keeps its content.
            Assert.False(FileUtil.MoveFile(taken, source));
            Assert.Equal("old", File.ReadAllText(taken));

            string dest = Path.Combine(_dir, "dest.txt");
            Assert.True(FileUtil.MoveFile(dest, source));
            Assert.Equal("data", File.ReadAllText(dest));
            Assert.False(File.Exists(source));
            // The source was already moved, so a second move returns false.
            Assert.False(FileUtil.MoveFile(Path.Combine(_dir, "again.txt"), source));
        }

        [Fact]
        public void NameLock_BlocksTheSameNameUntilReleased()
        {
            // A unique name, so locks held by other tests can't block this one.
            string name = Guid.NewGuid().ToString("N");
            var acquired = new ManualResetEventSlim();
            IDisposable first = NameLock.Acquire(name);
            var waiter = new Thread(() =>
            {
                using (NameLock.Acquire(name))
                {
                    acquired.Set();
                }
            });
            waiter.Start();
            try
            {
                // A different name can be taken while the first is held, so locks are kept per
                // name; the 200 ms wait shows the waiter is still blocked.
                using (NameLock.Acquire(name + "-other"))
                {
                    Assert.False(acquired.Wait(200));
                }
            }
            finally
            {
                // Releasing the first lock lets the waiter in; the 10-second wait fails the test
                // instead of hanging it.
                first.Dispose();
            }
            Assert.True(acquired.Wait(10000));
            waiter.Join();
        }
    }
}

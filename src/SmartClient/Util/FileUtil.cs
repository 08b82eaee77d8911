/*
 * Provides static file helpers built around two things: a numbered master-file naming scheme and
 * NTFS hard links. Master files use a GUID file id, then the extension "b", then an optional step
 * number, as in "id.b", "id.b.1" and "id.b.2". GetExistingMasterFilePaths filters directory
 * listings through IsValidMasterPath, and GetMasterPath and GetIdFromPath read step numbers back
 * from the last extension of each name. CreateShareDeleteStream goes through the Win32 CreateFile
 * call so that delete sharing is always added, with GetCreationDisposition and GetFileAccess
 * translating the .NET enums. The link helpers open files with attribute-read rights only and
 * compare or count links through the handle's file information.
 */
using System;
using System.IO;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;
using System.Linq;


namespace Talrotro.SmartClient.Util
{
    /// <summary>
    ///  Util class for Files
    /// </summary>
    [SecuritySafeCritical]
    public static class FileUtil
    {
        /// <summary>
        /// Every master file name is built on this extension: ComposeMasterPath,
        /// GetDefaultMasterPath, the search pattern and the name parser all use it, so changing it
        /// renames the whole scheme.
        /// </summary>
        public const string MasterFileExtension = "b";

        /// <summary>
        /// Creates a stream with the ShareDelete flag set on it, thereby allowing Delete On Close operation
        /// on a file. This is to be used for files that get placed in the reclaim queue (the file at hand will still
        /// be referenced by the application and as such a regular call to File.Delete won't succeed).
        /// </summary>
        public static FileStream CreateShareDeleteStream(string path, FileMode mode, FileAccess access, FileShare share)
        {
            // The handle from OpenFile is wrapped with ownsHandle set to true, so disposing the
            // returned stream also closes the native handle.
            return new FileStream(OpenFile(path, mode, access, share), access, true);
        }

        /// <summary>
        /// Returns a raw native handle that the caller becomes responsible for. If CreateFile
        /// fails, it throws a Win32Exception built from the last Win32 error code instead of
        /// returning the invalid handle.
        /// </summary>
        private static IntPtr OpenFile(string path, FileMode mode, FileAccess access, FileShare share)
        {
            uint creationDisposition = GetCreationDisposition(mode);
            uint fileAccess = GetFileAccess(access);
            uint fileShare = (uint)share;
            // Delete sharing is added on top of whatever the caller asked for, so another handle
            // can delete or rename the file while this one is still open.
            fileShare |=  Win32Import.FILE_SHARE_DELETE;
            IntPtr handle;

            // No security attributes, no flags or attributes, and no template file are passed, so
            // the file gets default security and normal attributes.
            handle = Win32Import.CreateFile(path,
                                  fileAccess, fileShare, IntPtr.Zero, creationDisposition, 0, IntPtr.Zero);
            if (handle == Win32Import.INVALID_HANDLE_VALUE)
            {
                // The error code is read straight after the failing call, before any other call
                // can replace it.
                int error = Marshal.GetLastWin32Error();
                throw new Win32Exception(error);
            }
            return handle;
        }

        /// <summary>
        /// Returns descendant with the ancestor prefix cut off, comparing case-insensitively after
        /// both arguments are turned into full paths. It throws ArgumentException when descendant
        /// does not lie strictly below ancestor, including when the two paths are equal.
        /// </summary>
        public static string GetRelativePath(string ancestor, string descendant)
        {
            if (ancestor == null)
            {
                throw new ArgumentNullException("ancestor cannot be null");
            }
            if (descendant == null)
            {
                throw new ArgumentNullException("descendant cannot be null");
            }
            if (ancestor.Trim().Length == 0)
            {
                throw new ArgumentException("ancestor cannot be whitespace");
            }
            if (descendant.Trim().Length == 0)
            {
                throw new ArgumentException("descendant cannot be  whitespace");
            }

            // Resolving both paths first collapses relative and dotted segments against the
            // current directory, so the prefix test compares like with like.
            ancestor = System.IO.Path.GetFullPath(ancestor);
            descendant = System.IO.Path.GetFullPath(descendant);

            // Case is ignored on both sides, so "C:\A" counts as an ancestor of "c:\a\b".
            if (descendant.ToLower().StartsWith(ancestor.ToLower()))
            {
                string relativePath = descendant.Substring(ancestor.Length);
                int relativeLength = relativePath.Length;

                // Example: ancestor "C:\a\" and descendant "C:\a\b.txt" leave "b.txt". That
                // remainder does not start with a separator and the ancestor ends with one, so it
                // is returned as is.
                if (relativeLength >= 1 && relativePath[0] != Path.DirectorySeparatorChar && ancestor[ancestor.Length - 1] == Path.DirectorySeparatorChar)
                {
                    return relativePath;
                }
                else if (relativeLength >= 2 && relativePath[0] == Path.DirectorySeparatorChar && ancestor[ancestor.Length - 1] != Path.DirectorySeparatorChar)
                {
                    // Example: ancestor "C:\a" and descendant "C:\a\b.txt" leave "\b.txt", and the
                    // leading separator is dropped to give "b.txt". The length check of at least 2
                    // rejects a remainder that is only a separator.
                    return relativePath.Substring(1);
                }
            }

            // This is reached when the prefix does not match, or when it matches only part of a
            // name. For example, "C:\ab" under "C:\a" leaves "b" with no separator at the join, so
            // it fails.
            throw new ArgumentException(
                string.Format("{0} is not a descendant of {1}", descendant, ancestor)
                );
        }

        /// <summary>
        /// Makes linkPath a second name for the data of existingPath. When the native call returns
        /// false, it throws a Win32Exception with the last Win32 error.
        /// </summary>
        public static void CreateHardLink(string linkPath, string existingPath)
        {
            if (!Win32Import.CreateHardLink(linkPath, existingPath, IntPtr.Zero))
            {
                int error = Marshal.GetLastWin32Error();
                throw new Win32Exception(error);
            }
        }

        /// <summary>
        /// Opens with ReadAttributes rights only and shares read, write and delete, so files that
        /// are already open elsewhere can still be inspected. The buffer size of 1 fits a handle
        /// that is never used to read data.
        /// </summary>
        private static FileStream OpenFileForLinkOperation(string filePath)
        {
            return new FileStream(filePath, FileMode.Open, System.Security.AccessControl.FileSystemRights.ReadAttributes,
                FileShare.Read | FileShare.Write | FileShare.Delete, 1, FileOptions.None);
        }
        /// <summary>
        /// Reads the whole file and returns its SHA-1 digest as 20 bytes. Both the stream and the
        /// algorithm are disposed once the hash is computed.
        /// </summary>
        public static byte[] ComputeSHA1Hash(string filePath)
        {
            using (Stream stream = File.OpenRead(filePath))
            {
                using (HashAlgorithm algorithm = HashAlgorithm.Create("SHA1"))
                {
                    return algorithm.ComputeHash(stream);
                }
            }
        }

        /// <summary>
        /// Reports Linked when both paths resolve to the same file, meaning the same volume serial
        /// number and the same file index. Both files must exist and be openable, or the FileStream
        /// constructor throws.
        /// </summary>
        public static AreFilesLinkedResult AreFilesLinked(string filePath1, string filePath2)
        {
            using (FileStream fs1 = OpenFileForLinkOperation(filePath1))
            using (FileStream fs2 = OpenFileForLinkOperation(filePath2))
            {
                Win32Import.BY_HANDLE_FILE_INFORMATION fileInfo1;
                Win32Import.BY_HANDLE_FILE_INFORMATION fileInfo2;

                // The && short-circuits, so the second lookup runs only if the first one
                // succeeded. A failure in either lookup falls through to the Win32Exception below.
                if (Win32Import.GetFileInformationByHandle(new HandleRef(fs1, fs1.SafeFileHandle.DangerousGetHandle()), out fileInfo1)
                    && Win32Import.GetFileInformationByHandle(new HandleRef(fs2, fs2.SafeFileHandle.DangerousGetHandle()), out fileInfo2))
                {
                    // The file index is a 64-bit identifier split into low and high halves, so
                    // both halves must match on the same volume.
                    return ((fileInfo1.VolumeSerialNumber == fileInfo2.VolumeSerialNumber)
                         && (fileInfo1.FileIndexLow == fileInfo2.FileIndexLow)
                         && (fileInfo1.FileIndexHigh == fileInfo2.FileIndexHigh))
                        ? AreFilesLinkedResult.Linked
                        : AreFilesLinkedResult.NotLinked;
                }

                int error = Marshal.GetLastWin32Error();
                throw new Win32Exception(error);
            }
        }

        /// <summary>
        /// Compares two arrays byte by byte, for example two ComputeSHA1Hash results. Different
        /// lengths return false at once, two empty arrays count as equal, and a null argument
        /// throws when .Length is read.
        /// </summary>
        public static bool AreBinaryEqual(byte[] left, byte[] right)
        {
            if (left.Length != right.Length)
                return false;

            for (int i = 0; i < left.Length; i++)
            {
                if (left[i] != right[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns how many hard-link names the file has, read from its handle. It throws
        /// Win32Exception when the lookup fails.
        /// </summary>
        public static int GetNumberOfLinks(string filePath)
        {
            using (FileStream fs1 = OpenFileForLinkOperation(filePath))
            {
                Win32Import.BY_HANDLE_FILE_INFORMATION fileInfo = new Win32Import.BY_HANDLE_FILE_INFORMATION { NumberOfLinks = 0 };

                if (Win32Import.GetFileInformationByHandle(new HandleRef(fs1, fs1.SafeFileHandle.DangerousGetHandle()), out fileInfo))
                {
                    // NumberOfLinks is unsigned in the native structure and is cast to int for
                    // callers.
                    return (int)fileInfo.NumberOfLinks;
                }

                int error = Marshal.GetLastWin32Error();
                throw new Win32Exception(error);
            }
        }


        /// <summary>
        /// Deletes only when the file is present, so a missing file is not an error. File.Exists
        /// returns false for a directory, so a directory path is left alone.
        /// </summary>
        public static void DeleteIfExists(string file)
        {
            if(File.Exists(file))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// 
        /// Ensures that the specific directory exist.  If not it creates one
        /// 
        /// </summary>
        public static void EnsureDirectoryExists(string dir)
        {
            // CreateDirectory also creates any missing parent directories along the way.
            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }
        }


        /// <summary>
        /// For "id.b.2", Path.GetExtension gives ".2" and this returns "2"; for "id.b" it returns
        /// "b". The callers here pass only paths that passed IsValidMasterPath, and such paths
        /// always have an extension for the index below.
        /// </summary>
        static string GetExtensionWithoutLeadingDot(string path)
        {
            string extension = Path.GetExtension(path);

            if (extension[0] == '.')
            {
                return extension.Substring(1);
            }
            else
            {
                return extension;
            }
        }
        /// <summary>
        /// GetMasterPath
        /// </summary>
        /// <param name="alternativePath"> 
        /// Applications that are fully enabled for multibg 
        /// will have the capability to switch between 
        /// "alternate files" within a second. When a new background
        /// file is generated, the application will be notified either 
        /// from a call to PlayService or from processing the gateway response to current Sync service. 
        /// The switching to alternate path will be split into two phases
        /// phase 1 -> predownload <- phase 2. In phase 1, container does a http get
        /// to download the app code, app code will detect that the images for background
        /// page are available and make all the image urls point to loal cache. 
        /// At this point alternative path will be available . during phase 2, container will swap the path
        /// and update alternative path to be nulll.
        /// </param>
        public static string GetMasterPath(string rootDir, string fileId, out string alternativePath)
        {
            // This stays null unless the existing steps run without a gap from 0 up to the highest
            // step.
            alternativePath = null;

            // The bare "b" extension counts as step 0, and a numeric extension gives its own step.
            // SortedList keeps the keys in ascending order, so Keys.Last() is always the highest
            // step found.
            string[] filePaths = GetExistingMasterFilePaths(rootDir, fileId);
            SortedList<int, string> masterSteps = new SortedList<int, string>();
            foreach (var path in filePaths)
            {
                string extWithoutDot = GetExtensionWithoutLeadingDot(path);
                int step = 0;
                if (String.Compare(extWithoutDot, MasterFileExtension, true) == 0)
                {
                    masterSteps[0] = path;
                }
                else if (int.TryParse(extWithoutDot, out step))
                {
                    masterSteps[step] = path;
                }
            }

            // no existing file, fresh start
            if (!masterSteps.Any())
            {
                // With no master files on disk, the unnumbered path id.b is returned and no
                // alternative is offered.
                return ComposeMasterPath(rootDir, fileId, 0);
            }

            // fix gap, if any
            for (int i = 0; i < masterSteps.Keys.Last(); i++)
            {
                if (!masterSteps.ContainsKey(i))
                {
                    return ComposeMasterPath(rootDir, fileId, i);
                }
            }
            // Example: keys {0,1} return id.b.1 as the master and id.b.2 as the alternative. A
            // lone id.b returns id.b with id.b.1 as the alternative.
            alternativePath = ComposeMasterPath(rootDir, fileId, masterSteps.Keys.Last()+1);
            return ComposeMasterPath(rootDir, fileId, masterSteps.Keys.Last());
        }

        /// <summary>
        /// Step 0, or any negative number, maps to the unnumbered name id.b. A positive number is
        /// appended as a third part, so 3 gives id.b.3 under rootDir.
        /// </summary>
        public static string ComposeMasterPath(string rootDir, string fileId, int number)
        {
            if (number <= 0)
            {
                return Path.Combine(rootDir, string.Format("{0}.{1}", fileId, MasterFileExtension));
            }
            else
            {
                return Path.Combine(rootDir, string.Format("{0}.{1}.{2}", fileId, MasterFileExtension, number));
            }
        }

        /// <summary>
        /// 
        /// Attempt to move the file from source to dest.  If the 
        /// dest file exist, it will be overrided.
        /// 
        /// </summary>
        /// <returns> True if the move is success</returns>
        public static bool MoveFile(string dest, string source)
        {
            // Note that the argument order is dest first, then source. A missing source returns
            // false without logging anything.
            bool success = false;
            
            if (!File.Exists(source))
            {
                return false;
            }
            try
            {
                // Any exception from File.Move is logged at ERROR below and turned into a false
                // result, so callers see no exception.
                File.Move(source, dest);
                success = true;
            }
            catch (Exception e)
            {
                Logger.WriteLine(ILoggingLevel.ERROR,
                    "Rename from {0} to {1} failed with error -> {2}", source, dest, e);

            }
            return success;
        }


        /// <summary>
        /// IsValidFileId
        /// </summary>
        public static bool IsValidFileId(string fileId)
        {
            // A string counts as valid when the Guid constructor accepts it in any of its formats
            // and the result is not Guid.Empty. A null or malformed value is swallowed by the
            // empty catch.
            Guid guid = Guid.Empty;
            try
            {
                guid = new Guid(fileId);
            }
            catch { }
            // A parse failure leaves guid at Guid.Empty, so it takes the same false path as an
            // explicitly empty Guid.
            if (guid == Guid.Empty)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The wildcard also matches names such as id.bak or id.b.x. The filter below keeps only
        /// names that split exactly into id, extension and optional integer step.
        /// </summary>
        public static string[] GetExistingMasterFilePaths(string rootDir, string fileId)
        {
            // enumerate the directory files matching the main pattern
            string[] existing = Directory.GetFiles(rootDir, fileId + "." + MasterFileExtension + "*");
            // filter the results to get just the files that conform to the master file 
            // naming convention - i.e. [id].b, [id].b.1, [id].b.2 etc.
            return existing.Where(path => IsValidMasterPath(path)).ToArray();
        }
        /// <summary>
        /// Overload for filtering that throws away the parsed id and step.
        /// </summary>
        static bool IsValidMasterPath(string path)
        {
            string id = string.Empty;
            int number = 0;

            return IsValidMasterPath(path, out id, out number);
        }

        /// <summary>
        /// Splits the file name on dots, which a GUID id never contains. Two parts must read "id.b"
        /// and three parts "id.b.N" with N an integer. The id must pass IsValidFileId, and the
        /// extension is compared case-insensitively. Example: "id.B.7" with a valid GUID gives
        /// number 7, while "id.b.x" and "id.c" return false.
        /// </summary>
        static bool IsValidMasterPath(string path, out string fileId, out int number)
        {
            number = 0;
            fileId = string.Empty;

            string[] names = Path.GetFileName(path).Split(new char[] { '.' });
            bool isMainPath = false;
            // isMainPath is assigned inside the condition. When the name does not have two parts,
            // isMainPath stays false and the three-part form is tried.
            if ((isMainPath = (names.Length == 2)) || (names.Length == 3))
            {
                if (String.Compare(names[1], MasterFileExtension, true) == 0)
                {
                    if (!IsValidFileId(names[0]))
                    {
                        return false;
                    }
                    fileId = names[0];
                    if (isMainPath)
                    {
                        number = 0;
                    }
                    else if (!int.TryParse(names[2], out number))
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For a valid master path, outputs its id and its own step. allNumbers receives every step
        /// present beside it in the same directory, in ascending order, for example {0,1,3}. A path
        /// that is not a master path returns false and leaves allNumbers null.
        /// </summary>
        public static bool GetIdFromPath(string filePath, out string fileId, out int pathNumber, out int[] allNumbers)
        {
            allNumbers = null;
            if (IsValidMasterPath(filePath, out fileId, out pathNumber))
            {
                // Only the sorted keys are read from this list, and assigning the same key twice
                // is harmless.
                SortedList<int, bool> masterSteps = new SortedList<int, bool>();
                string[] existingFiles = GetExistingMasterFilePaths(Path.GetDirectoryName(filePath), fileId);
                foreach (var fp in existingFiles)
                {
                    string extWithoutDot = GetExtensionWithoutLeadingDot(fp);
                    int step = 0;
                    if (String.Compare(extWithoutDot, MasterFileExtension, true) == 0)
                    {
                        masterSteps[0] = false;
                    }
                    else if (int.TryParse(extWithoutDot, out step))
                    {
                        masterSteps[step] = false;
                    }
                }
                // allNumbers always includes pathNumber when the file itself exists, because the
                // directory scan finds it.
                allNumbers = masterSteps.Keys.ToArray();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the same path that ComposeMasterPath gives for step 0.
        /// </summary>
        public static string GetDefaultMasterPath(string rootDir, string fileId)
        {
            return Path.Combine(rootDir, string.Format("{0}.{1}", fileId, FileUtil.MasterFileExtension));
        }

        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0. Copying starts at each stream's current
        /// position, and neither stream is flushed, rewound or closed.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[4096];
            int bytesRead;

            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }

        #region Helper methods for creating share delete operations

        /// <summary>
        /// Maps FileMode to the CreateFile creation disposition. Append has no matching
        /// disposition, and any value outside the enum throws ArgumentException.
        /// </summary>
        private static uint GetCreationDisposition(FileMode mode)
        {
            switch (mode)
            {
                case FileMode.Append:
                    // Append needs seeking to the end after opening, which a plain disposition
                    // cannot express.
                    throw new NotSupportedException("FileMode.Append is not supported");
                case FileMode.Create:
                    return Win32Import.CREATE_ALWAYS;
                case FileMode.CreateNew:
                    return Win32Import.CREATE_NEW;
                case FileMode.Open:
                    return Win32Import.OPEN_EXISTING;
                case FileMode.OpenOrCreate:
                    return Win32Import.OPEN_ALWAYS;
                case FileMode.Truncate:
                    return Win32Import.TRUNCATE_EXISTING;
                default:
                    throw new ArgumentException("Invalid File Mode");
            }
        }

        /// <summary>
        /// Maps FileAccess to CreateFile generic rights. ReadWrite combines both rights, and any
        /// other value throws ArgumentException.
        /// </summary>
        private static uint GetFileAccess(FileAccess access)
        {
            switch (access)
            {
                case FileAccess.Read:
                    return Win32Import.GENERIC_READ;
                case FileAccess.Write:
                    return Win32Import.GENERIC_WRITE;
                case FileAccess.ReadWrite:
                    return Win32Import.GENERIC_WRITE | Win32Import.GENERIC_READ;
                default:
                    throw new ArgumentException("Invalid file access");
            }
        }
        #endregion
    }
}

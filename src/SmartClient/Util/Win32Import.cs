using System;
using System.Runtime.InteropServices;

namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// The kernel32 calls and constants FileUtil uses for share-delete streams and hard links.
    /// </summary>
    internal static class Win32Import
    {
        public const uint GENERIC_READ = 0x80000000;
        public const uint GENERIC_WRITE = 0x40000000;

        /// <summary>
        /// Lets the file be deleted or renamed while this handle is still open.
        /// </summary>
        public const uint FILE_SHARE_DELETE = 0x00000004;

        /// <summary>
        /// These are the Win32 creation dispositions for CreateFile; the values must not change.
        /// </summary>
        public const uint CREATE_NEW = 1;
        public const uint CREATE_ALWAYS = 2;
        public const uint OPEN_EXISTING = 3;
        public const uint OPEN_ALWAYS = 4;
        public const uint TRUNCATE_EXISTING = 5;

        /// <summary>
        /// CreateFile reports failure with this value (-1), not with a zero handle.
        /// </summary>
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// Field order and sizes must match the native structure, since the call fills it in place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BY_HANDLE_FILE_INFORMATION
        {
            public uint FileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWriteTime;
            public uint VolumeSerialNumber;
            public uint FileSizeHigh;
            public uint FileSizeLow;
            /// <summary>
            /// This counts every hard link to the file, including the one opened.
            /// </summary>
            public uint NumberOfLinks;
            /// <summary>
            /// The high and low index, together with the volume serial, identify one file across
            /// all its hard links.
            /// </summary>
            public uint FileIndexHigh;
            public uint FileIndexLow;
        }

        /// <summary>
        /// SetLastError keeps the error code so Marshal.GetLastWin32Error can read it after a
        /// failed call.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode,
            IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        /// <summary>
        /// The new link name comes first, then the existing file.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateHardLinkW", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CreateHardLink(string fileName, string existingFileName, IntPtr securityAttributes);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetFileInformationByHandle(HandleRef file, out BY_HANDLE_FILE_INFORMATION fileInformation);
    }
}

using System;
using System.IO;
using System.Net;
using System.Xml;

namespace Talrotro.SmartClient.Util
{
    public static class Helpers
    {
        /// <summary>
        /// Folder, under the SmartClient base directory, that holds the pre-compiled application
        /// assemblies the "g dpf" gateway command deletes from.
        /// </summary>
        public const string PrefixPac = "pac";

        /// <summary>
        /// Tells the web service which SmartClient build calls it, by the version of this assembly.
        /// </summary>
        public static void AddClientVersion(WebRequest request)
        {
            request.Headers.Add("X-Talrotro-ClientVersion", typeof(Helpers).Assembly.GetName().Version.ToString());
        }

        /// <summary>
        /// The markup of the node and all its children; for a document, the whole document.
        /// </summary>
        public static string XmlNodeToString(XmlNode node)
        {
            return node.OuterXml;
        }

        /// <summary>
        /// True for a directory that must not be deleted from a command's input: empty text, invalid
        /// path characters, a relative path, or the root of a drive or file system.
        /// </summary>
        public static bool IsBadDirectoryInput(string directory)
        {
            if (string.IsNullOrWhiteSpace(directory) || directory.IndexOfAny(Path.GetInvalidPathChars()) >= 0
                || !Path.IsPathRooted(directory))
            {
                return true;
            }
            string full = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string root = Path.GetPathRoot(full).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(full, root, StringComparison.OrdinalIgnoreCase);
        }
    }
}

/*
 * Carries out diagnostic and maintenance tasks for the gateway. Most of them report back by
 * writing indented UTF-8 XML into memory and passing the text to
 * DeploymentWebServiceEx.WriteGatewayResponse under a GatewayTaskKeys name. ProcessCommand takes
 * strings that start with the Generic prefix and dispatches to one of several jobs: process
 * statistics, NTFS permission logging, a file listing, dump and log upload, or deletion of one
 * directory under the PAC prefix directory. The inventory, application list and version deletion
 * methods are public entry points called directly. The XML reports all follow one order: open the
 * service, write the document, flush, rewind the memory stream, read it back as a string, then
 * send it. A failure on one file inside a listing is logged and leaves a partial File element
 * rather than stopping the report.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Diagnostics;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Text.RegularExpressions;


namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// The GatewayTaskKeys names passed to WriteGatewayResponse come from the private enum at the
    /// end of this class.
    /// </summary>
    public static class GatewayTasks
    {
        // These always have a Space at the end.
        public const string Generic = "g ";
        public const string Repository = "r ";

        /// <summary>
        /// Written as the default namespace on the root element of every XML report, so all child
        /// elements fall within its scope.
        /// </summary>
        private const string DefaultXmlNamespace = "http://talrotro.example/SmartClient/Deployment/2004/07/15";

        /// <summary>
        /// Takes a snapshot of GC, environment and current-process figures as a Stats document and
        /// sends it as SystemProcessStatistics. Each value is turned into text with ToString in the
        /// current culture.
        /// </summary>
        private static void SendSystemProcessStatistics()
        {
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);

            // Using just for exception safety
            using (DeploymentWebServiceEx ws = new DeploymentWebServiceEx())
            {
                xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                xmlTextWriter.WriteStartDocument();
                xmlTextWriter.WriteStartElement("Stats",
                    DefaultXmlNamespace);
                xmlTextWriter.WriteElementString("GetTotalMemory",
                    System.GC.GetTotalMemory(false).ToString());
                xmlTextWriter.WriteElementString("CurrentDirectory",
                    System.Environment.CurrentDirectory);
                xmlTextWriter.WriteElementString("OSVersion",
                    System.Environment.OSVersion.ToString());
                xmlTextWriter.WriteElementString("SystemDirectory",
                    System.Environment.SystemDirectory);
                xmlTextWriter.WriteElementString("dotNETRuntime",
                    System.Environment.Version.ToString());
                xmlTextWriter.WriteElementString("SmartClientVersion",
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                xmlTextWriter.WriteElementString("WorkingSet",
                    System.Environment.WorkingSet.ToString());
                // One Process object supplies all the per-process values and the module list
                // below.
                Process process = Process.GetCurrentProcess();
                xmlTextWriter.WriteElementString("HandleCount",
                    process.HandleCount.ToString());
                xmlTextWriter.WriteElementString("PeakVirtualMemorySize",
                    process.PeakVirtualMemorySize.ToString());
                xmlTextWriter.WriteElementString("PeakWorkingSet",
                    process.PeakWorkingSet.ToString());
                xmlTextWriter.WriteElementString("PeakPagedMemorySize",
                    process.PeakPagedMemorySize.ToString());
                xmlTextWriter.WriteElementString("NonpagedSystemMemorySize",
                    process.NonpagedSystemMemorySize.ToString());
                xmlTextWriter.WriteElementString("PagedMemorySize",
                    process.PagedMemorySize.ToString());
                xmlTextWriter.WriteElementString("PagedSystemMemorySize",
                    process.PagedSystemMemorySize.ToString());
                xmlTextWriter.WriteElementString("WorkingDirectory",
                    process.StartInfo.WorkingDirectory);
                xmlTextWriter.WriteElementString("TotalProcessorTime",
                    process.TotalProcessorTime.ToString());
                xmlTextWriter.WriteElementString("UserProcessorTime",
                    process.UserProcessorTime.ToString());
                xmlTextWriter.WriteElementString("VirtualMemorySize",
                    process.VirtualMemorySize.ToString());
                xmlTextWriter.WriteElementString("PrivateMemorySize",
                    process.PrivateMemorySize.ToString());
                xmlTextWriter.WriteElementString("Responding",
                    process.Responding.ToString());
                xmlTextWriter.WriteElementString("UICulture",
                    Thread.CurrentThread.CurrentUICulture.EnglishName);

                // ProcessModules wraps one Module element per loaded module. Each WriteEndElement
                // closes the element opened most recently, so the two calls after the loop close
                // ProcessModules and then Stats.
                xmlTextWriter.WriteStartElement("ProcessModules");
                foreach (ProcessModule pm in process.Modules)
                {
                    xmlTextWriter.WriteStartElement("Module");
                    xmlTextWriter.WriteElementString("ModuleName",
                        pm.ModuleName);
                    xmlTextWriter.WriteElementString("BaseAddress",
                        pm.BaseAddress.ToString());
                    xmlTextWriter.WriteElementString("FileName",
                        pm.FileName);
                    xmlTextWriter.WriteElementString("FileVersionInfo",
                        pm.FileVersionInfo.ToString());
                    xmlTextWriter.WriteElementString("ModuleMemorySize",
                        pm.ModuleMemorySize.ToString());
                    xmlTextWriter.WriteEndElement();
                }
                xmlTextWriter.WriteEndElement();

                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                // Flush pushes the writer's buffered output into memoryStream; without it, the
                // text read back could be cut short.
                xmlTextWriter.Flush();

                // The stream is rewound because the writer left the position at the end of the
                // document.
                memoryStream.Position = 0;
                // The StreamReader decodes the bytes as UTF-8, which matches the writer's
                // encoding.
                using (StreamReader sr = new StreamReader(memoryStream))
                {
                    String strXML = sr.ReadToEnd();
                    // The enum member name becomes the task key string, here
                    // "SystemProcessStatistics".
                    ws.WriteGatewayResponse(GatewayTaskKeys.SystemProcessStatistics.ToString(), strXML);
                }
                memoryStream.Close();
            }
            xmlTextWriter.Close();
        }

        /// <summary>
        /// Expects appsBaseDirectory to hold one directory per application id, each holding one
        /// directory per version id. Each file directly inside a version directory is reported with
        /// its name, length, last access time in UTC and SHA-1 hash. Subdirectories below a version
        /// directory are not walked.
        /// </summary>
        public static void SendApplicationsInventory(string appsBaseDirectory)
        {
            // Generates an application based inventory of files,
            // with file length, file hash, file last access date

            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);

            // Using just for exception safety
            using (DeploymentWebServiceEx ws = new DeploymentWebServiceEx())
            {
                xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                xmlTextWriter.WriteStartDocument();
                xmlTextWriter.WriteStartElement("AppDiskInventory",
                    DefaultXmlNamespace);

                // DateTime.ToString uses the current culture, so the timestamp format depends on
                // the machine.
                xmlTextWriter.WriteElementString("TimeStamp", DateTime.UtcNow.ToString());

                string[] applicationDirectories = Directory.GetDirectories(appsBaseDirectory);
                foreach (string applicationDirectory in applicationDirectories)
                {
                    xmlTextWriter.WriteStartElement("Application");
                    xmlTextWriter.WriteElementString("ApplicationId",
                        Path.GetFileName(applicationDirectory));
                    string[] versionDirectories = Directory.GetDirectories(applicationDirectory);
                    // One Version element per application holds every VersionId and File child in
                    // sequence, so readers must group files by position. Example: versions 1 and 2
                    // give VersionId 1, then its files, then VersionId 2, then its files.
                    xmlTextWriter.WriteStartElement("Version");
                    foreach (string versionDirectory in versionDirectories)
                    {
                        xmlTextWriter.WriteElementString("VersionId",
                            Path.GetFileName(versionDirectory));
                        string[] files = Directory.GetFiles(versionDirectory);
                        foreach (string file in files)
                        {
                            xmlTextWriter.WriteStartElement("File");

                            // A failure partway through, such as a locked file, is logged. The
                            // File element keeps whatever was already written, for example Name,
                            // Length and LastAccessTime without Hash.
                            try
                            {
                                FileInfo fi = new FileInfo(file);
                                xmlTextWriter.WriteElementString("Name",
                                    fi.Name);
                                xmlTextWriter.WriteElementString("Length",
                                    fi.Length.ToString());
                                xmlTextWriter.WriteElementString("LastAccessTime",
                                    fi.LastAccessTime.ToUniversalTime().ToString());

                                using (SHA1Managed sha = new SHA1Managed())
                                {
                                    using (FileStream fs = File.OpenRead(file))
                                    {
                                        // BitConverter.ToString renders the digest as uppercase
                                        // hex pairs joined by dashes, such as "0A-FF" for two
                                        // bytes.
                                        xmlTextWriter.WriteElementString("Hash",
                                            BitConverter.ToString(sha.ComputeHash(fs)));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The values are logged as one key-value dictionary, so the
                                // failing file, the base directory and the full exception text
                                // stay together in a single entry.
                                IDictionary ht = new ListDictionary();
                                ht["file"] = file;
                                ht["appsBaseDirectory"] = appsBaseDirectory;
                                ht["Exception"] = ex.ToString();
                                Logger.WriteLine(ILoggingLevel.ERROR, ht);
                            }
                            xmlTextWriter.WriteEndElement();
                        }
                    }
                    // This first call closes the shared Version element, and the next one closes
                    // Application.
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                }
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();
                memoryStream.Position = 0;

                using (StreamReader sr = new StreamReader(memoryStream))
                {
                    String strXML = sr.ReadToEnd();
                    ws.WriteGatewayResponse(GatewayTaskKeys.ApplicationsInventory.ToString(), strXML);
                }
                memoryStream.Close();
                xmlTextWriter.Close();
            }
        }

        /// <summary>
        /// Recursively deletes appsBaseDirectory\applicationId\versionNum. Both names are matched
        /// exactly, including case, against the existing directory listing, so only a directory
        /// that already exists can be chosen. It returns after the first matching application
        /// whether or not any version matched.
        /// </summary>
        public static void DeleteApplicationVersion(string appsBaseDirectory, string applicationId, string versionNum)
        {
            string[] applicationDirectories = Directory.GetDirectories(appsBaseDirectory);
            foreach (string applicationDirectory in applicationDirectories)
            {
                // The application and version directories must have exactly the given names.
                if (Path.GetFileName(applicationDirectory) == applicationId)
                {
                    string[] versionDirectories = Directory.GetDirectories(applicationDirectory);
                    foreach (string versionDirectory in versionDirectories)
                    {
                        if (Path.GetFileName(versionDirectory) == versionNum)
                        {
                            // When Helpers.IsBadDirectoryInput rejects the version directory, the
                            // break leads to the return below and nothing is deleted.
                            if (Helpers.IsBadDirectoryInput(versionDirectory))
                            {
                                break;
                            }
                            // The recursive flag removes every file and subdirectory of that
                            // version along with the directory itself.
                            Directory.Delete(versionDirectory, true);
                            return;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the raw text of AppInfo.xml from appsBaseDirectory without parsing it. If the file
        /// is missing, the StreamReader constructor throws before the service is created.
        /// </summary>
        public static void SendApplicationList(string appsBaseDirectory)
           
        {
            string path = Path.Combine(appsBaseDirectory, "AppInfo.xml");
            using (StreamReader sr = new StreamReader(path))
            {
                using (DeploymentWebServiceEx ws = new DeploymentWebServiceEx())
                {
                    string strXML = sr.ReadToEnd();
                    ws.WriteGatewayResponse(GatewayTaskKeys.ApplicationList.ToString(), strXML);
                }
            }
        }



        /// <summary>
        /// Lists only the top-level files of the application base directory, with attributes, size,
        /// UTC times, SHA-1 hash and version-resource text, and sends the result as
        /// SmartClientDirFileList.
        /// </summary>
        private static void SendSmartClientDirFileList()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;

            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);

            // Using just for exception safety
            using (DeploymentWebServiceEx ws = new DeploymentWebServiceEx())
            {
                xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                xmlTextWriter.WriteStartDocument();
                xmlTextWriter.WriteStartElement("SmartClientDirList",
                    DefaultXmlNamespace);

                xmlTextWriter.WriteElementString("TimeStamp", DateTime.UtcNow.ToString());

                string[] files = Directory.GetFiles(dir);
                foreach (string file in files)
                {
                    xmlTextWriter.WriteStartElement("File");

                    try
                    {
                        FileInfo fi = new FileInfo(file);
                        xmlTextWriter.WriteElementString("Name",
                            fi.Name);
                        xmlTextWriter.WriteElementString("Attributes",
                            fi.Attributes.ToString());
                        xmlTextWriter.WriteElementString("Length",
                            fi.Length.ToString());
                        xmlTextWriter.WriteElementString("CreationTime",
                            fi.CreationTimeUtc.ToString());
                        xmlTextWriter.WriteElementString("LastWriteTime",
                            fi.LastWriteTimeUtc.ToString());
                        xmlTextWriter.WriteElementString("LastAccessTime",
                            fi.LastAccessTimeUtc.ToString());

                        using (SHA1Managed sha = new SHA1Managed())
                        {
                            using (FileStream fs = File.OpenRead(file))
                            {
                                xmlTextWriter.WriteElementString("Hash",
                                    BitConverter.ToString(sha.ComputeHash(fs)));
                            }
                        }

                        // Version-info failures are caught and logged separately, so the File
                        // element still keeps the hash and the other values already written.
                        try
                        {
                            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(file);
                            xmlTextWriter.WriteElementString("FileVersionInfo", fvi.ToString());
                        }
                        catch (Exception e)
                        {
                            Logger.LogException(e);
                        }

                    }
                    catch (Exception ex)
                    {
                        IDictionary ht = new ListDictionary();
                        ht["file"] = file;
                        // The base directory is logged under the same appsBaseDirectory key that
                        // the inventory uses, so both tasks share one key name.
                        ht["appsBaseDirectory"] = dir;
                        ht["Exception"] = ex.ToString();
                        Logger.WriteLine(ILoggingLevel.ERROR, ht);
                    }
                    xmlTextWriter.WriteEndElement();
                }
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();
                memoryStream.Position = 0;

                using (StreamReader sr = new StreamReader(memoryStream))
                {
                    String strXML = sr.ReadToEnd();
                    ws.WriteGatewayResponse(GatewayTaskKeys.SmartClientDirFileList.ToString(), strXML);
                }
                memoryStream.Close();
                xmlTextWriter.Close();
            }
        }

        /// <summary>
        /// Embeds every .dmp file in the base directory as Base64 text and every .log file as
        /// escaped text, each inside an element named after the file, and sends the document as
        /// SCMiniDumps.
        /// </summary>
        private static void SendSCMiniDumps()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;

            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);

            // Using just for exception safety
            using (DeploymentWebServiceEx ws = new DeploymentWebServiceEx())
            {
                xmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                xmlTextWriter.WriteStartDocument();
                xmlTextWriter.WriteStartElement("SmartClientMiniDumps",
                    DefaultXmlNamespace);

                xmlTextWriter.WriteElementString("TimeStamp", DateTime.UtcNow.ToString());

                string[] files = Directory.GetFiles(dir, "*.dmp");
                foreach (string file in files)
                {
                    // Each file name is used as the element name, encoded where it is not a valid
                    // XML name ("1.dmp" becomes "_x0031_.dmp"; XmlConvert.DecodeName reverses it).
                    xmlTextWriter.WriteStartElement(XmlConvert.EncodeLocalName(Path.GetFileName(file)));

                    try
                    {
                        using (FileStream fs = File.OpenRead(file))
                        {
                            // ToBase64Transform turns the raw dump bytes into Base64 while
                            // reading, and ReadToEnd holds the whole encoded file in memory.
                            // Base64 text contains no markup characters, which is why WriteRaw can
                            // insert it without escaping.
                            using (CryptoStream cs = new CryptoStream(fs, new ToBase64Transform(), CryptoStreamMode.Read))
                            {
                                using (StreamReader sr = new StreamReader(cs))
                                {
                                    xmlTextWriter.WriteRaw(sr.ReadToEnd());
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IDictionary ht = new ListDictionary();
                        ht["file"] = file;
                        ht["appsBaseDirectory"] = dir;
                        ht["Exception"] = ex.ToString();
                        Logger.WriteLine(ILoggingLevel.ERROR, ht);
                    }
                    xmlTextWriter.WriteEndElement();
                }

                // The files array is reused for the log pass, which writes its elements beside the
                // dump elements under the same root.
                files = Directory.GetFiles(dir, "*.log");
                foreach (string file in files)
                {
                    xmlTextWriter.WriteStartElement(XmlConvert.EncodeLocalName(Path.GetFileName(file)));

                    try
                    {
                        using (FileStream fs = File.OpenRead(file))
                        {
                            using (StreamReader sr = new StreamReader(fs))
                            {
                                // Log text is escaped, so markup characters in the log stay text.
                                xmlTextWriter.WriteString(sr.ReadToEnd());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IDictionary ht = new ListDictionary();
                        ht["file"] = file;
                        ht["appsBaseDirectory"] = dir;
                        ht["Exception"] = ex.ToString();
                        Logger.WriteLine(ILoggingLevel.ERROR, ht);
                    }
                    xmlTextWriter.WriteEndElement();
                }

                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();
                memoryStream.Position = 0;

                using (StreamReader sr = new StreamReader(memoryStream))
                {
                    String strXML = sr.ReadToEnd();
                    ws.WriteGatewayResponse(GatewayTaskKeys.SCMiniDumps.ToString(), strXML);
                }
                memoryStream.Close();
                xmlTextWriter.Close();
            }
        }

        #region GenericCommands
        // Always start with a "g "
        // GatewayTaskKeys enum isn't useful for generic commands.
        public static void ProcessCommand(string command)
        {
            // Removes the two-character Generic prefix by length, without checking what those
            // characters are, then trims. The first three commands match by prefix, so "stats now"
            // runs stats, while scdirfilelist and scminidumps must match exactly.
            command = command.Remove(0, GatewayTasks.Generic.Length);
            command = command.Trim();
            if (command.StartsWith("stats"))
            {
                SendSystemProcessStatistics();
            }
            else if (command.StartsWith("ntfschk"))
            {
                LogRequiredNtfsPermissionsCheck();
            }
            else if (command.StartsWith("dpf"))
            {
                int pos = command.IndexOf(' ');
                if (pos >= -1)
                {
                    command = command.Remove(0, "dpf".Length);
                    command = command.Trim();

                    // The rest of the command must be exactly two tokens separated by whitespace,
                    // with no spaces inside either token; anything else is ignored without
                    // logging. Example: "dpf AsmA 1.0" gives asmname AsmA and fullname 1.0.
                    Regex regex = new Regex(@"^(?'asmname'\S+)\s+(?'fullname'\S+)$");
                    Match match = regex.Match(command);
                    if (match.Success)
                    {
                        string asmName = match.Groups["asmname"].Value;
                        string fullName = match.Groups["fullname"].Value;
                        // The two tokens build BaseDirectory\PrefixPac\asmname\fullname.
                        // GetFullPath then collapses any ".." segments, so the containment check
                        // below sees the real target.
                        string combined = System.IO.Path.Combine(asmName, fullName);
                        combined = System.IO.Path.Combine(Helpers.PrefixPac, combined);
                        string fullDir = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, combined));
                        string pacDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Helpers.PrefixPac);

                        // The delete runs only when the resolved directory lies strictly inside
                        // the PAC directory and IsBadDirectoryInput does not reject it. A
                        // directory that does not exist makes Directory.Delete throw to the
                        // caller.
                        if (IsUnderDirectory(fullDir, pacDir) && !Helpers.IsBadDirectoryInput(fullDir))
                        {
                            Directory.Delete(fullDir, true);
                        }
                    }
                }
            }
            else if (command == "scdirfilelist")
            {
                SendSmartClientDirFileList();
            }
            else if (command == "scminidumps")
            {
                SendSCMiniDumps();
            }
            else
            {
                // Unknown commands are only logged at INFO; nothing is sent back to the gateway.
                Logger.WriteLine(ILoggingLevel.INFO, String.Format("Unknown Generic Gateway Command: {0}",
                    command));
            }
        }

        /// <summary>
        /// Normalises baseDir to a full path ending in exactly one separator, then requires path to
        /// start with it, ignoring case, and to be longer than it. Example: base C:\app\pac becomes
        /// C:\app\pac\. C:\app\pac\x passes, while C:\app\pac itself and C:\app\pacx both fail.
        /// </summary>
        private static bool IsUnderDirectory(string path, string baseDir)
        {
            string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.Length > fullBase.Length
                && fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Logs the owner and access rules for three directories: the one named by the
        /// BB_FrameworkDir environment variable, the base directory and the temp directory. An
        /// unset variable passes null, which Directory.Exists reports as missing.
        /// </summary>
        private static void LogRequiredNtfsPermissionsCheck()
        {
            LogDirPermissions(Environment.GetEnvironmentVariable("BB_FrameworkDir"));
            LogDirPermissions(AppDomain.CurrentDomain.BaseDirectory);
            LogDirPermissions(Path.GetTempPath());
        }

        /// <summary>
        /// Builds one multi-line INFO entry: the directory, then its owner, then one "identity :
        /// rights" line per rule, with explicit and inherited rules both included.
        /// </summary>
        private static void LogDirPermissions(string dir)
        {
            if (!Directory.Exists(dir))
            {
                Logger.WriteLine(ILoggingLevel.ERROR,
                    string.Format("Specified directory is not valid: {0}", dir));
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("ACLs for directory: {0}\n", dir);

            // This call sits outside the try blocks, so a failure to read the security descriptor
            // propagates to the caller.
            System.Security.AccessControl.DirectorySecurity ds = Directory.GetAccessControl(dir);
            try
            {
                // The owner is first translated to an account name, and the catch below falls back
                // to the raw SID string.
                sb.AppendFormat("Owner: {0}\n", ds.GetOwner(typeof(System.Security.Principal.NTAccount)).Value);
            }
            catch (Exception)
            {
                // Can happen if the current user is not admin and running under
                // AccountDomain\Administrator rights, because Administrator
                // doesn't have rights to get NT Account from the account domain SID and account RID.
                sb.AppendFormat("Owner: {0}\n", ds.GetOwner(typeof(System.Security.Principal.SecurityIdentifier)).Value);
            }

            // Rules are fetched as SIDs and translated one by one. A SID that cannot be translated
            // then falls back to its own value without losing the other rules.
            System.Security.AccessControl.AuthorizationRuleCollection rules =
                ds.GetAccessRules(true, true, typeof(System.Security.Principal.SecurityIdentifier));
            foreach (System.Security.AccessControl.FileSystemAccessRule rule in rules)
            {
                try
                {
                    sb.AppendFormat("{0} : {1}\n",
                        rule.IdentityReference.Translate(typeof(System.Security.Principal.NTAccount)),
                        rule.FileSystemRights);
                }
                catch (Exception)
                {
                    // Can happen if running under AccountDomain\Administrator, because
                    // Administrator doesn't have rights on the identities from the account domain in the SID:
                    sb.AppendFormat("{0} : {1}\n", rule.IdentityReference.Value, rule.FileSystemRights);
                }
            }

            // Everything is written as one log entry, so the owner and rules for a directory stay
            // together.
            Logger.WriteLine(ILoggingLevel.INFO, sb.ToString());
        }
        #endregion

        /// <summary>
        /// Member names are sent as task keys through ToString, so renaming a member changes the
        /// key the gateway receives.
        /// </summary>
        private enum GatewayTaskKeys
        {
            SystemProcessStatistics,
            ApplicationsInventory,
            ApplicationList,
            SmartClientDirFileList,
            SCMiniDumps,
        }
    }
}

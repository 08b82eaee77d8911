/*
 * Appends timestamped trace lines to a named log file under the temp folder, with one shared
 * writer per file name obtained through GetInstance. Record and each writer's own timer both feed
 * AddLogEntry, which hands the line to WriteLog. WriteLog takes a named mutex, queues the line,
 * and lets PrepareStream open the file and, once it passes MaxFileSize, cut it down to its last
 * TailSizeToCopy bytes, before writing every queued line and closing the stream again. Lines that
 * hit an IO error stay queued for the next write. TraceFormatUtil builds the timestamp, the GMT
 * marker and multi-line entry strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;

namespace Talrotro.SmartClient.Util
{
#pragma warning disable 618
    [SecuritySafeCritical]
    public sealed class TraceFileWriter : IDisposable
    {
        #region Static (and event) members

        // the default size of the file (1 MB)
        public static long MaxFileSize { get; private set; }
        // how much do we preserve
        public static long TailSizeToCopy { get; private set; }
        // how often do we dump GMT timestamps
        public static TimeSpan GmtMarkerUpdateInterval { get; private set; }


        private static event TimerCallback GmtEvent;


        static TraceFileWriter()
        {
            MaxFileSize = 1024*1024;
            TailSizeToCopy = MaxFileSize/16; // 64K
            GmtMarkerUpdateInterval = new TimeSpan(0, 30, 0); // Half an hour.
        }

        /// <summary>
        /// Registry of writers keyed by file name, guarded by SyncRoot; Dispose removes an entry
        /// and GetInstance replaces a disposed one.
        /// </summary>
        private static readonly Dictionary<string, TraceFileWriter> Instances
            = new Dictionary<string, TraceFileWriter>();

        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Returns the live writer for the name, or creates and registers a new one when none is
        /// stored or the stored one is disposed, so callers can keep calling it after a Dispose
        /// elsewhere.
        /// </summary>
        public static TraceFileWriter GetInstance(string fileName)
        {
            lock (SyncRoot) // Better safe than sorry...
            {
                if (Instances.ContainsKey(fileName))
                {
                    TraceFileWriter writer = Instances[fileName];
                    if (!writer._disposed)
                        return writer;
                }
                var newWriter = new TraceFileWriter(fileName);
                Instances[fileName] = newWriter;
                return newWriter;
            }
        }

        #endregion

        public readonly string FileName;

        private const int MsgQueueSize = 1024;

        private readonly System.IO.FileInfo     _logFile;
        private readonly Mutex                  _logMutex;
        private readonly Timer                  _logTimer;
        /// <summary>
        /// Pending lines; a successful write empties it, so it only builds up while writes keep
        /// failing.
        /// </summary>
        private readonly Queue<string>          _msgQueue = new Queue<string>(MsgQueueSize);

        private FileStream                      _logStream;
        /// <summary>
        /// Set only by Dispose; AddLogEntry checks it to send entries away from a disposed writer.
        /// </summary>
        private bool                            _disposed;

        private TraceFileWriter(string fileName)
        {
            FileName = fileName;

            // The file is the temp folder plus "\Talrotro\Log\"; PrepareStream creates that folder
            // when it is missing.
            _logFile = new System.IO.FileInfo( Path.GetTempPath() + "\\Talrotro\\Log\\" + FileName);
            // The static event keeps a reference to this writer until Dispose unsubscribes it.
            GmtEvent += AddGmtMarkerEntry;
            // A named mutex rather than a lock, so any writer in any process that opens the same
            // name waits on it before touching the file.
            _logMutex = new Mutex(false, FileName);
            // The writer's own timer writes the GMT markers to this file alone: a zero due time
            // writes one right away, then once every interval.
            _logTimer = new Timer(AddGmtMarkerEntry, null, new TimeSpan(0, 0, 0, 0), GmtMarkerUpdateInterval);
        }

        #region public Methods
        public void Record(string message, ILoggingLevel level)
        {
            Record(message, level.ToString());
        }

        /// <summary>
        /// The line is the local timestamp, then the message, then the GMT marker, for example
        /// "MM-dd HH:mm:ss.fff ready [LCL:n] [GMT:n]" for a message "ready".
        /// </summary>
        public void Record(string message, string level)
        {
            level = level.Trim();

            DateTime now = DateTime.Now;
            StringBuilder logEntry = TraceFormatUtil.FormatTimeStamp(now);
            StringBuilder gmtMarker = TraceFormatUtil.FormatGmtMarker(now);

            AddLogEntry(logEntry.Append(message).Append(gmtMarker).ToString());
        }

        public void Dispose()
        {
            lock (SyncRoot)
            {
                // The stream is released under the log mutex, as WriteLog uses it, so a batch
                // being written on another thread is not cut off.
                bool hasLock;
                try
                {
                    // Waits at most two seconds; if the mutex is not obtained the stream is not
                    // disposed here, but the writer is still marked disposed below.
                    hasLock = _logMutex.WaitOne(2000, false);
                }
                catch (AbandonedMutexException)
                {
                    // A mutex left by a thread or process that ended without releasing it now
                    // belongs to this thread, so it counts as acquired.
                    hasLock = true;
                }
                if (hasLock)
                {
                    if (_logStream != null)
                    {
                        _logStream.Dispose();
                        _logStream = null;
                    }
                    _logMutex.ReleaseMutex();
                }

                // Both marker sources are stopped before the writer leaves the registry, so a
                // later GetInstance call builds a fresh writer instead of returning this one.
                GmtEvent -= AddGmtMarkerEntry;
                _logTimer.Dispose();
                _disposed = true;
                Instances.Remove(FileName);
            }
        }

        #endregion
        #region private Methods

        /// <summary>
        /// Called by PrepareStream once the file has passed MaxFileSize; keeps only the last
        /// TailSizeToCopy bytes. For a 1,200,000-byte file, offset = 1,200,000 − 65,536 =
        /// 1,134,464, so 65,536 bytes are read from there. A file at or under the tail size is left
        /// as is, and a missing file is created empty.
        /// </summary>
        private void ValidateAndPrepareLog()
        {
            if (_logStream != null)
            {
                _logStream.Dispose();
                _logStream = null;
            }

            _logFile.Refresh();
            if (_logFile.Exists)
            {
                long offset = Math.Max(0, _logFile.Length - TailSizeToCopy);
                long actualTailSize = _logFile.Length - offset;
                if (offset != 0)
                {
                    System.IO.FileInfo offsetFile =
                        new System.IO.FileInfo(Path.GetTempFileName());
                    using (System.IO.FileStream input = _logFile.OpenRead())
                    using (StreamReader reader = new StreamReader(input))
                    using (StreamWriter writer = new StreamWriter(offsetFile.FullName))
                    {
                        input.Position = offset;
                        // The offset usually lands mid-line, so the partial first line is skipped
                        // and the kept text begins at a whole line.
                        reader.ReadLine();
                        writer.Write(reader.ReadToEnd());
                    }
                    // The tail goes to a temp file first, which File.Replace then swaps in for the
                    // log with no backup kept.
                    System.IO.File.Replace(offsetFile.FullName,
                        _logFile.FullName, null);
                    _logFile.Refresh();
                }
            }
            else
            {
                using (FileStream fs = _logFile.Create())
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Timer callback; writes a standalone GmtMessage line with timestamp and marker through
        /// the same path that Record uses.
        /// </summary>
        private void AddGmtMarkerEntry(object state)
        {
            DateTime now = DateTime.Now;

            StringBuilder logEntry = TraceFormatUtil.FormatGmtMarkerMessage(now);
            AddLogEntry(logEntry.ToString());
        }

        /// <summary>
        /// An entry that reaches a disposed writer, for example from its timer racing Dispose, goes
        /// to the current writer for the same file, which GetInstance creates if needed.
        /// </summary>
        private void AddLogEntry(string logEntry)
        {
            if (_disposed)
            {
                GetInstance(FileName).AddLogEntry(logEntry);
                return;
            }

            WriteLog(logEntry);
        }

        private void WriteLog(string logEntry)
        {
            bool hasLock = false;
            try
            {
                try
                {
                    hasLock = _logMutex.WaitOne(2000, false);
                    // On a two-second timeout the entry is dropped without being queued, and
                    // nothing is written.
                    if ( !hasLock ) {
                        return;
                    }
                }
                catch (AbandonedMutexException)
                {
                    // abandoned mutex counts as a lock
                    hasLock = true;
                }

                // LF and CR become "%10" and "%13" so every entry stays on one line of the file.
                logEntry = logEntry.Replace("\n", "%10").Replace("\r", "%13").Trim();
                AddMsgToBuffer(logEntry);
                try
                {
                    PrepareStream();
                    _logStream.Seek(0, SeekOrigin.End);
                    var logWriter = new StreamWriter(_logStream);
                    // Peek comes before Dequeue so a message whose WriteLine throws stays queued
                    // and is tried again with the next entry.
                    while (_msgQueue.Count > 0)
                    {
                        string message = _msgQueue.Peek();
                        logWriter.WriteLine(message);
                        _msgQueue.Dequeue();
                    }
                    logWriter.Flush();
                    // Closing after every batch keeps the file closed between writes, so
                    // PrepareStream reopens it and checks its size each time.
                    _logStream.Close();
                    _logStream = null;
                }
                catch (System.IO.IOException)
                {
                    //Failed to write the logs and ignore.
                }
            }
            finally
            {
                if (hasLock)
                {
                    _logMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Opens the file for appending when no stream is held, sharing it with other readers and
        /// writers. When its length is over MaxFileSize it closes the stream, trims the file with
        /// ValidateAndPrepareLog and reopens it.
        /// </summary>
        private void PrepareStream()
        {
            if (_logStream == null)
            {
                _logFile.Directory.Create();
                _logStream = new FileStream(_logFile.FullName, FileMode.Append, FileAccess.Write,
                    FileShare.Read | FileShare.Write | FileShare.Delete);
            }

            // Shrink log file if it becomes too big
            if (MaxFileSize < _logStream.Length)
            {
                _logStream.Close();
                _logStream = null;
                ValidateAndPrepareLog();
            }

            if (_logStream == null)
            {
                _logStream = new FileStream(_logFile.FullName, FileMode.Append, FileAccess.Write,
                    FileShare.ReadWrite);
            }
        }

        private static void InvokeGmtEvent(object state)
        {
            TimerCallback temporaryEvent = GmtEvent;
            if (temporaryEvent != null)
            {
                temporaryEvent.Invoke(state);
            }
        }

        /// <summary>
        /// Drops the oldest entries while more than MsgQueueSize are held, then adds the new one,
        /// so the queue stays near 1,024 lines while writes keep failing.
        /// </summary>
        private void AddMsgToBuffer(string msg)
        {
            while (_msgQueue.Count > MsgQueueSize && _msgQueue.Count > 0)
            {
                _msgQueue.Dequeue();
            }
            _msgQueue.Enqueue(msg);
        }

        #endregion
    }

    public static class TraceFormatUtil
    {
        // 621355968000000000 tics are the tics between Jan.1.0000
        // and Jan.1.1970.  Dividing tics by 10,000,000 gives you seconds
        // from the epoch.
        public const string GmtMessage = "GMT Notification!";

        /// <summary>
        /// Seconds since the Unix epoch, taken from the UTC form of the time; 10 seconds after the
        /// epoch is 100,000,000 ticks / 10,000,000 = 10, giving " [LCL:10] [GMT:10] ". Both fields
        /// take the same value.
        /// </summary>
        public static StringBuilder FormatGmtMarker(DateTime timeStamp)
        {
            var sb = new StringBuilder(500);
            long gmtSeconds = (timeStamp.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L;

            sb.AppendFormat(" [LCL:{0}] [GMT:{0}] ", gmtSeconds);
            return sb;
        }

        /// <summary>
        /// Local time as given, month-day and time to the millisecond, followed by a space; no year
        /// is written.
        /// </summary>
        public static StringBuilder FormatTimeStamp(DateTime timeStamp)
        {
            var sb = new StringBuilder(500);
            sb.AppendFormat("{0:MM-dd HH:mm:ss.fff} ", timeStamp);
            return sb;
        }

        /// <summary>
        /// Timestamp, then GmtMessage, then the GMT marker, all on one line.
        /// </summary>
        public static StringBuilder FormatGmtMarkerMessage(DateTime timeStamp)
        {
            StringBuilder entry = FormatTimeStamp(timeStamp);
            StringBuilder gmtMarker = FormatGmtMarker(timeStamp);

            return entry.Append(GmtMessage).Append(gmtMarker);
        }

        /// <summary>
        /// Builds a multi-line block: the level label, the AppDomain base directory, config file,
        /// private bin path and friendly name, the thread id and name, and one "key: value" line
        /// per entry of extra when it is not null. The message comes last, formatted into format
        /// with the invariant culture, so it only appears if format holds {0}.
        /// </summary>
        public static StringBuilder FormatEntry(string levelLabel, System.Collections.IDictionary extra, string format, string message)
        {
            var sb = new StringBuilder(500);
            sb.AppendFormat("[{0}]{1}",
                levelLabel, Environment.NewLine);
            sb.AppendFormat("AppDomain.BaseDirectory: {0}{1}",
                AppDomain.CurrentDomain.BaseDirectory, Environment.NewLine);
            sb.AppendFormat("AppDomain.ConfigurationFile: {0}{1}",
                AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Environment.NewLine);
            sb.AppendFormat("AppDomain.PrivateBinPath: {0}{1}",
                AppDomain.CurrentDomain.SetupInformation.PrivateBinPath, Environment.NewLine);
            sb.AppendFormat("AppDomain.FriendlyName: {0}{1}",
                AppDomain.CurrentDomain.FriendlyName, Environment.NewLine);
            sb.AppendFormat("Thread.Name: {0} {1}{2}",
                System.Threading.Thread.CurrentThread.ManagedThreadId,
                System.Threading.Thread.CurrentThread.Name, Environment.NewLine);

            if (extra != null)
            {
                foreach (System.Collections.DictionaryEntry kvp in extra)
                {
                    sb.AppendFormat("{0}: {1}{2}", kvp.Key, kvp.Value, Environment.NewLine);
                }
            }

            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, format, message);
            return sb;
        }
    }
#pragma warning restore 618
}

/*
 * Checks SmartClient logging end to end: entries are written through Logger, JaltetraStopwatch,
 * ApplicationTraceListener and TraceFileWriter, and the files are read back from the shared log
 * folder. Each entry is found by a fresh GUID marker, so text left by other tests or earlier runs
 * cannot satisfy an assertion. The class runs in the shared-state collection because log levels
 * set through ConfigSettings, and the log folder itself, are process-wide. Several tests call
 * ConfigSettings.Initialize first, so level filtering starts from the same settings every time.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using Talrotro.SmartClient.Util;
using Xunit;

namespace Talrotro.Tests
{
    [Collection(SmartClientStateCollection.Name)]
    public class SmartClientLoggingTests
    {
        internal static string ReadLog(string fileName)
        {
            string path = Path.Combine(SmartClientLogFolder.Path, fileName);
            if (!File.Exists(path))
            {
                // A missing file reads as empty text, so DoesNotContain checks still pass and
                // Contains checks fail with a plain message.
                return "";
            }
            // FileShare.ReadWrite and FileShare.Delete let this open a log that a writer still
            // holds, without getting in its way.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void Logger_WritesEntryToStartupLog_OnOneLineWithLevelAndExtras()
        {
            string marker = Guid.NewGuid().ToString("N");
            // A format call with two arguments, then a dictionary entry. The log should show the
            // level tag, the formatted text followed by an [LCL: part, and each dictionary pair as
            // key: value.
            Logger.WriteLine(ILoggingLevel.WARN, "entry {0} {1}", marker, 42);
            var extra = new ListDictionary { ["file"] = marker + ".dat" };
            Logger.WriteLine(ILoggingLevel.ERROR, extra);

            string log = ReadLog("ixteliostartup.log");
            Assert.Contains("[WARN]%10", log);
            Assert.Contains("entry " + marker + " 42 [LCL:", log);
            Assert.Contains("file: " + marker + ".dat", log);
            // Every line holding the marker, from either call, must also carry the app domain
            // name. That is how the test checks that each entry stays on one line.
            foreach (string line in log.Split('\n'))
            {
                if (line.Contains(marker))
                {
                    Assert.Contains("AppDomain.FriendlyName: ", line);
                }
            }
        }

        [Fact]
        public void Logger_CreatesTheLogFolderInAFreshTempFolder()
        {
            string talrotro = Path.GetDirectoryName(SmartClientLogFolder.Path);
            // Deletes the parent of the log folder, so the logger has to recreate both levels
            // before it can write.
            if (Directory.Exists(talrotro)) Directory.Delete(talrotro, true);
            string marker = Guid.NewGuid().ToString("N");
            Logger.WriteLine(ILoggingLevel.ERROR, "quota {0}", marker);
            Assert.True(Directory.Exists(SmartClientLogFolder.Path));
            Assert.Contains("quota " + marker, ReadLog("ixteliostartup.log"));
        }

        [Fact]
        public void JaltetraStopwatch_LogsHowLongItsBlockTook()
        {
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, SmartClientTestDomains.UserTerminalProperties());
            string marker = Guid.NewGuid().ToString("N");
            JaltetraStopwatch watch;
            // The using block disposes the stopwatch when it ends, and watch stays readable
            // afterwards for the checks.
            using (watch = JaltetraStopwatch.StartNew(marker))
            {
                System.Threading.Thread.Sleep(30);
            }
            // The 30 ms sleep sets the lower bound; ten seconds only guards against a stuck clock.
            Assert.InRange(watch.ElapsedMilliseconds, 30, 10000);
            // The logged figure must equal ElapsedMilliseconds read after disposal, so the value
            // cannot keep changing once the block has ended.
            Assert.Contains(marker + " took: " + watch.ElapsedMilliseconds + "ms.", ReadLog("ixteliostartup.log"));
        }

        [Fact]
        public void Logger_DropsEntriesBelowConfiguredLevel_DebugTraceFeatureLetsThemThrough()
        {
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, SmartClientTestDomains.UserTerminalProperties());
            string debug = Guid.NewGuid().ToString("N"), info = Guid.NewGuid().ToString("N");
            Logger.WriteLine(ILoggingLevel.DEBUG, debug);
            Logger.WriteLine(ILoggingLevel.INFO, info);
            // With freshly initialized settings, DEBUG entries are filtered out and INFO entries
            // are written.
            Assert.DoesNotContain(debug, ReadLog("ixteliostartup.log"));
            Assert.Contains(info, ReadLog("ixteliostartup.log"));

            // At ERROR level, WARN entries are dropped but DASH entries still appear.
            ConfigSettings.Instance.LogLevel = (int)ILoggingLevel.ERROR;
            string warn = Guid.NewGuid().ToString("N"), dash = Guid.NewGuid().ToString("N");
            Logger.WriteLine(ILoggingLevel.WARN, warn);
            Logger.WriteLine(ILoggingLevel.DASH, dash);
            Assert.DoesNotContain(warn, ReadLog("ixteliostartup.log"));
            Assert.Contains(dash, ReadLog("ixteliostartup.log"));

            var features = new System.Collections.Generic.Dictionary<string, string> { [ScFeatures.ENABLE_DEBUG_TRACE] = "true" };
            ConfigSettings.Instance.UpdateFeatureSet(new FeatureSet("u", "d", "a", "c", "h", "t", features));
            debug = Guid.NewGuid().ToString("N");
            // With the debug-trace feature on, DEBUG entries appear even though LogLevel was just
            // set to ERROR.
            Logger.WriteLine(ILoggingLevel.DEBUG, debug);
            Assert.Contains(debug, ReadLog("ixteliostartup.log"));
        }

        [Fact]
        public void ApplicationTraceListener_WritesTraceCategoriesToTheSourceLog()
        {
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE, SmartClientTestDomains.UserTerminalProperties());
            string source = "test" + Guid.NewGuid().ToString("N");
            string logFile = "app_" + source + ".log";
            // The source name selects the file app_<source>.log, and a random source keeps that
            // file unique to this run.
            var listener = new ApplicationTraceListener(source);
            Trace.Listeners.Add(listener);
            try
            {
                // The trace category decides the level: the padded, lowercase " warn " is tagged
                // WARN and DASH.3 becomes DASH. The braces in the message check that it is not
                // treated as a format string.
                Trace.WriteLine("disk {full}", " warn ");
                Trace.WriteLine("dashboard", "DASH.3");
                // Write has no category, and it is the only call that can produce the [INFO] tag
                // checked below.
                Trace.Write("plain");
                // A listener built without a source must write to neither this source's log nor
                // the startup log.
                new ApplicationTraceListener().WriteLine("no source", "ERROR");
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            string log = ReadLog(logFile);
            Assert.Contains("[WARN]%10", log);
            Assert.Contains("disk {full} [LCL:", log);
            Assert.Contains("[DASH]%10", log);
            Assert.Contains("[INFO]%10", log);
            Assert.Contains("plain", log);
            Assert.DoesNotContain("no source", log);
            Assert.DoesNotContain("no source", ReadLog("ixteliostartup.log"));

            // Disposes the writer for this file name before the file is deleted.
            TraceFileWriter.GetInstance(logFile).Dispose();
            File.Delete(Path.Combine(SmartClientLogFolder.Path, logFile));
        }

        [Fact]
        public void TraceFileWriter_ShrinksAnOversizedLogToItsTail()
        {
            string fileName = "shrink" + Guid.NewGuid().ToString("N") + ".log";
            string path = Path.Combine(SmartClientLogFolder.Path, fileName);
            Directory.CreateDirectory(SmartClientLogFolder.Path);
            using (var writer = new StreamWriter(path))
            {
                writer.WriteLine("first line");
                // A filler of exactly MaxFileSize characters pushes the file past the limit, with
                // one short line before it and one after.
                writer.Write(new string('x', (int)TraceFileWriter.MaxFileSize));
                writer.WriteLine();
                writer.WriteLine("kept line");
            }

            TraceFileWriter log = TraceFileWriter.GetInstance(fileName);
            try
            {
                // The first Record on the oversized file is expected to cut it down to its tail,
                // dropping the first line and keeping the last.
                log.Record("after shrink", ILoggingLevel.INFO);
                string text = ReadLog(fileName);
                // The extra 4096 bytes above TailSizeToCopy leave room for the new entry.
                Assert.True(new FileInfo(path).Length <= TraceFileWriter.TailSizeToCopy + 4096);
                Assert.DoesNotContain("first line", text);
                Assert.Contains("kept line", text);
                Assert.Contains("after shrink", text);
            }
            finally
            {
                log.Dispose();
                File.Delete(path);
            }
        }

        [Fact]
        public void TraceFileWriter_DisposeLetsTheBatchBeingWrittenFinish()
        {
            string fileName = "dispose" + Guid.NewGuid().ToString("N") + ".log";
            var file = new FileInfo(Path.Combine(SmartClientLogFolder.Path, fileName));
            TraceFileWriter log = TraceFileWriter.GetInstance(fileName);
            Exception error = null;
            var writing = new System.Threading.Thread(() =>
            {
                // 1 << 25 is 33,554,432 characters, enough that the write is still running when
                // Dispose is called.
                try { log.Record(new string('x', 1 << 25), ILoggingLevel.INFO); }
                catch (Exception e) { error = e; }
            });
            writing.Start();
            // Waits until more than 1 << 20 bytes (1 MiB) are on disk, so Dispose lands while the
            // batch is being written.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => { file.Refresh(); return file.Exists && file.Length > 1 << 20; }, 10000));
            log.Dispose();
            // Join waits for Record to return on the writer thread; any exception it threw is kept
            // in error.
            writing.Join();
            file.Refresh();
            long written = file.Length;
            file.Delete();
            Assert.Null(error);
            // More than 1 << 25 bytes means the whole entry, plus its prefix, reached the file
            // instead of stopping at Dispose.
            Assert.True(written > 1 << 25, "the entry was cut off at " + written);
        }
    }
}

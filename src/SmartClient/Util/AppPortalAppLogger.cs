using System;

namespace Talrotro.SmartClient.Util
{
    public class AppPortalAppLogger : IManagedLogger
    {
        public AppPortalAppLogger()
        {
        }

        /// <summary>
        /// An empty source is dropped, because the file name is built from it and every source-less
        /// entry would otherwise share one file.
        /// </summary>
        public void LogEntry(ILoggingCategory category, ILoggingLevel level, string message, string source)
        {
            // For simplicity, we're not using the category at all.
            // The assumption is that App Portal probably won't require the
            // logging category for now as that's infra level - we're interested
            // in log level and the source here...

            // Do not log if the source is empty. If we go on at this point,
            // we'll get weird logging - from multiple sources.
            if (String.IsNullOrEmpty(source))
                return;

            // One writer per file name, e.g. source "Foo" writes to "app_Foo.log".
            TraceFileWriter f = TraceFileWriter.GetInstance(GetLogFileName(source));
            f.Record(message, level);
        }

        private static string GetLogFileName(string source)
        {
            return "app_" + source + ".log";
        }
    }
}

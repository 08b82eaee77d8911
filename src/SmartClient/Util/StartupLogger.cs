using System;

namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// Sends the Default category to the startup trace file and drops every other category.
    /// </summary>
    public class StartupLogger : IManagedLogger
    {
        public void LogEntry(ILoggingCategory category, ILoggingLevel level,
            string message, string source)
        {
            // Only logs the Default category
            if (category != ILoggingCategory.Infrastructure)
                return;

            try
            {
                // The writer is fetched again on each entry, so a disposed writer is replaced by a
                // fresh one for the same file.
                TraceFileWriter traceWriter = TraceFileWriter.GetInstance("ixteliostartup.log");
                traceWriter.Record(message, level);
            }
            catch (Exception)
            {
                // eat exception which will be logged using another log
            }
        }
    }
}

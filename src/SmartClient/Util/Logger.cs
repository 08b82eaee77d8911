using System;
using System.Collections;
using System.Globalization;

namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// Formats each entry with TraceFormatUtil.FormatEntry and hands it to every managed logger:
    /// StartupLogger keeps the Infrastructure category, AppPortalAppLogger the entries that name a
    /// source.
    /// </summary>
    public static class Logger
    {
        private static readonly IManagedLogger[] Loggers = { new StartupLogger(), new AppPortalAppLogger() };

        public static void WriteLine(ILoggingLevel level, string message)
        {
            WriteLine(null, ILoggingCategory.Infrastructure, level, null, true, "{0}", message);
        }

        public static void WriteLine(ILoggingLevel level, string format, params object[] args)
        {
            WriteLine(level, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Each key and value of the dictionary is written on its own line.
        /// </summary>
        public static void WriteLine(ILoggingLevel level, IDictionary extra)
        {
            WriteLine(null, ILoggingCategory.Infrastructure, level, extra, true, "{0}", string.Empty);
        }

        public static void LogException(Exception e)
        {
            WriteLine(ILoggingLevel.ERROR, e.ToString());
        }

        /// <summary>
        /// With checkLevel set, an entry whose level is below ConfigSettings.LogLevel is dropped once
        /// the settings are initialized (lower is more verbose). The format must hold "{0}", which
        /// takes the message.
        /// </summary>
        public static void WriteLine(string source, ILoggingCategory category, ILoggingLevel level, IDictionary extra,
            bool checkLevel, string format, string message)
        {
            if (checkLevel && ConfigSettings.IsInitialized && (long)level < ConfigSettings.Instance.LogLevel)
            {
                return;
            }

            try
            {
                string entry = TraceFormatUtil.FormatEntry(level.ToString(), extra, format, message).ToString();
                foreach (IManagedLogger logger in Loggers)
                {
                    logger.LogEntry(category, level, entry, source);
                }
            }
            catch (Exception)
            {
                // a failed log write must not fail the caller
            }
        }
    }
}

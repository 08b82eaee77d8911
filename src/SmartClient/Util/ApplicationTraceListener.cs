using System;
using System.Diagnostics;

namespace Talrotro.SmartClient.Util
{
    public sealed class ApplicationTraceListener : TraceListener
    {
        // Source of the collected log.  Will be the key to determine
        // the logging filepath etc.
        private string _logSource;

        /// <summary>
        /// A null or empty source leaves the default name, and AppPortalAppLogger later drops
        /// entries that have no source.
        /// </summary>
        public ApplicationTraceListener(string logSource = null)
        {
            _logSource = logSource;

            if (!string.IsNullOrEmpty(_logSource))
            {
                // Maybe do more fine-grained with the listener later,
                // just for now, make sure we can distinguish this
                // listener from the other one used in psip.
                this.Name = "AppPortalAppTraceListener";
            }
        }

        /// <summary>
        /// Writes to the appropriate log.
        /// </summary>
        /// <param name="message">The string to write. May be null.</param>
        public override void Write(string message)
        {
            WriteLine(message);
        }

        /// <summary>
        /// Writes to the appropriate log. A trailing new line is included.
        /// </summary>
        /// <param name="message">The message to write to.  May be null.</param>
        public override void WriteLine(string message)
        {
            WriteLine(message, "");
        }

        public override void WriteLine(string message, string category)
        {
            ILoggingLevel level = ILoggingLevel.INFO;
            ILoggingCategory lc = ILoggingCategory.Application;

            // Category is matched case-insensitively after trimming; an unknown or empty category
            // logs at INFO under Application.
            category = (category ?? "").Trim();

            // The trace call site has apparently specified a logging
            // level / category
            if (category.Equals("ERROR", StringComparison.OrdinalIgnoreCase))
            {
                level = ILoggingLevel.ERROR;
            }
            else if (category.Equals("INFO", StringComparison.OrdinalIgnoreCase))
            {
                level = ILoggingLevel.INFO;
            }
            else if (category.Equals("WARN", StringComparison.OrdinalIgnoreCase))
            {
                level = ILoggingLevel.WARN;
            }
            else if (category.StartsWith("DASH", StringComparison.OrdinalIgnoreCase) ||
                     category.StartsWith("DDSH", StringComparison.OrdinalIgnoreCase))
            {
                // Old PSIP code badly writes DASH.1, DASH.2, DDSH.1 to the log
                // Added this section because app portal updates the PSIP binaries,
                // and the DASH stuffs used in dashboard are usually to track
                // errors.
                level = ILoggingLevel.DASH;
                lc = ILoggingCategory.DashboardApplicationStartupError;
                try
                {
                    // "DASH.3" maps to category value 3. Any other shape, such as "DASH" or
                    // "DASH.x", keeps DashboardApplicationStartupError.
                    string[] d = category.Split('.');

                    // Expecting 'DASH.X' or 'DDSH.X'
                    if (d.Length == 2)
                    {
                        int i = 0;

                        if (Int32.TryParse(d[1], out i))
                        {
                            // Any parsed integer is cast as it is, even one outside the defined
                            // enum values.
                            lc = (ILoggingCategory)i;
                        }
                    }
                }
                catch {
                    // Swallows logging exception so it won't interrupt anything
                }
            }

            // Messages are passed as an argument to "{0}" so that braces inside them are never
            // read as format items.
            Logger.WriteLine(_logSource, lc, level, null, true, "{0}", message);
        }
    }
}

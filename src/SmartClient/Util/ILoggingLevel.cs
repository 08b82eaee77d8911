/*
 * COM-visible levels run from DEBUG 0 up to FATAL 4, with ALL and DASH outside that run.
 */
using System.Runtime.InteropServices; 

namespace Talrotro.SmartClient.Util
{
    [ComVisible(true)]
    public enum ILoggingLevel : uint
    {
        DEBUG = 0,
        INFO = 1,
        WARN = 2,
        ERROR = 3,
        FATAL = 4,
        ALL = 7,
        DASH = 13,
    }
}

/*
 * Static entry points for monitoring and dump requests; as shown, their bodies do nothing, and
 * TryDump returns false for every process.
 */
using System.Diagnostics;
using System.Security;
using Microsoft.Win32;

namespace Talrotro.SmartClient.Util.Mdbg
{
    [SecuritySafeCritical]
    public class SmartDebugger
    {
        public static void StartMonitoring(bool enableAuto = false) { }

        public static void RequestDump(bool requestManual) { }

        internal static bool TryDump(Process p, string fileName) { return false; }
    }
}

/*
 * COM-visible log categories grouped by numeric range: 0 to 3 for general entries, the 20000s for
 * dashboard errors, and the 50000s for dashboard diagnostics and problems.
 */
using System;
using System.Runtime.InteropServices;

namespace Talrotro.SmartClient.Util
{
    [ComVisible(true)]
    public enum ILoggingCategory : uint
    {
        Infrastructure = 0,
        Application = 1,
        ApplicationException = 2,
        Hits = 3,
        /// <summary>
        /// Explicit values keep the numbers fixed for COM callers if members move.
        /// </summary>
        DashboardApplicationStartupError = 20000,
        DashboardAddinHostApplicationError = 20001,
        DashboardDiagnostics = 50000,
        DashboardVirtualizationProblem = 50001,
        DashboardDatabaseCorrupted = 50002,
        DashboardHardLinksNotSupported = 50003,
        DashboardBundleFileProblem = 50004,
        DashboardBundleStructureProblem = 50005,
        DashboardUnableToDetermineAppInfoDbState = 50006
    }
}

/*
 * Application status codes, 100 to 107.
 */
namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// The values are sequential codes, not bit flags, so the flags-enum analysis rule is
    /// suppressed.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum ScAppStatus : uint
    {
        SC_STARTING = 100,
        SC_LOADING = 101,
        SC_NEEDSL = 102,
        SC_FAILED = 103,
        SC_FAILED_HIDECTRL = 104,
        SC_READY = 105,
        SC_NOSLPORT = 106,
        SC_SLFAILED = 107
    }
}

/*
 * Process exit codes: eleven consecutive values, 2147745992 to 2147746002.
 */
namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// These values exceed int.MaxValue, so the base type is uint; an int exit code must be cast to
    /// uint to match them.
    /// </summary>
    public enum ProcessExitCode : uint
    {
        ExitCodeDisableSmartClient_ParentProcessNotFound = 2147745992,
        ExitCodeDisableSmartClient_InvalidArgs = 2147745993,
        ExitCodeDisableSmartClient_RepositoryFailed = 2147745994,
        ExitCodeDisableSmartClient_RegisterHostCLSIDFailed = 2147745995,
        ExitCodeDisableSmartClient_ProcessStartException = 2147745996,
        ExitCodeDisableSmartClient_InvalidCOMObjects = 2147745997,
        ExitCodeDisableSmartClient_NotAuthorized = 2147745998,
        ExitCodeDisableSmartClient_CASEntryPermissionFailed = 2147745999,
        ExitCodeDisableSmartClient_BrokenProxy = 2147746000,
        ExitCodeDisableSmartClient_CLRHostingError = 2147746001,
        ExitCodeDisableSmartClient_CLRHostingErrorTryRestart = 2147746002,
    }
}

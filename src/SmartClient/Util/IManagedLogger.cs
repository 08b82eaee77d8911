/*
 * COM dual logging interface; LogEntry takes category, level, message and source under dispatch id
 * 1.
 */
using System.Runtime.InteropServices;

namespace Talrotro.SmartClient.Util
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IManagedLogger
    {
		[DispId(1)]
		void LogEntry( ILoggingCategory category, ILoggingLevel level, string message, string source );
	}
}

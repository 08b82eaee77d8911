/*
 * COM dual lookup that returns a named service, marshaled as IDispatch for late-bound callers.
 */
using System;
using System.Runtime.InteropServices;

namespace Talrotro.SmartClient.Util
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISCServiceProvider
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetService(String service);
    }
}

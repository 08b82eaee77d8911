/*
 * COM dual interface with a fixed GUID; SetProperty sets a named string value under dispatch id 1.
 */
using System.Runtime.InteropServices;

namespace Talrotro.SmartClient.Hosting.Interfaces
{
    [
    ComVisible(true),
    Guid("73785CB7-7754-436f-888C-C2464EF350DC"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)
    ]
    public interface ISetProperty
    {
        [DispId(1)]
        void SetProperty(string name, string value);
    }
}

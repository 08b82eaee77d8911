/*
 * COM dual service to read and set a DateTime, exposed under dispatch ids 1 and 2.
 */
using System;
using System.Runtime.InteropServices;

namespace Talrotro.SmartClient.Util
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITimeSvc
    {
        [DispId(1)]
        System.DateTime GetTime();

        [DispId(2)]
        void SetTime(DateTime time);
    }
}

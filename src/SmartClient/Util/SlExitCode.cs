/*
 * Exit codes: -1 for a general error, 0 for success, and 300 to 308 for specific failures.
 */
namespace Talrotro.SmartClient.Util
{
    public enum SlExitCode
    {
        SL_ERROR = (-1),
        SL_SUCCESS = 0 ,
        SL_E_RUNTIME = +300 ,
        SL_E_RTINIT = +301 ,
        SL_E_ENTPNTS = +302 ,
        SL_E_HOSTWND = +303 ,
        SL_E_PIPELST = +304 ,
        SL_E_MSGLOOP = +305 ,
        SL_E_LOOPEXC = +306 ,
        SL_E_PROXY = +307 ,
        SL_E_CREATE = +308
    }
}

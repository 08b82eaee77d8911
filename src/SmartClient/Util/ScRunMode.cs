/*
 * Run mode values 0x0, 0x1 and 0x10; zero is the default.
 */
namespace Talrotro.SmartClient.Util
{
    public enum ScRunMode : uint
    {
        UCSCPF_LOCAL_SC_MODE = 0x0,
        UCSCPF_DISABLE_SC = 0x1,
        UCSCPF_BBA_CITRIX_MODE = 0x10,
    }
}

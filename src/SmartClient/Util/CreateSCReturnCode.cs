/*
 * Return codes 1000 to 1004; no member is zero, so default(CreateSCReturnCode) matches none.
 */
namespace Talrotro.SmartClient.Util
{
    public enum CreateSCReturnCode : uint
    {
        CreateSCReturnCode_AccessDenied = 1000,
        CreateSCReturnCode_DotNetNotSupported = 1001,
        CreateSCReturnCode_SHNotReady = 1002,
        CreateSCReturnCode_NoConnectivity = 1003,
        CreateSCReturnCode_PipeError = 1004,
    }
}

/*
 * Identifies an application by ProgId or AppId; ProgId is the default.
 */
namespace Talrotro.SmartClient.Util.Deployment
{
    public enum ApplicationTokenType
    {
        ProgId,
        AppId
    }
}

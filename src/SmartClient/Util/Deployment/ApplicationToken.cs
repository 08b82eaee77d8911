/*
 * Holds a token string together with its ApplicationTokenType, with no validation.
 */
namespace Talrotro.SmartClient.Util.Deployment
{
    public class ApplicationToken
    {
        public string Token { get; set; }
        public ApplicationTokenType Type { get; set; }
    }
}

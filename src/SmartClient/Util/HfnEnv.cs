/*
 * Environment values, Prod 0 through Dev 3; Prod is the default.
 */
namespace Talrotro.SmartClient.Util
{
    public enum HfnEnv
    {
        Prod = 0,
        Beta = 1,
        Alpha = 2,
        Dev = 3
    }
}

namespace Talrotro.SmartClient.Util.Deployment
{
    /// <summary>
    /// The trust an application version runs under, kept as the byte of ApplicationDescription.TrustLevel:
    /// 1 is full trust and each sandbox level names a permission set of the CAS policy.
    /// </summary>
    public enum TrustLevel : byte
    {
        FullTrust = 1,
        Sandbox_Default = 2,
        Sandbox_Green = 3,
        Sandbox_Yellow = 4,
        Sandbox_Orange = 5,
        Sandbox_Red = 6
    }
}

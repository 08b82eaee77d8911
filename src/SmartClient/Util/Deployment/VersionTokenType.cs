namespace Talrotro.SmartClient.Util.Deployment
{
    /// <summary>
    /// Says whether a version token holds a version id (Guid) or a four-part number (Canonical).
    /// </summary>
    public enum VersionTokenType
    {
        Guid,
        Canonical
    }
}

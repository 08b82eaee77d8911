namespace Talrotro.SmartClient.Util
{
   // no [ComVisible(true)] attributes, this is UI/UM only
    public enum AreFilesLinkedResult
    {
        /// <summary>
        /// Undetermined means the check could not decide either way.
        /// </summary>
        Linked = 0,
        NotLinked = 1,
        Undetermined = 2
    }
}

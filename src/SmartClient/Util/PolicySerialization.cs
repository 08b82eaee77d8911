using System.Security;

namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// Turns the XML of a CAS policy element into the SecurityElement that PermissionSet.FromXml
    /// reads.
    /// </summary>
    public static class PolicySerialization
    {
        /// <summary>
        /// Returns null when the text is not well-formed XML.
        /// </summary>
        public static SecurityElement StringToSecurityElement(string xml)
        {
            try
            {
                return SecurityElement.FromString(xml);
            }
            catch (XmlSyntaxException)
            {
                return null;
            }
        }
    }
}

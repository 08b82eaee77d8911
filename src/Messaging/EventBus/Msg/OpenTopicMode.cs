using System.Runtime.Serialization;

namespace Talrotro.Messaging.EventBus.Msg
{
    /// <summary>
    /// Indicates how topics should be opened
    /// </summary>
    [DataContract]
    public enum OpenTopicMode
    {
        /// <summary>
        /// EnumMember values fix the wire strings, so renaming a member keeps the wire form.
        /// </summary>
        [EnumMember(Value = "MODE_OPEN_ALWAYS")] MODE_OPEN_ALWAYS,
        [EnumMember(Value = "MODE_CREATE_NEW")] MODE_CREATE_NEW,
        [EnumMember(Value = "MODE_OPEN_EXISTING")] MODE_OPEN_EXISTING
    }
}

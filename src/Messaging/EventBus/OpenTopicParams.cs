namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Topic parameters assigned when a topic is opened
    /// </summary>
    public struct OpenTopicParams
    {
        /// <summary>
        /// As a struct, unset fields default to false, 0 and OpenAlways.
        /// </summary>
        public bool IsCloseEnd;
        public int NumOfParticipants;
        public bool NoEcho;
        public bool IsOwner;
        public OpenTopicMode OpenMode;
    }
}

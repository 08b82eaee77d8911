namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Mode used to open a topic
    /// </summary>
    public enum OpenTopicMode
    {
        /// <summary>
        /// OpenAlways is the zero value and so the default for a new OpenTopicParams.
        /// </summary>
        OpenAlways,
        CreateNew,
        OpenExisting
    }
}

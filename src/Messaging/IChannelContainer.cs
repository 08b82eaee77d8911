namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface of a channel container.  A channel container contains a collection
	/// of channels.
	/// </summary>
	public interface IChannelContainer
	{
		/// <summary>
		/// RemoveChannel returns an int, while ChannelCount reports how many channels the container
		/// holds.
		/// </summary>
		int ChannelCount {get;}
		/// <summary>
		/// Returns an existing channel rather than creating a named one.
		/// </summary>
		IChannel GetPassthroughChannel();
		IChannel CreateChannel(string name);
		int RemoveChannel(IChannel channel);
	}
}

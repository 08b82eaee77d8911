namespace Talrotro.Messaging
{

	/// <summary>
	/// Indicates type of msg endpoint.
	/// </summary>
	public enum EndPointType
	{
		/// <summary>
		/// Unspecified is the zero value, so a default-initialized EndPointType reads as no type.
		/// </summary>
		Unspecified, // Reserved
		MsgStreamEndPoint,
		MsgEndPoint,
		ServiceMsgEndPoint,
		ServiceEndPoint
	}
}

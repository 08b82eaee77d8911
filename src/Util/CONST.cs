namespace Talrotro.Util
{
    /// <summary>
    /// constant definition for the framing protocol. 
    /// </summary>
    internal class CONST
    {
        /// <summary>
        /// the terminate sequence of a message, an alternating bit pattern.
        /// </summary>
        public const uint MSG_TAIL = 0x55555555;
    };
}

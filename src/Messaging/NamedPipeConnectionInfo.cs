namespace Talrotro.Messaging
{
    /// <summary>
    /// Collection of parameters used to open a named pipe connection
    /// </summary>
    public struct NamedPipeConnectionInfo
    {
        public string PipeName;
        /// <summary>
        /// Lets users other than the server's own connect; on Mono the pipe is open to its
        /// file permissions and this has no further effect.
        /// </summary>
        public bool AllowAllUsers;
    }
}

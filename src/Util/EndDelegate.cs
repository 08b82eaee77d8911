using System;

namespace Talrotro.Util
{
    /// <summary>Ends a child asynchronous operation, such as Socket.EndReceive.</summary>
    /// <param name="ar">Asynchronous result of the child operation.</param>
    /// <returns>The value the End method returns.</returns>
    public delegate int EndDelegate(IAsyncResult ar);
}

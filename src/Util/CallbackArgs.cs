using System;

namespace Talrotro.Util
{
    /// <summary>Arguments passed to the callback of a <see cref="CallbackWorkItem"/>.</summary>
    public class CallbackArgs : EventArgs
    {
    }
}

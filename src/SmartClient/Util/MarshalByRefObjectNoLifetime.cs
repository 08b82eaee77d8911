using System;
using System.Security;

namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// A MarshalByRefObject whose remoting lease never expires, so a proxy held in another
    /// AppDomain stays valid for the life of that domain.
    /// </summary>
    public class MarshalByRefObjectNoLifetime : MarshalByRefObject
    {
        [SecurityCritical]
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}

/*
 * Two event relays, one for plain EventArgs and one generic over the argument type: callers
 * subscribe to OnEvent, and FireEvent hands the sender and arguments to every subscriber.
 */
using System;

namespace Talrotro.SmartClient.Util
{
    public class CrossAppDomainEventProxy : MarshalByRefObjectNoLifetime
    {
        public event EventHandler OnEvent;

        public void FireEvent(object sender, EventArgs e)
        {
            // With no subscribers OnEvent is null, so this check makes FireEvent do nothing.
            if(OnEvent != null)
            {
                OnEvent(sender, e);
            }
        }
    }


    public class CrossAppDomainEventProxy<TEventArgs> : MarshalByRefObjectNoLifetime
        where TEventArgs : EventArgs
    {
        public event EventHandler<TEventArgs> OnEvent;

        public void FireEvent(object sender, TEventArgs e)
        {
            if(OnEvent != null)
            {
                OnEvent(sender, e);
            }
        }
    }
}

using System;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// An EventBroker facilitates subscribe and publish operations 
    /// to the communication EventBus. It initializes the comm mechanism 
    /// and EventEndPoint communication channels that correspond
    /// to the Broker (Participant) and Client roles.
    /// </summary>
    public interface IEventBroker: IDisposable
    {
        /// <summary>
        /// Unique, reverse Domain Name notation string identifier of type {domain}.{repo}.{app}.{type}. 
        /// {domain} is a fixed concept like com or org. {repo) is the repository name. 
        /// {app} usually is the binary or solution. {type} is broker or client (or even the counter part).
        /// Example: com.repo.app1.client.
        /// </summary>
        string BrokerId { get; }

        /// <summary>
        /// Stop this EventBroker. This will stop publish and subscribe
        /// operations. All open topics will be left open.
        /// </summary>
        void Stop();
    }
}

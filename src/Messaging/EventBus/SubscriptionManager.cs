/*
 * Keeps the broker's subscriptions in one list, at most one entry per pair of internal topic id
 * and client id, and finds or removes them by topic, by client or by both. Every lookup scans the
 * whole list. Matching on InternalTopicId rather than the topic name means a subscription to a
 * closed topic never matches a reopened topic with the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// The subscriptions of the broker. The Find methods return copies, so callers may remove
    /// subscriptions while they go through them.
    /// </summary>
    internal class SubscriptionManager
    {
        public Subscription FindSubscription(int internalTopicId, string clientId)
        {
            // Both ids must match, and the result is null when that client has no subscription to
            // that topic.
            return d_subscriptions.FirstOrDefault(s => s.Topic.InternalTopicId == internalTopicId && s.Client.ClientId == clientId);
        }

        public List<Subscription> FindSubscriptionsByInternalTopicId(int internalTopicId)
        {
            return d_subscriptions.Where(s => s.Topic.InternalTopicId == internalTopicId).ToList();
        }

        public List<Subscription> FindSubscriptionsByClientId(string clientId)
        {
            return d_subscriptions.Where(s => s.Client.ClientId == clientId).ToList();
        }

        /// <summary>
        /// Subscribes the client, once however often it asks.
        /// </summary>
        public Subscription CreateSubscription(Topic topic, Client client)
        {
            // Looking up before adding keeps each pair unique, so a repeated subscribe returns the
            // existing object rather than adding a second entry.
            Subscription subscription = FindSubscription(topic.InternalTopicId, client.ClientId);
            if (subscription == null)
            {
                subscription = new Subscription(topic, client);
                d_subscriptions.Add(subscription);
            }
            return subscription;
        }

        public void RemoveSubscription(int internalTopicId, string clientId)
        {
            // RemoveAll makes removing an absent subscription a no-op.
            d_subscriptions.RemoveAll(s => s.Topic.InternalTopicId == internalTopicId && s.Client.ClientId == clientId);
        }

        public void RemoveSubscriptionsByInternalTopicId(int internalTopicId)
        {
            d_subscriptions.RemoveAll(s => s.Topic.InternalTopicId == internalTopicId);
        }

        public void RemoveSubscriptionsByClientId(string clientId)
        {
            d_subscriptions.RemoveAll(s => s.Client.ClientId == clientId);
        }

        public StringBuilder print(StringBuilder sb)
        {
            foreach (var subscription in d_subscriptions)
            {
                // Writes one line per subscription: the internal topic id in brackets, the topic
                // id, then the subscribed client id.
                sb.AppendLine($"  [{subscription.Topic.InternalTopicId}] {subscription.Topic.TopicId} <- {subscription.Client.ClientId}");
            }
            return sb;
        }

        private List<Subscription> d_subscriptions = new List<Subscription>();
    }
}

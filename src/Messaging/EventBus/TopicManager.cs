using System;
using System.Collections.Generic;
using System.Text;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// The open topics of the broker, by session and topic id.
    /// </summary>
    internal class TopicManager
    {
        /// <summary>
        /// Opens the topic as the open mode of the parameters says; a new topic takes the
        /// parameters, and the client as owner when they ask for it.
        /// </summary>
        /// <exception cref="InvalidOperationException">The topic exists and the mode is
        /// CreateNew, or it does not and the mode is OpenExisting.</exception>
        public Topic OpenTopic(string sessionId, string topicId, Msg.OpenTopicParams openParams, Client client)
        {
            Topic topic = FindTopic(sessionId, topicId, false);
            if (topic != null)
            {
                if (openParams.OpenMode == Msg.OpenTopicMode.MODE_CREATE_NEW)
                {
                    throw new InvalidOperationException($"Topic '{topicId}' exists already");
                }
                return topic;
            }
            if (openParams.OpenMode == Msg.OpenTopicMode.MODE_OPEN_EXISTING)
            {
                throw new InvalidOperationException($"Topic '{topicId}' is not open");
            }

            topic = new Topic(++d_lastInternalTopicId, sessionId, topicId, openParams, openParams.IsOwner ? client.ClientId : "");
            d_topics.Add(Key(sessionId, topicId), topic);
            return topic;
        }

        /// <exception cref="KeyNotFoundException">The topic is not open and throwIfNull is set.</exception>
        public Topic FindTopic(string sessionId, string topicId, bool throwIfNull = true)
        {
            Topic topic;
            if (!d_topics.TryGetValue(Key(sessionId, topicId), out topic) && throwIfNull)
            {
                throw new KeyNotFoundException($"Topic '{topicId}' of session '{sessionId}' is not open");
            }
            return topic;
        }

        public void CloseTopic(string sessionId, string topicId)
        {
            Topic topic = FindTopic(sessionId, topicId, false);
            if (topic != null)
            {
                topic.IsValid = false;
                d_topics.Remove(Key(sessionId, topicId));
            }
        }

        public List<Topic> GetTopics()
        {
            return new List<Topic>(d_topics.Values);
        }

        public void Clear()
        {
            foreach (var topic in d_topics.Values)
            {
                topic.IsValid = false;
            }
            d_topics.Clear();
        }

        public StringBuilder print(StringBuilder sb)
        {
            foreach (var topic in d_topics.Values)
            {
                sb.AppendLine($"  [{topic.InternalTopicId}] session={topic.SessionId} topic={topic.TopicId} owner={topic.Owner} closeEnd={topic.IsCloseEnd}/{topic.NumOfParticipants} noEcho={topic.NoEcho} ready={topic.IsReady}");
            }
            return sb;
        }

        private static string Key(string sessionId, string topicId)
        {
            return sessionId + "\n" + topicId;
        }

        private Dictionary<string, Topic> d_topics = new Dictionary<string, Topic>();
        private int d_lastInternalTopicId;
    }
}

// Stand-in for ootii's MessageDispatcher (com.ootii.Messages), a working replacement with only
// the members that src/ calls. A message with no delay reaches every listener of its type at
// once; a delay holds it for that much game time. Listeners added or removed while a message is
// delivered take effect for the next one, and a message nobody listens for is dropped.
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages
{
    public delegate void MessageHandler(IMessage rMessage);

    public interface IMessage
    {
        object Data { get; }
    }

    public static class MessageDispatcher
    {
        sealed class Message : IMessage
        {
            public string Type;
            public object Data { get; set; }
            public float Delay;
        }

        static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();
        static readonly List<Message> delayed = new List<Message>();

        public static void AddListener(string rMessageType, MessageHandler rHandler)
        {
            AddListener(rMessageType, rHandler, false);
        }

        public static void AddListener(string rMessageType, MessageHandler rHandler, bool rImmediate)
        {
            if (!listeners.ContainsKey(rMessageType)) listeners[rMessageType] = new List<MessageHandler>();
            listeners[rMessageType].Add(rHandler);
        }

        public static void RemoveListener(string rMessageType, MessageHandler rHandler)
        {
            RemoveListener(rMessageType, rHandler, false);
        }

        public static void RemoveListener(string rMessageType, MessageHandler rHandler, bool rImmediate)
        {
            if (listeners.ContainsKey(rMessageType)) listeners[rMessageType].Remove(rHandler);
        }

        public static void SendMessage(object rSender, string rType, object rData, float rDelay)
        {
            Message message = new Message { Type = rType, Data = rData, Delay = rDelay };
            if (rDelay > 0) delayed.Add(message);
            else Deliver(message);
        }

        static void Deliver(Message message)
        {
            List<MessageHandler> handlers;
            if (!listeners.TryGetValue(message.Type, out handlers)) return;
            foreach (MessageHandler handler in handlers.ToArray())
                if (handlers.Contains(handler)) handler(message);
        }

        /// <summary>Counts the delayed messages down by one frame and delivers those that are due.</summary>
        internal static void Update()
        {
            foreach (Message message in delayed.ToArray())
            {
                message.Delay -= Time.deltaTime;
                if (message.Delay > 0) continue;
                delayed.Remove(message);
                Deliver(message);
            }
        }

        internal static void Reset()
        {
            listeners.Clear();
            delayed.Clear();
        }
    }
}

namespace com.ootii.Actors.AnimationControllers
{
    // Imported by NextPatternGame, which uses nothing from it; a namespace exists only with a type.
    static class Placeholder { }
}

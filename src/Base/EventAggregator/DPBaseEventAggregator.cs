using System;
using System.Collections.Generic;

namespace DRATEREX.Base.EventAggregator
{
    /// <summary>
    /// One event object per event type, shared by everyone who publishes or subscribes to it.
    /// </summary>
    public static class DPBaseEventAggregator
    {
        private static readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

        public static TEvent GetEvent<TEvent>() where TEvent : new()
        {
            object found;
            if (!events.TryGetValue(typeof(TEvent), out found)) {
                found = new TEvent();
                events[typeof(TEvent)] = found;
            }
            return (TEvent)found;
        }
    }

    /// <summary>
    /// An event with a payload: Publish hands it to every subscriber in the order they subscribed.
    /// </summary>
    public class DPBaseEvent<TPayload>
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            if (!subscribers.Contains(action)) {
                subscribers.Add(action);
            }
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            subscribers.Remove(action);
        }

        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> subscriber in subscribers.ToArray()) {
                subscriber(payload);
            }
        }
    }
}

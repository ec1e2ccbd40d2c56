// Stands in for Prism (Prism.Events), which the package registry here doesn't serve: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Hands out one shared instance per event type. UIThread subscribers run through the
    /// SynchronizationContext that was current when the aggregator was built.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new();
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var existing))
                    events[typeof(TEventType)] = existing = new TEventType { SynchronizationContext = synchronizationContext };
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
        public SynchronizationContext SynchronizationContext { get; set; }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscribers = new();

        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);

        /// <summary>
        /// A UIThread subscriber is posted to the aggregator's SynchronizationContext, or runs on the
        /// publisher's thread where there was none.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            var context = threadOption == ThreadOption.UIThread ? SynchronizationContext : null;
            Action<TPayload> subscriber = context is null ? action : payload => context.Post(_ => action(payload), null);
            lock (subscribers)
                subscribers.Add(subscriber);
            return new SubscriptionToken(() =>
            {
                lock (subscribers)
                    subscribers.Remove(subscriber);
            });
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (subscribers)
                current = subscribers.ToArray();
            foreach (var subscriber in current)
                subscriber(payload);
        }
    }

    /// <summary>
    /// Disposing the token unsubscribes.
    /// </summary>
    public sealed class SubscriptionToken : IDisposable
    {
        private Action unsubscribe;

        public SubscriptionToken(Action unsubscribe) => this.unsubscribe = unsubscribe;

        public void Dispose()
        {
            unsubscribe?.Invoke();
            unsubscribe = null;
        }
    }
}

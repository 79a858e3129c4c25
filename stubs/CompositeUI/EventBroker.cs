// Stand-in for the Composite UI Application Block's event broker (not available here): named topics whose subscribers are called on Fire.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    public enum ThreadOption
    {
        Publisher,
        UserInterface,
        Background
    }

    public enum PublicationScope
    {
        Global,
        WorkItem,
        Descendants
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic)
            : this(topic, ThreadOption.Publisher)
        {
        }

        public EventSubscriptionAttribute(string topic, ThreadOption threadOption)
        {
            Topic = topic;
            Thread = threadOption;
        }

        public string Topic { get; }

        public ThreadOption Thread { get; }
    }

    public class EventTopicCollection
    {
        private readonly Dictionary<string, EventTopic> _topics = new Dictionary<string, EventTopic>();

        /// <summary>The topic of that name, created on first use.</summary>
        public EventTopic this[string topic]
        {
            get
            {
                lock (_topics)
                {
                    if (!_topics.TryGetValue(topic, out EventTopic found))
                    {
                        found = new EventTopic();
                        _topics.Add(topic, found);
                    }
                    return found;
                }
            }
        }
    }

    public class EventTopic
    {
        private sealed class Subscription
        {
            public object Subscriber;
            public MethodInfo Method;
            public WorkItem WorkItem;
            public ThreadOption Thread;
        }

        /// <summary>
        /// Subscribers are held by strong references here, so a subscriber stays reachable while it
        /// is subscribed; CAB's event broker holds them through weak references and drops those
        /// that were collected.
        /// </summary>
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>Adds the subscriber's public method (sender, e) of that name.</summary>
        public void AddSubscription(object subscriber, string handlerMethodName, WorkItem workItem, ThreadOption threadOption)
        {
            MethodInfo method = subscriber.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == handlerMethodName && m.GetParameters().Length == 2
                    && typeof(EventArgs).IsAssignableFrom(m.GetParameters()[1].ParameterType));
            if (method == null)
            {
                throw new ArgumentException($"{subscriber.GetType().FullName} has no public method {handlerMethodName}(object, EventArgs).", nameof(handlerMethodName));
            }
            lock (_subscriptions)
            {
                _subscriptions.Add(new Subscription { Subscriber = subscriber, Method = method, WorkItem = workItem, Thread = threadOption });
            }
        }

        /// <summary>
        /// Calls every subscriber in the scope whose handler accepts e: Global reaches all, WorkItem those of
        /// workItem, Descendants those of workItem and of the work items below it.
        /// </summary>
        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            Subscription[] subscriptions;
            lock (_subscriptions)
            {
                subscriptions = _subscriptions.ToArray();
            }
            // An exception from a handler run on the publisher's thread or through Control.Invoke
            // leaves Fire at once, and the remaining subscribers are not called; CAB instead calls
            // them all and then throws one EventTopicException listing every failure.
            foreach (Subscription subscription in subscriptions)
            {
                if (!InScope(subscription.WorkItem, workItem, scope)
                    || (e != null && !subscription.Method.GetParameters()[1].ParameterType.IsInstanceOfType(e))
                    || (subscription.Subscriber is Control disposed && disposed.IsDisposed))
                {
                    continue;
                }
                object[] arguments = { sender, e };
                Func<object> call = () => Builder.Unwrap(() => subscription.Method.Invoke(subscription.Subscriber, arguments));
                if (subscription.Thread == ThreadOption.Background)
                {
                    Task.Run(call);
                }
                else if (subscription.Thread == ThreadOption.UserInterface && subscription.Subscriber is Control control
                    && control.IsHandleCreated && control.InvokeRequired)
                {
                    Builder.Unwrap(() => control.Invoke(call));
                }
                else
                {
                    call();
                }
            }
        }

        private static bool InScope(WorkItem subscriberItem, WorkItem publisherItem, PublicationScope scope)
        {
            if (scope == PublicationScope.Global)
            {
                return true;
            }
            if (scope == PublicationScope.WorkItem)
            {
                return subscriberItem == publisherItem;
            }
            for (WorkItem item = subscriberItem; item != null; item = item.Parent)
            {
                if (item == publisherItem)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

// Stand-in for the Composite UI Application Block and ObjectBuilder (not available here): work items, services, and building objects by their attributes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    public class WorkItem
    {
        private readonly EventTopicCollection _eventTopics = new EventTopicCollection();

        public WorkItem()
        {
            Services = new ServiceCollection(this);
            Items = new ManagedObjectCollection(this);
            Workspaces = new WorkspaceCollection(this);
        }

        public WorkItem Parent { get; set; }

        public WorkItem RootWorkItem
        {
            get { return Parent == null ? this : Parent.RootWorkItem; }
        }

        public ServiceCollection Services { get; }

        public ManagedObjectCollection Items { get; }

        /// <summary>One collection for the whole tree: the root's.</summary>
        public EventTopicCollection EventTopics
        {
            get { return RootWorkItem._eventTopics; }
        }

        public WorkspaceCollection Workspaces { get; }
    }

    public class ServiceCollection
    {
        private readonly WorkItem _owner;
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public ServiceCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public T Get<T>()
        {
            return (T)Get(typeof(T), false);
        }

        public T Get<T>(bool ensureExists)
        {
            return (T)Get(typeof(T), ensureExists);
        }

        /// <summary>Looks in this work item, then in each parent in turn.</summary>
        public object Get(Type serviceType, bool ensureExists)
        {
            for (WorkItem item = _owner; item != null; item = item.Parent)
            {
                lock (item.Services._services)
                {
                    if (item.Services._services.TryGetValue(serviceType, out object service))
                    {
                        return service;
                    }
                }
            }
            if (ensureExists)
            {
                throw new ServiceMissingException(serviceType);
            }
            return null;
        }

        public void Add<T>(T service)
        {
            Add(typeof(T), service);
        }

        public void Add(Type serviceType, object service)
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }
            if (!serviceType.IsInstanceOfType(service))
            {
                throw new ArgumentException($"The service is not a {serviceType.FullName}.", nameof(service));
            }
            lock (_services)
            {
                if (_services.ContainsKey(serviceType))
                {
                    throw new ArgumentException($"A service of type {serviceType.FullName} is already registered.", nameof(serviceType));
                }
                _services.Add(serviceType, service);
            }
        }

        /// <summary>Builds a TService and registers it as TRegisterAs.</summary>
        public TRegisterAs AddNew<TService, TRegisterAs>() where TService : TRegisterAs
        {
            var service = (TRegisterAs)Builder.Build(typeof(TService), _owner);
            Add(typeof(TRegisterAs), service);
            return service;
        }
    }

    public class ManagedObjectCollection
    {
        private readonly WorkItem _owner;
        private readonly List<object> _items = new List<object>();

        public ManagedObjectCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public T AddNew<T>()
        {
            return (T)AddNew(typeof(T));
        }

        public object AddNew(Type type)
        {
            object item = Builder.Build(type, _owner);
            lock (_items)
            {
                _items.Add(item);
            }
            return item;
        }
    }

    public class WorkspaceCollection
    {
        private readonly WorkItem _owner;
        private readonly Dictionary<string, IWorkspace> _workspaces = new Dictionary<string, IWorkspace>();

        public WorkspaceCollection(WorkItem owner)
        {
            _owner = owner;
        }

        /// <summary>The workspace of that name in this work item or the nearest parent; null when none has it.</summary>
        public IWorkspace this[string name]
        {
            get
            {
                for (WorkItem item = _owner; item != null; item = item.Parent)
                {
                    if (item.Workspaces._workspaces.TryGetValue(name, out IWorkspace workspace))
                    {
                        return workspace;
                    }
                }
                return null;
            }
        }

        public void Add(IWorkspace ws, string name)
        {
            _workspaces.Add(name, ws);
        }
    }

    /// <summary>
    /// CAB's ModuleInit also has a virtual AddServices, called before Load; this stub offers only
    /// Load.
    /// </summary>
    public abstract class ModuleInit
    {
        public virtual void Load()
        {
        }
    }

    /// <summary>
    /// CAB's attribute also has a Type property to ask for a service by a type other than the
    /// property's; this stub has none, and Build always looks the service up by the property's own
    /// type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ServiceDependencyAttribute : Attribute
    {
        public bool Required { get; set; } = true;
    }

    public class ServiceMissingException : Exception
    {
        public ServiceMissingException(Type serviceType)
            : base($"The service {serviceType.FullName} is not registered.")
        {
        }
    }
}

namespace Microsoft.Practices.ObjectBuilder
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CreateNewAttribute : Attribute
    {
    }

    /// <summary>Builds an object for a work item: constructor, dependencies, new objects, subscriptions.</summary>
    internal static class Builder
    {
        public static object Build(Type type, WorkItem workItem)
        {
            // Only a public parameterless constructor is used here, so a type without one fails to
            // build; ObjectBuilder in CAB can also pick a constructor and inject its parameters.
            object built = Unwrap(() => Activator.CreateInstance(type));
            var properties = new List<PropertyInfo>();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                {
                    properties.Add(property);
                }
            }
            // Services first, so a [CreateNew] setter may already use them.
            foreach (PropertyInfo property in properties)
            {
                var dependency = property.GetCustomAttribute<ServiceDependencyAttribute>();
                if (dependency != null)
                {
                    object value = property.PropertyType == typeof(WorkItem)
                        ? workItem
                        : workItem.Services.Get(property.PropertyType, dependency.Required);
                    if (value != null)
                    {
                        Unwrap(() => { property.SetValue(built, value); return null; });
                    }
                }
            }
            foreach (PropertyInfo property in properties)
            {
                if (property.IsDefined(typeof(CreateNewAttribute)))
                {
                    object created = Build(property.PropertyType, workItem);
                    Unwrap(() => { property.SetValue(built, created); return null; });
                }
            }
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                foreach (EventSubscriptionAttribute subscription in method.GetCustomAttributes<EventSubscriptionAttribute>())
                {
                    workItem.EventTopics[subscription.Topic].AddSubscription(built, method.Name, workItem, subscription.Thread);
                }
            }
            return built;
        }

        /// <summary>Lets a constructor's or setter's own exception through, not the reflection wrapper.</summary>
        internal static object Unwrap(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}

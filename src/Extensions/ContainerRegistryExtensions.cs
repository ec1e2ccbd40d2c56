/*
 * Extension methods reach through Prism's registry to the underlying Unity container, either to
 * share one singleton across several service types or to wrap an already registered interface with
 * a decorator. Each decorator overload only fixes the lifetime and the extra interfaces, then
 * delegates to the full RegisterDecorator overload. That overload reads the latest TInterface
 * registration, so TInterface must be registered before any decorator call.
 */
using System;
using System.Linq;
using Foundation.Annotations;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace Vpn.Client.Infrastructure.Extensions
{
    public static class ContainerRegistryExtensions
    {
        /// <summary>
        /// The concrete type gets one container-controlled lifetime, and each type in from is
        /// mapped to it without a lifetime of its own, so resolving any of them goes through that
        /// registration and yields the same instance.
        /// </summary>
        public static void RegisterSingleton(this IContainerRegistry registry, Type[] from, Type to)
        {
            Check.NotNull(registry, "registry");
            Check.NotEmpty(from, nameof(from));
            Check.NotNull(to, "to");

            var container = registry.GetContainer();
            container.RegisterType(to, new ContainerControlledLifetimeManager());

            foreach( var type in from)
                container.RegisterType(type, to);
        }

        public static IContainerRegistry RegisterDecorator<TInterface, TDecorator>(
            this IContainerRegistry container,
            params Unity.Injection.InjectionMember[] injectionMembers) where TDecorator : class, TInterface
        {
            Check.NotNull(container, "container");
            // Passing a null lifetime and no extra interfaces leaves the decorator's Guid-named
            // registration without an explicit lifetime manager.
            return container.RegisterDecorator<TInterface, TDecorator>(null, null, injectionMembers);
        }

        public static IContainerRegistry RegisterDecorator<TInterface, TDecorator>(
            this IContainerRegistry container,
            Type[] additionalInterfaces,
            params Unity.Injection.InjectionMember[] injectionMembers) where TDecorator : class, TInterface
        {
            // we can use null lifetimeManager because RegisterType defaults to transient
            Check.NotNull(container, "container");
            return container.RegisterDecorator<TInterface, TDecorator>(null, additionalInterfaces, injectionMembers);
        }

        public static IContainerRegistry RegisterSingletonDecorator<TInterface, TDecorator>(
            this IContainerRegistry container,
            params Unity.Injection.InjectionMember[] injectionMembers) where TDecorator : class, TInterface
        {
            Check.NotNull(container, "container");

            // Only the decorator becomes one instance per container; the decorated instance keeps
            // the lifetime of its original TInterface mapping.
            return container.RegisterDecorator<TInterface, TDecorator>(
                new ContainerControlledLifetimeManager(), null, injectionMembers);
        }

        public static IContainerRegistry RegisterSingletonDecorator<TInterface, TDecorator>(
            this IContainerRegistry container,
            Type[] additionalInterfaces,
            params Unity.Injection.InjectionMember[] injectionMembers) where TDecorator : class, TInterface
        {
            Check.NotNull(container, "container");

            return container.RegisterDecorator<TInterface, TDecorator>(
                new ContainerControlledLifetimeManager(), additionalInterfaces, injectionMembers);
        }

        public static IContainerRegistry RegisterDecorator<TInterface, TDecorator>(
            this IContainerRegistry container,
            ITypeLifetimeManager lifetimeManager,
            params Unity.Injection.InjectionMember[] injectionMembers) where TDecorator : class, TInterface
        {
            Check.NotNull(container, "container");
            return container.RegisterDecorator<TInterface, TDecorator>(lifetimeManager, null, injectionMembers);
        }

        public static IContainerRegistry RegisterDecorator<TInterface, TDecorator>(
            this IContainerRegistry container,
            ITypeLifetimeManager lifetimeManager,
            Type[] additionalInterfaces,
            params Unity.Injection.InjectionMember[] injectionMembers) where TDecorator : class, TInterface
        {
            Check.NotNull(container, "container");

            var unityContainer = container.GetContainer();
            // The predicate checks only the registered type, so the last TInterface registration
            // is taken whatever its name.
            var registration = unityContainer
                .Registrations
                .LastOrDefault(r => r.RegisteredType == typeof (TInterface));
            // Decorating an interface that has no registration fails here, before anything is
            // changed in the container.
            if (registration == null)
                throw new ArgumentException("How to decorate " + typeof(TInterface));
            // The decorated instance is resolved by its concrete mapped type, not by TInterface,
            // because TInterface is remapped to TDecorator below and resolving it would return the
            // decorator again. It is reached through a registration named with a fresh Guid that
            // keeps the lifetime of the TInterface mapping, which the remapping drops.
            var existing = registration.MappedToType;
            // The decorator's own registration is named with the same Guid so the factory can reach
            // it without touching the default TDecorator registration, which the factory replaces.
            var uniqueId = Guid.NewGuid().ToString();
            // CreateLifetimePolicy yields a new lifetime of the same kind as the original, so a
            // singleton original stays a single instance under the Guid name; the cast requires
            // that kind to also be a factory lifetime manager.
            unityContainer.RegisterFactory(existing, uniqueId, c => c.Resolve(existing),
                (IFactoryLifetimeManager) registration.LifetimeManager.CreateLifetimePolicy());

            if (lifetimeManager != null)
            {
                unityContainer.RegisterType<TDecorator>(uniqueId, lifetimeManager, injectionMembers);
            }
            else
            {
                unityContainer.RegisterType<TDecorator>(uniqueId, injectionMembers);
            }
            // From here on, resolving TInterface by default produces TDecorator, and therefore
            // goes through the factory registered below.
            unityContainer.RegisterType<TInterface, TDecorator>();

            if (additionalInterfaces != null)
            {
                // Each extra interface is mapped to TDecorator the same way, so it shares the same
                // factory path.
                foreach (var additionalInterface in additionalInterfaces)
                    unityContainer.RegisterType(additionalInterface, typeof (TDecorator));
            }

            // The decorated instance is built through the Guid-named factory first. The Guid-named
            // decorator is then built with a DependencyOverride, so its TInterface dependency
            // receives that instance instead of resolving TInterface, which would lead back into
            // this factory.
            unityContainer.RegisterFactory<TDecorator>(c =>
            {
                var toDecorate = c.Resolve(existing, uniqueId);
                return c.Resolve<TDecorator>(uniqueId, new DependencyOverride<TInterface>(toDecorate));
            });

            // Returning the registry allows several registrations to be chained.
            return container;
        }
    }
}

/*
 * Tests the registry's extension methods that register one singleton under several service types
 * and wrap a registered service in decorators. Each test runs on a container from Host.Start, and
 * the small greeter types at the end make decoration visible through the string they return.
 */
using System;
using Prism.Unity;
using Unity;
using Unity.Lifetime;
using Vpn.Client.Infrastructure.Example;
using Vpn.Client.Infrastructure.Extensions;
using Xunit;

namespace Vpn.Client.Infrastructure.Tests
{
    public class ContainerRegistryExtensionsTests
    {
        /// <summary>
        /// xunit builds a new test class instance for each test, so every test starts from a fresh
        /// container.
        /// </summary>
        private readonly UnityContainerExtension registry = Host.Start();

        private IUnityContainer Container => registry.Instance;

        [Fact]
        public void RegisterSingletonSharesOneInstanceUnderEveryServiceTypeAndRefusesNone()
        {
            registry.RegisterSingleton(new[] { typeof(IGreeter), typeof(IFarewell) }, typeof(Greeter));

            Assert.Same(Container.Resolve<IGreeter>(), Container.Resolve<IFarewell>());
            // An empty list of service types is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => registry.RegisterSingleton(Type.EmptyTypes, typeof(Greeter)));
        }

        [Fact]
        public void RegisterDecoratorWrapsTheRegisteredServiceAndAnEarlierDecorator()
        {
            // Decorating a service that has not been registered yet throws ArgumentException.
            Assert.Throws<ArgumentException>(() => registry.RegisterDecorator<IGreeter, Loud>());
            // Greeter is registered as a container-controlled singleton, which is why the
            // decorator's inner Greeter is the same object across resolutions.
            Container.RegisterType<IGreeter, Greeter>(new ContainerControlledLifetimeManager());

            registry.RegisterDecorator<IGreeter, Loud>();
            Assert.Equal("HELLO", Container.Resolve<IGreeter>().Greet());
            Assert.Same(((Loud)Container.Resolve<IGreeter>()).Inner, ((Loud)Container.Resolve<IGreeter>()).Inner);
            registry.RegisterDecorator<IGreeter, Polite>();
            // Decorators stack: Polite wraps Loud, which wraps Greeter, so "hello" becomes "HELLO"
            // and then "HELLO, please".
            Assert.Equal("HELLO, please", Container.Resolve<IGreeter>().Greet());
        }

        [Fact]
        public void RegisterSingletonDecoratorSharesOneDecoratorUnderItsAdditionalInterfaces()
        {
            // Greeter is registered without a lifetime here, yet the decorator is shared, and it
            // is the same object under IFarewell too.
            Container.RegisterType<IGreeter, Greeter>();

            registry.RegisterSingletonDecorator<IGreeter, Loud>(new[] { typeof(IFarewell) });

            var decorator = Assert.IsType<Loud>(Container.Resolve<IGreeter>());
            Assert.Same(decorator, Container.Resolve<IGreeter>());
            Assert.Same(decorator, Container.Resolve<IFarewell>());
        }

        public interface IGreeter
        {
            string Greet();
        }

        public interface IFarewell
        {
        }

        public class Greeter : IGreeter, IFarewell
        {
            public string Greet() => "hello";
        }

        /// <summary>
        /// Loud also implements IFarewell so that it can be registered under it as an additional
        /// interface.
        /// </summary>
        public class Loud : IGreeter, IFarewell
        {
            public Loud(IGreeter inner) => Inner = inner;

            public IGreeter Inner { get; }

            public string Greet() => Inner.Greet().ToUpperInvariant();
        }

        public class Polite : IGreeter
        {
            private readonly IGreeter inner;

            public Polite(IGreeter inner) => this.inner = inner;

            public string Greet() => inner.Greet() + ", please";
        }
    }
}

// Stands in for Prism (Prism.Unity), which the package registry here doesn't serve: only the members this project calls.
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    /// <summary>
    /// Registers and resolves through the Unity container it wraps.
    /// </summary>
    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        public UnityContainerExtension(IUnityContainer container) => Instance = container;

        public IUnityContainer Instance { get; }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            Instance.RegisterSingleton<TFrom, TTo>();
            return this;
        }
    }

    public static class PrismIocExtensions
    {
        public static IUnityContainer GetContainer(this IContainerRegistry containerRegistry)
            => ((UnityContainerExtension)containerRegistry).Instance;
    }
}

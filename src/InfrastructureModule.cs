using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Unity;
using Vpn.Client.Infrastructure.Initialization;
using Vpn.Client.Infrastructure.Navigation;

namespace Vpn.Client.Infrastructure
{
    /// <summary>
    /// Represents the module for integrate the infrastructure layer.
    /// </summary>
    public class InfrastructureModule : IModule
    {
        /// <summary>
        /// Notifies the module that it has be initialized.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        /// <summary>
        /// Registers the types in the <see cref="IContainerRegistry"/> that this module needs.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Singletons, so every consumer resolving these interfaces shares one instance. Prism
            // calls RegisterTypes before any OnInitialized, so the services already exist when
            // modules start.
            containerRegistry.RegisterSingleton<INavigationService, NavigationService>();
            containerRegistry.RegisterSingleton<IRegionService, RegionService>();
            containerRegistry.GetContainer().AddNewExtension<InitializableContainerExtension>();
        }
    }
}

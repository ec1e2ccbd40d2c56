using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using Unity;

namespace Vpn.Client.Infrastructure.Example
{
    /// <summary>
    /// The part of the Prism application that hosts the module: the container, the shared
    /// aggregator and region manager, the regions, then the module loaded as Prism loads it.
    /// </summary>
    public static class Host
    {
        public static UnityContainerExtension Start()
        {
            UnityContainerExtension registry = new(new UnityContainer());
            registry.RegisterSingleton<IEventAggregator, EventAggregator>();
            registry.RegisterSingleton<IRegionManager, RegionManager>();
            var regions = registry.Instance.Resolve<IRegionManager>().Regions;
            foreach (var name in new[] { RegionNames.MainRegion, RegionNames.DialogRegion, RegionNames.AlertRegion })
                regions.Add(new Region(name));

            InfrastructureModule module = new();
            module.RegisterTypes(registry);
            module.OnInitialized(registry);
            return registry;
        }
    }
}

// Stands in for Prism (Prism.Modularity), which the package registry here doesn't serve: only the members this project calls.
using Prism.Ioc;

namespace Prism.Modularity
{
    /// <summary>
    /// A module the host loads: RegisterTypes first, then OnInitialized.
    /// </summary>
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }
}

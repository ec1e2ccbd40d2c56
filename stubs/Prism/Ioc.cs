// Stands in for Prism (Prism.Ioc), which the package registry here doesn't serve: only the members this project calls.
namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
    }

    public interface IContainerProvider
    {
    }
}

/*
 * Calls Initialize on each object Unity finishes building if its type has an interface named
 * IInitializable; other types are left alone.
 */
namespace Vpn.Client.Infrastructure.Initialization;

using Unity.Builder;
using Unity.Strategies;

internal sealed class InitializableBuilderStrategy : BuilderStrategy
{
    public override void PostBuildUp(ref BuilderContext context)
    {
        if (context.Type.GetInterface(nameof(IInitializable)) is null)
        {
            return;
        }

        ((IInitializable)context.Existing).Initialize();
    }
}

namespace Vpn.Client.Infrastructure.Initialization;

using Unity.Builder;
using Unity.Extension;

/// <summary>
/// Handles initialization for instances implementing <see cref="IInitializable"/>
/// </summary>
public sealed class InitializableContainerExtension : UnityContainerExtension
{
    /// <summary>
    /// Registers the strategy that calls Initialize on built IInitializable objects.
    /// </summary>
    protected override void Initialize()
    {
        // The PostInitialization stage means objects already have their dependencies when
        // Initialize runs.
        Context.Strategies.Add(new InitializableBuilderStrategy(), UnityBuildStage.PostInitialization);
    }
}

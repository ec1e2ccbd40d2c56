/*
 * Immutable carrier for a region name, a target name and a Prism NavigationParameters collection,
 * all fixed in the constructor.
 */
using Foundation.Annotations;
using Prism.Regions;

namespace Vpn.Client.Infrastructure.Navigation
{
    internal sealed class NavigationEventParameters
    {
        public NavigationEventParameters(string region, string target, NavigationParameters parameters)
        {
            Region = region.NotEmpty(nameof(region));
            Target = target.NotEmpty(nameof(target));
            // The collection is checked with NotNull, while both strings go through NotEmpty.
            Parameters = parameters.NotNull(nameof(parameters));
        }

        public NavigationParameters Parameters { get; }

        public string Region { get; }

        public string Target { get; }
    }
}

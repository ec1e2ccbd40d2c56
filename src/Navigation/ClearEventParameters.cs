/*
 * Holds one read-only region name, taken in the constructor from the value NotEmpty returns for
 * the argument.
 */
using Foundation.Annotations;

namespace Vpn.Client.Infrastructure.Navigation
{
    internal sealed class ClearEventParameters
    {
        public ClearEventParameters(string region)
        {
            Region = region.NotEmpty(nameof(region));
        }

        public string Region { get; }
    }
}

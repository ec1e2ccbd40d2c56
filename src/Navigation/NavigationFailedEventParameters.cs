using System;
using Foundation.Annotations;
using Prism.Regions;

namespace Vpn.Client.Infrastructure.Navigation
{
    /// <summary>
    /// Represents a navigation failed occurs inside a layout.
    /// </summary>
    public sealed class NavigationFailedEventParameters
    {
        /// <summary>
        /// Carries the region, target and parameters of a navigation that failed, plus its
        /// exception. Unlike the other event parameter types, this one is public, so handlers
        /// outside this assembly can receive it.
        /// </summary>
        public NavigationFailedEventParameters(string region, string target, NavigationParameters parameters, Exception error)
        {
            Region = region.NotEmpty(nameof(region));
            Target = target.NotEmpty(nameof(target));
            Parameters = parameters.NotNull(nameof(parameters));
            Error = error.NotNull(nameof(error));
        }

        public NavigationParameters Parameters { get; }

        public string Region { get; }

        public string Target { get; }

        /// <summary>
        /// Gets the exception that was thrown.
        /// </summary>
        /// <value>
        /// An <see cref="Exception"/> instance representing the exception that was thrown.
        /// </value>
        public Exception Error { get; }
    }
}

using System.Collections.Generic;

namespace Vpn.Client.Infrastructure
{
    /// <summary>
    /// Defines a set of well-known region names that can be used by the application in order to navigate to them.
    /// </summary>
    public static class RegionNames
    {
        /// <summary>
        /// The name of the main, non-modal, region where any generally long-running views should be displayed.
        /// </summary>
        public const string MainRegion = "MainRegion";

        /// <summary>
        /// The name of the modal and closeable region pattern using <c>ConfirmationMessage</c> for all user alerts.
        /// </summary>
        public const string DialogRegion = "DialogRegion";

        /// <summary>
        /// The name of the modal closeable region where user choices should be displayed.
        /// </summary>
        public const string AlertRegion = "AlertRegion";

        /// <summary>
        /// All regions in the application that can be navigated to through the region navigation service.
        /// </summary>
        public static IEnumerable<string> NavigatableRegions
        {
            get
            {
                // Only DialogRegion is yielded; MainRegion and AlertRegion are not in this set.
                // The iterator runs again on each enumeration and gives a new sequence.
                yield return DialogRegion;
            }
        }
    }
}

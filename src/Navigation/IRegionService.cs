/*
 * Defines how content is shown in, cleared from and looked up by named regions, with failures
 * raised through an event.
 */
namespace Vpn.Client.Infrastructure.Navigation {
    using Foundation.Common;
    using Prism.Regions;
    
    
    public interface IRegionService {
        
        event ValueEventHandler<NavigationFailedEventParameters> PresentContentFailed;
        
        /// <summary>
        /// Unlike Navigate, parameters has no default and must always be passed, though null is
        /// allowed.
        /// </summary>
        void PresentContent(string region, string target, NavigationParameters parameters);
        
        void Clear(string region);
        
        bool HasRegion(string region);
    }
}

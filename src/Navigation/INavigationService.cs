/*
 * Defines how views are moved between within named regions and how going back works, with failed
 * attempts reported through an event.
 */
namespace Vpn.Client.Infrastructure.Navigation {
    using Foundation.Common;
    using Prism.Regions;
    
    
    public interface INavigationService {
        
        event ValueEventHandler<NavigationFailedEventParameters> NavigationFailed;
        
        /// <summary>
        /// Parameters default to null, so callers can navigate without passing any data.
        /// </summary>
        void Navigate(string region, string target, NavigationParameters parameters = null);
        
        bool CanNavigateTo(string region);
        
        void GoBack(string region);
    }
}

/*
 * Passes navigation requests on to the region service. Go-back requests become a published event,
 * and its handler runs on the UI thread and steps the region's Prism navigation journal back.
 * Navigation failures from the region service reach NavigationFailed subscribers only for regions
 * in the navigatable list. The constructor subscribes to the go-back event and to the region
 * service's failure event, and Dispose removes both subscriptions.
 */
namespace Vpn.Client.Infrastructure.Navigation;

using Foundation.Annotations;
using Foundation.Common;
using NLog;
using Prism.Events;
using Prism.Regions;
using System;
using System.Globalization;
using System.Linq;

/// <summary>
/// Navigation service.
/// </summary>
internal sealed class NavigationService : INavigationService, IDisposable
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
    private readonly PubSubEvent<GoBackEventParameters> goBackEvent;
    private readonly SubscriptionToken goBackSubscriptionToken;

    private event ValueEventHandler<NavigationFailedEventParameters> navigationFailed;

    private readonly IRegionManager regionManager;
    private readonly IEventAggregator eventAggregator;
    private readonly IRegionService regionService;

    public NavigationService(IRegionManager regionManager, IRegionService regionService, IEventAggregator eventAggregator)
    {
        this.regionManager = Check.NotNull(regionManager, nameof(regionManager));
        this.regionService = Check.NotNull(regionService, nameof(regionService));
        this.eventAggregator = Check.NotNull(eventAggregator, nameof(eventAggregator));

        goBackEvent = EventAggregator.GetEvent<PubSubEvent<GoBackEventParameters>>();
        // The handler runs on the UI thread, so GoBack may be called from any thread; the token
        // lets Dispose end the subscription.
        goBackSubscriptionToken = goBackEvent.Subscribe(HandleGoBackEvent, ThreadOption.UIThread);

        // The region service's event keeps a delegate to this instance until Dispose removes the
        // handler.
        RegionService.PresentContentFailed += HandlePresentContentFailed;
    }

    public event ValueEventHandler<NavigationFailedEventParameters> NavigationFailed
    {
        add => navigationFailed += value;
        remove => navigationFailed -= value;
    }

    private IRegionManager RegionManager => regionManager;
    private IEventAggregator EventAggregator => eventAggregator;
    private IRegionService RegionService => regionService;

    public void Navigate(string region, string target, NavigationParameters parameters)
    {
        RegionService.PresentContent(region, target, parameters);
    }

    public bool CanNavigateTo(string region)
    {
        // Both tests must pass: a region that exists but is not in NavigatableRegions returns
        // false, and so does a listed region that is not yet registered.
        return RegionService.HasRegion(region) && RegionNames.NavigatableRegions.Contains(region);
    }

    public void GoBack(string region)
    {
        Check.NotEmpty(region, nameof(region));

        goBackEvent.Publish(new GoBackEventParameters(region));
    }

    public void Dispose()
    {
        RegionService.PresentContentFailed -= HandlePresentContentFailed;
        goBackSubscriptionToken.Dispose();
    }

    private void HandleGoBackEvent(GoBackEventParameters parameters)
    {
        Logger.Trace(CultureInfo.InvariantCulture, "{0} Region:{1}", nameof(HandleGoBackEvent), parameters.Region);

        if (!CanNavigateTo(parameters.Region))
        {
            Logger.Error(CultureInfo.InvariantCulture, "{0} failed. Can not navigate to {1}.", nameof(HandleGoBackEvent), parameters.Region);
            return;
        }

        // The indexer lookup runs only after CanNavigateTo has confirmed that the region is
        // registered.
        RegionManager.Regions[parameters.Region].NavigationService.Journal.GoBack();
    }

    private void HandlePresentContentFailed(object? sender, ValueEventArgs<NavigationFailedEventParameters> e)
    {
        // Failures in regions outside the navigatable list are dropped without notice.
        if (RegionNames.NavigatableRegions.Contains(e.Value.Region))
        {
            navigationFailed?.Invoke(this, e);
        }
    }
}

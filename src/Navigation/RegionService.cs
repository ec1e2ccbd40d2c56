/*
 * Turns present and clear requests into Prism events published through the event aggregator; their
 * handlers run on the UI thread and act on the region manager. Navigation goes through
 * RequestNavigate. A failed result that carries an error is logged and published as a failure
 * event, which is then raised to PresentContentFailed subscribers. Clearing a region calls
 * OnNavigatedFrom on each active view and then deactivates it. The three subscriptions made in the
 * constructor stay live until Dispose.
 */
namespace Vpn.Client.Infrastructure.Navigation;

using Foundation.Annotations;
using Foundation.Common;
using NLog;
using Prism.Common;
using Prism.Events;
using Prism.Regions;
using System;
using System.Globalization;
using System.Linq;

/// <summary>
/// Region service.
/// </summary>
internal sealed class RegionService : IRegionService, IDisposable
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
    private readonly IRegionManager regionManager;
    private readonly PubSubEvent<NavigationEventParameters> navigationEvent;
    private readonly SubscriptionToken navigationSubscriptionToken;
    private readonly PubSubEvent<NavigationFailedEventParameters> navigationFailedEvent;
    private readonly SubscriptionToken navigationFailedSubscriptionToken;
    private readonly PubSubEvent<ClearEventParameters> clearEvent;
    private readonly SubscriptionToken clearSubscriptionToken;

    private event ValueEventHandler<NavigationFailedEventParameters> presentContentFailed;

    public RegionService(IRegionManager regionManager, IEventAggregator eventAggregator)
    {
        Check.NotNull(regionManager, nameof(regionManager));
        Check.NotNull(eventAggregator, nameof(eventAggregator));

        this.regionManager = regionManager;

        navigationEvent = eventAggregator.GetEvent<PubSubEvent<NavigationEventParameters>>();
        navigationSubscriptionToken = navigationEvent.Subscribe(HandleNavigationEvent, ThreadOption.UIThread);

        navigationFailedEvent = eventAggregator.GetEvent<PubSubEvent<NavigationFailedEventParameters>>();
        // No thread option is given, so this relay runs on the thread that publishes, which is
        // wherever the RequestNavigate callback runs.
        navigationFailedSubscriptionToken = navigationFailedEvent.Subscribe(HandleNavigationFailedEvent);

        clearEvent = eventAggregator.GetEvent<PubSubEvent<ClearEventParameters>>();
        clearSubscriptionToken = clearEvent.Subscribe(HandleClearEvent, ThreadOption.UIThread);
    }

    public event ValueEventHandler<NavigationFailedEventParameters> PresentContentFailed
    {
        add => presentContentFailed += value;
        remove => presentContentFailed -= value;
    }

    public void PresentContent(string regionName, string target, NavigationParameters parameters)
    {
        Check.NotEmpty(regionName, nameof(regionName));
        Check.NotEmpty(target, nameof(target));

        // A null parameters object becomes an empty one, so handlers never receive null
        // parameters. Publishing defers the work, so callers from any thread get the view shown on
        // the UI thread.
        navigationEvent.Publish(new NavigationEventParameters(regionName, target, parameters ?? new NavigationParameters()));
    }

    public void Clear(string regionName)
    {
        Check.NotEmpty(regionName, nameof(regionName));

        // As with PresentContent, the work is deferred to HandleClearEvent on the UI thread.
        clearEvent.Publish(new ClearEventParameters(regionName));
    }

    public bool HasRegion(string regionName)
    {
        Check.NotEmpty(regionName, nameof(regionName));
        return regionManager.Regions.ContainsRegionWithName(regionName);
    }

    public void Dispose()
    {
        // Each token ends one subscription; after Dispose, published navigation, failure and clear
        // events no longer reach this instance.
        navigationSubscriptionToken.Dispose();
        navigationFailedSubscriptionToken.Dispose();
        clearSubscriptionToken.Dispose();
    }

    private void HandleNavigationEvent(NavigationEventParameters parameters)
    {
        Logger.Trace(CultureInfo.InvariantCulture, "{0} Region:{1},Target:{2}", nameof(HandleNavigationEvent), parameters.Region, parameters.Target);

        // A missing region is only logged: no failure event is published, so PresentContentFailed
        // subscribers are not told about it.
        if (!HasRegion(parameters.Region))
        {
            Logger.Error(CultureInfo.InvariantCulture, "{0} failed. No region named '{1}'.", nameof(HandleNavigationEvent), parameters.Region);
            return;
        }

        regionManager.RequestNavigate(parameters.Region, parameters.Target,
            navigationResult =>
            {
                // Only a false Result with a non-null Error counts as a failure; a false result
                // without an error is neither logged nor reported.
                if (navigationResult is { Result: false, Error: { } error })
                {
                    Logger.Error(
                        error,
                        CultureInfo.InvariantCulture,
                        "{0} failed. Region:{1},Target:{2}",
                        nameof(HandleNavigationEvent),
                        parameters.Region,
                        parameters.Target);

                    // The requested region, target and parameters travel with the error, so
                    // PresentContentFailed subscribers can see what was asked for.
                    navigationFailedEvent.Publish(new NavigationFailedEventParameters(parameters.Region, parameters.Target, parameters.Parameters, error));
                }
            },
            parameters.Parameters);
    }

    private void HandleClearEvent(ClearEventParameters parameters)
    {
        Logger.Trace(CultureInfo.InvariantCulture, "{0} Region:{1}", nameof(HandleClearEvent), parameters.Region);

        if (!HasRegion(parameters.Region))
        {
            Logger.Error(CultureInfo.InvariantCulture, "{0} failed. No region named '{1}'.", nameof(HandleClearEvent), parameters.Region);
            return;
        }

        IRegion region = regionManager.Regions[parameters.Region];
        // Each active view gets OnNavigatedFrom before it is deactivated, so views and view models
        // can clean up as if navigating away; the context has no target URI. The views are taken as a
        // snapshot, since Deactivate changes the live ActiveViews.
        foreach (object view in region.ActiveViews.Where(view => view is not null).ToArray())
        {
            // Prism's helper calls OnNavigatedFrom on the view and on its DataContext, for
            // whichever of them implements INavigationAware.
            MvvmHelpers.ViewAndViewModelAction<INavigationAware>(view, x => x.OnNavigatedFrom(new NavigationContext(region.NavigationService, null)));
            region.Deactivate(view);
        }
    }

    private void HandleNavigationFailedEvent(NavigationFailedEventParameters parameters)
    {
        // The event is raised with this service as sender and the failure parameters passed on
        // unchanged.
        presentContentFailed?.SafeEmit(this, parameters);
    }
}

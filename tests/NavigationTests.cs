/*
 * Tests the module's navigation and region services against the regions that Host.Start adds and
 * three page view models registered under their class names. The tests cover activation and
 * parameters, OnNavigatedFrom on the view being replaced, failure reports through NavigationFailed
 * and PresentContentFailed, a view that refuses to be left, GoBack, Clear, and the event
 * aggregator being set before Initialize. Each test gets a fresh container, because xunit builds a
 * new instance of the class for every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Prism.Regions;
using Unity;
using Vpn.Client.Infrastructure.Example;
using Vpn.Client.Infrastructure.Initialization;
using Vpn.Client.Infrastructure.Navigation;
using Xunit;
using static Vpn.Client.Infrastructure.RegionNames;

namespace Vpn.Client.Infrastructure.Tests
{
    public class NavigationTests
    {
        private readonly IUnityContainer container;
        private readonly INavigationService navigation;
        private readonly IRegionService regionService;
        private readonly IRegionCollection regions;

        public NavigationTests()
        {
            // xunit runs tests under a SynchronizationContext of its own: the aggregator is built where
            // none is current, so UIThread handlers have run when a call returns.
            container = Task.Run(() =>
            {
                var started = Host.Start().Instance;
                // The aggregator is resolved here so the singleton is built inside the task, where
                // no SynchronizationContext is current; resolving it later on the test thread
                // would capture the xunit context instead.
                started.Resolve<IEventAggregator>();
                return started;
            }).Result;
            // The class names are the navigation targets.
            container.RegisterType<object, Page>(nameof(Page));
            container.RegisterType<object, Other>(nameof(Other));
            container.RegisterType<object, Stubborn>(nameof(Stubborn));
            navigation = container.Resolve<INavigationService>();
            regionService = container.Resolve<IRegionService>();
            regions = container.Resolve<IRegionManager>().Regions;
        }

        [Fact]
        public void LoadingTheModuleSharesTheServicesAndJoinsTheInitializer()
        {
            Assert.Same(navigation, container.Resolve<INavigationService>());
            Assert.Same(regionService, container.Resolve<IRegionService>());
            // Unity's Configure gives the extension only when it was added to the container, so a
            // non-null value shows that the module added it.
            Assert.NotNull(container.Configure<InitializableContainerExtension>());
        }

        [Fact]
        public void NavigateActivatesTheTargetWithItsParametersAndTheReplacedViewIsNavigatedFrom()
        {
            navigation.Navigate(DialogRegion, nameof(Page));
            var replaced = Assert.IsType<Page>(Active(DialogRegion));
            navigation.Navigate(DialogRegion, nameof(Other), new NavigationParameters { ["a"] = 1 });

            Assert.Equal(1, Assert.IsType<Other>(Active(DialogRegion)).Parameters["a"]);
            // The page reached without parameters gets an empty set rather than null, and the
            // parameters for Other never reach it.
            Assert.Empty(replaced.Parameters);
            // Page was navigated from exactly once, when Other replaced it.
            Assert.Equal(1, replaced.NavigatedFrom);
        }

        [Fact]
        public void NavigateRefusesEmptyNamesAndLeavesAMissingRegionAlone()
        {
            Assert.Throws<ArgumentException>(() => navigation.Navigate("", nameof(Page)));
            Assert.Throws<ArgumentException>(() => navigation.Navigate(DialogRegion, ""));
            // Navigating a region that does not exist neither throws nor activates a view in any
            // region.
            navigation.Navigate("NoRegion", nameof(Page));
            Assert.All(new[] { MainRegion, DialogRegion, AlertRegion }, name => Assert.Empty(regions[name].ActiveViews));
        }

        [Fact]
        public void AnUnregisteredTargetIsReportedOnceAndToNavigationListenersOnlyInNavigatableRegions()
        {
            List<NavigationFailedEventParameters> navigationFailed = new(), presentContentFailed = new();
            navigation.NavigationFailed += (_, e) => navigationFailed.Add(e.Value);
            regionService.PresentContentFailed += (_, e) => presentContentFailed.Add(e.Value);
            NavigationParameters parameters = new() { ["a"] = 1 };

            // DialogRegion is navigatable and MainRegion is not, so NavigationFailed fires only
            // for the first call, while PresentContentFailed fires for both calls in order.
            navigation.Navigate(DialogRegion, "Missing", parameters);
            navigation.Navigate(MainRegion, "Missing");

            var failure = Assert.Single(navigationFailed);
            Assert.Equal((DialogRegion, "Missing"), (failure.Region, failure.Target));
            // The failure carries the caller's own parameters object, not a copy.
            Assert.Same(parameters, failure.Parameters);
            // An unregistered target name ends in InvalidOperationException.
            Assert.IsType<InvalidOperationException>(failure.Error);
            Assert.Equal(new[] { DialogRegion, MainRegion }, presentContentFailed.Select(f => f.Region));
        }

        [Fact]
        public void APresentContentFailedSubscriberThatThrowsDoesNotKeepTheEventFromTheNext()
        {
            var reached = false;
            regionService.PresentContentFailed += (_, _) => throw new InvalidOperationException();
            regionService.PresentContentFailed += (_, _) => reached = true;

            // The first subscriber's exception comes out of Navigate wrapped in an
            // AggregateException, and the second subscriber still ran.
            Assert.Throws<AggregateException>(() => navigation.Navigate(MainRegion, "Missing"));
            Assert.True(reached);
        }

        [Fact]
        public void AViewThatDoesNotContinueNavigationStaysActiveAndNothingIsReported()
        {
            var reported = false;
            regionService.PresentContentFailed += (_, _) => reported = true;
            // Stubborn returns false from ShouldContinueNavigation, so the navigation away from it
            // is refused, and the refusal is not reported as a failure.
            navigation.Navigate(DialogRegion, nameof(Stubborn));

            navigation.Navigate(DialogRegion, nameof(Page));

            Assert.IsType<Stubborn>(Active(DialogRegion));
            Assert.False(reported);
        }

        [Fact]
        public void GoBackReturnsTheDialogToTheSameEarlierViewAndLeavesOtherRegions()
        {
            // GoBack with nothing recorded does nothing and does not throw.
            navigation.GoBack(DialogRegion);
            navigation.Navigate(DialogRegion, nameof(Page));
            // Trace: DialogRegion goes Page then Other, and MainRegion goes Page then Other.
            // GoBack brings DialogRegion back to the same Page instance, while MainRegion keeps
            // Other.
            var earlier = Active(DialogRegion);
            navigation.Navigate(DialogRegion, nameof(Other));
            navigation.Navigate(MainRegion, nameof(Page));
            navigation.Navigate(MainRegion, nameof(Other));

            navigation.GoBack(DialogRegion);
            navigation.GoBack(MainRegion);

            Assert.Same(earlier, Active(DialogRegion));
            Assert.IsType<Other>(Active(MainRegion));
        }

        [Fact]
        public void OnlyAnExistingNavigatableRegionCanBeNavigatedTo()
        {
            Assert.True(navigation.CanNavigateTo(DialogRegion));
            Assert.False(navigation.CanNavigateTo(MainRegion));
            Assert.False(navigation.CanNavigateTo("NoRegion"));
            Assert.True(regionService.HasRegion(MainRegion));
        }

        [Fact]
        public void ClearNavigatesTheActiveViewFromAndLeavesNoActiveView()
        {
            navigation.Navigate(DialogRegion, nameof(Page));
            var page = Assert.IsType<Page>(Active(DialogRegion));

            regionService.Clear(DialogRegion);

            // Clear navigates the active view from once and leaves the region with no active view.
            Assert.Equal(1, page.NavigatedFrom);
            Assert.Empty(regions[DialogRegion].ActiveViews);
        }

        [Fact]
        public void AViewModelBuiltByTheContainerHasItsEventAggregatorBeforeInitialize()
            => Assert.True(container.Resolve<Page>().AggregatorSetAtInitialize);

        /// <summary>
        /// Single throws when the region has no active view or more than one, so every use also
        /// checks that exactly one view is active.
        /// </summary>
        private object Active(string region) => regions[region].ActiveViews.Single();

        /// <summary>
        /// Records what happens to a view so the tests can check it; a view that is still null here
        /// means the step never ran.
        /// </summary>
        public class Page : ViewModelBase
        {
            /// <summary>
            /// Stays null until Initialize runs.
            /// </summary>
            public bool? AggregatorSetAtInitialize { get; private set; }

            public NavigationParameters Parameters { get; private set; }

            public int NavigatedFrom { get; private set; }

            public override void Initialize() => AggregatorSetAtInitialize = EventAggregator is not null;

            public override void OnNavigatedTo(NavigationContext navigationContext) => Parameters = navigationContext.Parameters;

            public override void OnNavigatedFrom(NavigationContext navigationContext) => NavigatedFrom++;
        }

        /// <summary>
        /// A subclass with its own class name, so it is a separate navigation target.
        /// </summary>
        public class Other : Page
        {
        }

        public class Stubborn : Page
        {
            public override bool ShouldContinueNavigation(NavigationContext navigationContext) => false;
        }
    }
}

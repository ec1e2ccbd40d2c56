// Stands in for Prism (Prism.Regions), which the package registry here doesn't serve: a working region manager
// for hosts without WPF.
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Common;
using Unity;

namespace Prism.Regions
{
    public class RegionManager : IRegionManager
    {
        public RegionManager(IUnityContainer container) => Regions = new RegionCollection(container);

        public IRegionCollection Regions { get; }

        /// <summary>
        /// A region name the manager doesn't hold calls back with an error.
        /// </summary>
        public void RequestNavigate(string regionName, string target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            if (!Regions.ContainsRegionWithName(regionName))
            {
                navigationCallback(new NavigationResult(false, new ArgumentException($"No region named '{regionName}'.", nameof(regionName))));
                return;
            }

            Regions[regionName].NavigationService.RequestNavigate(target, navigationCallback, navigationParameters);
        }
    }

    internal sealed class RegionCollection : IRegionCollection
    {
        private readonly Dictionary<string, IRegion> regions = new();
        private readonly IUnityContainer container;

        public RegionCollection(IUnityContainer container) => this.container = container;

        public IRegion this[string regionName] => regions[regionName];

        public bool ContainsRegionWithName(string regionName) => regions.ContainsKey(regionName);

        /// <summary>
        /// The region gets a navigation service that creates its views from the container.
        /// </summary>
        public void Add(IRegion region)
        {
            region.NavigationService = new RegionNavigationService(region, container);
            regions.Add(region.Name, region);
        }
    }

    public class Region : IRegion
    {
        private readonly List<object> views = new();
        private readonly List<object> activeViews = new();

        public Region(string name) => Name = name;

        public string Name { get; }

        public IEnumerable<object> Views => views;

        /// <summary>
        /// A live view, as Prism's is: Deactivate breaks an enumeration under way.
        /// </summary>
        public IEnumerable<object> ActiveViews => activeViews;

        public IRegionNavigationService NavigationService { get; set; }

        public void Add(object view) => views.Add(view);

        /// <summary>
        /// A region shows one active view at a time, so the others are deactivated.
        /// </summary>
        public void Activate(object view)
        {
            activeViews.Clear();
            activeViews.Add(view);
        }

        public void Deactivate(object view) => activeViews.Remove(view);
    }

    /// <summary>
    /// Navigates one region and is its journal.
    /// </summary>
    internal sealed class RegionNavigationService : IRegionNavigationService, IRegionNavigationJournal
    {
        private readonly Stack<(string Target, NavigationParameters Parameters)> entries = new();
        private readonly IRegion region;
        private readonly IUnityContainer container;

        public RegionNavigationService(IRegion region, IUnityContainer container)
        {
            this.region = region;
            this.container = container;
        }

        public IRegionNavigationJournal Journal => this;

        public void RequestNavigate(string target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
            => navigationCallback(Navigate(target, navigationParameters, true));

        /// <summary>
        /// Navigates to the previous entry with its parameters, without recording it again; with
        /// nothing to go back to it does nothing.
        /// </summary>
        public void GoBack()
        {
            if (entries.Count < 2)
                return;

            var current = entries.Pop();
            var (target, parameters) = entries.Peek();
            if (Navigate(target, parameters, false).Result != true)
                entries.Push(current);
        }

        private NavigationResult Navigate(string target, NavigationParameters parameters, bool record)
        {
            try
            {
                var context = new NavigationContext(this, new Uri(target, UriKind.RelativeOrAbsolute), parameters);
                var active = region.ActiveViews.ToArray();
                var confirmed = true;
                foreach (var view in active)
                    MvvmHelpers.ViewAndViewModelAction<IConfirmNavigationRequest>(view, request => request.ConfirmNavigationRequest(context, answer => confirmed &= answer));
                if (!confirmed)
                    return new NavigationResult(false);

                foreach (var view in active)
                    MvvmHelpers.ViewAndViewModelAction<INavigationAware>(view, aware => aware.OnNavigatedFrom(context));

                var next = region.Views.FirstOrDefault(view => view.GetType().Name == target
                    && (view is not INavigationAware aware || aware.IsNavigationTarget(context))) ?? Create(target);
                region.Activate(next);
                if (record)
                    entries.Push((target, parameters));
                MvvmHelpers.ViewAndViewModelAction<INavigationAware>(next, aware => aware.OnNavigatedTo(context));
                return new NavigationResult(true);
            }
            catch (Exception error)
            {
                return new NavigationResult(false, error);
            }
        }

        /// <summary>
        /// Unity would hand back a bare object for a name it doesn't hold, so only registered
        /// names are resolved.
        /// </summary>
        private object Create(string target)
        {
            if (!container.IsRegistered<object>(target))
                throw new InvalidOperationException($"No view is registered for navigation as '{target}'.");

            var view = container.Resolve<object>(target);
            region.Add(view);
            return view;
        }
    }
}

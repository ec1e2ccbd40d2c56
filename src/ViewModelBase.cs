using System;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Unity;
using Vpn.Client.Infrastructure.Initialization;

namespace Vpn.Client.Infrastructure
{
    /// <summary>
    /// Represents the base class for view-models that take part in region navigation.
    /// </summary>
    public abstract class ViewModelBase : BindableBase, IConfirmNavigationRequest, IInitializable, INavigationAware
    {
        /// <summary>
        /// Gets or sets the event aggregator for inter-module communication.
        /// </summary>
        [Dependency]
        public IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// Perform the initialization for the view-model.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Confirms if navigation is to be continued.
        /// </summary>
        void IConfirmNavigationRequest.ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
            => continuationCallback.Invoke(ShouldContinueNavigation(navigationContext));

        /// <summary>
        /// Determine whether a view-model can be returned to at the specified navigation target.
        /// </summary>
        public virtual bool IsNavigationTarget(NavigationContext navigationContext) => true;

        /// <summary>
        /// Occurs when the implementer is being navigated from.
        /// </summary>
        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Occurs when the implementer has become the navigation target.
        /// </summary>
        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Determine whether navigation should continue.
        /// </summary>
        public virtual bool ShouldContinueNavigation(NavigationContext navigationContext) => true;
    }
}

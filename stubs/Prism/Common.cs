// Stands in for Prism (Prism.Common), which the package registry here doesn't serve: only the members this project calls.
using System;

namespace Prism.Common
{
    public static class MvvmHelpers
    {
        /// <summary>
        /// Acts on the view when it is a T. Without WPF a view has no DataContext, so here views are
        /// their own view models and there is no second object to act on.
        /// </summary>
        public static void ViewAndViewModelAction<T>(object view, Action<T> action) where T : class
        {
            if (view is T target)
                action(target);
        }
    }
}

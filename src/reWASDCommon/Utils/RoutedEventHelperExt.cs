/*
 * Adds, removes and raises WPF routed events on any DependencyObject by dispatching to UIElement
 * or ContentElement, the only two types checked here. A null target returns at once, and a target
 * of any other type is silently ignored.
 */
using System.Windows;

namespace reWASDCommon.Utils
{
    public class RoutedEventHelperExt
    {
        #region Generic Routed Event Handling Members

        public static void AddRoutedEventHandler(DependencyObject target, RoutedEvent routedEvent, RoutedEventHandler handler)
        {
            if (target is null)
            {
                return;
            }

            if (target is UIElement elementUIE)
            {
                elementUIE.AddHandler(routedEvent, handler);
            }
            else if (target is ContentElement elementCE)
            {
                elementCE.AddHandler(routedEvent, handler);
            }
        }

        public static void RemoveRoutedEventHandler(DependencyObject target, RoutedEvent routedEvent, RoutedEventHandler handler)
        {
            if (target is null)
            {
                return;
            }

            if (target is UIElement elementUIE)
            {
                elementUIE.RemoveHandler(routedEvent, handler);
            }
            else if (target is ContentElement elementCE)
            {
                elementCE.RemoveHandler(routedEvent, handler);
            }
        }

        /// <summary>
        /// The args are returned so the caller can inspect properties such as Handled after
        /// raising. A null target returns null, and a target of an unsupported type gets args back
        /// even though nothing was raised.
        /// </summary>
        public static RoutedEventArgs RaiseRoutedEvent(DependencyObject target, RoutedEvent routedEvent)
        {
            if (target is null)
            {
                return null;
            }

            // Construct the right EventArgs and use them to raise the event.
            var e = new RoutedEventArgs(routedEvent);
            RaiseEvent(target, e);
            return e;
        }

        /// <summary>
        /// Has no null check of its own and relies on RaiseRoutedEvent having rejected a null
        /// target.
        /// </summary>
        private static void RaiseEvent(DependencyObject target, RoutedEventArgs args)
        {
            if (target is UIElement elementUIE)
            {
                elementUIE.RaiseEvent(args);
            }
            else if (target is ContentElement elementCE)
            {
                elementCE.RaiseEvent(args);
            }
        }

        #endregion
    }
}

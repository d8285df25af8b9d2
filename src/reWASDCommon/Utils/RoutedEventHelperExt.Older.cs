/*
 * Adds, removes and raises WPF routed events on any DependencyObject by casting it to UIElement or
 * ContentElement, the two types whose AddHandler, RemoveHandler and RaiseEvent are used;
 * RaiseRoutedEvent builds the args and passes them to the private RaiseEvent.
 */
namespace reWASDCommon.Utils;

using System.Windows;

/// <summary>
///     Вспомогательный класс для работы с RoutedEvent
/// </summary>
public class RoutedEventHelperExt
{
    /// <summary>
    ///     Добавляет обработчик для RoutedEvent
    /// </summary>
    /// <param name="target">Объект, к которому надо добавить обработчик</param>
    /// <param name="routedEvent">Объект RoutedEvent, для которого надо добавить обработчик</param>
    /// <param name="handler">Обработчик</param>
    public static void AddRoutedEventHandler(DependencyObject target, RoutedEvent routedEvent, RoutedEventHandler handler)
    {
        // A null target is ignored rather than throwing.
        if (target == null)
        {
            return;
        }

        // Any other DependencyObject, such as a UIElement3D, falls through both checks and
        // silently gets no handler.
        if (target is UIElement)
        {
            ((UIElement)target).AddHandler(routedEvent, handler);
        }
        else if (target is ContentElement)
        {
            ((ContentElement)target).AddHandler(routedEvent, handler);
        }
    }

    /// <summary>
    ///     Удаляет обработчик для RoutedEvent
    /// </summary>
    /// <param name="target">Объект, к которому надо удалить обработчик</param>
    /// <param name="routedEvent">Объект RoutedEvent, для которого надо удалить обработчик</param>
    /// <param name="handler">Обработчик</param>
    public static void RemoveRoutedEventHandler(DependencyObject target, RoutedEvent routedEvent, RoutedEventHandler handler)
    {
        if (target == null)
        {
            return;
        }

        // Removing a handler that was never added is a no-op in WPF, so this is safe to call
        // twice.
        if (target is UIElement)
        {
            ((UIElement)target).RemoveHandler(routedEvent, handler);
        }
        else if (target is ContentElement)
        {
            ((ContentElement)target).RemoveHandler(routedEvent, handler);
        }
    }

    /// <summary>
    ///     Вызывает событие RoutedEvent для объекта
    /// </summary>
    /// <param name="target">Объект, для которого надо вызвать событие</param>
    /// <param name="routedEvent">Объект RoutedEvent, который надо вызвать</param>
    public static RoutedEventArgs RaiseRoutedEvent(DependencyObject target, RoutedEvent routedEvent)
    {
        if (target == null)
        {
            // Null instead of args tells the caller nothing was raised.
            return null;
        }

        RoutedEventArgs args = new(routedEvent);
        RaiseEvent(target, args);

        // Args are returned so the caller can read Handled after the handlers ran; for an
        // unsupported target they come back untouched because the event was never raised.
        return args;
    }

    /// <summary>
    ///     Вызывает событие RoutedEvent для объекта
    /// </summary>
    /// <param name="target">Объект, для которого надо вызвать событие</param>
    /// <param name="args">Вместе с аргументами события</param>
    private static void RaiseEvent(DependencyObject target, RoutedEventArgs args)
    {
        if (target is UIElement)
        {
            ((UIElement)target).RaiseEvent(args);
        }
        else if (target is ContentElement)
        {
            ((ContentElement)target).RaiseEvent(args);
        }
    }
}

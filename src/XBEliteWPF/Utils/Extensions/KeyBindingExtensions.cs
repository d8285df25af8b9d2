/*
 * Copies an observable button collection into a new List, keeping the same order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel;

// ReSharper disable once CheckNamespace
namespace XBEliteWPF.Utils.Extensions
{
    public static class KeyBindingExtensions
    {
        public static List<AssociatedControllerButton> Convert(this ObservableCollection<AssociatedControllerButton>
            collection)
        {
            // A null collection throws at the foreach, and an empty one gives an empty list.
            var list = new List<AssociatedControllerButton>();
            foreach (var item in collection)
            {
                list.Add(item);
            }

            return list;
        }
    }
}

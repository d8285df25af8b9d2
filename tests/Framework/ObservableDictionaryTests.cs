/*
 * Checks ObservableDictionary notifications: an add raises CollectionChanged with the new pair,
 * then PropertyChanged for Count and the indexer; a rejected add raises nothing; a clear raises a
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using JalraLia.NET.Common.Utils;
using Xunit;

namespace Tests.Framework
{
    public class ObservableDictionaryTests
    {
        [Fact]
        public void AddAndClearAreReportedAndARefusedAddReportsNothing()
        {
            // The LED settings keep their per-device table in one (LEDSettingsGlobal.LEDSettingsGlobalDictionary).
            var table = new ObservableDictionary<string, int>();
            var changes = new List<NotifyCollectionChangedEventArgs>();
            var properties = new List<string>();
            table.CollectionChanged += (_, e) => changes.Add(e);
            table.PropertyChanged += (_, e) => properties.Add(e.PropertyName);

            table.Add("pad", 1);
            Assert.Equal(NotifyCollectionChangedAction.Add, changes[0].Action);
            Assert.Equal(new KeyValuePair<string, int>("pad", 1), changes[0].NewItems[0]);
            // The order matters: Count is raised before Item[].
            Assert.Equal(new[] { "Count", "Item[]" }, properties);

            // A duplicate key throws ArgumentException before any CollectionChanged is raised, so
            // changes still holds one entry.
            Assert.Throws<ArgumentException>(() => table.Add("pad", 2));
            Assert.Single(changes);

            table.Clear();
            // Clear is reported as a single Reset, not as one removal per pair.
            Assert.Equal(NotifyCollectionChangedAction.Reset, changes[1].Action);
            Assert.Equal(0, table.Count);
        }
    }
}

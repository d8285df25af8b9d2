using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using JalraLia.NET.Base.ColorStuff;
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Framework
{
    public class ObservableCollectionsTests
    {
        [Fact]
        public void ObservableDictionaryReportsAddReplaceAndClear()
        {
            var dictionary = new ObservableDictionary<string, int>();
            var changes = new List<NotifyCollectionChangedEventArgs>();
            var properties = new List<string>();
            dictionary.CollectionChanged += (s, e) => changes.Add(e);
            dictionary.PropertyChanged += (s, e) => properties.Add(e.PropertyName);

            dictionary.Add("a", 1);
            dictionary["b"] = 2;
            dictionary["a"] = 3;
            dictionary.Clear();

            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Reset },
                changes.ConvertAll(e => e.Action));
            Assert.Equal(new KeyValuePair<string, int>("b", 2), changes[1].NewItems[0]);
            Assert.Equal(new KeyValuePair<string, int>("a", 3), changes[2].NewItems[0]);
            Assert.Equal(new KeyValuePair<string, int>("a", 1), changes[2].OldItems[0]);
            // A replacement leaves Count as it is.
            Assert.Equal(new[] { "Count", "Item[]", "Count", "Item[]", "Item[]", "Count", "Item[]" }, properties);
            Assert.Empty(dictionary);
        }

        [Fact]
        public void ObservableDictionaryAddOfAnExistingKeyThrowsAndReportsNothing()
        {
            var dictionary = new ObservableDictionary<uint, string> { { 1, "x" } };
            var changes = 0;
            dictionary.CollectionChanged += (s, e) => changes++;

            Assert.Throws<System.ArgumentException>(() => dictionary.Add(1, "y"));
            Assert.Equal(0, changes);
            Assert.Equal("x", dictionary[1]);
        }

        [Fact]
        public void ObservableDictionaryRoundTripsThroughJsonAsAnObject()
        {
            var dictionary = new ObservableDictionary<string, int> { { "a", 1 }, { "b", 2 } };

            var json = JsonConvert.SerializeObject(dictionary);
            var loaded = JsonConvert.DeserializeObject<ObservableDictionary<string, int>>(json);

            Assert.Equal("{\"a\":1,\"b\":2}", json);
            Assert.Equal(2, loaded.Count);
            Assert.Equal(2, loaded["b"]);
        }

        [Fact]
        public void ZColorRaisesOnlyRealChangesAndComparesByValue()
        {
            var color = new zColor(255, 0x10, 0x20, 0x30);
            var changed = new List<string>();
            ((INotifyPropertyChanged)color).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            color.R = 0x10;
            color.G = 0x21;

            Assert.Equal(new[] { "G" }, changed);
            Assert.Equal("#FF102130", color.ToString());
            Assert.True(color.Equals(new zColor(255, 0x10, 0x21, 0x30)));
            Assert.False(color.Equals(new zColor(0x80, 0x10, 0x21, 0x30)));

            color.Dispose();
            color.B = 0;
            Assert.Single(changed);
        }
    }
}

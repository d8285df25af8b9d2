/*
 * A dictionary that reports its changes: CollectionChanged carries the added, replaced or removed
 * key/value pair (Reset for Clear), and PropertyChanged names Count and the indexer. It is a plain
 * IDictionary, so JSON writers and readers treat it as a JSON object; the serialization
 * constructor and GetObjectData keep the entries as one array.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace JalraLia.NET.Common.Utils
{
    [Serializable]
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged, ISerializable
    {
        private const string EntriesName = "Entries";
        private const string CountName = "Count";
        private const string IndexerName = "Item[]";

        private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableDictionary()
        {
        }

        protected ObservableDictionary(SerializationInfo info, StreamingContext context)
        {
            var entries = (KeyValuePair<TKey, TValue>[])info.GetValue(EntriesName, typeof(KeyValuePair<TKey, TValue>[]));
            foreach (var entry in entries)
            {
                _dictionary.Add(entry.Key, entry.Value);
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(EntriesName, _dictionary.ToArray());
        }

        /// <summary>
        /// Setting a key that is not there adds it (Add notification); setting an existing key
        /// replaces its value (Replace notification with the old and the new pair).
        /// </summary>
        public TValue this[TKey key]
        {
            get => _dictionary[key];
            set
            {
                if (!_dictionary.TryGetValue(key, out var oldValue))
                {
                    Add(key, value);
                    return;
                }
                _dictionary[key] = value;
                OnPropertyChanged(IndexerName);
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                    new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, oldValue)));
            }
        }

        public ICollection<TValue> Values => _dictionary.Values;

        public int Count => _dictionary.Count;

        /// <summary>
        /// Throws for a key that is already there, and then reports nothing.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            _dictionary.Add(key, value);
            OnCountChanged();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Clear()
        {
            _dictionary.Clear();
            OnCountChanged();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => _dictionary.ContainsKey(key);

        public void ForEachValue(Action<TValue> action)
        {
            foreach (var value in _dictionary.Values)
            {
                action(value);
            }
        }

        /// <summary>
        /// The key/value pairs, for owners that enumerate the dictionary through a member of their
        /// own.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetSimpleEnumerator() => _dictionary.GetEnumerator();

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _dictionary.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        ICollection<TKey> IDictionary<TKey, TValue>.Keys => _dictionary.Keys;

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly => false;

        bool IDictionary<TKey, TValue>.TryGetValue(TKey key, out TValue value) => _dictionary.TryGetValue(key, out value);

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) =>
            ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item);

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) =>
            ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);

        bool IDictionary<TKey, TValue>.Remove(TKey key) => Remove(key);

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) =>
            ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item) && Remove(item.Key);

        private bool Remove(TKey key)
        {
            if (!_dictionary.Remove(key, out var value))
            {
                return false;
            }
            OnCountChanged();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                new KeyValuePair<TKey, TValue>(key, value)));
            return true;
        }

        private void OnCountChanged()
        {
            OnPropertyChanged(CountName);
            OnPropertyChanged(IndexerName);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

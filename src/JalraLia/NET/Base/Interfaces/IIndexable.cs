/*
 * Keyed value lookup: an untyped getter plus a typed read-write indexer.
 */
namespace JalraLia.NET.Base.Interfaces;

public interface IIndexable
{
    object GetValueByKey(object key);
}

public interface IIndexable<TValue, TKey> : IIndexable
{
    new TValue this[TKey key] { get; set; }
}

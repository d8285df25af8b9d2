/*
 * Flags describing how a method uses the elements of a collection.
 */
using System;

namespace JalraLia.NET.Base.Properties;

[Flags]
public enum CollectionAccessType
{
    /// <summary>
    /// Indicates that the method is not using the collection elements
    /// </summary>
    None = 0,

    /// <summary>
    /// Indicates that the method is only reading the collection elements
    /// </summary>
    Read = 1,

    ModifyExistingContent = 2,

    /// <summary>
    /// Equals 6, the modify bit 2 plus the unnamed bit 4, so it also tests positive for
    /// ModifyExistingContent.
    /// </summary>
    UpdatedContent = ModifyExistingContent | 4
}

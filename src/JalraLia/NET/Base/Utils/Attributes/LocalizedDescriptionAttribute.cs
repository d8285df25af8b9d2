/*
 * Gives an enum member the id of its display text; TryGetLocalizedDescription reads it back and
 * looks the text up.
 */
using System;

namespace JalraLia.NET.Base.Utils.Attributes;

[AttributeUsage(AttributeTargets.Field)]
public class LocalizedDescriptionAttribute : Attribute
{
    public LocalizedDescriptionAttribute(int stringId)
    {
        StringId = stringId;
    }

    public int StringId { get; }
}

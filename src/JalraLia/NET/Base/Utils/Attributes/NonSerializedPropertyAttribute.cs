/*
 * Marks a property that BaseSerializable leaves out when it writes and reads an object's
 * properties.
 */
using System;

namespace JalraLia.NET.Base.Utils.Attributes;

[AttributeUsage(AttributeTargets.Property)]
public class NonSerializedPropertyAttribute : Attribute
{
}

/*
 * Flags choosing whether an entity, its members, or both count as used.
 */
using System;

namespace JalraLia.NET.Base.Properties;

[Flags]
public enum ImplicitUseTargetFlags
{
    /// <summary>
    /// Has the same value as Itself, 1.
    /// </summary>
    Default = Itself,
    Itself = 1,

    /// <summary>Members of entity marked with attribute are considered used.</summary>
    Members = 2,

    /// <summary> Entity marked with attribute and all its members considered used. </summary>
    WithMembers = Itself | Members
}

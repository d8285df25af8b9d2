/*
 * Flags naming the kinds of implicit use a marked entity may have; Default combines the first
 * three.
 */
using System;

namespace JalraLia.NET.Base.Properties;

[Flags]
public enum ImplicitUseKindFlags
{
    /// <summary>
    /// Resolves to 7 (1 | 2 | 4) and leaves out InstantiatedNoFixedConstructorSignature; C# allows
    /// it to come before its operands.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

    /// <summary>
    /// Only entity marked with attribute considered used.
    /// </summary>
    Access = 1,

    /// <summary>
    /// Indicates implicit assignment to a member.
    /// </summary>
    Assign = 2,

    /// <summary>
    /// Indicates implicit instantiation of a type with fixed constructor signature.
    /// That means any unused constructor parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,

    /// <summary>
    /// Indicates implicit instantiation of a type.
    /// </summary>
    InstantiatedNoFixedConstructorSignature = 8
}

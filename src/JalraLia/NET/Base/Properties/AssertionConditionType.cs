/*
 * Lists the conditions an assertion can require of a marked parameter: true, false, null or not
 * null.
 */
namespace JalraLia.NET.Base.Properties;

/// <summary>
/// Plain enumeration without Flags, numbered 0 to 3 with one condition per value.
/// </summary>
public enum AssertionConditionType
{
    /// <summary>
    /// Indicates that the marked parameter should be evaluated to true
    /// </summary>
    IS_TRUE = 0,

    /// <summary>
    /// Indicates that the marked parameter should be evaluated to false
    /// </summary>
    IS_FALSE = 1,

    /// <summary>
    /// Indicates that the marked parameter should be evaluated to null value
    /// </summary>
    IS_NULL = 2,

    /// <summary>
    /// Indicates that the marked parameter should be evaluated to not null value
    /// </summary>
    IS_NOT_NULL = 3
}

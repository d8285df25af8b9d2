/*
 * Gives an enum member a string value beside its name (e.g. GamepadColor's hex colours).
 */
using System;

namespace JalraLia.NET.Common.Utils.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ValueAttribute : Attribute
    {
        public ValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}

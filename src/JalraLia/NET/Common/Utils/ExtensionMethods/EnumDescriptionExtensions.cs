/*
 * Display texts of enum values from their attributes: TryGetDescription gives the [Description]
 * text, TryGetLocalizedDescription the text whose id [LocalizedDescription] names; a value without
 * the attribute (or not a named member) gives its name.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using JalraLia.NET.Base.Utils.Attributes;
using JalraLia.NET.Common.Localization;

namespace JalraLia.NET.Common.Utils.ExtensionMethods
{
    public static class EnumDescriptionExtensions
    {
        public static string TryGetDescription(this Enum value)
        {
            DescriptionAttribute attribute = GetAttribute<DescriptionAttribute>(value);
            return attribute != null ? attribute.Description : value.ToString();
        }

        public static string TryGetLocalizedDescription(this Enum value)
        {
            LocalizedDescriptionAttribute attribute = GetAttribute<LocalizedDescriptionAttribute>(value);
            return attribute != null ? DTLocalization.GetString(attribute.StringId) : value.ToString();
        }

        private static T GetAttribute<T>(Enum value) where T : Attribute
        {
            FieldInfo field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            return field?.GetCustomAttribute<T>(false);
        }
    }
}

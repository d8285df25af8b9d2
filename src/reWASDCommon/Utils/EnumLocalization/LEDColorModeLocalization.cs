using JalraLia.NET.Common.Utils.ExtensionMethods;

namespace reWASDCommon.Utils.EnumLocalization
{
    /// <summary>
    /// Display name of an LED colour mode: the localized text when the mode names one, else its
    /// [Description] text.
    /// </summary>
    public static class LEDColorModeLocalization
    {
        public static string LocalizedDescription(LEDColorMode ledColorMode)
        {
            var localized = ledColorMode.TryGetLocalizedDescription();
            return localized != ledColorMode.ToString() ? localized : ledColorMode.TryGetDescription();
        }
    }
}

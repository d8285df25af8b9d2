using JalraLia.NET.Common.Utils.ExtensionMethods;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Utils.EnumLocalization
{
    /// <summary>
    /// The display name of an LED color mode in the current language, taken from the string id of
    /// its LocalizedDescription attribute.
    /// </summary>
    public static class LEDColorModeLocalization
    {
        public static string LocalizedDescription(LEDColorMode ledColorMode)
        {
            return ledColorMode.TryGetLocalizedDescription();
        }
    }
}

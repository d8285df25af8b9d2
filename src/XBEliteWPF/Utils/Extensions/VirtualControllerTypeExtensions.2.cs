/*
 * Maps a virtual gamepad type to a controller type and to localized display text, with Xbox360 as
 * the fallback controller type and a fixed localized string when a nullable type has no value.
 */
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Utils.ExtensionMethods;
using reWASDCommon.Enums;

namespace XBEliteWPF.Utils.Extensions
{
    public static class VirtualControllerTypeExtensions
    {
        public static ControllerTypeEnum GetControllerType(this VirtualGamepadType vgt)
        {
            switch (vgt)
            {
                case VirtualGamepadType.SonyDualshock4:
                    // The Dualshock4 virtual type maps to the USB controller variant.
                    return ControllerTypeEnum.SonyDualshock4USB;
                case VirtualGamepadType.SonyDualshock3:
                    return ControllerTypeEnum.SonyDualshock3;
                case VirtualGamepadType.XboxOneBT:
                    return ControllerTypeEnum.XboxOne;
                case VirtualGamepadType.NintendoSwitchPro:
                    return ControllerTypeEnum.NintendoSwitchPro;
                // Every value not listed above, such as XboxOneBT's siblings, falls back to
                // Xbox360.
                default:
                    return ControllerTypeEnum.Xbox360;
            }
        }

        public static string GetVirtualGamepadTypeLocalizationId(this VirtualGamepadType vgt)
        {
            return vgt.TryGetLocalizedDescription();
        }

        public static string GetVirtualGamepadTypeLocalizationId(this VirtualGamepadType? vgt)
        {
            if (vgt.HasValue)
                return vgt.Value.TryGetLocalizedDescription();

            // A null type gets a fixed string looked up by numeric id instead of an enum
            // description.
            return DTLocalization.GetString(11396);
        }
    }
}

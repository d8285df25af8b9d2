/*
 * Maps each right-stick input to display text and icon names, in the same 23-entry layout as
 * LeftStick. Zone text ids are 11702, 11709 and 11716 for low, medium and high, each one above the
 * left stick's. Direction and diagonal ids are shared with LeftStick, and zone entries add a
 * second name ending in RS.
 */
using System.Collections.Generic;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;

namespace reWASDCommon.SupportedControllers.Groups
{
    /// <summary>
    /// Holds no state and serves only as a holder for the Buttons getter below.
    /// </summary>
    class RightStick : BaseGamepadGroup
    {
        /// <summary>
        /// Each read creates a new dictionary and new SupportedGamepadButton objects, so two reads
        /// never return the same instance and edits to one result do not reach the next. For
        /// example, BTN_RIGHT_THUMBSTICK_HIGH_LEFT gets text id 11716, icon UriZoneHigh and
        /// UriZoneHighLeftRS. The diagonal icon names end in R, as in IcoSStickUp-RightR, and that
        /// letter is the only part that differs from LeftStick's names. Adding a key that is
        /// already present would make the initializer throw on every read.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighAllRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBRStickUp") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBRStickDown") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBRStickLeft") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBRStickRight") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowUpRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowDownRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowLeftRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowRightRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedUpRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedDownRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedLeftRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedRightRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighUpRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighDownRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighLeftRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighRightRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR") },
        };
    }
}

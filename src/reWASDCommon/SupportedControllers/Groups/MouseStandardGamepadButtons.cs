/*
 * Maps mouse movement zones, movement directions and wheel scrolling to display text and icon
 * names. Low and medium zone entries, whole or per direction, carry only a text id and one zone
 * icon name. High zone entries add a direction-specific mouse name, and the plain directions use
 * scan-code style icon names.
 */
using System.Collections.Generic;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;

namespace reWASDCommon.SupportedControllers.Groups
{
    /// <summary>
    /// Has no fields, so every instance behaves the same; MaxMouse creates a new one each time its
    /// Buttons is read.
    /// </summary>
    class MouseStandardGamepadButtons : BaseGamepadGroup
    {
        /// <summary>
        /// A new dictionary of 21 entries is built on every read: 3 whole zones, 4 directions, 12
        /// zone directions and 2 scroll entries. All four directions of a zone reuse that zone's
        /// text id, so BTN_MOUSE_LOW_LEFT and BTN_MOUSE_LOW_UP show the same text 11718 and icon
        /// UriZoneLow and differ only by key. Scroll up uses id 11754 and scroll down uses 11753.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            { GamepadButton.BTN_MOUSE_LOW, new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow") },
            { GamepadButton.BTN_MOUSE_MED, new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed") },
            { GamepadButton.BTN_MOUSE_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighAllMouse") },
            { GamepadButton.BTN_MOUSE_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "UriKeyScanCodeMouseUp") },
            { GamepadButton.BTN_MOUSE_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "UriKeyScanCodeMouseDown") },
            { GamepadButton.BTN_MOUSE_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "UriKeyScanCodeMouseLeft") },
            { GamepadButton.BTN_MOUSE_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "UriKeyScanCodeMouseRight") },
            { GamepadButton.BTN_MOUSE_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow") },
            { GamepadButton.BTN_MOUSE_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow") },
            { GamepadButton.BTN_MOUSE_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow") },
            { GamepadButton.BTN_MOUSE_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow") },
            { GamepadButton.BTN_MOUSE_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed") },
            { GamepadButton.BTN_MOUSE_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed") },
            { GamepadButton.BTN_MOUSE_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed") },
            { GamepadButton.BTN_MOUSE_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed") },
            { GamepadButton.BTN_MOUSE_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighUpMouse") },
            { GamepadButton.BTN_MOUSE_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighDownMouse") },
            { GamepadButton.BTN_MOUSE_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighLeftMouse") },
            { GamepadButton.BTN_MOUSE_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighRightMouse") },
            { GamepadButton.BTN_MOUSE_SCROLL_UP, new SupportedGamepadButton(DTLocalization.GetString(11754), "UriMouseScrollUp") },
            { GamepadButton.BTN_MOUSE_SCROLL_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11753), "UriMouseScrollDown") },
        };
    }
}

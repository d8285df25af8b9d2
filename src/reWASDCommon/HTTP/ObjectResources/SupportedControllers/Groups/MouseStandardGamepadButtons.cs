/*
 * Describes mouse movement as gamepad buttons in 25 entries keyed by GamepadButton: three zone
 * levels, four directions, each level split by direction, and two scroll directions. Like the
 * stick and gyro groups, it overrides BaseGamepadGroup.Buttons and builds a fresh Dictionary with
 * fresh DTLocalization lookups on every read.
 */
using System.Collections.Generic;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups
{
    /// <summary>
    /// Stateless; all of its content lives in the Buttons override.
    /// </summary>
    internal class MouseStandardGamepadButtons : BaseGamepadGroup
    {
        /// <summary>
        /// Only the high-level entries pass a third string, such as "UriZoneHighLeftMouse" for
        /// BTN_MOUSE_HIGH_LEFT. Low and medium entries, including the all-zone BTN_MOUSE_LOW and
        /// BTN_MOUSE_MED, pass only a label and "UriZoneLow" or "UriZoneMed". As a result,
        /// BTN_MOUSE_LOW_UP, _DOWN, _LEFT and _RIGHT all get identical values, GetString(11718)
        /// with "UriZoneLow". Code holding only the value cannot tell which direction it came from;
        /// only the key can. The four plain directions reuse ids 11047 to 11050, the same ids
        /// RightStick uses for its stick directions. Scroll up takes 11754 and scroll down takes
        /// 11753. A repeated key makes every read throw ArgumentException.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BTN_MOUSE_LOW, new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow")},
                {GamepadButton.BTN_MOUSE_MED, new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed")},
                {
                    GamepadButton.BTN_MOUSE_HIGH,
                    new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighAllMouse")
                },
                {
                    GamepadButton.BTN_MOUSE_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11047), "UriKeyScanCodeMouseUp")
                },
                {
                    GamepadButton.BTN_MOUSE_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11048), "UriKeyScanCodeMouseDown")
                },
                {
                    GamepadButton.BTN_MOUSE_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11049), "UriKeyScanCodeMouseLeft")
                },
                {
                    GamepadButton.BTN_MOUSE_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11050), "UriKeyScanCodeMouseRight")
                },
                {
                    GamepadButton.BTN_MOUSE_LOW_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow")
                },
                {
                    GamepadButton.BTN_MOUSE_LOW_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow")
                },
                {
                    GamepadButton.BTN_MOUSE_LOW_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow")
                },
                {
                    GamepadButton.BTN_MOUSE_LOW_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11718), "UriZoneLow")
                },
                {
                    GamepadButton.BTN_MOUSE_MED_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed")
                },
                {
                    GamepadButton.BTN_MOUSE_MED_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed")
                },
                {
                    GamepadButton.BTN_MOUSE_MED_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed")
                },
                {
                    GamepadButton.BTN_MOUSE_MED_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed")
                },
                {
                    GamepadButton.BTN_MOUSE_HIGH_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighUpMouse")
                },
                {
                    GamepadButton.BTN_MOUSE_HIGH_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighDownMouse")
                },
                {
                    GamepadButton.BTN_MOUSE_HIGH_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighLeftMouse")
                },
                {
                    GamepadButton.BTN_MOUSE_HIGH_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighRightMouse")
                },
                {
                    GamepadButton.BTN_MOUSE_SCROLL_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11754), "UriMouseScrollUp")
                },
                {
                    GamepadButton.BTN_MOUSE_SCROLL_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11753), "UriMouseScrollDown")
                }
            };
    }
}

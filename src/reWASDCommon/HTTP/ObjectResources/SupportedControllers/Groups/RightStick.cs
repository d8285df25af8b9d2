/*
 * Describes the right thumbstick as gamepad buttons in 23 entries keyed by GamepadButton: three
 * all-zone levels, four plain directions, each level split by direction, and four diagonals. Like
 * Gyro and the mouse group, it overrides BaseGamepadGroup.Buttons with a map that is rebuilt on
 * every read, localization lookups included.
 */
using System.Collections.Generic;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups
{
    /// <summary>
    /// Holds no state, so any instance returns the same content.
    /// </summary>
    internal class RightStick : BaseGamepadGroup
    {
        /// <summary>
        /// Zone entries follow one pattern per level: the label id and second string are shared
        /// across the level, and the third string names the direction with an RS suffix. For
        /// example, BTN_RIGHT_THUMBSTICK_HIGH_DOWN gets GetString(11716), "UriZoneHigh" and
        /// "UriZoneHighDownRS", while the all-zone BTN_RIGHT_THUMBSTICK_HIGH ends in
        /// "UriZoneHighAllRS". Plain directions and diagonals pass only a label and one string. The
        /// diagonal ids run 11889 up-right, 11890 up-left, 11891 down-right and 11892 down-left,
        /// while the entries are listed up-left first, so the ids do not follow the listed order. A
        /// new entry needs a GamepadButton not already present, since a duplicate key makes the
        /// initializer's Add throw ArgumentException on every read.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                //all zones
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_LOW,
                    new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_MED,
                    new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH,
                    new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighAllRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBRStickUp")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBRStickDown")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBRStickLeft")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBRStickRight")
                },

                //directional
                //level low
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowUpRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowDownRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowLeftRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowRightRS")
                },
                //level med
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedUpRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedDownRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedLeftRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedRightRS")
                },
                //level high
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighUpRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighDownRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighLeftRS")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighRightRS")
                },
                //directional diagonal
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR")
                },
                {
                    GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR")
                }
            };
    }
}

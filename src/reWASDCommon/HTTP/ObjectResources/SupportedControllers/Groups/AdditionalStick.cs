/*
 * Describes the buttons of a third thumbstick group: three zone levels, four cardinal directions,
 * twelve zone-by-direction combinations and four diagonals. Each button is keyed by its
 * GamepadButton value and described by a SupportedGamepadButton. The Buttons override of
 * BaseGamepadGroup is the only member, and it rebuilds the whole table, with labels from
 * DTLocalization, every time it is read. Only the four cardinal directions carry a RealButton, and
 * each one points at the matching right-thumbstick direction.
 */
namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups
{
    using System.Collections.Generic;

    using JalraLia.NET.Common.Localization;

    using reWASDCommon.Enums;
    using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
    using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;

    /// <summary>
    /// Holds no state of its own; everything it contributes comes through Buttons, so adding a
    /// thumbstick-3 entry means extending that initializer. Because the initializer calls Add, a
    /// repeated key would throw ArgumentException each time the property is read rather than when
    /// the class loads.
    /// </summary>
    internal class AdditionalStick : BaseGamepadGroup
    {
        /// <summary>
        /// Builds a new 23-entry dictionary on every access, so labels are fetched again each time
        /// and changes a caller makes to the result do not reach later reads. Entries of one zone
        /// share one label id (12398 low, 12399 med, 12400 high) and one first icon name, and
        /// differ only in the second string: LOW_UP gives UriZoneLowUpRS and LOW_DOWN gives
        /// UriZoneLowDownRS. Cardinal entries pass the same right-thumbstick direction twice to
        /// RealButton, with true. Zone and diagonal entries pass null there, and diagonals also
        /// pass null as the second string.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BTN_THUMBSTICK_3_LOW,       new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow",   "UriZoneLowAllRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_MED,       new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed",   "UriZoneMedAllRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_HIGH,      new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh",  "UriZoneHighAllRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_UP,        new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoFA2AStickUp", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, GamepadButton.BTN_RIGHT_THUMBSTICK_UP, true)) },
                { GamepadButton.BTN_THUMBSTICK_3_DOWN,      new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoFA2AStickDown", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, true)) },
                { GamepadButton.BTN_THUMBSTICK_3_LEFT,      new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoFA2AStickLeft", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, true)) },
                { GamepadButton.BTN_THUMBSTICK_3_RIGHT,     new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoFA2AStickRight", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, true)) },
                { GamepadButton.BTN_THUMBSTICK_3_LOW_UP,    new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow",   "UriZoneLowUpRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow",   "UriZoneLowDownRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT,  new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow",   "UriZoneLowLeftRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow",   "UriZoneLowRightRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_MED_UP,    new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed",   "UriZoneMedUpRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_MED_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed",   "UriZoneMedDownRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_MED_LEFT,  new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed",   "UriZoneMedLeftRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed",   "UriZoneMedRightRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_HIGH_UP,   new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh",  "UriZoneHighUpRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh",  "UriZoneHighDownRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh",  "UriZoneHighLeftRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh",  "UriZoneHighRightRS", false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_UP_LEFT,   new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL", null, false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT,  new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL", null, false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL", null, false, null) },
                { GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL", null, false, null) }
            };
    }
}

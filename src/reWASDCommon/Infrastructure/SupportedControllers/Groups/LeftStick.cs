/*
 * Maps each left-stick input this group offers to its display data: a localized label fetched by
 * numeric string id, plus one or two icon names. The entries fall into four kinds: whole zones,
 * plain directions, zone-plus-direction combinations and diagonals. The getter rebuilds the whole
 * dictionary, including every DTLocalization.GetString lookup, each time Buttons is read.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;
using System.Text;

namespace reWASDCommon.Infrastructure.SupportedControllers.Groups
{
    /// <summary>
    /// Matches RightStick entry for entry. Only the GamepadButton keys, the zone label ids
    /// (11701/11708/11715 here), the LS ending of third icon names and the L in stick icon names
    /// differ.
    /// </summary>
    class LeftStick : BaseGamepadGroup
    {
        /// <summary>
        /// Zone entries pass a third icon name ending in AllLS. Each zone-direction entry reuses
        /// its zone's label and first icon, so only the third name separates, for example, LOW_UP
        /// (UriZoneLowUpLS) from LOW_LEFT (UriZoneLowLeftLS).
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Cardinal directions use label ids 11047 to 11050, shared with RightStick and
            // MouseStandardGamepadButtons. Diagonals use 11889 to 11892, shared with RightStick. A
            // label alone therefore does not show which stick an entry belongs to; the icon name
            // does.
            get
            {
                // The collection initializer calls Add for each pair. A repeated GamepadButton key
                // throws ArgumentException when the getter runs instead of replacing the earlier
                // entry.
                Dictionary<GamepadButton, SupportedGamepadButton> retList = new Dictionary<GamepadButton, SupportedGamepadButton>()
                { { GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowAllLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_MED,  new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedAllLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighAllLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBLStickUp")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBLStickDown")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBLStickLeft")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBLStickRight")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowUpLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowDownLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowLeftLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT,  new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowRightLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedUpLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedDownLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedLeftLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT,  new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedRightLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighUpLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighDownLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT,  new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighLeftLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT,  new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighRightLS")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890) , "IcoSStickUp-LeftL" )},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889) , "IcoSStickUp-RightL" )},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL")},
                  { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL")},
                };
                // The caller gets a fresh dictionary of 23 entries: 3 zones + 4 cardinal
                // directions + 12 zone-direction pairs + 4 diagonals.
                return retList;
            }
        }
    }
}

/*
 * Maps each right-stick input this group offers to a localized label and one or two icon names.
 * The entries cover whole zones, plain directions, zone-plus-direction combinations and diagonals.
 * Every read of Buttons builds a new dictionary and repeats all DTLocalization.GetString calls, so
 * callers can modify the result without touching other readers.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;
using System.Text;

namespace reWASDCommon.Infrastructure.SupportedControllers.Groups
{
    /// <summary>
    /// Matches LeftStick entry for entry. The differences are the BTN_RIGHT_THUMBSTICK keys, zone
    /// label ids 11702/11709/11716, third icon names ending in RS, and stick icons named with XBR
    /// or ending in R.
    /// </summary>
    class RightStick : BaseGamepadGroup
    {
        /// <summary>
        /// Zone entries carry a third icon name ending in AllRS. Zone-direction entries keep the
        /// zone's label and first icon and vary only the third name, e.g. MED_DOWN gets
        /// UriZoneMedDownRS while MED_RIGHT gets UriZoneMedRightRS.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Plain directions share label ids 11047 to 11050 with LeftStick and the mouse group,
            // and diagonals share 11889 to 11892 with LeftStick. Only the icon names mark these
            // entries as right-stick ones.
            get
            {
                // Each pair goes through Add, so a key listed twice makes the getter throw
                // ArgumentException rather than silently keep one value.
                Dictionary<GamepadButton, SupportedGamepadButton> retList = new Dictionary<GamepadButton, SupportedGamepadButton>()
                { { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_MED,  new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighAllRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBRStickUp")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBRStickDown")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBRStickLeft")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBRStickRight")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowUpRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowDownRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowLeftRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT,  new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowRightRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedUpRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedDownRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedLeftRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT,  new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedRightRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighUpRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighDownRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT,  new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighLeftRS")},
                  { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT,  new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighRightRS")},
                {  GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890) , "IcoSStickUp-LeftR" )},
                {  GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889) , "IcoSStickUp-RightR" )},
                {  GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR")},
                {  GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR")},
                };
                // The result holds 23 entries: 3 zones + 4 directions + 12 zone-direction pairs +
                // 4 diagonals, the same count as LeftStick.
                return retList;
            }
        }
    }
}

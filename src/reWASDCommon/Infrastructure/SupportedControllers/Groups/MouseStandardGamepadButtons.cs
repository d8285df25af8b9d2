/*
 * Lists the mouse-movement and scroll inputs this gamepad-style group offers, each mapped to a
 * localized label and one or two icon names. Movement follows the same layout as the stick groups:
 * whole zones, four directions, then zone-direction pairs. The two scroll directions come last.
 * The dictionary is rebuilt on every read of Buttons.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;
using System.Text;

namespace reWASDCommon.Infrastructure.SupportedControllers.Groups
{
    /// <summary>
    /// Unlike LeftStick and RightStick there are no diagonal entries. Only the HIGH zone and its
    /// four directions carry a third icon name, ending in Mouse.
    /// </summary>
    class MouseStandardGamepadButtons : BaseGamepadGroup
    {
        /// <summary>
        /// The LOW and MED direction entries repeat their zone's label and single icon exactly, so
        /// in display data BTN_MOUSE_LOW_UP and BTN_MOUSE_LOW_LEFT are identical and only the key
        /// tells them apart.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // Direction labels reuse ids 11047 to 11050 from the stick groups, while the four
                // direction icons are mouse-specific. A repeated key in this initializer would
                // throw ArgumentException at read time.
                Dictionary<GamepadButton, SupportedGamepadButton> retList = new Dictionary<GamepadButton, SupportedGamepadButton>()
                { { GamepadButton.BTN_MOUSE_LOW, new SupportedGamepadButton( DTLocalization.GetString(11718), "UriZoneLow")},
                  { GamepadButton.BTN_MOUSE_MED, new SupportedGamepadButton(DTLocalization.GetString(11719), "UriZoneMed")},
                  { GamepadButton.BTN_MOUSE_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighAllMouse")},

                  { GamepadButton.BTN_MOUSE_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "UriKeyScanCodeMouseUp")},
                  { GamepadButton.BTN_MOUSE_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "UriKeyScanCodeMouseDown")},
                  { GamepadButton.BTN_MOUSE_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "UriKeyScanCodeMouseLeft")},
                  { GamepadButton.BTN_MOUSE_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "UriKeyScanCodeMouseRight")},

                  { GamepadButton.BTN_MOUSE_LOW_UP, new SupportedGamepadButton( DTLocalization.GetString(11718), "UriZoneLow")},
                  { GamepadButton.BTN_MOUSE_LOW_DOWN, new SupportedGamepadButton( DTLocalization.GetString(11718), "UriZoneLow")},
                  { GamepadButton.BTN_MOUSE_LOW_LEFT, new SupportedGamepadButton( DTLocalization.GetString(11718), "UriZoneLow")},
                  { GamepadButton.BTN_MOUSE_LOW_RIGHT, new SupportedGamepadButton( DTLocalization.GetString(11718), "UriZoneLow")},
                  { GamepadButton.BTN_MOUSE_MED_UP, new SupportedGamepadButton( DTLocalization.GetString(11719), "UriZoneMed") },
                  { GamepadButton.BTN_MOUSE_MED_DOWN,  new SupportedGamepadButton( DTLocalization.GetString(11719), "UriZoneMed")},
                  { GamepadButton.BTN_MOUSE_MED_LEFT,  new SupportedGamepadButton( DTLocalization.GetString(11719), "UriZoneMed")},
                  { GamepadButton.BTN_MOUSE_MED_RIGHT, new SupportedGamepadButton( DTLocalization.GetString(11719), "UriZoneMed")},
                  { GamepadButton.BTN_MOUSE_HIGH_UP, new SupportedGamepadButton( DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighUpMouse")},
                  { GamepadButton.BTN_MOUSE_HIGH_DOWN, new SupportedGamepadButton( DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighDownMouse")},
                  { GamepadButton.BTN_MOUSE_HIGH_LEFT, new SupportedGamepadButton( DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighLeftMouse")},
                  { GamepadButton.BTN_MOUSE_HIGH_RIGHT,  new SupportedGamepadButton( DTLocalization.GetString(11720), "UriZoneHigh", "UriZoneHighRightMouse")},

                  { GamepadButton.BTN_MOUSE_SCROLL_UP, new SupportedGamepadButton(DTLocalization.GetString(11754),"UriMouseScrollUp")},
                  { GamepadButton.BTN_MOUSE_SCROLL_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11753), "UriMouseScrollDown") }
                };
                // Returns 21 entries: 3 zones + 4 directions + 12 zone-direction pairs + 2 scroll
                // directions.
                return retList;
            }
        }
    }
}

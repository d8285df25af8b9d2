/*
 * Describes a wireless gamepad by overriding SupportedGamepad members: controller type, a numeric
 * service type, an icon with no Bluetooth variant, an image name and a button table. Besides face,
 * shoulder, menu, stick-click, guide and D-pad entries, the table lists each trigger three more
 * times as low, medium and high zones. It then merges in the LeftStick and RightStick groups.
 */
using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Base.Localization;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;


namespace reWASDCommon.Infrastructure.SupportedControllers
{
    class Logitech : SupportedGamepad
    {
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType { get { return reWASDProtocol.Infrastructure.Enums.ControllerType.Logitech_F710; } }
        public override uint ServiceControllerType => 200;

        public override string Icon { get { return "MiniGamepadLogitech"; } }
        /// <summary>
        /// No separate Bluetooth icon name is given for this gamepad.
        /// </summary>
        public override string IconBT { get { return null; } }

        public override string Image { get => "GamepadLogitech"; }

        /// <summary>
        /// The table is rebuilt on every read, including all DTLocalization lookups. Each read
        /// therefore reflects what GetString returns at that moment, and callers may change the
        /// result without touching later reads.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get {
                // Each trigger appears as a whole button plus three zone entries. The zone entries
                // use the three-argument SupportedGamepadButton form, passing a zone icon shared
                // by both triggers, such as UriZoneLow, and a trigger-specific one, such as
                // UriZoneLowLT for the left trigger's low zone. Union adds the stick entries after
                // these, and ToDictionary throws if a key occurs twice, so the stick groups must
                // not reuse any key listed here. BUTTON_11 carries a fixed text label rather than
                // a localized one.
                return new Dictionary<GamepadButton, SupportedGamepadButton>()
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton( DTLocalization.GetString(     11816 ), "IcoLBtnLB") },
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton( DTLocalization.GetString(     11818 ),  "IcoLBtnRB")},
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton( DTLocalization.GetString(     11675 ) , "IcoLBtnBack")},
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton( DTLocalization.GetString(     11681 ) , "IcoLBtnStart")},
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(     11683 ) , "IcoXBLThumb") },
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(    11683 ) , "IcoXBRThumb") },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("Logitech", "IcoLButton")},

                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(     DTLocalization.GetString(     11047 )  , "IcoXBDPADUp")},
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(   DTLocalization.GetString(     11048 )   , "IcoXBDPADDown")},
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(   DTLocalization.GetString(     11049 )  , "IcoXBDPADLeft")},
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(  DTLocalization.GetString(     11050 ) , "IcoXBDPADRight")},

                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(   11817 ) , "IcoLBtnLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(   11697 ) , "UriZoneLow" , "UriZoneLowLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(   11704 ) , "UriZoneMed" , "UriZoneMedLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(  11711 ) , "UriZoneHigh" , "UriZoneHighLT") },

                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(   11819 ) , "IcoLBtnRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(   11699 ) , "UriZoneLow" , "UriZoneLowRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(   11706 ) , "UriZoneMed" , "UriZoneMedRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(  11713 ) , "UriZoneHigh" , "UriZoneHighRT") },
                }
                    .Union  (new LeftStick().Buttons)
                    .Union  (new RightStick().Buttons)
                    .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}

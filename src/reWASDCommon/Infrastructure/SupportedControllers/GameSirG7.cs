/*
 * Describes the GameSir G7 gamepad to the rest of the program by overriding SupportedGamepad
 * members: a ControllerType enum member, a numeric service type code, icon and picture resource
 * names, and a button table. The table maps each GamepadButton to a caption and an icon resource,
 * and the left and right stick groups' buttons are appended to it. Nothing is cached: every read
 * of Buttons builds a new dictionary and looks up its localized captions again, so a caller that
 * needs one stable instance must keep its own copy.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Internal, so only code in this assembly can name it directly; other code sees it through the
    /// SupportedGamepad base members it overrides.
    /// </summary>
    internal class GameSirG7 : SupportedGamepad
    {
        public override ControllerType ControllerType => ControllerType.GameSirG7;

        /// <summary>
        /// A separate numeric code returned as a literal. It is not computed from the
        /// ControllerType member above, so changing one does not change the other.
        /// </summary>
        public override uint ServiceControllerType => 300;

        public override string Icon => "MiniGamepadGameSirG7";
        /// <summary>
        /// Icon and Image name resources, but IconBT is null for this model, so code that reads
        /// IconBT must handle null.
        /// </summary>
        public override string IconBT => null;
        public override string Image => "GamepadGameSirG7";

        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // The collection initializer calls Add for each entry, so listing a GamepadButton
                // twice throws ArgumentException when the getter runs. Face letters, Xbox, M, M1
                // and M2 are fixed text, and the other captions come from
                // DTLocalization.GetString. Both stick clicks share caption 11683 and differ only
                // by icon. The right upper paddle is captioned M1 and the left upper paddle M2.
                // Union drops only pairs whose key and value are both equal, so if a stick group
                // repeats a key with a different value, both pairs survive and ToDictionary throws
                // ArgumentException.
                return
                   new Dictionary<GamepadButton, SupportedGamepadButton>()
                   {
                       { GamepadButton.BUTTON_1,  new SupportedGamepadButton("A", "IcoXbBtnA")},
                       { GamepadButton.BUTTON_2,  new SupportedGamepadButton("B", "IcoXbBtnB")},
                       { GamepadButton.BUTTON_3,  new SupportedGamepadButton("X", "IcoXbBtnX")},
                       { GamepadButton.BUTTON_4,  new SupportedGamepadButton("Y", "IcoXbBtnY")},
                       { GamepadButton.BUTTON_5,  new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB")},
                       { GamepadButton.BUTTON_6,  new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB")},
                       { GamepadButton.BUTTON_7,  new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoXbBtnView")},
                       { GamepadButton.BUTTON_8,  new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoXbBtnMenu")},
                       { GamepadButton.BUTTON_9,  new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
                       { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },
                       { GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton") },
                       { GamepadButton.BUTTON_12, new SupportedGamepadButton("M", "IcoGSG7BtnM") },
                       { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoSSBtnShare") }, 
                       { GamepadButton.BUTTON_14, new SupportedGamepadButton(DTLocalization.GetString(12391), "IcoGSG7BtnMute") }, 
                       { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("M1","IcoGSG7BtnM1")},
                       { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("M2","IcoGSG7BtnM2")},

                       { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                       { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
		               { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
		               { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

                       { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT")},
		               { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
		               { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
		               { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
		               { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT")},
		               { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
		               { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
		               { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") }}
                   .Union(new Groups.LeftStick().Buttons)
                   .Union(new Groups.RightStick().Buttons)
                   .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}

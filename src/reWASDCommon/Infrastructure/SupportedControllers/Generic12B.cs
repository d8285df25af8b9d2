/*
 * Describes a generic twelve-button gamepad layout in the same way as the other model classes: an
 * enum identity, a numeric service code of 60, icon and picture names, and a button table that is
 * rebuilt on every read. The table holds four face buttons, two bumpers, back and start, two stick
 * clicks, the D-pad, and both triggers with LOW, MED and HIGH zones, merged with the standard left
 * and right stick buttons. It has no guide, share, mute or paddle entries, so those GamepadButton
 * keys are never present for this model.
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
    /// Internal and derived from SupportedGamepad, so the rest of the program reaches it only
    /// through the overridden base members.
    /// </summary>
    internal class Generic12B : SupportedGamepad
    {
        public override ControllerType ControllerType => ControllerType.ControllerTypeGeneric12b;

        public override uint ServiceControllerType => 60;

        public override string Icon => "MiniGamepadControllerTypeGeneric12b"; 
        /// <summary>
        /// IconBT returns null, unlike Icon and Image, so a consumer needs a fallback when no
        /// separate icon exists.
        /// </summary>
        public override string IconBT => null;
        public override string Image => "GamepadControllerTypeGeneric12b";

        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // The initializer's Add calls throw ArgumentException on a repeated key, so each
            // GamepadButton may appear only once in the literal. Every caption here is localized,
            // and the face buttons use IDs 11671 to 11674 instead of fixed letters. The trigger
            // zone entries pass an extra resource name ending in LT or RT after the shared zone
            // icon. Union removes only pairs that are equal in both key and value. If a stick
            // group adds a key already in the literal with a different value, ToDictionary throws
            // ArgumentException.
            get { return
                    new Dictionary<GamepadButton, SupportedGamepadButton>()
                   {
                       { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671) , "IcoGCTGBtnDoubleCross")},
                       { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672) , "IcoGCTGBtnDoubleCircle")},
                       { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673) , "IcoGCTGBtnDoubleSquare")},
                       { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674) , "IcoGCTGBtnDoubleTriangle")},
                       { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816) , "IcoXbBtnLB")},
                       { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818) , "IcoXbBtnRB")},
                       { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675) , "IcoXb360BtnBack")},
                       { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681) , "IcoXb360BtnStart")},
                       { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683) , "IcoXBLThumb") },
                       { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683) , "IcoXBRThumb") },
                       { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047) , "IcoXBDPADUp") },
                       { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048) , "IcoXBDPADDown") },
		               { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049) , "IcoXBDPADLeft") },
		               { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050) , "IcoXBDPADRight") },
		               { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817) , "IcoXbBtnLT")},
		               { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
		               { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
		               { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
		               { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819) , "IcoXbBtnRT")},
		               { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
		               { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
		               { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") }}
                   .Union(new Groups.LeftStick().Buttons)
                   .Union(new Groups.RightStick().Buttons)
                   .ToDictionary(k=>k.Key,v=>v.Value); }
        }
    }
}

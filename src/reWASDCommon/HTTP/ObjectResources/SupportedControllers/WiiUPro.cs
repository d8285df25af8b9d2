/*
 * Describes the WiiUPro controller by overriding the SupportedGamepad members with its controller
 * type, a mini icon key, a null IconBT and a button table. Each GamepadButton maps to a label and
 * an icon resource key. The four face buttons use fixed letters, while the other labels mostly
 * come from DTLocalization. The stick entries are appended from the LeftStick and RightStick
 * groups, as in the other supported gamepads.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    using Base;
    using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
    using Enums;
    using Groups;
    using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
    using JalraLia.NET.Common.Localization;

    /// <summary>
    /// Only the enum value, the icon keys and the face-button labels set this class apart from the
    /// other SupportedGamepad subclasses that share its structure.
    /// </summary>
    internal class WiiUPro : SupportedGamepad
    {
        /// <summary>
        /// Lets code that looks a gamepad up by ControllerTypeEnum.WiiUPro reach this button table.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.WiiUPro;

        /// <summary>
        /// Returns a resource key name, which is not resolved or checked here.
        /// </summary>
        public override string Icon => "MiniGamepadWiiPro";

        /// <summary>
        /// Returns null for IconBT, so readers of this value must cope with its absence.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Every read rebuilds the dictionary, re-queries DTLocalization and constructs new stick
        /// groups, because the property is expression-bodied. A–Y are plain literals, so they stay
        /// the same in every language. The bumpers and triggers use WP icon keys, and the remaining
        /// entries reuse the Xbox keys. Both triggers carry three zone entries whose shared second
        /// key is distinguished by an LT or RT third key. After Union, ToDictionary throws
        /// ArgumentException if a stick group repeats a key with a different value.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1,  new SupportedGamepadButton("A", "IcoXbBtnA")      },
                { GamepadButton.BUTTON_2,  new SupportedGamepadButton("B", "IcoXbBtnB")      },
                { GamepadButton.BUTTON_3,  new SupportedGamepadButton("X", "IcoXbBtnX")      },
                { GamepadButton.BUTTON_4,  new SupportedGamepadButton("Y", "IcoXbBtnY")      },
                { GamepadButton.BUTTON_5,  new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoWPBtnL")       },
                { GamepadButton.BUTTON_6,  new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoWPBtnR")       },
                { GamepadButton.BUTTON_7,  new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack")  },
                { GamepadButton.BUTTON_8,  new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart") },
                { GamepadButton.BUTTON_9,  new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton")     },

                { GamepadButton.BTN_DPAD_UP,    new SupportedGamepadButton(DTLocalization.GetString(11047),    "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11048),  "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT,  new SupportedGamepadButton(DTLocalization.GetString(11049),  "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

                { GamepadButton.BTN_LEFT_TRIGGER,  new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoWPBtnZL") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW,  new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED,  new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH,  new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoWPBtnZR")},
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW,  new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED,  new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH,  new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },
            }
            .Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .ToDictionary(
                k => k.Key,
                v => v.Value
            );
    }
}

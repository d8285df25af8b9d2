/*
 * Describes the Generic13B controller for the supported-controllers resources by overriding the
 * SupportedGamepad members. It supplies the controller type, a mini icon key, a null IconBT and a
 * button table. The table maps each GamepadButton to a display label and one or two icon resource
 * keys. Labels come mostly from DTLocalization, and the table merges in the entries produced by
 * the LeftStick and RightStick groups.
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
    /// Shares its layout with the other SupportedGamepad subclasses. The differences from a sibling
    /// such as WiiUPro are the enum value, the icon keys and the labels of the face buttons, which
    /// here come from localized strings rather than literals.
    /// </summary>
    internal class Generic13B : SupportedGamepad
    {
        /// <summary>
        /// Ties this button table to the Generic13B enum member, so code that selects a gamepad
        /// description by ControllerTypeEnum reaches this class.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Generic13B;

        /// <summary>
        /// Holds a resource key as a string, so nothing here checks that a matching resource
        /// exists.
        /// </summary>
        public override string Icon => "MiniGamepadControllerTypeGeneric13b";

        /// <summary>
        /// Gives no IconBT value, so any consumer that reads it must handle null.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// The property is expression-bodied, so each read builds a new dictionary, calls
        /// DTLocalization for every localized label again and creates fresh LeftStick and
        /// RightStick instances. The literal part holds 23 entries: 11 numbered buttons, four D-pad
        /// directions, and each trigger plus its low, medium and high zones. Zone entries share
        /// their second key between sides; only the third key, ending in LT or RT, tells them
        /// apart. Union drops only pairs it judges equal. If a stick group yields a key already
        /// present with another value, ToDictionary throws ArgumentException.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1,  new SupportedGamepadButton(DTLocalization.GetString(11671),          "IcoGCTGBtnDoubleCross")    },
                { GamepadButton.BUTTON_2,  new SupportedGamepadButton(DTLocalization.GetString(11672),         "IcoGCTGBtnDoubleCircle")   },
                { GamepadButton.BUTTON_3,  new SupportedGamepadButton(DTLocalization.GetString(11673),         "IcoGCTGBtnDoubleSquare")   },
                { GamepadButton.BUTTON_4,  new SupportedGamepadButton(DTLocalization.GetString(11674),       "IcoGCTGBtnDoubleTriangle") },
                { GamepadButton.BUTTON_5,  new SupportedGamepadButton(DTLocalization.GetString(11816),   "IcoXbBtnLB")           },
                { GamepadButton.BUTTON_6,  new SupportedGamepadButton(DTLocalization.GetString(11818),  "IcoXbBtnRB")           },
                { GamepadButton.BUTTON_7,  new SupportedGamepadButton(DTLocalization.GetString(11675),           "IcoXb360BtnBack")          },
                { GamepadButton.BUTTON_8,  new SupportedGamepadButton(DTLocalization.GetString(11681),          "IcoXb360BtnStart")         },
                { GamepadButton.BUTTON_9,  new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")         },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb")         },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoGCTGBtn1") },

                { GamepadButton.BTN_DPAD_UP,    new SupportedGamepadButton(DTLocalization.GetString(11047),    "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11048),  "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT,  new SupportedGamepadButton(DTLocalization.GetString(11049),  "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

                { GamepadButton.BTN_LEFT_TRIGGER,  new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW,  new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED,  new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH,  new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT") },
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

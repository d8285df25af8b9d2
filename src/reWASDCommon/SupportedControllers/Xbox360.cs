/*
 * Describes the Xbox 360 gamepad profile: its enum value, a single mini icon with no Bluetooth
 * variant, and the table mapping each GamepadButton to a label and icon names. Buttons builds a
 * literal dictionary of face, shoulder, menu, thumbstick-click, D-pad, trigger and trigger-zone
 * entries, then appends the LeftStick and RightStick groups with Union and flattens everything
 * with ToDictionary. Every getter is expression-bodied, so each read allocates fresh objects and
 * fetches its labels from DTLocalization again.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Shares most labels, localization ids and zone icons with the Steam profile. It differs in
    /// four ways: it uses Xbox 360 back and start icons, maps both BUTTON_9 and BUTTON_10, adds the
    /// D-pad, and takes the right-stick group instead of gyro.
    /// </summary>
    internal class Xbox360 : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Xbox360;

        public override string Icon => "MiniGamepadXB360";

        public override string IconBT => null;

        /// <summary>
        /// A duplicate key in the literal makes the initializer's Add throw ArgumentException.
        /// ToDictionary throws the same way if LeftStick or RightStick yields a key already present
        /// with a value that Union does not treat as equal. BUTTON_9 and BUTTON_10 both use
        /// localization id 11683, so the two thumbstick clicks get the same label and only
        /// IcoXBLThumb and IcoXBRThumb tell them apart. Zone entries such as BTN_LEFT_TRIGGER_LOW
        /// pass UriZoneLowLT as a second icon, while plain buttons pass null there.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1,                           new SupportedGamepadButton  (       "A",                                   "IcoXbBtnA",null,false)      },
                { GamepadButton.BUTTON_2,                           new SupportedGamepadButton  (       "B",                                   "IcoXbBtnB",null,false)      },
                { GamepadButton.BUTTON_3,                           new SupportedGamepadButton  (       "X",                                   "IcoXbBtnX",null,false)      },
                { GamepadButton.BUTTON_4,                           new SupportedGamepadButton  (       "Y",                                   "IcoXbBtnY",null,false)      },
                { GamepadButton.BUTTON_5,                           new SupportedGamepadButton  (       DTLocalization.GetString(11816),       "IcoXbBtnLB",null,false)      },
                { GamepadButton.BUTTON_6,                           new SupportedGamepadButton  (       DTLocalization.GetString(11818),       "IcoXbBtnRB",null,false)      },
                { GamepadButton.BUTTON_7,                           new SupportedGamepadButton  (       DTLocalization.GetString(11675),       "IcoXb360BtnBack",null,false)      },
                { GamepadButton.BUTTON_8,                           new SupportedGamepadButton  (       DTLocalization.GetString(11681),       "IcoXb360BtnStart",null,false)      },
                { GamepadButton.BUTTON_9,                           new SupportedGamepadButton  (       DTLocalization.GetString(11683),       "IcoXBLThumb",null,false)      },
                { GamepadButton.BUTTON_10,                          new SupportedGamepadButton  (       DTLocalization.GetString(11683),       "IcoXBRThumb",null,false)      },
                { GamepadButton.BUTTON_11,                          new SupportedGamepadButton  (       "Xbox",                                "IcoXbButton",null,false)      },
                { GamepadButton.BTN_DPAD_UP,                        new SupportedGamepadButton  (       DTLocalization.GetString(11047),       "IcoXBDPADUp",null,false)      },
                { GamepadButton.BTN_DPAD_DOWN,                      new SupportedGamepadButton  (       DTLocalization.GetString(11048),       "IcoXBDPADDown",null,false)      },
                { GamepadButton.BTN_DPAD_LEFT,                      new SupportedGamepadButton  (       DTLocalization.GetString(11049),       "IcoXBDPADLeft",null,false)      },
                { GamepadButton.BTN_DPAD_RIGHT,                     new SupportedGamepadButton  (       DTLocalization.GetString(11050),       "IcoXBDPADRight",null,false)      },
                { GamepadButton.BTN_LEFT_TRIGGER,                   new SupportedGamepadButton  (       DTLocalization.GetString(11817),       "IcoXbBtnLT",null,false)      },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW,               new SupportedGamepadButton  (       DTLocalization.GetString(11697),       "UriZoneLow","UriZoneLowLT",false)         },
                { GamepadButton.BTN_LEFT_TRIGGER_MED,               new SupportedGamepadButton  (       DTLocalization.GetString(11704),       "UriZoneMed","UriZoneMedLT",false)         },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH,              new SupportedGamepadButton  (       DTLocalization.GetString(11711),       "UriZoneHigh","UriZoneHighLT",false)         },
                { GamepadButton.BTN_RIGHT_TRIGGER,                  new SupportedGamepadButton  (       DTLocalization.GetString(11819),       "IcoXbBtnRT",null,false)      },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW,              new SupportedGamepadButton  (       DTLocalization.GetString(11699),       "UriZoneLow","UriZoneLowRT",false)         },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED,              new SupportedGamepadButton  (       DTLocalization.GetString(11706),       "UriZoneMed","UriZoneMedRT",false)         },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH,             new SupportedGamepadButton  (       DTLocalization.GetString(11713),       "UriZoneHigh","UriZoneHighRT",false)     },
            }
            .Union( new LeftStick().Buttons )
            .Union( new RightStick().Buttons )
            .ToDictionary(k => k.Key, v => v.Value);
    }
}

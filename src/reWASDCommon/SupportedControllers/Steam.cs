/*
 * Describes the Steam gamepad profile: its controller enum value, a wired and a Bluetooth mini
 * icon, and the table mapping each GamepadButton it exposes to a label and icon names. Buttons
 * builds a literal dictionary of face, shoulder, trigger, trigger-zone, paddle, touchpad-gesture
 * and dual-trackpad entries, then appends the left-stick and gyro groups through Union and turns
 * the result back into a dictionary with ToDictionary. Every getter is expression-bodied, so each
 * read builds fresh objects and calls DTLocalization.GetString again, and labels follow whichever
 * language is active at that moment.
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
    /// Supplies only overrides of SupportedGamepad. The table has no BUTTON_10 entry, no D-pad
    /// entries and no right-stick group, so this profile exposes none of those buttons. To add one,
    /// add a literal entry or another Union before ToDictionary, and keep each key unique.
    /// </summary>
    class Steam : SupportedGamepad
    {
        /// <summary>
        /// This override is the only place in the class that ties the button table to
        /// ControllerTypeEnum.Steam.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Steam;

        /// <summary>
        /// Icon names here and in the table are plain strings, so a misspelt name still compiles
        /// without error.
        /// </summary>
        public override string Icon => "MiniGamepadSteam";

        /// <summary>
        /// Steam supplies a separate Bluetooth icon name; Xbox360, Unknown and System return null
        /// here.
        /// </summary>
        public override string IconBT => "MiniGamepadSteamBluetooth";

        /// <summary>
        /// The collection initializer calls Add, so a repeated key in the literal throws
        /// ArgumentException on read. ToDictionary throws the same way if LeftStick or Gyro yields
        /// a key already present, unless Union dropped it as an equal KeyValuePair, which compares
        /// both key and value. Trigger-zone entries pass a second icon name where the others pass
        /// null. Touchpad gestures use fixed "Button 77" to "Button 90" labels with true as the
        /// last argument, and the four virtual touchpad entries have null labels. The diagonals of
        /// trackpads 1 and 2 share localization ids, so 11890 labels both up-left entries, and only
        /// the L or R icon suffix tells them apart.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1,                           new SupportedGamepadButton      ("A","IcoXbBtnA",null,false)       },
                { GamepadButton.BUTTON_2,                           new SupportedGamepadButton      ("B","IcoXbBtnB",null,false)       },
                { GamepadButton.BUTTON_3,                           new SupportedGamepadButton      ("X","IcoXbBtnX",null,false)       },
                { GamepadButton.BUTTON_4,                           new SupportedGamepadButton      ("Y","IcoXbBtnY",null,false)       },
                { GamepadButton.BUTTON_5,                           new SupportedGamepadButton      (DTLocalization.GetString(11816),"IcoSBtnLB",null,false)       },
                { GamepadButton.BUTTON_6,                           new SupportedGamepadButton      (DTLocalization.GetString(11818),"IcoSBtnRB",null,false)       },
                { GamepadButton.BUTTON_7,                           new SupportedGamepadButton      (DTLocalization.GetString(11675),"IcoSBtnBack",null,false)       },
                { GamepadButton.BUTTON_8,                           new SupportedGamepadButton      (DTLocalization.GetString(11681),"IcoSBtnStart",null,false)       },
                { GamepadButton.BUTTON_9,                           new SupportedGamepadButton      (DTLocalization.GetString(11683),"IcoXBLThumb",null,false)       },
                { GamepadButton.BUTTON_11,                          new SupportedGamepadButton      ("Steam","IcoSBtnSteam",null,false)},
                { GamepadButton.BTN_LEFT_LOWER_PADDLE,              new SupportedGamepadButton      (DTLocalization.GetString(11939),"IcoSRPaddle",null,false)},
                { GamepadButton.BTN_RIGHT_LOWER_PADDLE,             new SupportedGamepadButton      (DTLocalization.GetString(11940),"IcoSLPaddle",null,false)},
                { GamepadButton.BTN_LEFT_TRIGGER,                   new SupportedGamepadButton      (DTLocalization.GetString(11817),"IcoSBtnLT",null,false)},
                { GamepadButton.BTN_LEFT_TRIGGER_LOW,               new SupportedGamepadButton      (DTLocalization.GetString(11697),"UriZoneLow","UriZoneLowLT",false)},
                { GamepadButton.BTN_LEFT_TRIGGER_MED,               new SupportedGamepadButton      (DTLocalization.GetString(11704),"UriZoneMed","UriZoneMedLT",false)},
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH,              new SupportedGamepadButton      (DTLocalization.GetString(11711),"UriZoneHigh","UriZoneHighLT",false)},
                { GamepadButton.BTN_RIGHT_TRIGGER,                  new SupportedGamepadButton      (DTLocalization.GetString(11819),"IcoSBtnRT",null,false)},
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW,              new SupportedGamepadButton      (DTLocalization.GetString(11699),"UriZoneLow","UriZoneLowRT",false)},
                { GamepadButton.BTN_RIGHT_TRIGGER_MED,              new SupportedGamepadButton      (DTLocalization.GetString(11706),"UriZoneMed","UriZoneMedRT",false)},
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH,             new SupportedGamepadButton      (DTLocalization.GetString(11713),"UriZoneHigh","UriZoneHighRT",false)},
                { GamepadButton.BTN_TOUCHPAD_TAP_LEFT,              new SupportedGamepadButton      ("Button 77","IcoTapLeft",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_TAP_RIGHT,             new SupportedGamepadButton      ("Button 78","IcoTapRight",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_TAP_CENTER,            new SupportedGamepadButton      ("Button 79","IcoTapCenter",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_MULTI_TAP,             new SupportedGamepadButton      ("Button 80","IcoTapDouble",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_ZOOM_IN,               new SupportedGamepadButton      ("Button 81","IcoZoomIn",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_ZOOM_OUT,              new SupportedGamepadButton      ("Button 82","IcoZoomOut",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,   new SupportedGamepadButton      ("Button 83","IcoSwipeUp",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton      ("Button 84","IcoSwipeDown",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton      ("Button 85","IcoSwipeLeft",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,new SupportedGamepadButton      ("Button 86","IcoSwipeRight",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,  new SupportedGamepadButton      ("Button 87","IcoTwoSwipeUp",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,new SupportedGamepadButton      ("Button 88","IcoTwoSwipeDown",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,new SupportedGamepadButton      ("Button 89","IcoTwoSwipeLeft",null, true)                  },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT,new SupportedGamepadButton     ("Button 90","IcoTwoSwipeRight",null, true)                  },
                { GamepadButton.BTN_TRACKPAD_1_UP,                  new SupportedGamepadButton      (DTLocalization.GetString(11927),"IcoSTrackPadUpL",null,false)},
                { GamepadButton.BTN_TRACKPAD_1_DOWN,                new SupportedGamepadButton      (DTLocalization.GetString(11928),"IcoSTrackPadDownL",null,false)},
                { GamepadButton.BTN_TRACKPAD_1_LEFT,                new SupportedGamepadButton      (DTLocalization.GetString(11929),"IcoSTrackPadLeftL",null,false)},
                { GamepadButton.BTN_TRACKPAD_1_RIGHT,               new SupportedGamepadButton      (DTLocalization.GetString(11930),"IcoSTrackPadRightL",null,false)},
                { GamepadButton.BTN_TRACKPAD_1_UP_LEFT,             new SupportedGamepadButton      (DTLocalization.GetString(11890),"IcoSTrackPadUp-LeftL",null,false)},
                { GamepadButton.BTN_TRACKPAD_1_UP_RIGHT,            new SupportedGamepadButton      (DTLocalization.GetString(11889),"IcoSTrackPadUp-RightL",null,false)},
                { GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT,           new SupportedGamepadButton      (DTLocalization.GetString(11892),"IcoSTrackPadDown-LeftL",null,false)},
                { GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT,          new SupportedGamepadButton      (DTLocalization.GetString(11891),"IcoSTrackPadDown-RightL",null,false)},
                { GamepadButton.BTN_TRACKPAD_1_CLICK,               new SupportedGamepadButton      (DTLocalization.GetString(11931),"IcoSTrackPadClickL",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_UP,                  new SupportedGamepadButton      (DTLocalization.GetString(11933),"IcoSTrackPadUpR",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_DOWN,                new SupportedGamepadButton      (DTLocalization.GetString(11934),"IcoSTrackPadDownR",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_LEFT,                new SupportedGamepadButton      (DTLocalization.GetString(11935),"IcoSTrackPadLeftR",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_RIGHT,               new SupportedGamepadButton      (DTLocalization.GetString(11936),"IcoSTrackPadRightR",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_UP_LEFT,             new SupportedGamepadButton      (DTLocalization.GetString(11890),"IcoSTrackPadUp-LeftR",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_UP_RIGHT,            new SupportedGamepadButton      (DTLocalization.GetString(11889),"IcoSTrackPadUp-RightR",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT,           new SupportedGamepadButton      (DTLocalization.GetString(11892),"IcoSTrackPadDown-LeftR",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT,          new SupportedGamepadButton      (DTLocalization.GetString(11891),"IcoSTrackPadDown-RightR",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_CLICK,               new SupportedGamepadButton      (DTLocalization.GetString(11937),"IcoSTrackPadClickR",null,false)},
                { GamepadButton.BTN_TRACKPAD_1_TAP,                 new SupportedGamepadButton      (DTLocalization.GetString(11932),"IcoSTrackPadTapL",null,false)},
                { GamepadButton.BTN_TRACKPAD_2_TAP,                 new SupportedGamepadButton      (DTLocalization.GetString(11938),"IcoSTrackPadTapR",null,false)},

                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP,            new SupportedGamepadButton      (null,"DS4TouchPadUp",null, true)      },
                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN,          new SupportedGamepadButton     (null,"DS4TouchPadDown",null, true)  },
                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT,          new SupportedGamepadButton      (null,"DS4TouchPadLeft",null, true)    },
                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT,         new SupportedGamepadButton      (null,"DS4TouchPadRight",null, true)   },

                { GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL,         new SupportedGamepadButton      (DTLocalization.GetString(11957),"UriTriggerFullL",null,false)},
                { GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL, new SupportedGamepadButton(
                        DTLocalization.GetString(11958), "UriTriggerFullR", null, false)},
            }
            .Union(new LeftStick().Buttons)
            .Union(new Gyro().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}

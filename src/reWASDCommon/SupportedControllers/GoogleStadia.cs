/*
 * Describes the inputs of the GoogleStadia controller type: a fixed controller type, a mini icon
 * resource name, a null IconBT, and a Buttons table keyed by GamepadButton. The table lists
 * numbered buttons, D-pad entries and trigger entries itself, then merges in whatever entries
 * fresh LeftStick and RightStick group objects supply. Each read of Buttons rebuilds the table,
 * reruns every DTLocalization.GetString lookup and creates new group objects, so callers always
 * get their own copy.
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
    /// Internal by default; unlike GameCube it lists no stick entries of its own and takes them
    /// from the stick group classes instead.
    /// </summary>
    class GoogleStadia : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.GoogleStadia;
        public override string Icon => "MiniGamepadGoogleStadia";
        public override string IconBT => null;

        /// <summary>
        /// Union yields the local pairs first, then each stick pair not equal to one already
        /// yielded. A pair with the same key but an unequal value survives, and ToDictionary then
        /// throws ArgumentException on the duplicate key. So the local table, LeftStick and
        /// RightStick must not share a key unless their values compare equal. BUTTON_1 to BUTTON_4
        /// read A, B, X, Y here, unlike GameCube's B, A start. BUTTON_11 uses the literal label
        /// "Stadia" rather than a localized string.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB")  },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX")  },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY")  },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoGSBtnL1")  },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoGSBtnR1")  },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoGSBtnOptions")  },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoGSBtnMenu")  },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")  },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb")  },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("Stadia", "IcoGSBtnStadia")  },
                { GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoGSBtnCapture")  },
                { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11688), "IcoGSBtnAssistant")  },


                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")  },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")  },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoGSBtnL2") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },

                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoGSBtnR2") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },
            }
                .Union(new LeftStick().Buttons)
                .Union(new RightStick().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
    }
}

/*
 * Describes the inputs of the GameCube controller type for the SupportedGamepad base: a fixed
 * controller type, a mini icon resource name, a null IconBT, and a Buttons table keyed by
 * GamepadButton. Each table entry pairs a display label with one icon resource name; zone entries
 * pair it with a general zone icon plus a stick- or trigger-specific one. Labels are either
 * literal letters or strings looked up through DTLocalization.GetString by numeric ID. Nothing is
 * cached: every read of Buttons rebuilds the whole table and repeats every lookup, so a caller may
 * change its copy without affecting later reads.
 */
using System.Collections.Generic;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to its assembly; GameCubeMayFlash
    /// derives from it and inherits this whole Buttons table unchanged.
    /// </summary>
    class GameCube : SupportedGamepad
    {
        /// <summary>
        /// The only value GameCubeMayFlash overrides, so it is what tells the two otherwise
        /// identical tables apart when code selects a controller by ControllerTypeEnum.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.GameCube;
        /// <summary>
        /// GameCubeMayFlash does not override this, so both controller types report the same icon
        /// name.
        /// </summary>
        public override string Icon => "MiniGamepadGameCube";
        /// <summary>
        /// IconBT is null for this controller type, so callers reading it must handle a missing
        /// value.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Add is called per entry, so a repeated key throws ArgumentException on first read; each
        /// GamepadButton must appear once. Slots do not follow labels: BUTTON_1 shows "B", BUTTON_2
        /// "A", and BUTTON_7 is absent, so indexing it throws KeyNotFoundException. Labels repeat
        /// across entries, for example "L" on BUTTON_5 and BTN_LEFT_TRIGGER, string 11683 on
        /// BUTTON_9 and BUTTON_10, and 11047 to 11050 on the D-pad and both sticks' directions.
        /// Only the icon names, with their LS/RS, LT/RT or L/R endings, keep such entries apart.
        /// Zone entries take a third argument, a per-stick or per-trigger icon.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoXbBtnB") },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoXbBtnA") },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoGCBtnY") },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoGCBtnX") },
            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoXbBtnLB") },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("Z", "IcoGCBtnZ") },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11943), "IcoGCBtnStart") },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },


            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowAllLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedAllLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighAllLS") },


            { GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBLStickUp") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBLStickDown") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBLStickLeft") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBLStickRight") },

            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowAllRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedAllRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighAllRS") },

            { GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBRStickUp") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBRStickDown") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBRStickLeft") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBRStickRight") },


            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L", "IcoGCBtnLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11947), "UriZoneLow", "UriZoneLowLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11948), "UriZoneMed", "UriZoneMedLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11949), "UriZoneHigh", "UriZoneHighLT") },

            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R", "IcoGCBtnRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11950), "UriZoneLow", "UriZoneLowRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11951), "UriZoneMed", "UriZoneMedRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11949), "UriZoneHigh", "UriZoneHighRT") },

            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowUpLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowDownLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowLeftLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowRightLS") },

            { GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedUpLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedDownLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedLeftLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedRightLS") },

            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighUpLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighDownLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighLeftLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighRightLS") },

            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowUpRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowDownRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowLeftRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11944), "UriZoneLow", "UriZoneLowRightRS") },

            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedUpRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedDownRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedLeftRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11945), "UriZoneMed", "UriZoneMedRightRS") },

            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighUpRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighDownRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighLeftRS") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11946), "UriZoneHigh", "UriZoneHighRightRS") },

            { GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL") },

            { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR") },
            { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR") },


            { GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL, new SupportedGamepadButton(DTLocalization.GetString(11957), "UriTriggerFullL") },
            { GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL, new SupportedGamepadButton(DTLocalization.GetString(11958), "UriTriggerFullR") },
        };
    }
}

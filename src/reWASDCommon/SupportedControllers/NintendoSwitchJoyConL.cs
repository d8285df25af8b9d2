/*
 * Lists the inputs of the left half that can be remapped, mapping each GamepadButton key to a
 * SupportedGamepadButton that holds a display label, an icon resource name and, for zone entries,
 * a second overlay icon. The literal table has 34 entries: four numbered buttons, two paddles, the
 * d-pad, left stick directions, diagonals and zones, and ZL. Union and ToDictionary then fold
 * Gyro's pairs into it. The upper paddle carries label 11689 with the SL icon and the lower paddle
 * carries 11693 with the SR icon. The right half swaps the two icons. The three simple overrides
 * hold no state and can be read in any order.
 */
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Left half of the split controller, listing only the inputs this half carries plus the
    /// motion-sensor inputs from Gyro. The face buttons, the right stick and their zones are
    /// absent, so they cannot be chosen as sources for this type.
    /// </summary>
    class NintendoSwitchJoyConL : SupportedGamepad
    {
        /// <summary>
        /// Returns a fixed enum value that differs from the one the right half returns. Because of
        /// this, code holding only a SupportedGamepad reference can tell the two halves apart
        /// through this property, even though both merge the same Gyro group. The value does not
        /// depend on the instance or on any earlier call.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NintendoSwitchJoyConL;
        /// <summary>
        /// The resource name of the small picture is returned as a literal, so a misspelled or
        /// renamed resource is not caught when compiling. The right half's name differs only in its
        /// final letter, L here against R there, and that letter is the only difference between the
        /// two halves' pictures.
        /// </summary>
        public override string Icon => "MiniGamepadNJConL";
        /// <summary>
        /// This is the Icon name with Bluetooth appended, but it is written out as its own literal
        /// and not built from Icon. Renaming Icon therefore leaves this value unchanged, and each
        /// name has to be edited separately.
        /// </summary>
        public override string IconBT => "MiniGamepadNJConLBluetooth";

        /// <summary>
        /// Expression-bodied, so every read builds a new dictionary and a new Gyro and calls
        /// GetString again for each label. Callers that edit the result change only their own copy,
        /// and labels follow the current localization each time the property is read.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>() {
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoNSBtnL") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11678), "IcoNSBtnMinus") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoNSLThumb") },
                { GamepadButton.BUTTON_12, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11687), "IcoNSBtnCapture") },
                { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11689), "IcoNSBtnSL") },
                { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11693), "IcoNSBtnSR") },
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047), "IcoNSDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048), "IcoNSDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049), "IcoNSDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050), "IcoNSDPADRight") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowAllLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedAllLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighAllLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047), "IcoNSLStickUp") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048), "IcoNSLStickDown") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049), "IcoNSLStickLeft") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050), "IcoNSLStickRight") },
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("ZL", "IcoNSBtnZL") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowUpLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowDownLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowLeftLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowRightLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedUpLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedDownLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedLeftLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedRightLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighUpLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighDownLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighLeftLS") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighRightLS") },

                { GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11890), "IcoSStickUp-LeftL") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11889), "IcoSStickUp-RightL") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11892), "IcoSStickDown-LeftL") },
                { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11891), "IcoSStickDown-RightL") },
            }.Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}

/*
 * Describes the left half to the rest of the remapper by overriding SupportedGamepad: a fixed enum
 * type and numeric code, three image names, and a table that maps each GamepadButton to a label
 * and icons. The table is rebuilt on every read of Buttons, and the Gyro group's entries are
 * appended to it, so callers get the motion buttons together with the physical left-side controls.
 * The only state held per instance is the three string properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// The table holds only left-side keys, so no right-stick, face-button or right-trigger key is
    /// present. The D-pad and stick directions reuse the same four label ids and are told apart
    /// only by icon. Each low, medium or high zone entry shares its zone's label and first icon and
    /// differs only in the third argument.
    /// </summary>
    internal class NintendoSwitchJoyConL : SupportedGamepad
    {
        /// <summary>
        /// Expression-bodied, so the enum value is produced on each call rather than stored.
        /// </summary>
        public override ControllerType ControllerType => ControllerType.NintendoSwitchJoyConL;
        /// <summary>
        /// A literal kept apart from ControllerType (the right half returns 50), so changing one
        /// never changes the other.
        /// </summary>
        public override UInt32 ServiceControllerType => 49u;
        /// <summary>
        /// Auto-property initializers run once per instance, unlike the expression-bodied members.
        /// Icon and IconBT differ only by the "Bluetooth" suffix.
        /// </summary>
        public override string Icon { get; } = "MiniGamepadNJConL";
        public override string IconBT { get; } = "MiniGamepadNJConLBluetooth";
        /// <summary>
        /// The right half returns this same name, so both halves show one shared picture.
        /// </summary>
        public override string Image { get; } = "GamepadNJCon";

        /// <summary>
        /// Each get builds a fresh dictionary, calls DTLocalization.GetString again for every
        /// localized label, and constructs a new Gyro, so labels follow whatever GetString returns
        /// at that moment. Union compares whole key-value pairs, so it drops only a gyro pair equal
        /// in both key and value to one already here. ToDictionary then throws ArgumentException on
        /// any repeated key, so the Gyro table's keys must not overlap these. SL sits on the upper
        /// paddle and SR on the lower one, the reverse of the right half.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoNSBtnL") },
            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoNSBtnMinus") },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSLThumb") },
            { GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoNSBtnCapture") },
            { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11689), "IcoNSBtnSL") },
            { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11693), "IcoNSBtnSR") },

            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSDPADUp") },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSDPADDown") },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSDPADLeft") },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSDPADRight") },

            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowAllLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedAllLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighAllLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSLStickUp") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSLStickDown") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSLStickLeft") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSLStickRight") },

            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("ZL", "IcoNSBtnZL") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowUpLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowDownLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowLeftLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowRightLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedUpLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedDownLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedLeftLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedRightLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighUpLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighDownLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighLeftLS") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighRightLS") },

            { GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL") },
            { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL") },
        }.Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}

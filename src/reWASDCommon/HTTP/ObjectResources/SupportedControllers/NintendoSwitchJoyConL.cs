/*
 * Supplies the left Joy-Con's controller type, icon names and button table to the shared gamepad
 * base. Each read of Buttons builds the listed pairs, adds the Gyro group's pairs with Union and
 * copies the result with ToDictionary. A Gyro key that is also listed here with a different value
 * therefore makes ToDictionary throw. All four paddle keys are present, and their SL and SR icons
 * are paired crosswise: left upper and right lower use SL, while left lower and right upper use
 * SR. Stick directions reuse the D-pad label IDs 11047 to 11050 and differ only by icon.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Left Joy-Con description: its own button table merged with the shared gyro group. Only
    /// left-side stick entries are listed, with no right stick group.
    /// </summary>
    internal class NintendoSwitchJoyConL : SupportedGamepad
    {
        /// <summary>
        /// Returns a fixed enum member. The right Joy-Con class returns NintendoSwitchJoyConR, so
        /// this value is what tells the two sides apart.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NintendoSwitchJoyConL;

        /// <summary>
        /// This is the wired icon resource name, looked up by its exact string. IconBT below is the
        /// same name with a Bluetooth suffix, so a rename has to change both literals.
        /// </summary>
        public override string Icon => "MiniGamepadNJConL";
        /// <summary>
        /// Unlike Logitech, this controller has a distinct icon for the Bluetooth connection.
        /// </summary>
        public override string IconBT => "MiniGamepadNJConLBluetooth";

        /// <summary>
        /// Rebuilt and re-localized on every read; cache the result if it is used repeatedly.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            { GamepadButton.BUTTON_5,    new SupportedGamepadButton("L", "IcoNSBtnL") },
            { GamepadButton.BUTTON_7,    new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoNSBtnMinus") },
            { GamepadButton.BUTTON_9,    new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSLThumb") },
            { GamepadButton.BUTTON_12,   new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoNSBtnCapture") },
            { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11689), "IcoNSBtnSL") },
            { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11693), "IcoNSBtnSR") },
            { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11691), "IcoNSBtnSR") },
            { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11695), "IcoNSBtnSL") },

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


        }.Union(new Gyro().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
      
    }
}

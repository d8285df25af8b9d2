/*
 * Describes the right-side counterpart of the left controller model to the SupportedGamepad base
 * through fixed identity values, resource names and a Buttons table. The table maps GamepadButton
 * values to a label and an image key for the four face buttons, R, plus, home, the stick click and
 * two side paddles. It also covers the right stick's directions, diagonals and three deflection
 * zones with their directional splits, and the right trigger. The gyro entries from Groups.Gyro
 * are then appended. The getter rebuilds the table on every read and keeps no state.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using Localization = JalraLia.NET.Common.Localization.DTLocalization;

namespace reWASDCommon.Infrastructure.SupportedControllers {

    /// <summary>
    /// Has only overrides and no fields, so every value comes straight from the member that returns
    /// it.
    /// </summary>
    class NintendoSwitchJoyConR : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NintendoSwitchJoyConR;
        /// <summary>
        /// Fixed numeric code paired with ControllerType; the left-side class returns 49 here.
        /// </summary>
        public override uint ServiceControllerType => 50;
        public override string Icon => "MiniGamepadNJConR";
        public override string IconBT => "MiniGamepadNJConRBluetooth";
        /// <summary>
        /// Shares its image key with the left-side class; the two classes differ in their button
        /// tables and icons.
        /// </summary>
        public override string Image => "GamepadNJCon";
        /// <summary>
        /// Builds a fresh dictionary, a fresh Groups.Gyro instance and fresh localized labels on
        /// each read, so labels reflect the current language and callers cannot alter what later
        /// reads return.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons {
            get {

                // The paddle icons are mirrored relative to the left-side class: here the upper
                // paddle shows the SR icon and the lower one the SL icon. The stick click and the
                // diagonals reuse the left class's label ids (11683 and 11889 to 11892) and differ
                // only by the R suffix in their image keys. Each zone's directional entries share
                // its label id and differ only by hatswitchModeImageName.
                var dictTemp = new Dictionary<GamepadButton, SupportedGamepadButton>()
                    {
                        { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
                        { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },
                        { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY") },
                        { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX") },
                        { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoNSBtnR") },
                        { GamepadButton.BUTTON_8, new SupportedGamepadButton(Localization.GetString(11682), "IcoNSBtnPlus") },
                        { GamepadButton.BUTTON_10, new SupportedGamepadButton(Localization.GetString(11683), "IcoNSRThumb") },
                        { GamepadButton.BUTTON_11, new SupportedGamepadButton(Localization.GetString(11684), "IcoNSBtnHome") },
                        { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton(Localization.GetString(11691), "IcoNSBtnSR") },
                        { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(Localization.GetString(11695), "IcoNSBtnSL") },

                        { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(Localization.GetString(11702), "UriZoneLow",hatswitchModeImageName: "UriZoneLowAllRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new SupportedGamepadButton(Localization.GetString(11709), "UriZoneMed",hatswitchModeImageName: "UriZoneMedAllRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(Localization.GetString(11716), "UriZoneHigh",hatswitchModeImageName: "UriZoneHighAllRS") },

                        { GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(Localization.GetString(11047), "IcoNSRStickUp") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(Localization.GetString(11048), "IcoNSRStickDown") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(Localization.GetString(11049), "IcoNSRStickLeft") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(Localization.GetString(11050), "IcoNSRStickRight") },
                        { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoNSBtnZR") },

                        { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(Localization.GetString(11702), "UriZoneLow",hatswitchModeImageName: "UriZoneLowUpRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(Localization.GetString(11702), "UriZoneLow",hatswitchModeImageName:  "UriZoneLowDownRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(Localization.GetString(11702), "UriZoneLow",hatswitchModeImageName:  "UriZoneLowLeftRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(Localization.GetString(11702), "UriZoneLow",hatswitchModeImageName:  "UriZoneLowRightRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new SupportedGamepadButton(Localization.GetString(11709), "UriZoneMed",hatswitchModeImageName:  "UriZoneMedUpRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(Localization.GetString(11709), "UriZoneMed",hatswitchModeImageName:  "UriZoneMedDownRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(Localization.GetString(11709), "UriZoneMed",hatswitchModeImageName:  "UriZoneMedLeftRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(Localization.GetString(11709), "UriZoneMed",hatswitchModeImageName:  "UriZoneMedRightRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(Localization.GetString(11716), "UriZoneHigh",hatswitchModeImageName:  "UriZoneHighUpRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(Localization.GetString(11716), "UriZoneHigh",hatswitchModeImageName:  "UriZoneHighDownRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(Localization.GetString(11716), "UriZoneHigh",hatswitchModeImageName:  "UriZoneHighLeftRS") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(Localization.GetString(11716), "UriZoneHigh",hatswitchModeImageName:  "UriZoneHighRightRS") },

                        { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(Localization.GetString(11890), "IcoSStickUp-LeftR") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(Localization.GetString(11889), "IcoSStickUp-RightR") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(Localization.GetString(11892), "IcoSStickDown-LeftR") },
                        { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(Localization.GetString(11891), "IcoSStickDown-RightR") },
                    }.Union(new Groups.Gyro().Buttons);

                // Union keeps pairs that differ in value even if their keys match, so any gyro key
                // that duplicated one above would make ToDictionary throw ArgumentException. The
                // conversion also gives the property its required Dictionary type.
                return dictTemp.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }

}

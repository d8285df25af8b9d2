/*
 * Describes a right-hand Nintendo Switch Joy-Con as a SupportedGamepad by overriding four
 * read-only members: a controller type, two icon keys and a button table. The button table maps
 * each GamepadButton key to a SupportedGamepadButton holding a label and icon names. Some labels
 * are literals and others come from DTLocalization by numeric id. The table is then merged with
 * the entries of a new Gyro instance. Nothing is cached or shared between calls, so every read of
 * Buttons rebuilds the table and looks up the localized strings again.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Holds no fields, so every value it exposes is either a constant or built fresh when read.
    /// </summary>
    internal class NintendoSwitchJoyConR : SupportedGamepad
    {
        /// <summary>
        /// Returns the same enum member on every read.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NintendoSwitchJoyConR;

        /// <summary>
        /// Icon and IconBT are separate constant keys, and a caller picks one of them; this class
        /// never chooses between them.
        /// </summary>
        public override string Icon => "MiniGamepadNJConR";

        public override string IconBT => "MiniGamepadNJConRBluetooth";

        /// <summary>
        /// Lists only the buttons this class declares plus the gyro entries. Keys such as BUTTON_5,
        /// BUTTON_7 and BUTTON_9 are absent, so a lookup on them with the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Builds a new dictionary on each get, so changes a caller makes to the returned
            // object never reach later reads.
            get
            {
                // Each low, medium and high zone tier reuses one label id and one first icon for
                // the whole stick and its four directions; only the third argument differs, for
                // example UriZoneLowAllRS against UriZoneLowUpRS. The upper paddles use SL on the
                // left and SR on the right, and the lower paddles use the opposite icons.
                var btns = new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY") },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX") },
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoNSBtnR") },
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoNSBtnPlus") },
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSRThumb") },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNSBtnHome") },
                    { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11689), "IcoNSBtnSL") },
                    { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11693), "IcoNSBtnSR") },
                    { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11691), "IcoNSBtnSR") },
                    { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11695), "IcoNSBtnSL") },

                    { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighAllRS") },

                    { GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSRStickUp") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSRStickDown") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSRStickLeft") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSRStickRight") },

                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoNSBtnZR") },

                    { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowUpRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowDownRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowLeftRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowRightRS") },

                    { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedUpRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedDownRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedLeftRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedRightRS") },

                    { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighUpRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighDownRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighLeftRS") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighRightRS") },

                    { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR") },
                    { GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR") },
                }.Union(new Gyro().Buttons);
                // Union drops a gyro pair only when the whole key/value pair compares equal to one
                // already present. If Gyro returned the key BTN_RIGHT_TRIGGER with a value that is
                // not equal to the one above, both pairs would survive and ToDictionary would
                // throw an ArgumentException for the repeated key. A successful call therefore
                // requires that Gyro's keys do not collide with the keys listed here.
                return btns.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}

/*
 * Describes one left-side controller model to the shared SupportedGamepad base through fixed
 * identity values, resource names and a Buttons table. The table maps each GamepadButton this
 * model exposes to a display label and an image key: shoulder and system buttons, the d-pad, the
 * left stick's four directions and diagonals, its three deflection zones (each also split by
 * direction) and the left trigger. The gyro entries from Groups.Gyro are then appended. Nothing is
 * cached and there is no required call order; every read of Buttons rebuilds the whole table.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using Localization = JalraLia.NET.Common.Localization.DTLocalization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Has only overridden read-only members and no fields or constructor, so no state is kept
    /// between calls.
    /// </summary>
    class NintendoSwitchJoyConL : SupportedGamepad
    {
        /// <summary>
        /// ControllerType and ServiceControllerType both identify the model; the right-side class
        /// in this document returns NintendoSwitchJoyConR and 50 in their place.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NintendoSwitchJoyConL;
        /// <summary>
        /// Fixed numeric code returned alongside ControllerType; it is a literal, not derived from
        /// the enum value.
        /// </summary>
        public override uint ServiceControllerType => 49;
        public override string Icon => "MiniGamepadNJConL";
        /// <summary>
        /// Separate icon key for the Bluetooth case: the same text as Icon with Bluetooth appended.
        /// </summary>
        public override string IconBT => "MiniGamepadNJConLBluetooth";
        
        /// <summary>
        /// The right-side class returns this same image key, so both sides draw on one controller
        /// picture while their button tables differ.
        /// </summary>
        public override string Image => "GamepadNJCon";
        
        /// <summary>
        /// Each read creates a new dictionary and a new Groups.Gyro instance, and calls
        /// Localization.GetString again for every label. Labels therefore follow whatever language
        /// is active at that moment, and a caller may change the returned dictionary without
        /// affecting later reads.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons {
            get {

                // Plain labels such as L and ZL are literal text and are not localized. Each zone
                // uses one label id for its all-direction entry and all four directional entries
                // (for example 11701 for the low zone), so those entries differ only by
                // hatswitchModeImageName. Despite its name, dictTemp holds the lazy sequence
                // returned by Union, not a dictionary.
                var dictTemp= new Dictionary<GamepadButton, SupportedGamepadButton>()
                    {
                        { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoNSBtnL") },
                        { GamepadButton.BUTTON_7, new SupportedGamepadButton(Localization.GetString(11678), "IcoNSBtnMinus") },
                        { GamepadButton.BUTTON_9, new SupportedGamepadButton(Localization.GetString(11683), "IcoNSLThumb") },
                        { GamepadButton.BUTTON_12, new SupportedGamepadButton(Localization.GetString(11687), "IcoNSBtnCapture") },
                        { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton(Localization.GetString(11689), "IcoNSBtnSL") },
                        { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(Localization.GetString(11693), "IcoNSBtnSR") },

                        { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(Localization.GetString(11047), "IcoNSDPADUp") },
                        { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(Localization.GetString(11048), "IcoNSDPADDown") },
                        { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(Localization.GetString(11049), "IcoNSDPADLeft") },
                        { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(Localization.GetString(11050), "IcoNSDPADRight") },

                        { GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new SupportedGamepadButton(Localization.GetString(11701), "UriZoneLow",hatswitchModeImageName:"UriZoneLowAllLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_MED, new SupportedGamepadButton(Localization.GetString(11708), "UriZoneMed",hatswitchModeImageName:"UriZoneMedAllLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new SupportedGamepadButton(Localization.GetString(11715), "UriZoneHigh",hatswitchModeImageName:"UriZoneHighAllLS") },

                        { GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(Localization.GetString(11047), "IcoNSLStickUp") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(Localization.GetString(11048), "IcoNSLStickDown") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(Localization.GetString(11049), "IcoNSLStickLeft") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(Localization.GetString(11050), "IcoNSLStickRight") },
                        { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("ZL", "IcoNSBtnZL") },

                        { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(Localization.GetString(11701), "UriZoneLow",hatswitchModeImageName:"UriZoneLowUpLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(Localization.GetString(11701), "UriZoneLow",hatswitchModeImageName:"UriZoneLowDownLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(Localization.GetString(11701), "UriZoneLow",hatswitchModeImageName:"UriZoneLowLeftLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(Localization.GetString(11701), "UriZoneLow",hatswitchModeImageName:"UriZoneLowRightLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new SupportedGamepadButton(Localization.GetString(11708), "UriZoneMed",hatswitchModeImageName:"UriZoneMedUpLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(Localization.GetString(11708), "UriZoneMed",hatswitchModeImageName: "UriZoneMedDownLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(Localization.GetString(11708), "UriZoneMed",hatswitchModeImageName: "UriZoneMedLeftLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(Localization.GetString(11708), "UriZoneMed",hatswitchModeImageName: "UriZoneMedRightLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(Localization.GetString(11715), "UriZoneHigh",hatswitchModeImageName: "UriZoneHighUpLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(Localization.GetString(11715), "UriZoneHigh",hatswitchModeImageName: "UriZoneHighDownLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(Localization.GetString(11715), "UriZoneHigh",hatswitchModeImageName: "UriZoneHighLeftLS") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(Localization.GetString(11715), "UriZoneHigh",hatswitchModeImageName: "UriZoneHighRightLS") },

                        { GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(Localization.GetString(11890), "IcoSStickUp-LeftL") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(Localization.GetString(11889), "IcoSStickUp-RightL") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(Localization.GetString(11892), "IcoSStickDown-LeftL") },
                        { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(Localization.GetString(11891), "IcoSStickDown-RightL") },
                    }
                    .Union(new Groups.Gyro().Buttons);

                // Union compares whole key-value pairs rather than keys alone. A gyro entry that
                // reused a key above with a different value would pass through, and ToDictionary
                // would then throw ArgumentException on the duplicate key. This call also turns
                // the lazy sequence into the Dictionary type the property must return.
                return dictTemp.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}

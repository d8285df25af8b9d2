/*
 * Describes the Ipega9023 gamepad to the rest of the program: its enum type, the numeric code
 * returned as its service type, its icon and image resource names, and a map from each
 * GamepadButton to a label and icon. The map combines the sixteen entries listed here with the
 * button sets of LeftStick and RightStick. The sixteen are four face buttons, two shoulders, two
 * center buttons, two stick clicks, four d-pad directions and two triggers.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Linq;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class Ipega9023 : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Ipega9023;

        /// <summary>
        /// Fixed code returned as this controller's service type; the other controller classes
        /// return their own values, such as 200 for Logitech.
        /// </summary>
        public override uint ServiceControllerType => 120u;
        
        public override string Icon => "MiniGamepadiPegaPG-9023";
        /// <summary>
        /// The Bluetooth icon name is written out in full here rather than built from Icon.
        /// </summary>
        public override string IconBT => "MiniGamepadiPegaPG-9023Bluetooth";
        public override string Image => "GamepadiPegaPG-9023";

        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // A new dictionary is built on every read, so a caller may change it without
                // affecting later reads. Union drops only pairs that are equal as whole key-value
                // pairs. A key listed here that also appears in a stick set with a value that does
                // not compare equal would reach ToDictionary, which throws on the duplicate key.
                return new Dictionary<GamepadButton, SupportedGamepadButton>
                {                    
                    {GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA", null, false, null)},
                    {GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB", null, false, null)},
                    {GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX", null, false, null)},
                    {GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY", null, false, null)},

                    {GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoIP9023BtnLB", null, false, null)},
                    {GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoIP9023BtnRB", null, false, null)},

                    {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoXbBtnView", null, false, null)},
                    {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXbBtnMenu", null, false, null)},

                    {GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoXBLThumb", null, false, null)},
                    {GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoXBRThumb", null, false, null)},

                    {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, null)},
                    {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, null)},
                    {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, null)},
                    {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, null)},

                    {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoIP9023BtnL2", null, false, null)},
                    {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoIP9023BtnR2", null, false, null)}
                }
                .Union(new LeftStick().Buttons)
                .Union(new RightStick().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}

/*
 * Declares a pad model with face buttons B and A, shoulders L and R, two localized buttons on
 * BUTTON_7 and BUTTON_8, and the four d-pad directions. Apart from ControllerType and
 * ServiceControllerType, it matches NESWestR member for member, including its icons and image. The
 * two entries therefore look the same and differ only in the ids they report. The button map is
 * rebuilt on every read.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class NESWestL : SupportedGamepad
    {
        public override ControllerType ControllerType { get => ControllerType.NESWestL; }
        /// <summary>
        /// The value is 51 here and 52 in NESWestR. This number and ControllerType are the only
        /// values that tell the two apart.
        /// </summary>
        public override uint ServiceControllerType => 51;
        
        public override string Icon => "MiniGamepadNES";
        public override string IconBT => Icon + "Bluetooth";
        public override bool IsBackVisible => false;

        public override string Image => "GamepadNES";
        /// <summary>
        /// Each read returns a fresh dictionary with new button objects, so a caller can change its
        /// copy without affecting later reads. The labels for BUTTON_7 and BUTTON_8 come from
        /// string ids 11676 and 11681.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB")},
                {GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA")},
                {GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoSNESBtnLB")},
                {GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoSNESBtnRB")},
                {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart")},
                {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart")},
                {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
                {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},
                {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
                {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")}
            }.ToDictionary(k => k.Key, v => v.Value);
    }
}

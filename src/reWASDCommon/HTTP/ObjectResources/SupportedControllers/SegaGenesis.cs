/*
 * Describes a controller with six lettered face buttons, a start entry, two system entries, a
 * D-pad, and one entry on the BTN_RIGHT_TRIGGER key with its own label and icon. It reports these
 * together with the controller's type and icons. No stick or gyro group is merged in, so each read
 * of Buttons returns exactly the literal table, copied into a new dictionary.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Button layout for the SegaNso controller type. It has no BUTTON_7, so only the label from
    /// string 11681 is offered, on BUTTON_8.
    /// </summary>
    internal class SegaGenesis : SupportedGamepad
    {
        /// <summary>
        /// The reported enum value is SegaNso, which does not match the class name. Code that
        /// compares controller types sees only this value.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SegaNso;
        public override string Icon => "MiniGamepadSegaGenesis";
        /// <summary>
        /// Built from Icon on each read, so renaming Icon also renames this one:
        /// "MiniGamepadSegaGenesis" becomes "MiniGamepadSegaGenesisBluetooth".
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";
        /// <summary>
        /// Returns false whatever the base class would return.
        /// </summary>
        public override bool IsBackVisible => false;

        /// <summary>
        /// Each read builds a new copy of the map. A repeated key in the initializer throws when
        /// the getter runs, not when it is compiled.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>() {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoNSBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoNSBtnB") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("C", "IcoFA2BtnC") },

                { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoNSBtnX") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoNSBtnY") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("Z", "IcoFA2BtnZ") },

                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart") },

                { GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNSBtnHome") },
                { GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoNSBtnCapture") },

                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(12437), "IcoGSGBtnMode") },

                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") }
            }.ToDictionary(k => k.Key, v => v.Value);
    }
}

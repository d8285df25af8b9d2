/*
 * Describes the Ipega9023-typed gamepad, which supplies both a wired and a Bluetooth mini icon
 * key. Buttons is rebuilt on every read from sixteen literal entries (ten numbered buttons, four
 * D-pad directions and two triggers) plus the left and right stick groups.
 */
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;

using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Common.Localization;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// The class has no fields, so each override is computed on demand.
    /// </summary>
    internal class Ipega9023: SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Ipega9023;
        public override string Icon => "MiniGamepadiPegaPG-9023";
        /// <summary>
        /// This class returns a non-null IconBT key, unlike the Stadia and HID classes.
        /// </summary>
        public override string IconBT => "MiniGamepadiPegaPG-9023Bluetooth";

        /// <summary>
        /// Each get returns a new dictionary, so edits by one caller stay local to that instance.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // No trigger zone entries are listed, so the map has only the full L2 and R2
                // triggers. L1, R1, L2 and R2 use Ipega-specific icon keys; the rest reuse Xbox
                // keys.
                var
                    SupportedControllerButtons = new Dictionary<GamepadButton, SupportedGamepadButton>()
                    {
                        { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                        { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                        { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                        { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                        { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoIP9023BtnLB") },
                        { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoIP9023BtnRB") },
                        { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoXbBtnView") },
                        { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXbBtnMenu") },
                        { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoXBLThumb") },
                        { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoXBRThumb") },
                        { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                        { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                        { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                        { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
                        { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoIP9023BtnL2") },
                        { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoIP9023BtnR2") }
                    }
                    .Union(new LeftStick().Buttons)
                    .Union(new RightStick().Buttons);

                // A key that is shared with a stick group and has an unequal value makes
                // ToDictionary throw ArgumentException.
                return
                    SupportedControllerButtons.ToDictionary(
                        k => k.Key,
                        v => v.Value
                    );
            }
        }
    }
}

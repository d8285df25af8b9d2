/*
 * Describes the controller of type NESNsoJapanL: its service type code, icons, image,
 * IsBackVisible turned off, and a button map. The map holds only two face buttons, two shoulders,
 * two center buttons and the four d-pad directions. No stick sets are merged in.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using JalraLia.NET.Common.Localization;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class NESJapanL : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NESNsoJapanL;

        public override uint ServiceControllerType => 53u;

        public override string Icon => "MiniGamepadNESJapaneseversionI";
        /// <summary>
        /// Built from Icon, giving MiniGamepadNESJapaneseversionIBluetooth, so renaming Icon also
        /// changes this name.
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";

        public override bool IsBackVisible => false;

        public override string Image => "GamepadNESJapaneseversionI";

        /// <summary>
        /// ToDictionary here only copies the literal dictionary. Its keys are distinct, so it
        /// cannot throw, and each read gets a new instance.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // BUTTON_1 is labelled B and BUTTON_2 A, the reverse of the other gamepads here.
                // BUTTON_7 and BUTTON_8 share the icon IcoSNESBtnStart and differ only by label.
                // BUTTON_3, BUTTON_4, the stick clicks and the triggers have no entry, so lookups
                // for them need TryGetValue or ContainsKey.
                return new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    {GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB", null, false, null)},
                    {GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA", null, false, null)},

                    {GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoSNESBtnLB", null, false, null)},
                    {GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoSNESBtnRB", null, false, null)},

                    {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart", null, false, null)},
                    {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart", null, false, null)},

                    {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, null)},
                    {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, null)},
                    {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, null)},
                    {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, null)},
                }
                .ToDictionary(k => k.Key, v => v.Value);
            }
        }


    }
}

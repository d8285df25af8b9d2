/*
 * Declares a pad model with no Start or Select entries: only face buttons B and A, shoulders L and
 * R, and the four d-pad directions. Each base member is overridden with a fixed id, icon or image
 * name, and the button map is built anew whenever it is read.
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
    internal class NESJapanR : SupportedGamepad
    {
        public override ControllerType ControllerType { get => ControllerType.NESJapanR; }
        /// <summary>
        /// A numeric controller id kept apart from the ControllerType enum value above.
        /// </summary>
        public override uint ServiceControllerType => 54;
        
        public override string Icon => "MiniGamepadNESJapaneseversionII";
        /// <summary>
        /// The Bluetooth icon name is derived from Icon, so MiniGamepadNESJapaneseversionII becomes
        /// MiniGamepadNESJapaneseversionIIBluetooth.
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";
        public override bool IsBackVisible => false;

        public override string Image => "GamepadNESJapaneseversionII";
        /// <summary>
        /// Because of the expression body, every read builds a new dictionary and calls
        /// DTLocalization.GetString again for the d-pad labels. A repeated key in this initializer
        /// would throw when it is added.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB")},
                {GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA")},
                {GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoSNESBtnLB")},
                {GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoSNESBtnRB")},
                {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
                {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},
                {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
                {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")}
            }.ToDictionary(k => k.Key, v => v.Value);
    }
}

/*
 * Describes the SNESNso pad for the supported-controller catalog: its controller type, icons,
 * hidden back stick and button map. The map covers four face buttons, L and R, two menu buttons,
 * ZL and ZR triggers, and four D-pad directions. The map is rebuilt on each read.
 */
namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    using System.Collections.Generic;
    using System.Text;
    using JalraLia.NET.Common.Localization;
    using reWASDCommon.Enums;
    using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
    using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

    internal class SNESNso: SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SNESNso;

        public override string Icon => "MiniGamepadSNES";

        /// <summary>
        /// Derived from Icon, so it evaluates to "MiniGamepadSNESBluetooth" and follows any change
        /// to Icon.
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";

        /// <summary>
        /// Show Back stick 
        /// </summary>
        public override bool IsBackVisible => false;

        /// <summary>
        /// The dictionary is rebuilt on each access, so localized labels are fetched anew every
        /// time. These entries use the two-argument SupportedGamepadButton constructor, unlike
        /// Azeron, which passes a RealButton. Both menu buttons share the "IcoSNESBtnStart" icon
        /// and differ only by label. The ZL and ZR triggers sit among the D-pad entries, but
        /// position in the initializer has no effect on key lookup. The initializer throws if a key
        /// is repeated.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            // Face
            {GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB")},
            {GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA")},
            {GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY")},
            {GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX")},

            // Shoulder
            {GamepadButton.BUTTON_5, new SupportedGamepadButton( "L", "IcoSNESBtnLB")},
            {GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoSNESBtnRB")},

            // Menu
            {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart" )},
            {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart" )},
            
            // D-Pad
            {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
            {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("ZL", "IcoNSBtnZL")},
            {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoNSBtnZR")}, 
            {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},

            {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
            {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")}
        };
    }
}

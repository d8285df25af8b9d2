/*
 * Defines the Stadia gamepad as a SupportedGamepad whose overrides return constants: enum value,
 * service code, normal and Bluetooth icon names, an image name and a button map. The map lists
 * thirteen numbered buttons, the d-pad and both triggers with their low, medium and high zones.
 * The left and right stick group entries are then merged in, and a fresh dictionary is returned on
 * each read.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Stateless: all members compute their result on demand, so instances carry nothing that could
    /// differ between them.
    /// </summary>
    internal class GoogleStadia : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.GoogleStadia;

        /// <summary>
        /// Fixed numeric code paired with ControllerType.GoogleStadia; it is a literal returned as
        /// is.
        /// </summary>
        public override uint ServiceControllerType => 180u;

        public override string Icon => "MiniGamepadGoogleStadia";

        /// <summary>
        /// Unlike a model that returns null here, this one names a separate Bluetooth variant of
        /// its mini icon.
        /// </summary>
        public override string IconBT => "MiniGamepadGoogleStadiaBluetooth";

        public override string Image => "GamepadGoogleStadia";

        /// <summary>
        /// Mixes fixed labels such as A, B, L1, R2 and Stadia, which stay the same in every
        /// language, with labels read through DTLocalization.GetString, which follow the current
        /// localization each time the map is rebuilt. Because the property body runs on every
        /// access, callers that read it repeatedly repeat every lookup and allocation. Union
        /// removes only pairs equal in both key and value; if a stick group reuses a key listed
        /// above with another value, ToDictionary throws ArgumentException instead of picking one.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
                    {
                        [GamepadButton.BUTTON_1] = new SupportedGamepadButton("A", icon: "IcoXbBtnA"),
                        [GamepadButton.BUTTON_2] = new SupportedGamepadButton("B", icon: "IcoXbBtnB"),
                        [GamepadButton.BUTTON_3] = new SupportedGamepadButton("X", icon: "IcoXbBtnX"),
                        [GamepadButton.BUTTON_4] = new SupportedGamepadButton("Y", icon: "IcoXbBtnY"),
                        [GamepadButton.BUTTON_5] = new SupportedGamepadButton("L1", icon: "IcoGSBtnL1"),
                        [GamepadButton.BUTTON_6] = new SupportedGamepadButton("R1", icon: "IcoGSBtnR1"),
                        [GamepadButton.BUTTON_7] = new SupportedGamepadButton(DTLocalization.GetString(11679), icon: "IcoGSBtnOptions"),
                        [GamepadButton.BUTTON_8] = new SupportedGamepadButton(DTLocalization.GetString(11680), icon: "IcoGSBtnMenu"),
                        [GamepadButton.BUTTON_9] = new SupportedGamepadButton(DTLocalization.GetString(11683), icon: "IcoXBLThumb"),
                        [GamepadButton.BUTTON_10] = new SupportedGamepadButton(DTLocalization.GetString(11683), icon: "IcoXBRThumb"),
                        [GamepadButton.BUTTON_11] = new SupportedGamepadButton("Stadia", icon: "IcoGSBtnStadia"),
                        [GamepadButton.BUTTON_12] = new SupportedGamepadButton(DTLocalization.GetString(11687), icon: "IcoGSBtnCapture"),
                        [GamepadButton.BUTTON_13] = new SupportedGamepadButton(DTLocalization.GetString(11688), icon: "IcoGSBtnAssistant"),
                        [GamepadButton.BTN_DPAD_UP] = new SupportedGamepadButton(DTLocalization.GetString(11047), icon: "IcoXBDPADUp"),
                        [GamepadButton.BTN_DPAD_DOWN] = new SupportedGamepadButton(DTLocalization.GetString(11048), icon: "IcoXBDPADDown"),
                        [GamepadButton.BTN_DPAD_LEFT] = new SupportedGamepadButton(DTLocalization.GetString(11049), icon: "IcoXBDPADLeft"),
                        [GamepadButton.BTN_DPAD_RIGHT] = new SupportedGamepadButton(DTLocalization.GetString(11050), icon: "IcoXBDPADRight"),
                        [GamepadButton.BTN_LEFT_TRIGGER] = new SupportedGamepadButton("L2", icon: "IcoGSBtnL2"),
                        [GamepadButton.BTN_LEFT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11698), icon: "UriZoneLow", iconSelf: "UriZoneLowLT"),
                        [GamepadButton.BTN_LEFT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11705), icon: "UriZoneMed", iconSelf: "UriZoneMedLT"),
                        [GamepadButton.BTN_LEFT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11712), icon: "UriZoneHigh", iconSelf: "UriZoneHighLT"),
                        [GamepadButton.BTN_RIGHT_TRIGGER] = new SupportedGamepadButton("R2", icon: "IcoGSBtnR2"),
                        [GamepadButton.BTN_RIGHT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11700), icon: "UriZoneLow", iconSelf: "UriZoneLowRT"),
                        [GamepadButton.BTN_RIGHT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11707), icon: "UriZoneMed", iconSelf: "UriZoneMedRT"),
                        [GamepadButton.BTN_RIGHT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11714), icon: "UriZoneHigh", iconSelf: "UriZoneHighRT")
                    }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons)
                .ToDictionary(
                    k => k.Key,
                    v => v.Value);
    }
}

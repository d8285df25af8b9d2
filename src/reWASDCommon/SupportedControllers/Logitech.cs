/*
 * Describes a gamepad with eleven numbered buttons, the D-pad, and triggers with low, medium and
 * high zones, plus the left and right stick group buttons. It gives the controller type and a mini
 * icon with no Bluetooth variant. The entry layout matches HID. The differences are localized
 * labels for bumpers, back, start and stick clicks, model-specific icons for bumpers, back, start
 * and triggers, and an extra BUTTON_11.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Overrides the same four members as HID and derives from the same base gamepad class.
    /// </summary>
    internal class Logitech : Base.SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Logitech;

        public override string Icon => "MiniGamepadLogitech";

        /// <summary>
        /// Returns null, so no Bluetooth icon name is offered for this type.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Builds a new dictionary on each read. Entries listed here come first, followed by the
        /// left and right stick group entries in that order. Both stick-click entries look up label
        /// ID 11683 and differ only in icon. BUTTON_11 has a fixed label and its own icon. The
        /// trigger zone entries reuse the same label IDs and zone icon names as HID. Any key also
        /// produced by a stick group with a different value would make ToDictionary throw.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                {GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                {GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                {GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                {GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoLBtnLB") },
                {GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoLBtnRB") },
                {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoLBtnBack") },
                {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoLBtnStart") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("Logitech", "IcoLButton") },
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoLBtnLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoLBtnRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },
            }.Union(new Groups.LeftStick().Buttons).Union(new Groups.RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}

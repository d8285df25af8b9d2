/*
 * Describes one supported gamepad model: a controller type value, two icon keys and a table of its
 * buttons. The table maps each GamepadButton to a display label and icon key, then appends the
 * entries supplied by the left and right stick groups. Callers read one flat dictionary covering
 * face buttons, shoulders, triggers with their zones, D-pad and sticks.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using JalraLia.NET.Common.Localization;


namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Only overrides read-only properties of SupportedGamepad, so it keeps no state of its own and
    /// every instance gives the same answers.
    /// </summary>
    internal class NVidiaShield2 : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NVidiaShield2;
        
        /// <summary>
        /// Icon is the default picture key and IconBT the Bluetooth one; both are fixed strings.
        /// </summary>
        public override string Icon => "MiniGamepadNvidiaShield2017";

        public override string IconBT => "MiniGamepadNvidiaShield2017Bluetooth";

        /// <summary>
        /// Rebuilt on every read: the literal table becomes key/value pairs, is unioned with the
        /// pairs from the two stick groups and is collected into a new dictionary, so a caller
        /// changing the result does not affect later reads. Union drops only pairs equal as whole
        /// pairs, not pairs that merely share a key, so a stick key already listed here makes
        /// ToDictionary throw; keys must stay distinct across the three sources. LeftStick comes
        /// through the alias above, while RightStick is found by ordinary name lookup. Trigger zone
        /// entries pass a second resource key after the icon.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoNS17BtnLB") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoNS17BtnRB") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoNS17BtnBack") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoNS17BtnStart") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("Nvidia", "IcoNS15Button") },
                { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNS17BtnCapture") },
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoNS17BtnLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoNS17BtnRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") }
            }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}

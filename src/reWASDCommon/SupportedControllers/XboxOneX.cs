/*
 * Describes the Xbox One X gamepad: its controller type, two icon resource names, and a button map
 * rebuilt on each read. The map is a literal table merged with the left and right stick groups'
 * buttons. It matches the XboxOne table plus one extra BUTTON_13 entry, and the icon names are
 * shared with XboxOne. Trigger zone entries carry an extra side-specific icon name.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Derives straight from SupportedGamepad rather than XboxOne, so the shared entries are copied
    /// here and must be kept in step by hand.
    /// </summary>
    internal class XboxOneX : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.XboxOneX;
        /// <summary>
        /// Same names as XboxOne, so both models show the same icons.
        /// </summary>
        public override string Icon => "MiniGamepadXBOne";
        public override string IconBT => "MiniGamepadXBOneBluetooth";

        /// <summary>
        /// BUTTON_13 is the one key not in the XboxOne table; it takes a localized label and the
        /// IcoSSBtnShare icon. Being expression-bodied, the property builds a new dictionary, new
        /// stick groups and new localization lookups on each read. ToDictionary throws
        /// ArgumentException if a stick group repeats one of these keys with a different value,
        /// since Union removes only identical pairs.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>() {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA", null, false) },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB", null, false) },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX", null, false) },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY", null, false) },
            { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB", null, false) },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB", null, false) },
            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoXbBtnView", null, false) },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoXbBtnMenu", null, false) },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb", null, false) },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb", null, false) },
            { GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton", null, false) },
            { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoSSBtnShare", null, false) },
            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false) },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false) },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false) },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false) },
            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT", null, false) },
            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT", false) },
            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT", false) },
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT", false) },
            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT", null, false) },
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT", false) },
            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT", false) },
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT", false) }
        }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}

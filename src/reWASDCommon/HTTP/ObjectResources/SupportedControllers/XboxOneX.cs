/*
 * Describes the XboxOneX controller type to the rest of the program: its enum value, its mini icon
 * names, and a table mapping each GamepadButton to a SupportedGamepadButton that carries a label
 * and one or two icon names. Labels are either literal text or come from DTLocalization.GetString
 * by numeric id, and the whole table is rebuilt on every read of Buttons. The hand-written entries
 * are joined with the buttons of a new LeftStick and a new RightStick by Union, then turned back
 * into a dictionary by ToDictionary, so the result holds this table plus both stick groups.
 * LeftStick is aliased to the Infrastructure Groups class, while RightStick resolves through the
 * HTTP Groups namespace.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Same layout as XboxOne, plus BUTTON_13 with a share label and icon. Edits to the common
    /// entries must be made in both classes, because nothing links them.
    /// </summary>
    internal class XboxOneX : SupportedGamepad
    {
        /// <summary>
        /// This enum value selects this description for a device, so it must differ from XboxOne
        /// even though most entries match.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.XboxOneX;
        /// <summary>
        /// Reuses the XboxOne icons; no separate picture exists for this model in the code shown.
        /// </summary>
        public override string Icon => "MiniGamepadXBOne";
        /// <summary>
        /// Holds the same literal as XboxOne.IconBT, so renaming that icon resource means editing
        /// both classes. It adds the Bluetooth suffix to the name returned by Icon. Unlike _8BitDo,
        /// which returns null here, this model always returns a non-null name.
        /// </summary>
        public override string IconBT => "MiniGamepadXBOneBluetooth";

        /// <summary>
        /// Builds a new dictionary on every read, with localized labels resolved at that moment.
        /// Each trigger-zone entry passes two icon names: a generic zone icon and one specific to
        /// the trigger side.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            {
                GamepadButton.BUTTON_1,
                new SupportedGamepadButton("A", "IcoXbBtnA")
            },
            {
                GamepadButton.BUTTON_2,
                new SupportedGamepadButton("B", "IcoXbBtnB")
            },
            {
                GamepadButton.BUTTON_3,
                new SupportedGamepadButton("X", "IcoXbBtnX")
            },
            {
                GamepadButton.BUTTON_4,
                new SupportedGamepadButton("Y", "IcoXbBtnY")
            },
            {
                GamepadButton.BUTTON_5,
                new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB")
            },
            {
                GamepadButton.BUTTON_6,
                new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB")
            },
            {
                GamepadButton.BUTTON_7,
                new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoXbBtnView")
            },
            {
                GamepadButton.BUTTON_8,
                new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoXbBtnMenu")
            },
            {
                GamepadButton.BUTTON_9,
                new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")
            },
            {
                GamepadButton.BUTTON_10,
                new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb")
            },
            {
                GamepadButton.BUTTON_11,
                new SupportedGamepadButton("Xbox", "IcoXbButton")
            },
            {
                GamepadButton.BUTTON_13,
                new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoSSBtnShare")
            },
            {
                GamepadButton.BTN_DPAD_UP,
                new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")
            },
            {
                GamepadButton.BTN_DPAD_DOWN,
                new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")
            },
            {
                GamepadButton.BTN_DPAD_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")
            },
            {
                GamepadButton.BTN_DPAD_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")
            },
            {
                GamepadButton.BTN_LEFT_TRIGGER,
                new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT")
            },
            {
                GamepadButton.BTN_LEFT_TRIGGER_LOW,
                new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT")
            },
            {
                GamepadButton.BTN_LEFT_TRIGGER_MED,
                new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT")
            },
            {
                GamepadButton.BTN_LEFT_TRIGGER_HIGH,
                new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT")
            },
            {
                GamepadButton.BTN_RIGHT_TRIGGER,
                new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT")
            },
            {
                GamepadButton.BTN_RIGHT_TRIGGER_LOW,
                new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT")
            },
            {
                GamepadButton.BTN_RIGHT_TRIGGER_MED,
                new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT")
            },
            {
                GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
                new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT")
            }
        }
        .Union(new LeftStick().Buttons)
        .Union(new RightStick().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);
    }
}

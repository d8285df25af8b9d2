/*
 * Describes the Xbox One gamepad for the supported-controllers resource: its controller type, its
 * wired and Bluetooth icon names, and a map from each GamepadButton to a display label and icon.
 * The A, B, X, Y and Xbox buttons use literal labels. Bumpers, View, Menu, thumbsticks, D-pad and
 * triggers take localized strings looked up by numeric id. Each trigger also has low, medium and
 * high zone entries, and the buttons of the left and right stick groups are merged in, so the map
 * covers the sticks too.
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
    /// Every member here is expression-bodied, so the class keeps no state of its own; each read of
    /// a property computes its value again.
    /// </summary>
    internal class XboxOne : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.XboxOne;
        /// <summary>
        /// Icon and IconBT are resource names given as strings, with a separate name for the
        /// Bluetooth connection.
        /// </summary>
        public override string Icon => "MiniGamepadXBOne";
        public override string IconBT => "MiniGamepadXBOneBluetooth";

        /// <summary>
        /// A new dictionary is built on every read, and each build calls DTLocalization.GetString
        /// again and creates new LeftStick and RightStick groups, so code that reads this map often
        /// may keep the result. Union removes only pairs that are equal as whole key–value pairs.
        /// If a stick group repeated a key listed here with a different button object, ToDictionary
        /// would throw on the duplicate, so the three sources need disjoint keys. Each trigger zone
        /// entry passes a shared zone icon plus a side-specific one, for example UriZoneLow with
        /// UriZoneLowLT or UriZoneLowRT.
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

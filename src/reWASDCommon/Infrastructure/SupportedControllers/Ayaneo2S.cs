/*
 * Declares a handheld profile for the remapping layer, giving its controller type value, its
 * service type, and icon and picture resource names. It also maps every mappable GamepadButton to
 * a display name and an icon. The face buttons use fixed letters, while the bumpers, menu keys,
 * stick clicks, d-pad and trigger zones take localized names. The LeftStick, RightStick and Gyro
 * groups add their own inputs, and all of them are merged into one dictionary.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers;

/// <summary>
/// Its entries match AsusRogAlly except for the IcoANBtn bumper icons and the IcoXbBtn view and
/// menu icons.
/// </summary>
internal class Ayaneo2S : SupportedGamepad {
    /// <summary>
    /// Cast from the raw number 200; AsusRogAlly returns 202 for its own type.
    /// </summary>
    public override ControllerType ControllerType => (ControllerType)200;

    /// <summary>
    /// Shares service type 1 with AsusRogAlly.
    /// </summary>
    public override uint ServiceControllerType => 1;

    public override string Icon => "MiniGamepadAyaNeo";

    /// <summary>
    /// Returns null, so no IconBT resource name is set here.
    /// </summary>
    public override string IconBT => null;

    public override string Image => "GamepadAyaNeo";

    /// <summary>
    /// Recomputed on every read: a new dictionary, new group objects and fresh GetString calls each
    /// time, so holding the result avoids repeating that work. Each trigger has a whole-trigger
    /// entry plus LOW, MED and HIGH zone entries. A zone entry pairs a level icon with a
    /// side-specific one, for example UriZoneHigh with UriZoneHighRT. If LeftStick, RightStick or
    /// Gyro returned one of these keys with a value not equal to the one here, Union would keep
    /// both pairs and ToDictionary would throw on the repeated key.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton> {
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
            new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoANBtnLB")
        },
        {
            GamepadButton.BUTTON_6,
            new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoANBtnRB")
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
    }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).Union(new Gyro().Buttons)
    .ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
}

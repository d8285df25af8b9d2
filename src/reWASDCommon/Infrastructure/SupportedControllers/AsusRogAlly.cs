/*
 * Describes one handheld device profile for the remapping layer: a fixed controller type value, a
 * service type, icon and picture resource names, and a map from each GamepadButton to its display
 * name and icon. The map is listed by hand for the face buttons, bumpers, menu keys, stick clicks,
 * d-pad and trigger zones. It is then merged with the inputs that the LeftStick, RightStick and
 * Gyro groups return.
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
/// Matches Ayaneo2S except for the ControllerType value, the icon and image names, and the icons
/// used for the bumpers and the view and menu keys.
/// </summary>
internal class AsusRogAlly : SupportedGamepad {
    /// <summary>
    /// Cast from the raw number 202 rather than a named ControllerType member; Ayaneo2S uses 200.
    /// </summary>
    public override ControllerType ControllerType => (ControllerType)202;

    /// <summary>
    /// Same value as Ayaneo2S, so both handhelds share one service type while their ControllerType
    /// differs.
    /// </summary>
    public override uint ServiceControllerType => 1;

    public override string Icon => "MiniGamepadAsusRogAlly";

    /// <summary>
    /// Returns null, so this profile gives no IconBT resource name.
    /// </summary>
    public override string IconBT => null;

    public override string Image => "GamepadAsusRogAlly";

    /// <summary>
    /// A getter, not a cached field: every read builds a new dictionary and new LeftStick,
    /// RightStick and Gyro objects, and calls DTLocalization.GetString again for each name. Trigger
    /// zone entries take two icons, one shared by both triggers at that level and one for the side,
    /// such as UriZoneLow with UriZoneLowLT. Union drops a pair only when it equals another as a
    /// whole. A key that a group also returns with a different value would reach ToDictionary
    /// twice, and ToDictionary would throw ArgumentException.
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
            new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB")
        },
        {
            GamepadButton.BUTTON_6,
            new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB")
        },
        {
            GamepadButton.BUTTON_7,
            new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoARABtnView")
        },
        {
            GamepadButton.BUTTON_8,
            new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoARABtnMenu")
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

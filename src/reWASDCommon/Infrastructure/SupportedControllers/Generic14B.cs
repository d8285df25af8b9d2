/*
 * Describes one gamepad model by overriding SupportedGamepad members with fixed identifiers and
 * resource names. The Buttons table maps each GamepadButton to a display name, mostly taken from
 * DTLocalization, and to icon keys. It then merges in the pairs from the LeftStick and RightStick
 * groups and copies the result into a new dictionary. No fields or shared state exist, so members
 * can be read in any order.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers;

/// <summary>
/// Internal, so only this assembly can use it; all behaviour comes from the property overrides
/// below, with no constructor or fields.
/// </summary>
internal class Generic14B : SupportedGamepad
{
    /// <summary>
    /// Fully qualified so the name can only resolve to the reWASDProtocol enum, even though two
    /// imported Enums namespaces and this property share the name ControllerType.
    /// </summary>
    public override global::reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => global::reWASDProtocol.Infrastructure.Enums.ControllerType.Generic14B;

    /// <summary>
    /// A fixed code kept separately from the enum value above; nothing links the two, so changing
    /// one leaves the other as it was.
    /// </summary>
    public override uint ServiceControllerType => 62u;

    public override string Icon => "MiniGamepadControllerTypeGeneric14b";

    /// <summary>
    /// Returns null, unlike GoogleStadia, which names a Bluetooth icon; any reader of IconBT must
    /// allow for null here.
    /// </summary>
    public override string IconBT => null;

    /// <summary>
    /// Large picture key, paired with the mini icon key above; both are plain strings and nothing
    /// here checks that they exist.
    /// </summary>
    public override string Image => "GamepadControllerTypeGeneric14b";

    /// <summary>
    /// Being expression-bodied, each read builds a new dictionary, new LeftStick and RightStick
    /// objects, and fresh DTLocalization lookups, so changes a caller makes are not kept. BUTTON_9
    /// and BUTTON_10 share text 11683 and differ only by icon, while BUTTON_12 uses unlocalized
    /// literal text. Union drops only pairs that are equal as a whole key and value. If a stick
    /// group repeated a key from this table with a different value, ToDictionary would throw
    /// ArgumentException, so the key sets must stay disjoint.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
    {
        {
            GamepadButton.BUTTON_1,
            new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoGCTGBtnDoubleCross")
        },
        {
            GamepadButton.BUTTON_2,
            new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoGCTGBtnDoubleCircle")
        },
        {
            GamepadButton.BUTTON_3,
            new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoGCTGBtnDoubleSquare")
        },
        {
            GamepadButton.BUTTON_4,
            new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoGCTGBtnDoubleTriangle")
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
            new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack")
        },
        {
            GamepadButton.BUTTON_8,
            new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart")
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
            new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoGCTGBtn1")
        },
        {
            GamepadButton.BUTTON_12,
            new SupportedGamepadButton("Button 12", "IcoGCTGBtn1")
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
    }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons)
        .ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
}

/*
 * Describes the GoogleStadia model in the same shape as Generic14B: fixed identifiers, icon and
 * picture keys, and a button table merged with both stick groups. Unlike that model, it has a
 * Bluetooth icon, a thirteenth button, and literal letter names on the face and shoulder buttons.
 * Every getter recomputes its value, so there is no shared state and no required call order.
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
/// Internal and free of fields; each member override is independent of the others.
/// </summary>
internal class GoogleStadia : SupportedGamepad
{
    /// <summary>
    /// The global:: path selects the reWASDProtocol enum rather than any other imported
    /// ControllerType.
    /// </summary>
    public override global::reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => global::reWASDProtocol.Infrastructure.Enums.ControllerType.GoogleStadia;

    /// <summary>
    /// A fixed code that is not derived from the enum value above, so the two must be edited
    /// together by hand.
    /// </summary>
    public override uint ServiceControllerType => 180u;

    public override string Icon => "MiniGamepadGoogleStadia";

    /// <summary>
    /// A separate mini icon key for the Bluetooth connection, where Generic14B returns null.
    /// </summary>
    public override string IconBT => "MiniGamepadGoogleStadiaBluetooth";

    /// <summary>
    /// Large picture key shown for this model, alongside the mini icons above.
    /// </summary>
    public override string Image => "GamepadGoogleStadia";

    /// <summary>
    /// Each read rebuilds the whole table and its DTLocalization strings. A, B, X, Y, L1, R1, L2,
    /// R2 and Stadia are literal text that is the same in every language. The trigger zone entries
    /// use text ids 11698, 11705, 11712, 11700, 11707 and 11714, not the ones Generic14B uses, so
    /// the tables cannot be swapped entry for entry. BUTTON_13 exists only here. The stick groups
    /// must not repeat a key listed above with a different value, or ToDictionary throws
    /// ArgumentException.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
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
            new SupportedGamepadButton("L1", "IcoGSBtnL1")
        },
        {
            GamepadButton.BUTTON_6,
            new SupportedGamepadButton("R1", "IcoGSBtnR1")
        },
        {
            GamepadButton.BUTTON_7,
            new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoGSBtnOptions")
        },
        {
            GamepadButton.BUTTON_8,
            new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoGSBtnMenu")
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
            new SupportedGamepadButton("Stadia", "IcoGSBtnStadia")
        },
        {
            GamepadButton.BUTTON_12,
            new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoGSBtnCapture")
        },
        {
            GamepadButton.BUTTON_13,
            new SupportedGamepadButton(DTLocalization.GetString(11688), "IcoGSBtnAssistant")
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
            new SupportedGamepadButton("L2", "IcoGSBtnL2")
        },
        {
            GamepadButton.BTN_LEFT_TRIGGER_LOW,
            new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT")
        },
        {
            GamepadButton.BTN_LEFT_TRIGGER_MED,
            new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT")
        },
        {
            GamepadButton.BTN_LEFT_TRIGGER_HIGH,
            new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT")
        },
        {
            GamepadButton.BTN_RIGHT_TRIGGER,
            new SupportedGamepadButton("R2", "IcoGSBtnR2")
        },
        {
            GamepadButton.BTN_RIGHT_TRIGGER_LOW,
            new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT")
        },
        {
            GamepadButton.BTN_RIGHT_TRIGGER_MED,
            new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT")
        },
        {
            GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
            new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT")
        }
    }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons)
        .ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
}

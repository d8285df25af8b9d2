/*
 * Describes one gamepad model to the rest of the program by overriding SupportedGamepad's
 * read-only properties: an enum type, a numeric service type, three image resource keys and a
 * table that maps each GamepadButton to a display label and icon. No field is declared, and each
 * property is evaluated on access. Buttons builds a fresh dictionary every time it is read, so
 * localized labels are fetched again and the entries built here are new objects on each read. The
 * table lists face, shoulder, menu, stick-click, D-pad, stick-direction, stick-zone and diagonal
 * entries, then appends the entries of a newly created Gyro.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers;

/// <summary>
/// Declares no constructor and no state of its own, so any instance answers every property the same
/// way and instances are interchangeable.
/// </summary>
internal class NintendoSwitchWired : SupportedGamepad
{
    /// <summary>
    /// The enum value callers use to identify this model; it is a separate constant from
    /// ServiceControllerType, so changing one does not update the other.
    /// </summary>
    public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NintendoSwitchWired;
    /// <summary>
    /// A fixed number returned as is, not derived from ControllerType or any other member here.
    /// </summary>
    public override uint ServiceControllerType => 47;

    /// <summary>
    /// Icon, IconBT and Image return plain resource keys resolved elsewhere; being strings, a
    /// misspelled key is not caught at compile time.
    /// </summary>
    public override string Icon => "MiniGamepadNSPro";
    /// <summary>
    /// Returned as a constant although the class name describes a wired model; the property name is
    /// the only indication of when callers choose it over Icon.
    /// </summary>
    public override string IconBT => "MiniGamepadNSProBluetooth";
    /// <summary>
    /// Unlike the two mini icon keys above, this key has no Bluetooth counterpart in this class.
    /// </summary>
    public override string Image => "GamepadNSPro";

    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
        new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB", null, false, null)},
                {GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA", null, false, null)},
                {GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY", null, false, null)},
                {GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX", null, false, null)},
                {GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoNSBtnL", null, false, null)},
                {GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoNSBtnR", null, false, null)},
                {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoNSBtnMinus", null, false, null)},
                {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoNSBtnPlus", null, false, null)},
                {GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSLThumb", null, false, null)},
                {GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNSRThumb", null, false, null)},
                {GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNSBtnHome", null, false, null)},
                {GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687), "IcoNSBtnCapture", null, false, null)},
                {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSDPADUp", null, false, null)},
                {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSDPADDown", null, false, null)},
                {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSDPADLeft", null, false, null)},
                {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSDPADRight", null, false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowAllLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedAllLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighAllLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSLStickUp", null, false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSLStickDown", null, false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSLStickLeft", null, false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSLStickRight", null, false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_LOW, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_MED, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighAllRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSRStickUp", null, false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSRStickDown", null, false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSRStickLeft", null, false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSRStickRight", null, false, null)},
                {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("ZL", "IcoNSBtnZL", null, false, null)},
                {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoNSBtnZR", null, false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowUpLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowDownLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowLeftLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowRightLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedUpLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedDownLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedLeftLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedRightLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighUpLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighDownLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighLeftLS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighRightLS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowUpRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowDownRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowLeftRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowRightRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedUpRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedDownRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedLeftRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedRightRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighUpRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighDownRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighLeftRS", false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighRightRS", false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL", null, false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL", null, false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL", null, false, null)},
                {GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL", null, false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR", null, false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR", null, false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR", null, false, null)},
                {GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR", null, false, null)}
            }
            .Union(new Gyro().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
}

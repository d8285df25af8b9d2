/*
 * Describes the wired retro console pad to the remapper: its two type codes, the mini icon and
 * picture names, and a table pairing each GamepadButton with the label and icon shown for it. It
 * has no Bluetooth icon and hides the back view. Its d-pad directions are keyed as left-thumbstick
 * directions, not as d-pad buttons.
 */
using System.Collections.Generic;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDProtocol.Infrastructure.Enums;

// ReSharper disable once CheckNamespace
namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class SNES : SupportedGamepad
{
    public override ControllerType ControllerType => ControllerType.SNES;
    public override uint ServiceControllerType => (uint)ServiceControllerTypes.SNES;
    public override string Icon => "MiniGamepadSNES";
    /// <summary>
    /// Null means this pad has no separate Bluetooth icon, unlike SNESNso, which builds one by
    /// adding a suffix to Icon.
    /// </summary>
    public override string? IconBT => null;
    public override bool IsBackVisible => false;
    public override string Image => "GamepadSNES";
    /// <summary>
    /// Expression-bodied, so every read builds a new dictionary and calls DTLocalization again, and
    /// changes a caller makes to it are not seen by later reads. Each key may appear only once, or
    /// the initializer throws on every read.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new()
    {
        { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
        { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },
        { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY") },
        { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX") },
        { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoSNESBtnLB") },
        { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoSNESBtnRB") },
        { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart") },
        { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart") },
            
        { GamepadButton.BTN_LEFT_THUMBSTICK_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
        { GamepadButton.BTN_LEFT_THUMBSTICK_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
        { GamepadButton.BTN_LEFT_THUMBSTICK_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
        { GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
    };
}

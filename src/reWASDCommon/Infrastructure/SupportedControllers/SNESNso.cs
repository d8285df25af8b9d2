/*
 * Describes the wireless variant of the retro pad. It shares the mini icon and face-button icons
 * with SNES but has its own picture and type codes. Unlike SNES, its shoulder labels are fixed
 * letters, the d-pad is keyed as real d-pad buttons, and ZL and ZR triggers are added, so the two
 * button tables cannot be swapped for each other.
 */
using System.Collections.Generic;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDProtocol.Infrastructure.Enums;

// ReSharper disable once CheckNamespace
namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class SNESNso : SupportedGamepad
{
    public override ControllerType ControllerType => ControllerType.SNES_NSO;

    public override uint ServiceControllerType => (uint)ServiceControllerTypes.SNES_NSO;

    public override string Icon => "MiniGamepadSNES";

    /// <summary>
    /// Derived from Icon, which gives "MiniGamepadSNESBluetooth", so changing Icon renames both
    /// icons.
    /// </summary>
    public override string? IconBT => Icon + "Bluetooth";

    public override bool IsBackVisible => false;

    public override string Image => "GamepadSNES_NSO";

    /// <summary>
    /// Built afresh on each read, which runs every DTLocalization call again. Each key may appear
    /// only once, or the initializer throws an ArgumentException.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new()
    {
        { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
        { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },
        { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY") },
        { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX") },
        { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoSNESBtnLB") },
        { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoSNESBtnRB") },
        { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart") },
        { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart") },

        { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
        { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("ZL", "IcoNSBtnZL") },
        { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("ZR", "IcoNSBtnZR") },
        { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
        { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
        { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
    };
}

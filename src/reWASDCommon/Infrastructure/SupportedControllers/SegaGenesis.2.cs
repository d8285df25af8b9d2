/*
 * Describes a retro pad with six face buttons as a SupportedGamepad: its controller type, a
 * numeric service code, icon, Bluetooth icon and image names, a hidden back view, and a button
 * map. The map holds the face buttons, three localized system buttons, a mode button and the
 * d-pad. Unlike the other two controllers it adds no stick or gyro groups, so the map holds
 * exactly the entries listed.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class SegaGenesis : SupportedGamepad
{
    public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SegaNso;
    public override uint ServiceControllerType => 57;

    public override string Icon => nameof(GamepadButtonNamesEnum.MiniGamepadSegaGenesis);
    /// <summary>
    /// Derived from Icon by appending a suffix, so "MiniGamepadSegaGenesis" becomes
    /// "MiniGamepadSegaGenesisBluetooth", and renaming that enum member changes both names.
    /// </summary>
    public override string IconBT => Icon + "Bluetooth";
    /// <summary>
    /// Returns false here, as Sensor does, while RazerWolverine2 keeps the base value.
    /// </summary>
    public override bool IsBackVisible => false;
    public override string Image => nameof(GamepadButtonNamesEnum.GamepadSegaGenesis);

    /// <summary>
    /// Keys do not follow face-button order: C sits on BUTTON_6 and Z on BUTTON_5. The key
    /// BTN_RIGHT_TRIGGER carries the button with the IcoGSGBtnMode icon, so anything keyed on those
    /// slots reaches these buttons. ToDictionary here only copies the initializer's dictionary,
    /// giving a fresh instance on each read, and a repeated key would throw ArgumentException
    /// during initialization.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
        new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton($"{nameof(GamepadButton.A)}", nameof(IcoAlgorithmFaceButtonsIcons.IcoNSBtnA))},
                { GamepadButton.BUTTON_2, new SupportedGamepadButton($"{nameof(GamepadButton.B)}", nameof(IcoAlgorithmFaceButtonsIcons.IcoNSBtnB))},
                { GamepadButton.BUTTON_6, new SupportedGamepadButton($"{nameof(GamepadButton.C)}", nameof(IcoAlgorithmFaceButtonsIcons.IcoFA2BtnC))},
                { GamepadButton.BUTTON_3, new SupportedGamepadButton($"{nameof(GamepadButton.X)}", nameof(IcoAlgorithmFaceButtonsIcons.IcoNSBtnX))},
                { GamepadButton.BUTTON_4, new SupportedGamepadButton($"{nameof(GamepadButton.Y)}", nameof(IcoAlgorithmFaceButtonsIcons.IcoNSBtnY))},
                { GamepadButton.BUTTON_5, new SupportedGamepadButton($"{nameof(GamepadButton.Z)}", nameof(IcoAlgorithmFaceButtonsIcons.IcoFA2BtnZ))},
                { GamepadButton.BUTTON_8 , new SupportedGamepadButton($"{DTLocalization.GetString(11681)}", nameof(IcoAlgorithmFaceButtonsIcons.IcoSNESBtnStart) )},
                { GamepadButton.BUTTON_11 , new SupportedGamepadButton($"{DTLocalization.GetString(11684)}", nameof(IcoXboxButtonsIcons.IcoNSBtnHome) )},
                { GamepadButton.BUTTON_12 , new SupportedGamepadButton($"{DTLocalization.GetString(11687)}",  nameof(IcoAlgorithmFaceButtonsIcons.IcoNSBtnCapture) )},
                { GamepadButton.BTN_RIGHT_TRIGGER , new SupportedGamepadButton($"{DTLocalization.GetString(12437)}", nameof(IcoAlgorithmFaceButtonsIcons.IcoGSGBtnMode))},
                { GamepadButton.BTN_DPAD_UP , new SupportedGamepadButton($"{DTLocalization.GetString(11047)}", nameof(IcoXboxButtonsIcons.IcoXBDPADUp) )},
                { GamepadButton.BTN_DPAD_DOWN , new SupportedGamepadButton($"{DTLocalization.GetString(11048)}", nameof(IcoXboxButtonsIcons.IcoXBDPADDown) )},
                { GamepadButton.BTN_DPAD_LEFT , new SupportedGamepadButton($"{DTLocalization.GetString(11049)}", nameof(IcoXboxButtonsIcons.IcoXBDPADLeft) )},
                { GamepadButton.BTN_DPAD_RIGHT , new SupportedGamepadButton($"{DTLocalization.GetString(11050)}", nameof(IcoXboxButtonsIcons.IcoXBDPADRight) )},
            }
            .ToDictionary
                (
                    k => k.Key,
                    v => v.Value
                );
}

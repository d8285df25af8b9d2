/*
 * Describes one gamepad model to the rest of the program by overriding SupportedGamepad members: a
 * controller type, a numeric service code, icon and image resource names, and a button map. The
 * map joins face, shoulder, menu, stick-click, d-pad and trigger entries with the button sets of
 * the LeftStick and RightStick groups. It is merged into one dictionary that is rebuilt every time
 * Buttons is read.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers;

/// <summary>
/// Everything not overridden here comes from SupportedGamepad, so only identity, artwork and the
/// button map differ from the base.
/// </summary>
internal class RazerWolverine2 : SupportedGamepad
{
    public override ControllerTypeEnum ControllerType => ControllerTypeEnum.RazerWolverine2;
    /// <summary>
    /// Returned unchanged with no lookup, and each controller class supplies its own constant.
    /// </summary>
    public override uint ServiceControllerType => 5;

    /// <summary>
    /// Icon and Image are resource names made by nameof, so each string equals the enum member
    /// name, for example "MiniGamepadRazerWolverineV2".
    /// </summary>
    public override string Icon => nameof(GamepadButtonNamesEnum.MiniGamepadRazerWolverineV2);
    /// <summary>
    /// Null means this model has no separate Bluetooth icon, and because the type is nullable,
    /// readers must handle that case.
    /// </summary>
    public override string? IconBT => null;
    public override string Image => nameof(GamepadButtonNamesEnum.GamepadRazerWolverineV2);

    /// <summary>
    /// Built anew on every read: the initializer creates fresh SupportedGamepadButton objects,
    /// Union appends the stick groups' pairs and ToDictionary copies the result. Labels come either
    /// from nameof, as fixed text such as "A", or from DTLocalization.GetString with a numeric id.
    /// Each trigger has a plain entry plus LOW, MED and HIGH zone entries, and their third argument
    /// pairs a shared zone icon with an LT or RT variant. A repeated key in the initializer makes
    /// Add throw ArgumentException, and a stick-group key clashing with an unequal value passes
    /// Union and then makes ToDictionary throw.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
        new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton($"{nameof(GamepadButton.A)}", nameof(IcoXboxButtonsIcons.IcoXbBtnA))},
                { GamepadButton.BUTTON_2, new SupportedGamepadButton($"{nameof(GamepadButton.B)}", nameof(IcoXboxButtonsIcons.IcoXbBtnB))},
                { GamepadButton.BUTTON_3, new SupportedGamepadButton($"{nameof(GamepadButton.X)}", nameof(IcoXboxButtonsIcons.IcoXbBtnX) )},
                { GamepadButton.BUTTON_4, new SupportedGamepadButton($"{nameof(GamepadButton.Y)}", nameof(IcoXboxButtonsIcons.IcoXbBtnY) )},
                { GamepadButton.BUTTON_5, new SupportedGamepadButton($"{DTLocalization.GetString(11816)}", nameof(IcoXboxButtonsIcons.IcoXbBtnLB) )},
                { GamepadButton.BUTTON_6, new SupportedGamepadButton($"{DTLocalization.GetString(11818)}", nameof(IcoXboxButtonsIcons.IcoXbBtnRB) )},
                { GamepadButton.BUTTON_7, new SupportedGamepadButton($"{DTLocalization.GetString(11046)}", nameof(IcoXboxButtonsIcons.IcoXbBtnView) )},
                { GamepadButton.BUTTON_8 , new SupportedGamepadButton($"{DTLocalization.GetString(11680)}",  nameof(IcoXboxButtonsIcons.IcoXbBtnMenu) )},
                { GamepadButton.BUTTON_9 , new SupportedGamepadButton($"{DTLocalization.GetString(11683)}",  nameof(IcoXboxButtonsIcons.IcoXBLThumb) )},
                { GamepadButton.BUTTON_10 , new SupportedGamepadButton($"{DTLocalization.GetString(11683)}",  nameof(IcoXboxButtonsIcons.IcoXBRThumb) )},
                { GamepadButton.BUTTON_11 , new SupportedGamepadButton($"{nameof(GamepadButtonNamesEnum.Xbox)}", nameof(IcoXboxButtonsIcons.IcoXbButton) )},
                { GamepadButton.BUTTON_13, new SupportedGamepadButton($"{DTLocalization.GetString(11677)}", nameof(IcoXboxButtonsIcons.IcoSSBtnShare) )},
                { GamepadButton.BTN_DPAD_UP , new SupportedGamepadButton($"{DTLocalization.GetString(11047)}", nameof(IcoXboxButtonsIcons.IcoXBDPADUp) )},
                { GamepadButton.BTN_DPAD_DOWN , new SupportedGamepadButton($"{DTLocalization.GetString(11048)}", nameof(IcoXboxButtonsIcons.IcoXBDPADDown) )},
                { GamepadButton.BTN_DPAD_LEFT , new SupportedGamepadButton($"{DTLocalization.GetString(11049)}", nameof(IcoXboxButtonsIcons.IcoXBDPADLeft) )},
                { GamepadButton.BTN_DPAD_RIGHT , new SupportedGamepadButton($"{DTLocalization.GetString(11050)}", nameof(IcoXboxButtonsIcons.IcoXBDPADRight) )},

                { GamepadButton.BTN_LEFT_TRIGGER , new SupportedGamepadButton($"{DTLocalization.GetString(11817)}", nameof(IcoXboxButtonsIcons.IcoXbBtnLT))},

                { GamepadButton.BTN_LEFT_TRIGGER_LOW , new SupportedGamepadButton($"{DTLocalization.GetString(11697)}", nameof(IcoXboxButtonsIcons.UriZoneLow), nameof(IcoXboxButtonsIcons.UriZoneLowLT))},
                { GamepadButton.BTN_LEFT_TRIGGER_MED , new SupportedGamepadButton($"{DTLocalization.GetString(11704)}", nameof(IcoXboxButtonsIcons.UriZoneMed), nameof(IcoXboxButtonsIcons.UriZoneMedLT))},
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH , new SupportedGamepadButton($"{DTLocalization.GetString(11711)}", nameof(IcoXboxButtonsIcons.UriZoneHigh), nameof(IcoXboxButtonsIcons.UriZoneHighLT))},

                { GamepadButton.BTN_RIGHT_TRIGGER , new SupportedGamepadButton($"{DTLocalization.GetString(11819)}", nameof(IcoXboxButtonsIcons.IcoXbBtnRT))},

                { GamepadButton.BTN_RIGHT_TRIGGER_LOW , new SupportedGamepadButton($"{DTLocalization.GetString(11699)}", nameof(IcoXboxButtonsIcons.UriZoneLow), nameof(IcoXboxButtonsIcons.UriZoneLowRT))},
                { GamepadButton.BTN_RIGHT_TRIGGER_MED , new SupportedGamepadButton($"{DTLocalization.GetString(11706)}", nameof(IcoXboxButtonsIcons.UriZoneMed), nameof(IcoXboxButtonsIcons.UriZoneMedRT))},
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH , new SupportedGamepadButton($"{DTLocalization.GetString(11713)}", nameof(IcoXboxButtonsIcons.UriZoneHigh), nameof(IcoXboxButtonsIcons.UriZoneHighRT))}
            }
            .Union(new LeftStick().Buttons).Union(new RightStick().Buttons)
            .ToDictionary
                (
                    k => k.Key,
                    v => v.Value
                );
}

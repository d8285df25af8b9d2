namespace reWASDCommon.Infrastructure.SupportedControllers;

using Buttons;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Base.Localization;
using Enums;
using Base;
using Groups;

/// <summary>
/// Controller type 13B emulation.
/// </summary>
internal class Generic13B: SupportedGamepad
{
    /// <inheritdoc/>
    public override ControllerType ControllerType => ControllerType.GenericControllerType13B;

    /// <inheritdoc />
    public override uint ServiceControllerType => 61u;

    /// <inheritdoc/>
    public override string Icon => "MiniGamepadControllerTypeGeneric13b";

    /// <inheritdoc />
    public override string IconBT => null;

    /// <inheritdoc/>
    public override string Image => "GamepadControllerTypeGeneric13b";

    /// <inheritdoc/>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
    {
        [GamepadButton.BUTTON_1] = new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoGCTGBtnDoubleCross"),
        [GamepadButton.BUTTON_2] = new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoGCTGBtnDoubleCircle"),
        [GamepadButton.BUTTON_3] = new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoGCTGBtnDoubleSquare"),
        [GamepadButton.BUTTON_4] = new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoGCTGBtnDoubleTriangle"),
        [GamepadButton.BUTTON_5] = new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB"),
        [GamepadButton.BUTTON_6] = new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB"),
        [GamepadButton.BUTTON_7] = new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack"),
        [GamepadButton.BUTTON_8] = new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart"),
        [GamepadButton.BUTTON_9] = new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb"),
        [GamepadButton.BUTTON_10] = new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb"),
        [GamepadButton.BUTTON_11] = new SupportedGamepadButton("Xbox", "IcoGCTGBtn1"),

        [GamepadButton.BTN_DPAD_UP] = new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp"),
        [GamepadButton.BTN_DPAD_DOWN] = new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown"),
        [GamepadButton.BTN_DPAD_LEFT] = new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft"),
        [GamepadButton.BTN_DPAD_RIGHT] = new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight"),

        [GamepadButton.BTN_LEFT_TRIGGER] = new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT"),
        [GamepadButton.BTN_LEFT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT"),
        [GamepadButton.BTN_LEFT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT"),
        [GamepadButton.BTN_LEFT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT"),

        [GamepadButton.BTN_RIGHT_TRIGGER] = new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT"),
        [GamepadButton.BTN_RIGHT_TRIGGER_LOW] = new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT"),
        [GamepadButton.BTN_RIGHT_TRIGGER_MED] = new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT"),
        [GamepadButton.BTN_RIGHT_TRIGGER_HIGH] = new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT"),
    }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
}

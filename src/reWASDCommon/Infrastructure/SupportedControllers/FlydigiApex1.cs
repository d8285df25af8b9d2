/*
 * Describes one controller model as fixed type codes, asset names and a Buttons table built fresh
 * on every read. The getter writes out the model's own buttons (face, shoulder, menu, C and Z,
 * four back paddles, D-pad and three-zone triggers). It then adds the entries of the shared
 * left-stick, right-stick and gyro groups and flattens the result into one dictionary keyed by
 * GamepadButton. No state is kept between reads.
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
/// Holds no fields and only overrides members of SupportedGamepad, so every instance reports
/// identical data.
/// </summary>
class FlydigiApex1 : SupportedGamepad
{
    public override ControllerType ControllerType => ControllerType.FlydigiApex1;
    /// <summary>
    /// Fixed code returned as is; the Apex 2 model returns 81, so the two models stay
    /// distinguishable by this value.
    /// </summary>
    public override uint ServiceControllerType => 80u;
    /// <summary>
    /// Icon and Image are resource names kept as plain strings; nothing here checks that such
    /// resources exist.
    /// </summary>
    public override string Icon => "MiniGamepadFlydigiApex1";
    public override string IconBT => "";
    public override string Image => "GamepadFlydigiApex1";

    /// <summary>
    /// Each read builds new group objects and calls DTLocalization.GetString again, so labels
    /// follow the language active at that moment.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
    {
        get
        {
            // Union here is lazy and is only enumerated by ToDictionary at the end of the getter.
            var prebuiltGroups = 
                new LeftStick().Buttons
                .Union(new RightStick().Buttons)
                .Union(new Gyro().Buttons);

            // The collection initializer calls Add per entry, so listing one GamepadButton twice
            // throws ArgumentException when the getter runs. Entry order, such as BUTTON_13 before
            // BUTTON_12, has no effect on lookup. Trigger zones share the UriZoneLow/Med/High
            // icons and differ by side only through extendedIconResourceName.
            var buttontToIconMap = new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoFA1BtnSelect") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoFA1BtnStart") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoFA2BtnSelectHome") },
                { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoFA2BtnSelectBack") },
                { GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11869), "IcoFA2BtnSelectPair") },

                { GamepadButton.BUTTON_14, new SupportedGamepadButton("C", "IcoFA1BtnC") },
                { GamepadButton.BUTTON_15, new SupportedGamepadButton("Z", "IcoFA1BtnZ") },

                { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton("M1", "IcoFA1BtnM1") },
                { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton("M2", "IcoFA1BtnM2") },
                { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("M3", "IcoFA1BtnM3") },
                { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("M4", "IcoFA1BtnM4") },

                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight") },

                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", extendedIconResourceName: "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", extendedIconResourceName: "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", extendedIconResourceName: "UriZoneHighLT") },

                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", extendedIconResourceName: "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", extendedIconResourceName: "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", extendedIconResourceName: "UriZoneHighRT") },
            };

            // Union drops only pairs equal in both key and value. A key found both here and in a
            // stick or gyro group with a value that does not compare equal survives twice, and
            // ToDictionary then throws ArgumentException, so the two key sets must stay apart.
            return buttontToIconMap.Union(prebuiltGroups).ToDictionary(k => k.Key, v => v.Value);
        }
    }
}

/*
 * Describes the second controller model the same way: type codes, asset names and a Buttons table
 * rebuilt on every read. Compared with the first model it adds an AdditionalStick group to the
 * shared stick and gyro groups. It also adds two more back buttons, M5 and M6, on BUTTON_16 and
 * BUTTON_17, and uses its own FA2 icon names for Select, Start, C, Z and the paddles. The
 * hand-written map and the group entries are merged and flattened into one dictionary keyed by
 * GamepadButton.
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
/// Stateless subclass of SupportedGamepad; all its data comes from expression-bodied overrides and
/// the Buttons getter.
/// </summary>
class FlydigiApex2 : SupportedGamepad
{
    public override ControllerType ControllerType => ControllerType.FlydigiApex2;
    /// <summary>
    /// Fixed code returned as is, one above the 80 of the Apex 1 model; each model must keep its
    /// own value.
    /// </summary>
    public override uint ServiceControllerType => 81u;
    public override string Icon => "MiniGamepadFlydigiApex2";
    public override string IconBT => "";
    /// <summary>
    /// Image and Icon are resource names only; a renamed asset is not caught here.
    /// </summary>
    public override string Image => "GamepadFlydigiApex2";

    /// <summary>
    /// Returns a new dictionary on every access, so callers may change it without affecting later
    /// reads. Label strings are fetched again each time through DTLocalization.GetString.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
    {
        get
        {
            // Four groups are chained with Union before anything is enumerated. AdditionalStick is
            // the group the Apex 1 model lacks, so any of its keys must not also appear in the
            // hand-written map below.
            var prebuiltGroups =
                new LeftStick().Buttons
                .Union(new RightStick().Buttons)
                .Union(new AdditionalStick().Buttons)
                .Union(new Gyro().Buttons);

            // Adding an entry here needs a GamepadButton not already listed, or the initializer
            // throws ArgumentException at read time. BUTTON_16 and BUTTON_17 carry the extra M5
            // and M6 paddles. In each trigger block the plain trigger keeps the DS icon while LOW,
            // MED and HIGH share zone icons told apart by an LT or RT extendedIconResourceName.
            var buttontToIconMap = new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoFA2BtnSelect") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoFA2BtnStart") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoFA2BtnSelectHome") },
                { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoFA2BtnSelectBack") },
                { GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11869), "IcoFA2BtnSelectPair") },

                { GamepadButton.BUTTON_14, new SupportedGamepadButton("C", "IcoFA2BtnC") },
                { GamepadButton.BUTTON_15, new SupportedGamepadButton("Z", "IcoFA2BtnZ") },

                { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton("M1", "IcoFA2BtnM1") },
                { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton("M2", "IcoFA2BtnM2") },
                { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("M3", "IcoFA2BtnM3") },
                { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("M4", "IcoFA2BtnM4") },
                { GamepadButton.BUTTON_16, new SupportedGamepadButton("M5", "IcoFA2BtnM5") },
                { GamepadButton.BUTTON_17, new SupportedGamepadButton("M6", "IcoFA2BtnM6") },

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

            // The hand-written map goes first in the union. ToDictionary fails with
            // ArgumentException if any key reaches it twice, which happens when a group repeats a
            // key here with a value that is not equal.
            return buttontToIconMap.Union(prebuiltGroups).ToDictionary(k => k.Key, v => v.Value);
        }
    }
}

/*
 * Defines the Flydigi Apex 2 entry that ControllersHelper finds by ControllerType in its
 * SupportedControllers list, where it sits ahead of the Apex 1 entry. The Buttons getter lays out
 * the same inputs as the Apex 1 table, plus M5 and M6 on BUTTON_16 and BUTTON_17, with IcoFA2
 * icons for all its model-specific entries. It appends a fourth group, AdditionalStick, after
 * LeftStick, RightStick and Gyro. The Union chain is lazy: the group objects are created when the
 * getter runs, but their pairs are only enumerated inside ToDictionary, which is where a duplicate
 * key would surface.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Gamepad description for the Flydigi Apex 2: its own buttons plus the shared stick and gyro
    /// groups, serialized under "Buttons".
    /// </summary>
    internal class FlydigiApex2 : SupportedGamepad
    {
        /// <summary>
        /// ControllersHelper matches entries with FirstOrDefault on this value, so it decides which
        /// layout every helper call uses. Because this entry comes before the Apex 1 entry in
        /// SupportedControllers, any later class returning FlydigiApex2 would never be reached.
        /// Worked case: IsGamepadButtonExist(GamepadButton.BUTTON_16,
        /// ControllerTypeEnum.FlydigiApex2) finds this entry, sees a non-empty map containing
        /// BUTTON_16 and returns true. The same call with FlydigiApex1 returns false unless one of
        /// that model's stick or gyro groups adds BUTTON_16.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.FlydigiApex2;
        /// <summary>
        /// None of the ControllersHelper lookups read this string; they use only ControllerType and
        /// Buttons. A wrong value here therefore does not change button icon, description or
        /// existence results.
        /// </summary>
        public override string Icon => "MiniGamepadFlydigiApex2";
        /// <summary>
        /// Empty string, not null, so this is serialized as "" while the peripherals emit null.
        /// </summary>
        public override string IconBT => "";
        /// <summary>
        /// Builds a fresh dictionary on every get, so callers may mutate the result without
        /// affecting later reads.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Everything is rebuilt on each get, including every DTLocalization.GetString call and
            // the four group instances. When ControllersHelper's ISupportedGamepad cast reaches
            // this getter, it reads the property several times per call. IsGamepadButtonExist and
            // GetGamepadButtonDescription each touch Buttons three times (null test, Count,
            // TryGetValue), so one call builds three full dictionaries. The icon lookup reads it
            // twice, for Count and then TryGetValue.
            get
            {
                // Keys must be unique within this initializer or construction throws
                // ArgumentException at the first get.
                var allButtons = new Dictionary<GamepadButton, SupportedGamepadButton>()
                {
                        { GamepadButton.BUTTON_1,                 new SupportedGamepadButton("A",                                 "IcoXbBtnA") },
                        { GamepadButton.BUTTON_2,                 new SupportedGamepadButton("B",                                 "IcoXbBtnB") },
                        { GamepadButton.BUTTON_3,                 new SupportedGamepadButton("X",                                 "IcoXbBtnX") },
                        { GamepadButton.BUTTON_4,                 new SupportedGamepadButton("Y",                                 "IcoXbBtnY") },

                        { GamepadButton.BUTTON_5,                 new SupportedGamepadButton("L1",                                "IcoDSBtnL1") },
                        { GamepadButton.BUTTON_6,                 new SupportedGamepadButton("R1",                                "IcoDSBtnR1") },
                        { GamepadButton.BUTTON_7,                 new SupportedGamepadButton(DTLocalization.GetString(11676),     "IcoFA2BtnSelect") },
                        { GamepadButton.BUTTON_8,                 new SupportedGamepadButton(DTLocalization.GetString(11681),     "IcoFA2BtnStart") },
                        { GamepadButton.BUTTON_9,                 new SupportedGamepadButton("L3",                                "IcoDSBtnL3") },
                        { GamepadButton.BUTTON_10,                new SupportedGamepadButton("R3",                                "IcoDSBtnR3") },
                        { GamepadButton.BUTTON_11,                new SupportedGamepadButton(DTLocalization.GetString(11684),     "IcoFA2BtnSelectHome") },
                        { GamepadButton.BUTTON_13,                new SupportedGamepadButton(DTLocalization.GetString(11675),     "IcoFA2BtnSelectBack") },
                        { GamepadButton.BUTTON_12,                new SupportedGamepadButton(DTLocalization.GetString(11869),     "IcoFA2BtnSelectPair") },

                        { GamepadButton.BUTTON_14,                new SupportedGamepadButton("C",                                 "IcoFA2BtnC") },
                        { GamepadButton.BUTTON_15,                new SupportedGamepadButton("Z",                                 "IcoFA2BtnZ") },
                        { GamepadButton.BTN_RIGHT_LOWER_PADDLE,   new SupportedGamepadButton("M1",                                "IcoFA2BtnM1") },
                        { GamepadButton.BTN_LEFT_LOWER_PADDLE,    new SupportedGamepadButton("M2",                                "IcoFA2BtnM2") },
                        { GamepadButton.BTN_RIGHT_UPPER_PADDLE,   new SupportedGamepadButton("M3",                                "IcoFA2BtnM3") },
                        { GamepadButton.BTN_LEFT_UPPER_PADDLE,    new SupportedGamepadButton("M4",                                "IcoFA2BtnM4") },
                        { GamepadButton.BUTTON_16,                new SupportedGamepadButton("M5",                                "IcoFA2BtnM5") },
                        { GamepadButton.BUTTON_17,                new SupportedGamepadButton("M6",                                "IcoFA2BtnM6") },

                        { GamepadButton.BTN_DPAD_UP,              new SupportedGamepadButton(DTLocalization.GetString(11047),     "IcoDSDPADUp") },
                        { GamepadButton.BTN_DPAD_DOWN,            new SupportedGamepadButton(DTLocalization.GetString(11048),     "IcoDSDPADDown") },
                        { GamepadButton.BTN_DPAD_LEFT,            new SupportedGamepadButton(DTLocalization.GetString(11049),     "IcoDSDPADLeft") },
                        { GamepadButton.BTN_DPAD_RIGHT,           new SupportedGamepadButton(DTLocalization.GetString(11050),     "IcoDSDPADRight") },

                        { GamepadButton.BTN_LEFT_TRIGGER,         new SupportedGamepadButton("L2",                                "IcoDSBtnL2") },
                        { GamepadButton.BTN_LEFT_TRIGGER_LOW,     new SupportedGamepadButton(DTLocalization.GetString(11698),  "UriZoneLow",  "UriZoneLowLT") },
                        { GamepadButton.BTN_LEFT_TRIGGER_MED,     new SupportedGamepadButton(DTLocalization.GetString(11705),  "UriZoneMed",  "UriZoneMedLT") },
                        { GamepadButton.BTN_LEFT_TRIGGER_HIGH,    new SupportedGamepadButton(DTLocalization.GetString(11712),  "UriZoneHigh", "UriZoneHighLT") },
                        { GamepadButton.BTN_RIGHT_TRIGGER,        new SupportedGamepadButton("R2",                                "IcoDSBtnR2") },
                        { GamepadButton.BTN_RIGHT_TRIGGER_LOW,    new SupportedGamepadButton(DTLocalization.GetString(11700),  "UriZoneLow",  "UriZoneLowRT") },
                        { GamepadButton.BTN_RIGHT_TRIGGER_MED,    new SupportedGamepadButton(DTLocalization.GetString(11707),  "UriZoneMed",  "UriZoneMedRT") },
                        { GamepadButton.BTN_RIGHT_TRIGGER_HIGH,   new SupportedGamepadButton(DTLocalization.GetString(11714),  "UriZoneHigh", "UriZoneHighRT") },
                }
                .Union(new LeftStick().Buttons)
                .Union(new RightStick().Buttons)
                .Union(new AdditionalStick().Buttons)
                .Union(new Gyro().Buttons);
                // Union removes only pairs equal as whole KeyValuePairs; if a group repeats a key
                // here with another value, both pairs survive and ToDictionary throws on the
                // duplicate key.
                return allButtons.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}

/*
 * Declares three controller models as subclasses of the base gamepad type, each overriding its two
 * model codes, its icon and image names and its button table. Each button table maps a generic
 * button id to a label and icon names, then merges in the button sets of the left stick, right
 * stick and gyro groups. The third model derives from the second and changes only its two codes,
 * so it inherits the second model's layout, icons and picture unchanged.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Supported Flydigi Apex3
    /// </summary>
    internal class FlydigiApex3 : SupportedGamepad
    {
        /// <summary>
        /// The model is identified by an enum value from the protocol namespace and, on the next
        /// line, by a plain number; the two are set separately, so changing one does not change the
        /// other.
        /// </summary>
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.Apex3;
        /// <summary>
        /// This value differs from the 82 and 83 used by the other two models, so each of the three
        /// classes carries its own numeric code.
        /// </summary>
        public override uint ServiceControllerType => 84;
        public override string Icon => "MiniGamepadFlydigiApex3";
        public override string IconBT => "";
        public override string Image => "GamepadFlydigiApex3";

        /// <summary>
        /// Expression-bodied, so every read builds a fresh dictionary with new group objects, new
        /// button objects and new localization lookups. Each caller gets its own copy, and changing
        /// it affects no other reader, but reading the property in a loop repeats the whole build.
        /// A key repeated inside the initializer makes Add throw an ArgumentException on the first
        /// read rather than at compile time.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA", null, false, null) },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB", null, false, null) },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX", null, false, null) },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY", null, false, null) },
            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1", null, false, null) },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1", null, false, null) },
            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoFA3BtnSelect", null, false, null) },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoFA3BtnStart", null, false, null) },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3", null, false, null) },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3", null, false, null) },
            { GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoFA2BtnSelectHome", null, false, null) },
            { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton("M1", "IcoFA2BtnM1", null, false, null) },
            { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton("M2", "IcoFA2BtnM2", null, false, null) },
            { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("M3", "IcoFA2BtnM3", null, false, null) },
            { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("M4", "IcoFA2BtnM4", null, false, null) },
            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null, false, null) },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null, false, null) },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null, false, null) },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null, false, null) },
            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2", null, false, null) },
            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT", false, null) },
            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT", false, null) },
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT", false, null) },
            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2", null, false, null) },
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT", false, null) },
            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT", false, null) },
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT", false, null) }
        }
        .Union(new LeftStick().Buttons)
        .Union(new RightStick().Buttons)
        .Union(new Gyro().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);
    }

    /// <summary>
    /// Shares the first model's core layout and adds the BUTTON_12 to BUTTON_15 entries, with its
    /// own icon names for BUTTON_7, BUTTON_8 and the two new localized buttons.
    /// </summary>
    internal class FlydigiVader2 : SupportedGamepad
    {
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.Vader2;
        public override uint ServiceControllerType => 82;
        public override string Icon => "MiniGamepadFlydigiVader2";
        public override string IconBT => "";
        public override string Image => "GamepadFlydigiVader2";

        /// <summary>
        /// Built the same way as the first model's table: rebuilt on every read, then merged with
        /// the stick and gyro groups. The subclass below reuses this property as it stands.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA", null, false, null) },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB", null, false, null) },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX", null, false, null) },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY", null, false, null) },
            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1", null, false, null) },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1", null, false, null) },
            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoFV2BtnSelect", null, false, null) },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoFV2BtnStart", null, false, null) },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3", null, false, null) },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3", null, false, null) },
            { GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoFA2BtnSelectHome", null, false, null) },
            { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoFV2BtnMinus", null, false, null) },
            { GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoFV2BtnPlus", null, false, null) },
            { GamepadButton.BUTTON_14, new SupportedGamepadButton("C", "IcoFA2BtnC", null, false, null) },
            { GamepadButton.BUTTON_15, new SupportedGamepadButton("Z", "IcoFA2BtnZ", null, false, null) },
            { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton("M1", "IcoFA2BtnM1", null, false, null) },
            { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton("M2", "IcoFA2BtnM2", null, false, null) },
            { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("M3", "IcoFA2BtnM3", null, false, null) },
            { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("M4", "IcoFA2BtnM4", null, false, null) },
            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null, false, null) },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null, false, null) },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null, false, null) },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null, false, null) },
            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2", null, false, null) },
            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT", false, null) },
            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT", false, null) },
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT", false, null) },
            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2", null, false, null) },
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT", false, null) },
            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT", false, null) },
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT", false, null) }
        }
        .Union(new LeftStick().Buttons)
        .Union(new RightStick().Buttons)
        .Union(new Gyro().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);
    }

    /// <summary>
    /// Overrides only the two codes; Buttons, Icon, IconBT and Image come from the parent, so any
    /// change to the parent's layout or pictures also changes this model.
    /// </summary>
    internal class FlydigiVader2Pro : FlydigiVader2
    {
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.Vader2Pro;
        public override uint ServiceControllerType => 83;
    }
}

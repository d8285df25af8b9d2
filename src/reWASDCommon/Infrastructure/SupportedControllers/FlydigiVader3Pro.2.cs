/*
 * Describes one gamepad model to the shared controller layer by overriding SupportedGamepad
 * members: its controller type, a fixed service type number, the names of its icon and image
 * resources, and a table that maps each GamepadButton to a label and icon. Labels are either fixed
 * text or localized strings looked up by number. The stick and gyro entries come from the button
 * sets of LeftStick, RightStick and Gyro.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class FlydigiVader3Pro : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.FlydigiVader3Pro;

        /// <summary>
        /// This is a fixed constant. It is returned unchanged, with no lookup or mapping.
        /// </summary>
        public override uint ServiceControllerType => 85;

        public override string Icon => @"MiniGamepadFlydigiVader3Pro";
        /// <summary>
        /// This is an empty string, unlike Icon and Image, which name resources.
        /// </summary>
        public override string IconBT => "";
        public override string Image => "GamepadFlydigiVader3Pro";
        /// <summary>
        /// This property is expression-bodied, so every read builds a new dictionary and calls
        /// DTLocalization.GetString again. Each trigger zone entry passes a third resource name
        /// ending in LT or RT, and shares its second name with the other side. Union drops only
        /// pairs that are equal as whole key-value pairs. If a stick or gyro key repeats a key
        /// above with a different value, ToDictionary throws ArgumentException.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                { GamepadButton.BUTTON_1, new("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new("B", "IcoXbBtnB") },
                { GamepadButton.BUTTON_3, new("X", "IcoXbBtnX") },
                { GamepadButton.BUTTON_4, new("Y", "IcoXbBtnY") },
                { GamepadButton.BUTTON_5, new("L1", "IcoDSBtnL1") },
                { GamepadButton.BUTTON_6, new("R1", "IcoDSBtnR1") },
                { GamepadButton.BUTTON_7, new(DTLocalization.GetString(11676), "IcoFA3BtnSelect") },
                { GamepadButton.BUTTON_8, new(DTLocalization.GetString(11681), "IcoFA3BtnStart") },
                { GamepadButton.BUTTON_9, new("L3", "IcoDSBtnL3") },
                { GamepadButton.BUTTON_10, new("R3", "IcoDSBtnR3") },
                { GamepadButton.BUTTON_11, new(DTLocalization.GetString(11684), "IcoFA2BtnSelectHome") },
                { GamepadButton.BUTTON_14, new("C", "IcoFA2BtnC") },
                { GamepadButton.BUTTON_15, new("Z", "IcoFA2BtnZ") },
                { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new("M1", "IcoFA2BtnM1") },
                { GamepadButton.BTN_LEFT_LOWER_PADDLE, new("M2", "IcoFA2BtnM2") },
                { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new("M3", "IcoFA2BtnM3") },
                { GamepadButton.BTN_LEFT_UPPER_PADDLE, new("M4", "IcoFA2BtnM4") },
                { GamepadButton.BTN_DPAD_UP, new(DTLocalization.GetString(11047),"IcoDSDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new(DTLocalization.GetString(11048), "IcoDSDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new(DTLocalization.GetString(11049), "IcoDSDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new(DTLocalization.GetString(11050), "IcoDSDPADRight") },
                { GamepadButton.BTN_LEFT_TRIGGER, new("L2", "IcoDSBtnL2") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new("R2", "IcoDSBtnR2") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },
            }
            .Union(new LeftStick().Buttons).Union(new RightStick().Buttons).Union(new Gyro().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}

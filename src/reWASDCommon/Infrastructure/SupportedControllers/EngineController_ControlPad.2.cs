/*
 * Describes one controller model for the shared gamepad base type: its controller type, a service
 * type constant, icon and image resource names, and a map from GamepadButton keys to display
 * entries. The Buttons getter lists thirty numbered buttons and two sliders with three zone
 * entries each, then appends the Gyro group's entries and builds a new dictionary on every read.
 * IsBackSideButton does not use that map; it classifies a button by its raw enum value, so it
 * answers for any key.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Holds no fields, so each member below computes its result on every call and instances carry
    /// no state.
    /// </summary>
    internal class EngineController_ControlPad : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType
        {
            get
            {
                return ControllerTypeEnum.EngineController_ControlPad;
            }
        }

        public override uint ServiceControllerType
        {
            get
            {
                // Returns 0xFFFFFFF, the same constant the touchpad class returns, so this value
                // alone does not tell the two models apart; their ControllerType values differ.
                return 0xFFFFFFF;
            }
        }

        public override string Icon { get { return "MiniEngineControllerControlPad"; } }

        /// <summary>
        /// Returns null, so any reader of IconBT must handle a missing value.
        /// </summary>
        public override string IconBT { get { return null; } }

        public override string Image { get { return "EngineControllerControlPad"; } }

        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Each read allocates a new dictionary, new SupportedGamepadButton objects and a new
            // Gyro, so edits to a returned map do not persist and repeated reads repeat that work.
            get
            {
                // Numbered buttons take a literal label and one icon name, and the four paddle
                // keys continue the numbering as 27 to 30. Each trigger appears once as the whole
                // slider (L2, R2) and three times as LOW, MED and HIGH zone entries, which take a
                // localized label and two resource names. Union drops only pairs that are equal as
                // whole key-value pairs, so a Gyro key that repeats one of these with a different
                // entry reaches the next step twice.
                var allButtons = new Dictionary<GamepadButton, SupportedGamepadButton>() {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton("1", "IcoECCPBtnButton1") },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton("2", "IcoECCPBtnButton2") },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton("3", "IcoECCPBtnButton3") },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton("4", "IcoECCPBtnButton4") },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton("5", "IcoECCPBtnButton5") },
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton("6", "IcoECCPBtnButton6") },
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton("7", "IcoECCPBtnButton7") },
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton("8", "IcoECCPBtnButton8") },
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton("9", "IcoECCPBtnButton9") },
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton("10", "IcoECCPBtnButton10") },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("11", "IcoECCPBtnButton11") },
                    { GamepadButton.BUTTON_12, new SupportedGamepadButton("12", "IcoECCPBtnButton12") },
                    { GamepadButton.BUTTON_13, new SupportedGamepadButton("13", "IcoECCPBtnButton13") },
                    { GamepadButton.BUTTON_14, new SupportedGamepadButton("14", "IcoECCPBtnButton14") },
                    { GamepadButton.BUTTON_15, new SupportedGamepadButton("15", "IcoECCPBtnButton15") },
                    { GamepadButton.BUTTON_16, new SupportedGamepadButton("16", "IcoECCPBtnButton16") },
                    { GamepadButton.BUTTON_17, new SupportedGamepadButton("17", "IcoECCPBtnButton17") },
                    { GamepadButton.BUTTON_18, new SupportedGamepadButton("18", "IcoECCPBtnButton18") },
                    { GamepadButton.BUTTON_19, new SupportedGamepadButton("19", "IcoECCPBtnButton19") },
                    { GamepadButton.BUTTON_20, new SupportedGamepadButton("20", "IcoECCPBtnButton20") },
                    { GamepadButton.BUTTON_21, new SupportedGamepadButton("21", "IcoECCPBtnButton21") },
                    { GamepadButton.BUTTON_22, new SupportedGamepadButton("22", "IcoECCPBtnButton22") },
                    { GamepadButton.BUTTON_23, new SupportedGamepadButton("23", "IcoECCPBtnButton23") },
                    { GamepadButton.BUTTON_24, new SupportedGamepadButton("24", "IcoECCPBtnButton24") },
                    { GamepadButton.BUTTON_25, new SupportedGamepadButton("25", "IcoECCPBtnButton25") },
                    { GamepadButton.BUTTON_26, new SupportedGamepadButton("26", "IcoECCPBtnButton26") },
                    { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("27", "IcoECCPBtnButton27") },
                    { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("28", "IcoECCPBtnButton28") },
                    { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton("29", "IcoECCPBtnButton29") },
                    { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton("30", "IcoECCPBtnButton30") },
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoECCPBtnSliderL") },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriControlPadLLow", "UriZoneLowSliderL") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriControlPadLMed", "UriZoneMedSliderL") },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriControlPadLHigh", "UriZoneHighSliderL") },
                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoECCPBtnSliderR") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriControlPadRLow", "UriZoneLowSliderR") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriControlPadRMed", "UriZoneMedSliderR") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriControlPadRHigh", "UriZoneHighSliderR") }
                }.Union((new Gyro()).Buttons);

                // ToDictionary throws ArgumentException on a repeated key, so Gyro's keys must
                // stay distinct from the keys listed above.
                return allButtons.ToDictionary(k => k.Key, v => v.Value);
            }
        }

        /// <summary>
        /// Decides back placement from the numeric value of the enum member alone, without
        /// consulting Buttons.
        /// </summary>
        public override bool IsBackSideButton(GamepadButton button)
        {
            // Both ranges are inclusive: 16 and 26 give true, 27 and 28 fall between the ranges
            // and give false, 32 gives true and 33 gives false. Reordering or renumbering
            // GamepadButton members changes which buttons count as back-side.
            return ((int)button >= 16 && (int)button <= 26) || ((int)button >= 29 && (int)button <= 32);
        }
    }
}

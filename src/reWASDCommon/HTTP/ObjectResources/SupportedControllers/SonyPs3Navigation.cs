/*
 * Describes a smaller controller in the same way as SonyDualshock4USB: a type tag, two icon keys,
 * and a Buttons table rebuilt on each read. Its table holds two face buttons, L1, L3, PS, the
 * d-pad, and L2 with its three zone entries. The left stick group is appended, and there are no
 * entries for a right stick, gyro or touchpad.
 */
using reWASDCommon.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using JalraLia.NET.Common.Localization;

using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class SonyPs3Navigation : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyPs3Navigation;
        public override string Icon => "MiniGamepadNav";
        public override string IconBT => "MiniGamepadNavBluetooth";
        /// <summary>
        /// The keys keep the numbering used by SonyDualshock4USB (BUTTON_5 for L1, BUTTON_9 for L3,
        /// BUTTON_11 for PS) instead of being renumbered, so one GamepadButton value means the same
        /// control on both. Gaps such as BUTTON_3 and BUTTON_4 are simply absent.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons 
        {
            get
            {
                // Only LeftStick is appended. ToDictionary throws if that group yields any key
                // listed here with a value that Union does not treat as equal.
                return new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null) },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null) },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1", null) },
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3", null) },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton", null) },
                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null) },
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null) },
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null) },
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null) },
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2", null) },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },                  
                }.Union(new reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}

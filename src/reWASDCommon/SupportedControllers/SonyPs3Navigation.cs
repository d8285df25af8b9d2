/*
 * Describes a PS3 Navigation pad in the same shape as SonyDualshock4USB: a fixed controller type,
 * two icon resource names and a button table rebuilt on every read. The table is a subset of the
 * DualShock 4 layout: cross, circle, L1, L2 with its three trigger zones, L3, PS and the D-pad,
 * plus the LeftStick group's entries. It has no right-side, touchpad, trackpad or gyro entries.
 */
namespace reWASDCommon.SupportedControllers
{
    using JalraLia.NET.Common.Localization;
    using reWASDCommon.Enums;
    using reWASDCommon.SupportedControllers.Base;
    using reWASDCommon.SupportedControllers.Groups;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Shares no code with SonyDualshock4USB, so a change to a common entry such as a label key
    /// must be made in both classes.
    /// </summary>
    internal class SonyPs3Navigation : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType
        {
            get
            {
                return ControllerTypeEnum.SonyPs3Navigation;
            }
        }

        public override string Icon
        {
            get
            {
                return "MiniGamepadNav";
            }
        }

        public override string IconBT
        {
            get
            {
                return "MiniGamepadNavBluetooth";
            }
        }

        /// <summary>
        /// Entries reuse the DualShock 4 labels, icon names and localization keys for the same
        /// GamepadButton values, so BUTTON_1 still shows cross and BUTTON_5 shows L1. The keys are
        /// sparse, because BUTTON_3, BUTTON_4, BUTTON_6 to BUTTON_8 and BUTTON_10 are absent, and
        /// only the left trigger zones are present.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                var enumerable = new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    {
                        GamepadButton.BUTTON_1,
                        new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null, false)
                    },
                    {
                        GamepadButton.BUTTON_2,
                        new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null, false)
                    },
                    {
                        GamepadButton.BUTTON_5,
                        new SupportedGamepadButton("L1", "IcoDSBtnL1", null, false)
                    },
                    {
                        GamepadButton.BUTTON_9,
                        new SupportedGamepadButton("L3", "IcoDSBtnL3", null, false)
                    },
                    {
                        GamepadButton.BUTTON_11,
                        new SupportedGamepadButton("PS", "IcoPSButton", null, false)
                    },
                    {
                        GamepadButton.BTN_DPAD_UP,
                        new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null, false)
                    },
                    {
                        GamepadButton.BTN_DPAD_DOWN,
                        new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null, false)
                    },
                    {
                        GamepadButton.BTN_DPAD_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null, false)
                    },
                    {
                        GamepadButton.BTN_DPAD_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null, false)
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER,
                        new SupportedGamepadButton("L2", "IcoDSBtnL2", null, false)
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER_LOW,
                        new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT", false)
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER_MED,
                        new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT", false)
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER_HIGH,
                        new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT", false)
                    }
                }.Union(new LeftStick().Buttons);
                // Uses the same merge as the DualShock 4 table, but with LeftStick alone.
                // ToDictionary throws ArgumentException if LeftStick yields a key already listed
                // here whose pair Union does not treat as equal, and each read returns a new
                // dictionary with labels resolved at call time.
                return enumerable.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}

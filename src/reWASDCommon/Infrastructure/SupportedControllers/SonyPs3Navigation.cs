/*
 * Declares a reduced input set for another controller type: a fixed ControllerType, service type
 * 21, icon and image keys, and a Buttons map. That map holds Cross, Circle, L1, L3, PS, the D-pad,
 * and L2 with its three zones, merged with the LeftStick entries only. There is no GetName
 * override, so naming always comes from the base class, and no right stick, gyro or touchpad keys
 * are offered. The map is rebuilt on every read.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Stateless; each member returns a constant or a newly built table.
    /// </summary>
    internal class SonyPs3Navigation : SupportedGamepad
    {
        public override ControllerType ControllerType
        {
            get
            {
                return ControllerType.SonyPs3Navigation;
            }
        }

        public override uint ServiceControllerType
        {
            get
            {
                // A plain number kept alongside ControllerType; SonyDualshock4USB returns 23 here.
                return 21U;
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

        public override string Image
        {
            get
            {
                return "GamepadNav";
            }
        }

        /// <summary>
        /// The keys used are BUTTON_1, BUTTON_2, BUTTON_5, BUTTON_9, BUTTON_11, the four D-pad
        /// keys, and the left trigger with its LOW, MED and HIGH zones. Each takes the same label,
        /// localization id and icon as the matching SonyDualshock4USB entry.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // Only LeftStick is merged in. ToDictionary throws if a key arrives twice with
                // differing values, so the LeftStick keys must not overlap these entries.
                return (from k in (new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null, false) },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null, false) },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1", null, false) },
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3", null, false) },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton", null, false) },
                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null, false) },
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null, false) },
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null, false) },
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null, false) },
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2", null, false) },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT", false) },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT", false) },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT", false) }
                }).Union(new LeftStick().Buttons) select k).ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
            }
        }
    }
}

/*
 * Describes a Hori wired mini controller in DualShock 4 layout as a standalone SupportedGamepad
 * with fixed type values, image and icon names and a button table. Besides the face, shoulder,
 * system and d-pad buttons, the table lists three zone entries for each trigger and a trackpad
 * click. It also merges in both the left and right stick groups. Image and Icon share one base
 * name with different prefixes.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class HoriMiniDualshock4 : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.HoriMiniDualshock4;

        /// <summary>
        /// Fixed service-side type number, returned as given.
        /// </summary>
        public override uint ServiceControllerType => 23u;

        public override string Image => "GamepadHoriWiredMini";

        public override string Icon => "MiniGamepadHoriWiredMini";
        /// <summary>
        /// Returns null, so no Bluetooth icon name is given, unlike Icon.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Rebuilt on every read, so each call repeats the localized lookups and returns a separate
        /// dictionary. The LOW, MED and HIGH trigger zone entries are the only ones with a non-null
        /// third argument. Each pairs a shared zone resource with a side-specific one: UriZoneLow
        /// goes with UriZoneLowLT for the left trigger and with UriZoneLowRT for the right. Both
        /// stick groups are merged, and any key they repeat with a different value makes
        /// ToDictionary throw ArgumentException. The trackpad click uses the fixed label B13, and
        /// there are no BUTTON_12 or BUTTON_13 entries.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>(new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null) },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null) },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare", null) },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle", null) },
            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoGHWMBtnL1", null) },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoGHWMBtnR1", null) },
            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoDSBtnShare", null) },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDSBtnOptions", null) },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3", null) },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3", null) },
            { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton", null) },
            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null) },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null) },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null) },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null) },
            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoGHWMBtnL2", null) },
            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },
            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoGHWMBtnR2", null) },
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },
            { GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton("B13", "IcoDSTouchClick", null) },
        }.Union(new LeftStick().Buttons)
         .Union(new RightStick().Buttons)
         .ToDictionary(k => k.Key, v => v.Value));

    }
}

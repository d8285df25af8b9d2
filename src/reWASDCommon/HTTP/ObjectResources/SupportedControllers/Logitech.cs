/*
 * Defines the entry registered in ControllersHelper.SupportedControllers under
 * ControllerTypeEnum.Logitech, so the helper's icon, description and existence lookups use this
 * Buttons map whenever that type is requested. The table covers four face buttons, two bumpers,
 * Back and Start, both thumb clicks, a BUTTON_11 entry with its own IcoLButton icon, the D-pad,
 * and both triggers with their low, medium and high zones. The LeftStick and RightStick groups are
 * then unioned in, and the sequence is copied to a new dictionary. No gyro, paddle or extra-stick
 * group is added, so those keys are absent unless a stick group supplies them.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Gamepad description: a fixed button table merged with the shared left and right stick
    /// groups, keyed by GamepadButton.
    /// </summary>
    internal class Logitech : SupportedGamepad
    {
        /// <summary>
        /// Worked case: GetAnnotationDrawingResourceNameForGamepadButton(GamepadButton.BUTTON_11,
        /// ControllerTypeEnum.Logitech) finds this entry. It skips the XboxElite fallback because
        /// the map is non-empty, and returns the BUTTON_11 entry's normal, non-extended icon name.
        /// Asking for BUTTON_14 instead returns "UriBtnUnknown", because this table lacks that key,
        /// unless a stick group adds it.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Logitech;

        /// <summary>
        /// No ControllersHelper lookup reads this string; those lookups resolve per-button icon
        /// names from the Buttons map instead.
        /// </summary>
        public override string Icon => "MiniGamepadLogitech";

        /// <summary>
        /// No separate Bluetooth icon is given for this controller, unlike the Joy-Con which
        /// supplies one.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Expression-bodied, so every read builds a new dictionary and calls DTLocalization again;
        /// labels follow the current language, but callers should cache the result rather than read
        /// it in a loop.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            { GamepadButton.BUTTON_1,    new SupportedGamepadButton("A", "IcoXbBtnA") },
            { GamepadButton.BUTTON_2,    new SupportedGamepadButton("B", "IcoXbBtnB") },
            { GamepadButton.BUTTON_3,    new SupportedGamepadButton("X", "IcoXbBtnX") },
            { GamepadButton.BUTTON_4,    new SupportedGamepadButton("Y", "IcoXbBtnY") },
            { GamepadButton.BUTTON_5,    new SupportedGamepadButton(DTLocalization.GetString(11816),     "IcoLBtnLB") },
            { GamepadButton.BUTTON_6,    new SupportedGamepadButton(DTLocalization.GetString(11818),     "IcoLBtnRB") },
            { GamepadButton.BUTTON_7,    new SupportedGamepadButton(DTLocalization.GetString(11675),     "IcoLBtnBack") },
            { GamepadButton.BUTTON_8,    new SupportedGamepadButton(DTLocalization.GetString(11681),     "IcoLBtnStart") },
            { GamepadButton.BUTTON_9,    new SupportedGamepadButton(DTLocalization.GetString(11683),     "IcoXBLThumb") },
            { GamepadButton.BUTTON_10,   new SupportedGamepadButton(DTLocalization.GetString(11683),     "IcoXBRThumb") },
            { GamepadButton.BUTTON_11,   new SupportedGamepadButton("Logitech", "IcoLButton") },
            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoLBtnLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoLBtnRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },

        }.Union(new LeftStick().Buttons)
                .Union(new RightStick().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
        
    }
}

/*
 * Describes the Wii Classic controller as a SupportedGamepad: its overrides give the controller
 * type, its icon names and a map from each GamepadButton to the label and icon shown for it.
 * Buttons 1 to 11, the d-pad and both triggers are listed here, and each trigger also has low,
 * medium and high zones. The left and right stick groups add their own entries, and all of them
 * are merged into one dictionary. Most labels are localized strings looked up by number, while the
 * face buttons use fixed letters.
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
    /// Only overrides base members and adds no fields or state of its own.
    /// </summary>
    internal class WiiClassic : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.WiiClassic;

        public override string Icon => "MiniGamepadWiiClassic";

        /// <summary>
        /// No second icon name is given, so code that reads IconBT must handle a null value.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// WiiNunchuk does not override this and keeps the base value, while this class fixes it to
        /// false.
        /// </summary>
        public override bool IsBackVisible => false;

        /// <summary>
        /// Each read builds a new dictionary and calls GetString again, so callers get their own
        /// copy to change. The stick groups' pairs are joined with Union, which drops only equal
        /// pairs. Any GamepadButton key that is still repeated makes ToDictionary throw
        /// ArgumentException, so the three sources must not share keys. The trigger zone entries
        /// pass a shared zone name plus a name specific to LT or RT.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton") },
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoWCBtnZL") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoWCBtnZR") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") }
            }
            .Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}

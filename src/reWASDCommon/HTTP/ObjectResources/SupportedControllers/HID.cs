/*
 * Describes the HID-typed gamepad with a plain mini icon and no IconBT key. On each read, Buttons
 * builds a map of ten numbered buttons, four D-pad directions and two triggers with three zone
 * entries each, merges in the left and right stick groups, and returns the result as a new
 * dictionary. Numbered buttons use fixed English labels and borrow Xbox icon keys.
 */
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;

using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// The class is stateless, so each property is computed on every access.
    /// </summary>
    internal class HID: SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.HID;
        public override string Icon => "MiniGamepadPlain";
        /// <summary>
        /// The class supplies no separate IconBT key and returns null.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// A new map is built on each get, so callers own the returned instance and may change it
        /// without affecting other reads.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // Unlike the Stadia table, BUTTON_1 to BUTTON_10 carry literal "Button n" labels
                // instead of localized ones, and there is no BUTTON_11 or higher. Trigger and zone
                // labels use localization ids that differ from the Stadia ones. Union keeps the
                // literal pairs first and adds stick pairs not already present as equal pairs.
                var
                    SupportedControllerButtons =
                        new Dictionary<GamepadButton, SupportedGamepadButton>()
                        {
                            { GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1", "IcoXbBtnA") },
                            { GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2", "IcoXbBtnB") },
                            { GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3", "IcoXbBtnX") },
                            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4", "IcoXbBtnY") },
                            { GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5", "IcoXbBtnLB") },
                            { GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6", "IcoXbBtnRB") },
                            { GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7", "IcoXbBtnView") },
                            { GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8", "IcoXbBtnMenu") },
                            { GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9", "IcoXBLThumb") },
                            { GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10", "IcoXBRThumb") },
                            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
                            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT") },
                            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT") },
                            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") }
                        }
                        .Union(new LeftStick().Buttons)
                        .Union(new RightStick().Buttons);


                // ToDictionary throws on a repeated key, so a stick group that reuses one of these
                // keys with an unequal value breaks the getter.
                return
                    SupportedControllerButtons.ToDictionary(
                        k => k.Key,
                        v => v.Value
                    );
            }
        }
    }
}

/*
 * Supplies the remote's entry in the supported-controller catalog by overriding the
 * SupportedGamepad members with fixed values. Each read of Buttons builds a new table: eleven
 * numbered buttons, four d-pad directions, and two triggers, each trigger followed by low, medium
 * and high zone entries that take an extra per-side icon key. The stick groups' button pairs are
 * then appended with Union and turned back into a dictionary, so the result holds this table plus
 * whatever the two groups return. Most labels come from DTLocalization by numeric id, so their
 * text is decided when the property is read. LeftStick is aliased to the Infrastructure Groups
 * type, not the HTTP one.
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
    /// Describes the remote. Its table has the same keys and labels as the classic pad; only some
    /// icons differ, such as IcoWRBtn2 for B and the standard LT/RT icons on the triggers.
    /// </summary>
    internal class WiiRemote : SupportedGamepad
    {
        /// <summary>
        /// Returns the enum member that ties this description to the remote; WiiClassic and
        /// WiiNunchuk each return their own member, so no two of the three types share a value.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.WiiRemote;

        /// <summary>
        /// Icon is given as a resource key string, following the MiniGamepad prefix pattern that
        /// the other two types also use.
        /// </summary>
        public override string Icon => "MiniGamepadWiiRemote";

        /// <summary>
        /// All three types return null here, so this type supplies no separate Bluetooth icon key.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// A fresh dictionary is created on every read. If one of the stick groups ever yields a
        /// key already present here with an unequal value, Union keeps both pairs and ToDictionary
        /// throws.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoWRBtn2") },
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
            .Union(new RightStick().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}

/*
 * Describes the Wii Remote to the SupportedGamepad model: its type tag, mini icon name and the
 * button map used for labels and icons. The map has the same keys and labels as the WiiClassic and
 * WiiUPro maps. It differs only in icons: IcoWRBtn2 for BUTTON_2, and the Xbox LT and RT icons for
 * the two triggers. Both stick groups are appended on each read.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Stateless; all members are computed overrides with no backing fields.
    /// </summary>
    class WiiRemote : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.WiiRemote;

        public override string Icon => "MiniGamepadWiiRemote";
        /// <summary>
        /// Null, as in the other Wii classes shown here.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Trigger zone entries pass a third string that pairs the shared zone name with a
        /// side-specific one. For example, BTN_LEFT_TRIGGER_LOW gets resource 11697 with
        /// "UriZoneLow" and "UriZoneLowLT", and BTN_RIGHT_TRIGGER_LOW gets 11699 with "UriZoneLow"
        /// and "UriZoneLowRT". Every read creates a new dictionary and new stick group objects. A
        /// stick key that repeats one listed here, as a pair Union keeps, makes ToDictionary throw.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
                new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton( "A", "IcoXbBtnA") },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton( "B", "IcoWRBtn2") },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton( "X", "IcoXbBtnX") },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton( "Y", "IcoXbBtnY") },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton( DTLocalization.GetString(11816), "IcoXbBtnLB") },
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton( DTLocalization.GetString(11818), "IcoXbBtnRB") },
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton( DTLocalization.GetString(11675), "IcoXb360BtnBack") },
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton( DTLocalization.GetString(11681), "IcoXb360BtnStart") },
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton( DTLocalization.GetString(11683), "IcoXBLThumb") },
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton( DTLocalization.GetString(11683), "IcoXBRThumb") },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton( "Xbox", "IcoXbButton") },
                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton( DTLocalization.GetString(11047), "IcoXBDPADUp") },
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton( DTLocalization.GetString(11048), "IcoXBDPADDown") },
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton( DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton( DTLocalization.GetString(11050), "IcoXBDPADRight") },
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton( DTLocalization.GetString(11817), "IcoXbBtnLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton( DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton( DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton( DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton( DTLocalization.GetString(11819), "IcoXbBtnRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton( DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton( DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton( DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },
                }.Union(
                    new LeftStick().Buttons).Union(
                    new RightStick().Buttons)
                    .ToDictionary(k => k.Key, v => v.Value);
    }
}

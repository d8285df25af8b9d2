/*
 * Describes a controller model with a fixed type, two literal icon names and a large button table.
 * Besides the face, shoulder, menu, thumb-click, system and D-pad buttons and the trigger entries
 * with their three zones, the table adds low, medium and high zone entries. These cover both
 * shoulder buttons, the four face buttons and the four D-pad directions. Each zone label is built
 * at read time by formatting one of three template strings with a name string for the button it
 * applies to. The table is then merged with the entries from fresh LeftStick and RightStick groups
 * into a new dictionary.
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
    /// Wired model definition that other controller types inherit. Subclasses that override only
    /// ControllerType get this exact button table and both icons unchanged.
    /// </summary>
    internal class SonyDualshock3 : SupportedGamepad
    {
        /// <summary>
        /// This value is the only thing that tells this model apart from SonyDualshock3Adapter,
        /// which derives from it. Two subclasses that report the same value could not be told
        /// apart.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualshock3;

        /// <summary>
        /// These are resource keys passed through as literal strings, not localized text. A renamed
        /// resource makes the picture fail to load, and nothing here checks for that.
        /// </summary>
        public override string Icon => "MiniGamepadDS3";

        /// <summary>
        /// The wireless icon key is kept beside the wired one, and the adapter subclass also
        /// inherits it.
        /// </summary>
        public override string IconBT => "MiniGamepadDS3Bluetooth";

        /// <summary>
        /// Worked example: the BTN_CROSS_MED label is string.Format(GetString(12281),
        /// GetString(11671)), so template 12281 is filled with the same string BUTTON_1 shows.
        /// Shoulder zones format with 11051 and 11052, not the literal "L1"/"R1" labels. D-pad
        /// zones use 12283–12286, not the 11047–11050 labels. A template with no placeholder comes
        /// back unchanged, while one referring to {1} makes string.Format throw FormatException.
        /// The table holds 11 buttons, 4 D-pad, 8 trigger, 6 shoulder-zone, 12 face-zone and 12
        /// D-pad-zone entries, 53 in all, before the stick entries are added.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                // Основные кнопки
                { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671),"IcoDSBtnCross") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672),"IcoDSBtnCircle") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673),"IcoDSBtnSquare") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674),"IcoDSBtnTriangle") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676),"IcoDSBtnSelect") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681),"IcoDSBtnStart") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton") },
                // Кнопки крестовины
                {  GamepadButton.BTN_DPAD_UP,    new SupportedGamepadButton(DTLocalization.GetString(11047),"IcoDSDPADUp") },
                {  GamepadButton.BTN_DPAD_DOWN,  new SupportedGamepadButton(DTLocalization.GetString(11048),"IcoDSDPADDown") },
                {  GamepadButton.BTN_DPAD_LEFT,  new SupportedGamepadButton(DTLocalization.GetString(11049),"IcoDSDPADLeft") },
                {  GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050),"IcoDSDPADRight") },
                // Кнопки триггеров
                {  GamepadButton.BTN_LEFT_TRIGGER,
                        new SupportedGamepadButton("L2", "IcoDSBtnL2") },
                {  GamepadButton.BTN_LEFT_TRIGGER_LOW,
                        new SupportedGamepadButton(DTLocalization.GetString(11698),"UriZoneLow", "UriZoneLowLT") },
                {  GamepadButton.BTN_LEFT_TRIGGER_MED,
                        new SupportedGamepadButton(DTLocalization.GetString(11705),"UriZoneMed","UriZoneMedLT") },
                {  GamepadButton.BTN_LEFT_TRIGGER_HIGH,
                        new SupportedGamepadButton(DTLocalization.GetString(11712),"UriZoneHigh",     "UriZoneHighLT") },
                {  GamepadButton.BTN_RIGHT_TRIGGER,
                        new SupportedGamepadButton("R2", "IcoDSBtnR2") },
                {  GamepadButton.BTN_RIGHT_TRIGGER_LOW,
                        new SupportedGamepadButton(DTLocalization.GetString(11700),"UriZoneLow",      "UriZoneLowRT") },
                {  GamepadButton.BTN_RIGHT_TRIGGER_MED,
                        new SupportedGamepadButton(DTLocalization.GetString(11707),"UriZoneMed",      "UriZoneMedRT") },
                {  GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
                        new SupportedGamepadButton(DTLocalization.GetString(11714),"UriZoneHigh",     "UriZoneHighRT") },
                {  GamepadButton.BTN_LEFT_BUMPER_LOW,
                        new SupportedGamepadButton(
                            string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11051)),
                            "UriZoneLow", "UriZoneLowL1") },
                {  GamepadButton.BTN_LEFT_BUMPER_MED,
                        new SupportedGamepadButton(
                            string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11051)),
                            "UriZoneMed", "UriZoneMedL1") },
                {  GamepadButton.BTN_LEFT_BUMPER_HIGH,
                        new SupportedGamepadButton(
                            string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11051)),
                            "UriZoneHigh", "UriZoneHighL1") },
                {  GamepadButton.BTN_RIGHT_BUMPER_LOW,
                        new SupportedGamepadButton(
                            string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11052)),
                            "UriZoneLow", "UriZoneLowR1") },
                {  GamepadButton.BTN_RIGHT_BUMPER_MED,
                        new SupportedGamepadButton(
                            string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11052)),
                            "UriZoneMed", "UriZoneMedR1") },
                {  GamepadButton.BTN_RIGHT_BUMPER_HIGH,
                        new SupportedGamepadButton(
                            string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11052)),
                            "UriZoneHigh", "UriZoneHighR1") },
                // Основные кнопки
                {  GamepadButton.BTN_CROSS_LOW,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11671)),
                    "UriZoneLow","UriZoneLowCross") },
                {  GamepadButton.BTN_CROSS_MED,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11671)),
                    "UriZoneMed","UriZoneMedCross") },
                {  GamepadButton.BTN_CROSS_HIGH,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11671)),
                    "UriZoneHigh",    "UriZoneHighCross") },
                {  GamepadButton.BTN_TRIANGLE_LOW,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11674)),
                    "UriZoneLow","UriZoneLowTriangle") },
                {  GamepadButton.BTN_TRIANGLE_MED,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11674)),
                    "UriZoneMed","UriZoneMedTriangle") },
                {  GamepadButton.BTN_TRIANGLE_HIGH,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11674)),
                    "UriZoneHigh","UriZoneHighTriangle") },
                {  GamepadButton.BTN_CIRCLE_LOW,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11672)),
                    "UriZoneLow", "UriZoneLowCircle") },
                {  GamepadButton.BTN_CIRCLE_MED,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11672)),
                    "UriZoneMed","UriZoneMedCircle") },
                {  GamepadButton.BTN_CIRCLE_HIGH,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11672)),
                    "UriZoneHigh","UriZoneHighCircle") },
                {  GamepadButton.BTN_SQUARE_LOW,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(11673)),
                    "UriZoneLow", "UriZoneLowSquare") },
                {  GamepadButton.BTN_SQUARE_MED,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(11673)),
                    "UriZoneMed",    "UriZoneMedSquare") },
                {  GamepadButton.BTN_SQUARE_HIGH,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(11673)),
                    "UriZoneHigh", "UriZoneHighSquare") },
                // Кнопки крестовины
                {  GamepadButton.BTN_DPAD_UP_LOW,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12283)),
                    "UriZoneLow","UriZoneLowDPADUp") },
                {  GamepadButton.BTN_DPAD_UP_MED,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12283)),
                    "UriZoneMed","UriZoneMedDPADUp") },
                {  GamepadButton.BTN_DPAD_UP_HIGH,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12283)),
                    "UriZoneHigh","UriZoneHighDPADUp") },
                {  GamepadButton.BTN_DPAD_DOWN_LOW,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12284)),
                    "UriZoneLow","UriZoneLowDPADDown") },
                {  GamepadButton.BTN_DPAD_DOWN_MED,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12284)),
                    "UriZoneMed","UriZoneMedDPADDown") },
                {  GamepadButton.BTN_DPAD_DOWN_HIGH,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12284)),
                    "UriZoneHigh","UriZoneHighDPADDown") },
                {  GamepadButton.BTN_DPAD_LEFT_LOW,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12285)),
                    "UriZoneLow","UriZoneLowDPADLeft") },
                {  GamepadButton.BTN_DPAD_LEFT_MED,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12285)),
                    "UriZoneMed","UriZoneMedDPADLeft") },
                {  GamepadButton.BTN_DPAD_LEFT_HIGH,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12285)),
                    "UriZoneHigh","UriZoneHighDPADLeft") },
                {  GamepadButton.BTN_DPAD_RIGHT_LOW,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12280), DTLocalization.GetString(12286)),
                    "UriZoneLow","UriZoneLowDPADRight") },
                {  GamepadButton.BTN_DPAD_RIGHT_MED,    new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12281), DTLocalization.GetString(12286)),
                    "UriZoneMed","UriZoneMedDPADRight") },
                {  GamepadButton.BTN_DPAD_RIGHT_HIGH,   new SupportedGamepadButton(
                    string.Format(DTLocalization.GetString(12282), DTLocalization.GetString(12286)),
                    "UriZoneHigh","UriZoneHighDPADRight") },
            }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}

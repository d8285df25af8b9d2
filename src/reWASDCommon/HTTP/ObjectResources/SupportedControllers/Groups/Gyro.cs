/*
 * Lists the gyro inputs as a map from each GamepadButton tilt value to a SupportedGamepadButton
 * entry. The group overrides BaseGamepadGroup.Buttons, so callers reach it through the base
 * property alongside the stick and mouse groups. The entries fall into four groups: plain tilt
 * directions and leans, whole zones at three levels, each level split by direction, and each level
 * split by lean side. Every read rebuilds the map and repeats the DTLocalization lookups, so
 * nothing is cached or shared between callers.
 */
using System.Collections.Generic;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups
{
    /// <summary>
    /// Holds no fields or state; its only member is the Buttons override, so an instance can be
    /// created freely and read any number of times. The 27 entries are 6 plain directions and
    /// leans, 3 all-zone levels, 12 level-and-direction pairs and 6 level-and-lean pairs.
    /// </summary>
    internal class Gyro : BaseGamepadGroup
    {
        /// <summary>
        /// Expression-bodied, so each get builds a new Dictionary, and changes a caller makes to
        /// the returned map are lost on the next read. The collection initializer calls Add, so
        /// listing the same GamepadButton twice makes every read throw ArgumentException. The first
        /// four entries pass fixed English text, and all others pass a string from
        /// DTLocalization.GetString. The two plain lean entries pass two strings only, with their
        /// own ids 11721 and 11722. Zone entries at one level share their label id and second
        /// string and differ only in the third string, which ends in Gyro. For example,
        /// BTN_GYRO_TILT_MED_LEFT gets GetString(11710), "UriZoneMed" and "UriZoneMedLeftGyro",
        /// while the all-zone BTN_GYRO_TILT_MED gets the same first two with "UriZoneMedAllGyro".
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {
                    GamepadButton.BTN_GYRO_TILT_UP,
                    new SupportedGamepadButton("Gyro up", "UriGyroGamepadUp")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_DOWN,
                    new SupportedGamepadButton("Gyro down", "UriGyroGamepadDown")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_LEFT,
                    new SupportedGamepadButton("Gyro left", "UriGyroGamepadLeft")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_RIGHT,
                    new SupportedGamepadButton("Gyro right", "UriGyroGamepadRight")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_LEAN_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11721), "UriGyroLeanLeft")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11722), "UriGyroLeanRight")
                },

                //all zones
                {
                    GamepadButton.BTN_GYRO_TILT_LOW,
                    new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowAllGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_MED,
                    new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedAllGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_HIGH,
                    new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighAllGyro")
                },

                //directional
                //level low
                {
                    GamepadButton.BTN_GYRO_TILT_LOW_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowUpGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_LOW_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowDownGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_LOW_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowLeftGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_LOW_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowRightGyro")
                },
                //level med
                {
                    GamepadButton.BTN_GYRO_TILT_MED_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedUpGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_MED_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedDownGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_MED_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedLeftGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_MED_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedRightGyro")
                },
                //level high
                {
                    GamepadButton.BTN_GYRO_TILT_HIGH_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighUpGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_HIGH_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighDownGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_HIGH_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighLeftGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_HIGH_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighRightGyro")
                },
                //directional lean
                //level low
                {
                    GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowLeanLeftGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowLeanRightGyro")
                },
                //level med
                {
                    GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedLeanLeftGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedLeanRightGyro")
                },
                //level high
                {
                    GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighLeanLeftGyro")
                },
                {
                    GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighLeanRightGyro")
                }
            };
    }
}

/*
 * Lists the buttons offered for the motion sensor, as a BaseGamepadGroup dictionary keyed by
 * GamepadButton. Tilt covers four directions plus lean left and right, then three deflection zones
 * as a whole. Each zone is also split into up, down, left and right, and into lean left and lean
 * right only. Zone entries reuse one localized label and one first icon per zone, so the third
 * icon name is what separates, for example, medium-up from medium-lean-left.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;

namespace reWASDCommon.Infrastructure.SupportedControllers.Groups;

/// <summary>
/// Holds no state and only overrides Buttons, so any instance returns the same set of 27 entries.
/// </summary>
internal class Gyro : BaseGamepadGroup
{
    /// <summary>
    /// Rebuilt on each get, so DTLocalization.GetString runs again for every localized label, and a
    /// caller may edit the result without touching later reads. The four plain tilt directions use
    /// fixed English text rather than localized strings, and they and the two lean entries pass
    /// only a label and one icon. No entry here carries a RealButton, unlike the direction entries
    /// of AdditionalStick. Lean zones have no up or down variants, so there are six lean zone
    /// entries: low, medium and high for each side.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
    {
        {GamepadButton.BTN_GYRO_TILT_UP,new SupportedGamepadButton("Gyro up","UriGyroGamepadUp")},
        {GamepadButton.BTN_GYRO_TILT_DOWN,new SupportedGamepadButton("Gyro down","UriGyroGamepadDown")},
        {GamepadButton.BTN_GYRO_TILT_LEFT,new SupportedGamepadButton("Gyro left","UriGyroGamepadLeft")},
        {GamepadButton.BTN_GYRO_TILT_RIGHT,new SupportedGamepadButton("Gyro right","UriGyroGamepadRight")},
        {GamepadButton.BTN_GYRO_TILT_LEAN_LEFT,new SupportedGamepadButton(DTLocalization.GetString(11721),"UriGyroLeanLeft")},
        {GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11722),"UriGyroLeanRight")},
        {GamepadButton.BTN_GYRO_TILT_LOW,new SupportedGamepadButton(DTLocalization.GetString(11703),"UriZoneLow","UriZoneLowAllGyro")},
        {GamepadButton.BTN_GYRO_TILT_MED,new SupportedGamepadButton(DTLocalization.GetString(11710),"UriZoneMed","UriZoneMedAllGyro")},
        {GamepadButton.BTN_GYRO_TILT_HIGH,new SupportedGamepadButton(DTLocalization.GetString(11717),"UriZoneHigh","UriZoneHighAllGyro")},
        {GamepadButton.BTN_GYRO_TILT_LOW_UP,new SupportedGamepadButton(DTLocalization.GetString(11703),"UriZoneLow","UriZoneLowUpGyro")},
        {GamepadButton.BTN_GYRO_TILT_LOW_DOWN,new SupportedGamepadButton(DTLocalization.GetString(11703),"UriZoneLow","UriZoneLowDownGyro")},
        {GamepadButton.BTN_GYRO_TILT_LOW_LEFT,new SupportedGamepadButton(DTLocalization.GetString(11703),"UriZoneLow","UriZoneLowLeftGyro")},
        {GamepadButton.BTN_GYRO_TILT_LOW_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11703),"UriZoneLow","UriZoneLowRightGyro")},
        {GamepadButton.BTN_GYRO_TILT_MED_UP,new SupportedGamepadButton(DTLocalization.GetString(11710),"UriZoneMed","UriZoneMedUpGyro" )},
        {GamepadButton.BTN_GYRO_TILT_MED_DOWN,new SupportedGamepadButton(DTLocalization.GetString(11710),"UriZoneMed","UriZoneMedDownGyro")},
        {GamepadButton.BTN_GYRO_TILT_MED_LEFT,new SupportedGamepadButton(DTLocalization.GetString(11710),"UriZoneMed","UriZoneMedLeftGyro")},
        {GamepadButton.BTN_GYRO_TILT_MED_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11710),"UriZoneMed","UriZoneMedRightGyro")},
        {GamepadButton.BTN_GYRO_TILT_HIGH_UP,new SupportedGamepadButton(DTLocalization.GetString(11717),"UriZoneHigh","UriZoneHighUpGyro")},
        {GamepadButton.BTN_GYRO_TILT_HIGH_DOWN,new SupportedGamepadButton(DTLocalization.GetString(11717),"UriZoneHigh","UriZoneHighDownGyro")},
        {GamepadButton.BTN_GYRO_TILT_HIGH_LEFT,new SupportedGamepadButton(DTLocalization.GetString(11717),"UriZoneHigh","UriZoneHighLeftGyro")},
        {GamepadButton.BTN_GYRO_TILT_HIGH_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11717),"UriZoneHigh","UriZoneHighRightGyro")},
        {GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT,new SupportedGamepadButton(DTLocalization.GetString(11703),"UriZoneLow","UriZoneLowLeanLeftGyro")},
        {GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11703),"UriZoneLow","UriZoneLowLeanRightGyro")},
        {GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT,new SupportedGamepadButton(DTLocalization.GetString(11710),"UriZoneMed","UriZoneMedLeanLeftGyro")},
        {GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11710),"UriZoneMed","UriZoneMedLeanRightGyro")},
        {GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_LEFT,new SupportedGamepadButton(DTLocalization.GetString(11717),"UriZoneHigh","UriZoneHighLeanLeftGyro")},
        {GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11717),"UriZoneHigh","UriZoneHighLeanRightGyro")}
    };
}

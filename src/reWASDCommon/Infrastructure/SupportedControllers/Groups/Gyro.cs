namespace reWASDCommon.Infrastructure.SupportedControllers.Groups
{
  using System.Collections.Generic;

  using Buttons;

  using JalraLia.NET.Base.Localization;

  using Enums;

  using JetBrains.Annotations;

  /// <inheritdoc cref="BaseGamepadGroup"/>
  [UsedImplicitly]
  internal class Gyro : BaseGamepadGroup
  {
    /// <inheritdoc cref="BaseGamepadGroup.Buttons"/>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
    {
      { GamepadButton.BTN_GYRO_TILT_UP, new SupportedGamepadButton("Gyro up", "UriGyroGamepadUp") },
      { GamepadButton.BTN_GYRO_TILT_DOWN , new SupportedGamepadButton("Gyro down", "UriGyroGamepadDown") },
      { GamepadButton.BTN_GYRO_TILT_LEFT , new SupportedGamepadButton("Gyro left", "UriGyroGamepadLeft") },
      { GamepadButton.BTN_GYRO_TILT_RIGHT , new SupportedGamepadButton("Gyro right", "UriGyroGamepadRight") },
      { GamepadButton.BTN_GYRO_TILT_LEAN_LEFT , new SupportedGamepadButton(DTLocalization.GetString(11721), "UriGyroLeanLeft") },
      { GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT , new SupportedGamepadButton(DTLocalization.GetString(11722), "UriGyroLeanRight") },
      { GamepadButton.BTN_GYRO_TILT_LOW , new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowAllGyro") },
      { GamepadButton.BTN_GYRO_TILT_MED , new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedAllGyro") },
      { GamepadButton.BTN_GYRO_TILT_HIGH , new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighAllGyro") },
      { GamepadButton.BTN_GYRO_TILT_LOW_UP , new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowUpGyro") },
      { GamepadButton.BTN_GYRO_TILT_LOW_DOWN , new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowDownGyro") },
      { GamepadButton.BTN_GYRO_TILT_LOW_LEFT , new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowLeftGyro") },
      { GamepadButton.BTN_GYRO_TILT_LOW_RIGHT , new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowRightGyro") },
      { GamepadButton.BTN_GYRO_TILT_MED_UP , new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedUpGyro") },
      { GamepadButton.BTN_GYRO_TILT_MED_DOWN , new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedDownGyro") },
      { GamepadButton.BTN_GYRO_TILT_MED_LEFT , new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedLeftGyro") },
      { GamepadButton.BTN_GYRO_TILT_MED_RIGHT , new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedRightGyro") },
      { GamepadButton.BTN_GYRO_TILT_HIGH_UP , new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighUpGyro") },
      { GamepadButton.BTN_GYRO_TILT_HIGH_DOWN , new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighDownGyro") },
      { GamepadButton.BTN_GYRO_TILT_HIGH_LEFT , new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighLeftGyro") },
      { GamepadButton.BTN_GYRO_TILT_HIGH_RIGHT , new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighRightGyro") },
      { GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT , new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowLeanLeftGyro") },
      { GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT , new SupportedGamepadButton(DTLocalization.GetString(11703), "UriZoneLow", "UriZoneLowLeanRightGyro") },
      { GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT , new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedLeanLeftGyro") },
      { GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT , new SupportedGamepadButton(DTLocalization.GetString(11710), "UriZoneMed", "UriZoneMedLeanRightGyro") },
      { GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_LEFT , new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighLeanLeftGyro") },
      { GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_RIGHT , new SupportedGamepadButton(DTLocalization.GetString(11717), "UriZoneHigh", "UriZoneHighLeanRightGyro") }
    };
  }
}

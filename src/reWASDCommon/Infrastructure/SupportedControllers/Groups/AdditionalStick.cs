namespace reWASDCommon.Infrastructure.SupportedControllers.Groups
{
  using System.Collections.Generic;

  using Buttons;

  using JalraLia.NET.Base.Localization;
  using Buttons.VirtualToReal;

  using Enums;

  using JetBrains.Annotations;

  /// <inheritdoc cref="BaseGamepadGroup"/>
  [UsedImplicitly]
  internal class AdditionalStick : BaseGamepadGroup
  {
    /// <inheritdoc cref="BaseGamepadGroup.Buttons"/>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
    {
      { GamepadButton.BTN_THUMBSTICK_3_LOW , new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow", "UriZoneLowAllRS") },
      { GamepadButton.BTN_THUMBSTICK_3_MED , new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed", "UriZoneMedAllRS") },
      { GamepadButton.BTN_THUMBSTICK_3_HIGH , new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh", "UriZoneHighAllRS") },
      { GamepadButton.BTN_THUMBSTICK_3_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoFA2AStickUp", null, virtualTo: new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_UP, GamepadButton.BTN_RIGHT_THUMBSTICK_UP, true)) },
      { GamepadButton.BTN_THUMBSTICK_3_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoFA2AStickDown", null, virtualTo: new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN, true)) },
      { GamepadButton.BTN_THUMBSTICK_3_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoFA2AStickLeft", null, virtualTo: new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT, true)) },
      { GamepadButton.BTN_THUMBSTICK_3_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoFA2AStickRight", null, virtualTo: new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT, true)) },

      { GamepadButton.BTN_THUMBSTICK_3_LOW_UP, new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow", "UriZoneLowUpRS") },
      { GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN, new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow", "UriZoneLowDownRS") },
      { GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT, new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow", "UriZoneLowLeftRS") },
      { GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(12398), "UriZoneLow", "UriZoneLowRightRS") },

      { GamepadButton.BTN_THUMBSTICK_3_MED_UP, new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed", "UriZoneMedUpRS") },
      { GamepadButton.BTN_THUMBSTICK_3_MED_DOWN, new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed", "UriZoneMedDownRS") },
      { GamepadButton.BTN_THUMBSTICK_3_MED_LEFT, new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed", "UriZoneMedLeftRS") },
      { GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(12399), "UriZoneMed", "UriZoneMedRightRS") },

      { GamepadButton.BTN_THUMBSTICK_3_HIGH_UP, new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh", "UriZoneHighUpRS") },
      { GamepadButton.BTN_THUMBSTICK_3_HIGH_DOWN, new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh", "UriZoneHighDownRS") },
      { GamepadButton.BTN_THUMBSTICK_3_HIGH_LEFT, new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh", "UriZoneHighLeftRS") },
      { GamepadButton.BTN_THUMBSTICK_3_HIGH_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(12400), "UriZoneHigh", "UriZoneHighRightRS") },

      { GamepadButton.BTN_THUMBSTICK_3_UP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL") },
      { GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL") },
      { GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL") },
      { GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL") },

    };
  }
}

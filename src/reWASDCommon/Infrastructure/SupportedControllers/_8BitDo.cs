namespace reWASDCommon.Infrastructure.SupportedControllers
{
  using System.Collections.Generic;
  using System.Linq;

  using JalraLia.NET.Base.Localization;

  using Buttons;

  using Enums;

  using JetBrains.Annotations;

  using Base;

  /// <seealso cref="reWASDCommon.Infrastructure.SupportedControllers.Base.SupportedGamepad" />
  [UsedImplicitly]
  internal class _8BitDo : SupportedGamepad
   {

    /// <summary>
    /// Gets the controller type.
    /// </summary>
    /// <value>
    /// The controller type.
    /// </value>
    public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.ControllerType_8BitDo;
    /// <summary>
    /// Gets the type of the service controller.
    /// </summary>
    /// <value>
    /// The type of the service controller.
    /// </value>
    public override uint ServiceControllerType => 203;

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <value>
    /// The icon.
    /// </value>
    public override string Icon => "MiniGamepadPlain";
    /// <summary>
    /// Gets the icon bt.
    /// </summary>
    /// <value>
    /// The icon bt.
    /// </value>
    public override string IconBT => null;
    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <value>
    /// The image.
    /// </value>
    public override string Image => "GamepadXBElite";

    /// <summary>
    /// Gets the buttons.
    /// </summary>
    /// <value>
    /// The buttons.
    /// </value>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
      new Dictionary<GamepadButton, SupportedGamepadButton> {
        { GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1", "IcoXbBtnA", null) },
        { GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2", "IcoXbBtnB", null) },
        { GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3", "IcoXbBtnX", null) },
        { GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4", "IcoXbBtnY", null) },
        { GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5", "IcoXbBtnLB", null) },
        { GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6", "IcoXbBtnRB", null) },
        { GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7", "IcoXbBtnView", null) },
        { GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8", "IcoXbBtnMenu", null) },
        { GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9", "IcoXBLThumb", null) },
        { GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10", "IcoXBRThumb", null) },
        { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null) },
        { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null) },
        { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null) },
        { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null) },
        { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT", null) },
        { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT", null) }
      }.Union(new Groups.LeftStick().Buttons).Union(new Groups.RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
  }
}

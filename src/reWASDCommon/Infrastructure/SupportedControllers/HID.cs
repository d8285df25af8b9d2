/*
 * Describes a generic HID gamepad with a fixed controller type, service code 4294967295, a plain
 * mini icon, a null IconBT and a button table. The table pairs each GamepadButton with a display
 * name and icon names, then merges in the LeftStick and RightStick group entries and flattens all
 * of it into one dictionary. Nothing is cached, so each read of Buttons builds the whole table
 * again.
 */
using System;
using System.Collections.Generic;
using JalraLia.NET.Base.Localization;
using System.Linq;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
  /// <summary>
  /// Image is not overridden, unlike in the fighting-pad class, so the SupportedGamepad value
  /// applies.
  /// </summary>
  internal class HID : SupportedGamepad
  {
    public override ControllerType ControllerType => ControllerType.HID;

    /// <summary>
    /// 4294967295U is uint.MaxValue, with all 32 bits set, and it differs from the small codes 23
    /// and 25 used by the fighting-pad classes.
    /// </summary>
    public override uint ServiceControllerType => 4294967295U;

    public override string Icon => "MiniGamepadPlain";

    public override string IconBT => (string) null;

    /// <summary>
    /// Built in three steps on every read: the literal dictionary below, then Union with the
    /// LeftStick and RightStick sets, then ToDictionary keyed by GamepadButton. Union drops only
    /// pairs that match in both key and value, so a stick key that repeats a literal key with a
    /// different value makes ToDictionary throw ArgumentException. Keys must therefore stay
    /// distinct across all three sources.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => ((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) ((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) ((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) new Dictionary<GamepadButton, SupportedGamepadButton>()
    {
      {
        // Buttons 1 to 10 use fixed, untranslated names, so BUTTON_1 always shows as "Button 1"
        // with icon IcoXbBtnA.
        GamepadButton.BUTTON_1,
        new SupportedGamepadButton("Button 1", "IcoXbBtnA")
      },
      {
        GamepadButton.BUTTON_2,
        new SupportedGamepadButton("Button 2", "IcoXbBtnB")
      },
      {
        GamepadButton.BUTTON_3,
        new SupportedGamepadButton("Button 3", "IcoXbBtnX")
      },
      {
        GamepadButton.BUTTON_4,
        new SupportedGamepadButton("Button 4", "IcoXbBtnY")
      },
      {
        GamepadButton.BUTTON_5,
        new SupportedGamepadButton("Button 5", "IcoXbBtnLB")
      },
      {
        GamepadButton.BUTTON_6,
        new SupportedGamepadButton("Button 6", "IcoXbBtnRB")
      },
      {
        GamepadButton.BUTTON_7,
        new SupportedGamepadButton("Button 7", "IcoXbBtnView")
      },
      {
        GamepadButton.BUTTON_8,
        new SupportedGamepadButton("Button 8", "IcoXbBtnMenu")
      },
      {
        GamepadButton.BUTTON_9,
        new SupportedGamepadButton("Button 9", "IcoXBLThumb")
      },
      {
        GamepadButton.BUTTON_10,
        new SupportedGamepadButton("Button 10", "IcoXBRThumb")
      },
      {
        // D-pad and trigger names come from DTLocalization.GetString by numeric id, and they are
        // looked up again on every read of Buttons.
        GamepadButton.BTN_DPAD_UP,
        new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")
      },
      {
        GamepadButton.BTN_DPAD_DOWN,
        new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")
      },
      {
        GamepadButton.BTN_DPAD_LEFT,
        new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")
      },
      {
        GamepadButton.BTN_DPAD_RIGHT,
        new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")
      },
      {
        GamepadButton.BTN_LEFT_TRIGGER,
        new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT")
      },
      {
        // The LOW, MED and HIGH entries use the three-argument form: one zone icon shared by both
        // triggers, plus an LT or RT variant that tells the triggers apart.
        GamepadButton.BTN_LEFT_TRIGGER_LOW,
        new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT")
      },
      {
        GamepadButton.BTN_LEFT_TRIGGER_MED,
        new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT")
      },
      {
        GamepadButton.BTN_LEFT_TRIGGER_HIGH,
        new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT")
      },
      {
        GamepadButton.BTN_RIGHT_TRIGGER,
        new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT")
      },
      {
        GamepadButton.BTN_RIGHT_TRIGGER_LOW,
        new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT")
      },
      {
        GamepadButton.BTN_RIGHT_TRIGGER_MED,
        new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT")
      },
      {
        GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
        new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT")
      }
    }).Union<KeyValuePair<GamepadButton, SupportedGamepadButton>>((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) new LeftStick().Buttons)).Union<KeyValuePair<GamepadButton, SupportedGamepadButton>>((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) new RightStick().Buttons)).ToDictionary<KeyValuePair<GamepadButton, SupportedGamepadButton>, GamepadButton, SupportedGamepadButton>((Func<KeyValuePair<GamepadButton, SupportedGamepadButton>, GamepadButton>) (k => k.Key), (Func<KeyValuePair<GamepadButton, SupportedGamepadButton>, SupportedGamepadButton>) (v => v.Value));
  }
}

/*
 * Describes one controller model through four read-only overrides: a fixed controller type, two
 * icon resource names chosen by connection, and a button table. The Buttons getter builds a
 * literal table of face, shoulder, menu, thumb-click, system, D-pad, trigger, trigger-zone and
 * paddle entries. It then appends the entries produced by freshly created LeftStick and RightStick
 * group objects and copies everything into one dictionary keyed by GamepadButton. No state is kept
 * between reads: each member returns either a constant or a newly built object.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon;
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
  /// Controller description for this pad: its type, the icons for wired and Bluetooth use, and the
  /// button map the remapper offers for it.
  /// </summary>
  internal class PowerAMOGAXP5AP : SupportedGamepad
  {
    /// <summary>
    /// Returns one fixed enum value, so every instance of this class reports the same controller
    /// type regardless of how it was created.
    /// </summary>
    public override ControllerTypeEnum ControllerType
    {
      get
      {
        return ControllerTypeEnum.PowerAMOGAXP5AP;
      }
    }

    /// <summary>
    /// Icon shown for a wired connection; IconBT is the one for Bluetooth.
    /// </summary>
    public override string Icon
    {
      get
      {
        // A plain literal rather than a DTLocalization lookup, so the name is the same in every
        // language.
        return "MiniGamepadPowerAMOGAXP5-XPlus";
      }
    }

    public override string IconBT
    {
      get
      {
        // This is the wired name with "Bluetooth" appended, but the two are separate literals, so
        // renaming one does not update the other.
        return "MiniGamepadPowerAMOGAXP5-XPlusBluetooth";
      }
    }

    /// <summary>
    /// Each read builds a new dictionary, so callers may change the result without affecting later
    /// reads or other controllers.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
    {
      // Union yields the literal table's pairs first, then the left stick's pairs, then the right
      // stick's, and ToDictionary copies them into the new dictionary. The literal lists 25
      // entries: 11 buttons, 4 D-pad directions, 4 entries per trigger and 2 paddles. The result
      // therefore holds 25 entries plus however many the two stick groups supply. Only the
      // trigger-zone entries pass a second icon name as the third argument; every other entry
      // passes null there. Every entry passes false and null for the last two arguments. BUTTON_9
      // and BUTTON_10 share the same label string and differ only by icon.
      get
      {
        // Union compares whole key/value pairs, and the value type may compare by reference, so a
        // button that is both listed here and returned by a stick is not merged; ToDictionary
        // would then throw on the repeated key. Keep stick buttons out of this list.
        return new Dictionary<GamepadButton, SupportedGamepadButton> {
          {
            GamepadButton.BUTTON_1,
            new SupportedGamepadButton("A", "IcoXbBtnA", null, false, null)
          },
          {
            GamepadButton.BUTTON_2,
            new SupportedGamepadButton("B", "IcoXbBtnB", null, false, null)
          },
          {
            GamepadButton.BUTTON_3,
            new SupportedGamepadButton("X", "IcoXbBtnX", null, false, null)
          },
          {
            GamepadButton.BUTTON_4,
            new SupportedGamepadButton("Y", "IcoXbBtnY", null, false, null)
          },
          {
            GamepadButton.BUTTON_5,
            new SupportedGamepadButton("L1", "IcoXbBtnLB", null, false, null)
          },
          {
            GamepadButton.BUTTON_6,
            new SupportedGamepadButton("R1", "IcoXbBtnRB", null, false, null)
          },
          {
            GamepadButton.BUTTON_7,
            new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoMXP5BtnView", null, false, null)
          },
          {
            GamepadButton.BUTTON_8,
            new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoMXP5BtnMenu", null, false, null)
          },
          {
            GamepadButton.BUTTON_9,
            new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb", null, false, null)
          },
          {
            GamepadButton.BUTTON_10,
            new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb", null, false, null)
          },
          {
            GamepadButton.BUTTON_11,
            new SupportedGamepadButton("Xbox", "IcoXbButton", null, false, null)
          },
          {
            GamepadButton.BTN_DPAD_UP,
            new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false, null)
          },
          {
            GamepadButton.BTN_DPAD_DOWN,
            new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false, null)
          },
          {
            GamepadButton.BTN_DPAD_LEFT,
            new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false, null)
          },
          {
            GamepadButton.BTN_DPAD_RIGHT,
            new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false, null)
          },
          {
            GamepadButton.BTN_LEFT_TRIGGER,
            new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoMXP5BtnLT", null, false, null)
          },
          {
            GamepadButton.BTN_LEFT_TRIGGER_LOW,
            new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT", false, null)
          },
          {
            GamepadButton.BTN_LEFT_TRIGGER_MED,
            new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT", false, null)
          },
          {
            GamepadButton.BTN_LEFT_TRIGGER_HIGH,
            new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT", false, null)
          },
          {
            GamepadButton.BTN_RIGHT_TRIGGER,
            new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoMXP5BtnRT", null, false, null)
          },
          {
            GamepadButton.BTN_RIGHT_TRIGGER_LOW,
            new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT", false, null)
          },
          {
            GamepadButton.BTN_RIGHT_TRIGGER_MED,
            new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT", false, null)
          },
          {
            GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
            new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT", false, null)
          },
          {
            GamepadButton.BTN_LEFT_LOWER_PADDLE,
            new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoMXP5LPaddle", null, false, null)
          },
          {
            GamepadButton.BTN_RIGHT_LOWER_PADDLE,
            new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoMXP5RPaddle", null, false, null)
          }
        }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
      }
    }
  }
}

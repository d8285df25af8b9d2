/*
 * Describes the licensed fighting-game pad in DualSense mode: controller type, service code 25,
 * mini icon, picture and a button table. The table holds face and shoulder buttons, the D-pad, two
 * triggers, touchpad gestures, trackpad directions and virtual touchpad entries, merged with the
 * LeftStick and Gyro groups. IsBackSideButton marks which inputs sit on the back. The DS4 mode
 * class derives from this one and reuses both the table and the back-side rule, changing only its
 * identifiers.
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
  /// Left open to inheritance, so HoriFightingCommanderOctaPSDS4 overrides only ControllerType,
  /// ServiceControllerType and Image.
  /// </summary>
  internal class HoriFightingCommanderOctaPSDualSense : SupportedGamepad
  {
    public override ControllerType ControllerType => ControllerType.HoriFightingCommanderOctaPSDualSense;

    /// <summary>
    /// The DS4 subclass returns 23 here, so the two modes of the same pad carry different service
    /// codes.
    /// </summary>
    public override uint ServiceControllerType => 25;

    public override string Icon => "MiniGamepadHoriFightingCommanderOctaPS";

    public override string IconBT => (string) null;

    public override string Image => "GamepadHoriFightingCommanderOctaPS";

    /// <summary>
    /// Works like the HID table: the literal entries are merged by Union and flattened by
    /// ToDictionary on every read. Here the groups are LeftStick and Gyro, with no RightStick. If a
    /// key appears in both the literal and a group with a different value, ToDictionary throws
    /// ArgumentException.
    /// </summary>
    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => ((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) ((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) ((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) new Dictionary<GamepadButton, SupportedGamepadButton>()
    {
      {
        // The face buttons use localized names, while L1, R1, L3, R3, L2, R2 and PS below are
        // fixed literals that are never translated.
        GamepadButton.BUTTON_1,
        new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross")
      },
      {
        GamepadButton.BUTTON_2,
        new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle")
      },
      {
        GamepadButton.BUTTON_3,
        new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare")
      },
      {
        GamepadButton.BUTTON_4,
        new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle")
      },
      {
        GamepadButton.BUTTON_5,
        new SupportedGamepadButton("L1", "IcoHFCOPSBtnL1")
      },
      {
        GamepadButton.BUTTON_6,
        new SupportedGamepadButton("R1", "IcoHFCOPSBtnR1")
      },
      {
        GamepadButton.BUTTON_7,
        new SupportedGamepadButton(DTLocalization.GetString(12094), "IcoDS5BtnCreate")
      },
      {
        GamepadButton.BUTTON_8,
        new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDS5BtnOptions")
      },
      {
        GamepadButton.BUTTON_9,
        new SupportedGamepadButton("L3", "IcoHFCOPSBtnL3")
      },
      {
        GamepadButton.BUTTON_10,
        new SupportedGamepadButton("R3", "IcoHFCOPSBtnR3")
      },
      {
        // BUTTON_11 is followed by BUTTON_13 and BUTTON_12 has no entry, so reading BUTTON_12
        // through the indexer throws KeyNotFoundException.
        GamepadButton.BUTTON_11,
        new SupportedGamepadButton("PS", "IcoDS5BtnButton")
      },
      {
        GamepadButton.BUTTON_13,
        new SupportedGamepadButton(DTLocalization.GetString(12078), "IcoDS5BtnMic")
      },
      {
        GamepadButton.BTN_DPAD_UP,
        new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp")
      },
      {
        GamepadButton.BTN_DPAD_DOWN,
        new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown")
      },
      {
        GamepadButton.BTN_DPAD_LEFT,
        new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft")
      },
      {
        GamepadButton.BTN_DPAD_RIGHT,
        new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight")
      },
      {
        // Only the full L2 and R2 triggers are listed, with no LOW, MED or HIGH zone entries as
        // HID has.
        GamepadButton.BTN_LEFT_TRIGGER,
        new SupportedGamepadButton("L2", "IcoHFCOPSBtnL2")
      },
      {
        GamepadButton.BTN_RIGHT_TRIGGER,
        new SupportedGamepadButton("R2", "IcoHFCOPSBtnR2")
      },
      {
        // The tap, zoom and swipe gestures pass isVirtual: true as a named argument, while the
        // trackpad click and tap further down leave it unset.
        GamepadButton.BTN_TOUCHPAD_TAP_LEFT,
        new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_TAP_RIGHT,
        new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_TAP_CENTER,
        new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_MULTI_TAP,
        new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_ZOOM_IN,
        new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_ZOOM_OUT,
        new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,
        new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN,
        new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT,
        new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,
        new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,
        new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,
        new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,
        new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft", isVirtual: true)
      },
      {
        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT,
        new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight", isVirtual: true)
      },
      {
        // Each trackpad direction carries a RealButton built from its own key and true, so
        // BTN_TRACKPAD_1_UP wraps GamepadButton.BTN_TRACKPAD_1_UP.
        GamepadButton.BTN_TRACKPAD_1_UP,
        new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop", realButton: new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_UP), true))
      },
      {
        GamepadButton.BTN_TRACKPAD_1_DOWN,
        new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom", realButton: new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_DOWN), true))
      },
      {
        GamepadButton.BTN_TRACKPAD_1_LEFT,
        new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom", realButton: new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_LEFT), true))
      },
      {
        GamepadButton.BTN_TRACKPAD_1_RIGHT,
        new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop", realButton: new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_RIGHT), true))
      },
      {
        // Click and tap use the plain two-argument form, with no RealButton and no isVirtual flag.
        GamepadButton.BTN_TRACKPAD_1_CLICK,
        new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick")
      },
      {
        GamepadButton.BTN_TRACKPAD_1_TAP,
        new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter")
      },
      {
        // The virtual touchpad directions have a null display name and carry only an icon and
        // isVirtual: true.
        GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP,
        new SupportedGamepadButton((string) null, "DS4TouchPadUp", isVirtual: true)
      },
      {
        GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN,
        new SupportedGamepadButton((string) null, "DS4TouchPadDown", isVirtual: true)
      },
      {
        GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT,
        new SupportedGamepadButton((string) null, "DS4TouchPadLeft", isVirtual: true)
      },
      {
        GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT,
        new SupportedGamepadButton((string) null, "DS4TouchPadRight", isVirtual: true)
      }
    }).Union<KeyValuePair<GamepadButton, SupportedGamepadButton>>((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) new LeftStick().Buttons)).Union<KeyValuePair<GamepadButton, SupportedGamepadButton>>((IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>>) new Gyro().Buttons)).ToDictionary<KeyValuePair<GamepadButton, SupportedGamepadButton>, GamepadButton, SupportedGamepadButton>((Func<KeyValuePair<GamepadButton, SupportedGamepadButton>, GamepadButton>) (k => k.Key), (Func<KeyValuePair<GamepadButton, SupportedGamepadButton>, SupportedGamepadButton>) (v => v.Value));

    /// <summary>
    /// Returns true for exactly two keys: BUTTON_10, shown as R3 in this table, and
    /// BTN_LEFT_TRIGGER, shown as L2. Every other key returns false, BUTTON_9 (L3) and
    /// BTN_RIGHT_TRIGGER (R2) included. It never reads Buttons, so the result does not depend on
    /// whether the key is in the table, and the DS4 subclass inherits it unchanged.
    /// </summary>
    public override bool IsBackSideButton(GamepadButton button)
    {
      return button == GamepadButton.BUTTON_10 || button == GamepadButton.BTN_LEFT_TRIGGER;
    }
  }
}

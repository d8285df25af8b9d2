/*
 * Describes one mappable input, such as a keyboard key, a mouse button or axis, or a virtual
 * gamepad button, stick, trigger, touchpad gesture or gyro axis, plus static helpers that convert
 * between table indexes, these entries, WPF Key and MouseButton values and GamepadButton values.
 * An entry's numeric code is its position in SCAN_CODE_TABLE: GetIndex finds that position with
 * IndexOf, and GetKeyScanCodeByIndex goes back, sending out-of-range indexes to NoMap. The
 * IsMapped* checks either fetch the entry and test it, or compare the index against ranges bounded
 * by named entries, so those checks depend on the order of the table. Category flags come from
 * KeyScanCodeCategory, while the mouse-direction, wheel and touchpad flags come from prefixes of
 * Description.
 */
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Utils;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Windows.Input;
using System.Xml.Serialization;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;
using static XBEliteWPF.Utils.XBUtilModel.XBUtils;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes
{
  [Serializable]
  [JsonObject(MemberSerialization.OptIn)]
  public partial class KeyScanCodeV2 : BaseRewasdMapping
  {
    /// <summary>
    /// The position of an entry in this array is the number that every index-based helper below
    /// works with. Slot 0 counts as invalid in IsValidIndex, IsValid and IsPeripheralValid.
    /// </summary>
    public static readonly KeyScanCodeV2[] SCAN_CODE_TABLE;

    #region Properties

    /// <summary>
    /// StringEnumConverter writes the category as its enum name rather than its number.
    /// </summary>
    [JsonProperty("KeyScanCodeCategory")]
    [JsonConverter(typeof(StringEnumConverter))]
    public KeyScanCodeCategory KeyScanCodeCategory { get; set; }

    /// <summary>
    /// This is computed on each read, so it is written to JSON but has no setter to take a value
    /// back. It is null for any non-gamepad entry, and a gamepad entry that
    /// FindGamepadButtonByKeyScanCode does not list yields BTN_EMPTY.
    /// </summary>
    [JsonProperty("VirtualGamepadButton")]
    [JsonConverter(typeof(StringEnumConverter))]
    public GamepadButton? VirtualGamepadButton => IsGamepad ? FindGamepadButtonByKeyScanCode(this) : (GamepadButton?)null;

    /// <summary>
    /// These three keyboard categories are the same set that IsCategoryAllKeyboardTypes tests.
    /// </summary>
    public override bool IsKeyboard => KeyScanCodeCategory == KeyScanCodeCategory.KeyboardConsumer ||
                                       KeyScanCodeCategory == KeyScanCodeCategory.KeyboardStandart ||
                                       KeyScanCodeCategory == KeyScanCodeCategory.KeyboardSystem;

    public override bool IsGamepad => KeyScanCodeCategory == KeyScanCodeCategory.Gamepad;

    /// <summary>
    /// This tests PCKeyCategory (the keyCategory passed at construction goes to the base), not
    /// KeyScanCodeCategory, so a stick entry can be a gamepad entry and a stick at the same time.
    /// </summary>
    public override bool IsGamepadStick => PCKeyCategory == PCKeyCategory.GamepadStick;

    public override bool IsMouse => KeyScanCodeCategory == KeyScanCodeCategory.MouseDigital ||
                                    KeyScanCodeCategory == KeyScanCodeCategory.MouseAnalog;

    public override bool IsMouseDigital => KeyScanCodeCategory == KeyScanCodeCategory.MouseDigital;

    /// <summary>
    /// This flag and the ones after it read prefixes of Description, not the category. For example,
    /// an entry described "MOUSE_WHEEL_UP" would make IsMouseWheel true whatever its category is.
    /// </summary>
    public override bool IsMouseDirection => Description.StartsWith("MOUSE_X_") || Description.StartsWith("MOUSE_Y_");

    public override bool IsMouseFlickDirection => Description.StartsWith("MOUSE_FLICK_");

    public override bool IsMouseWheel => Description.StartsWith("MOUSE_WHEEL_");

    public override bool IsVirtualTouchpadSwipeOrZoom => Description.StartsWith("BTN_TOUCHPAD_SWIPE_") ||
                                                         Description.StartsWith("BTN_TOUCHPAD_ZOOM_");

    /// <summary>
    /// The prefix "BTN_TOUCHPAD_" also covers "BTN_TOUCHPAD_SWIPE_" and "BTN_TOUCHPAD_ZOOM_", so
    /// every swipe or zoom entry is also a virtual touchpad entry.
    /// </summary>
    public override bool IsVirtualTouchpad => Description.StartsWith("BTN_TOUCHPAD_");

    /// <summary>
    /// Either name may carry the numpad prefix, so an entry whose only numpad name is its
    /// AltDescription still counts.
    /// </summary>
    public override bool IsMappedToNumKey => Description.StartsWith("DIK_NUMPAD") ||
                                             AltDescription.StartsWith("DIK_NUMPAD");

    public override bool IsNotMapped => this == NoMap;

    public override bool IsDoNotInherit => this == NoInheritance;

    /// <summary>
    /// This is false for the two marker entries, NoMap and NoInheritance, and true for every other
    /// entry.
    /// </summary>
    public override bool IsShowAnnotation => !IsNotMapped && !IsDoNotInherit;

    #endregion

    #region Dynamically Computed Properties

    /// <summary>
    /// This overload takes an explicit display-name string id, and the other overload passes -1
    /// instead.
    /// </summary>
    public KeyScanCodeV2(string desc, string altDesc, KeyScanCodeCategory keyScanCodeCategory,
      string friendlyName, int displayNameStrId,
      string shortFriendlyName = null,
      PCKeyCategory keyCategory = PCKeyCategory.Normal) :
      base(desc, altDesc, friendlyName, shortFriendlyName, keyCategory, null, null, displayNameStrId)
    {
      KeyScanCodeCategory = keyScanCodeCategory;
      // The base receives friendlyName even when it is null, and the value is then replaced here.
      // With no friendly name, every "DIK_" is removed from Description, so "DIK_SPACE" becomes
      // "SPACE".
      FriendlyName = friendlyName ?? Description.Replace("DIK_", "");
      // This must run after FriendlyName is set so that it can pick up that fallback. With both
      // names null, a "DIK_SPACE" entry gets "SPACE" as both names.
      ShortFriendlyName = shortFriendlyName ?? FriendlyName;
    }
    /// <summary>
    /// This is the same as the overload above, but friendlyName is optional and the display-name
    /// string id is fixed at -1.
    /// </summary>
    public KeyScanCodeV2(string desc, string altDesc, KeyScanCodeCategory keyScanCodeCategory,
     string friendlyName = null, string shortFriendlyName = null,
     PCKeyCategory keyCategory = PCKeyCategory.Normal) :
     base(desc, altDesc, friendlyName, shortFriendlyName, keyCategory, null, null, -1)
    {
      KeyScanCodeCategory = keyScanCodeCategory;
      FriendlyName = friendlyName ?? Description.Replace("DIK_", "");
      ShortFriendlyName = shortFriendlyName ?? FriendlyName;
    }

    /// <summary>
    /// This override fills SVGUri from the app resources through the XBUtils annotation lookup for
    /// this entry.
    /// </summary>
    protected override void InitSVGUriFromAppResources()
    {
      SVGUri = GetAnnotationDrawingForBaseRewasdMapping(this, true);
    }

    protected override void InitIcoFromAppResources()
    {
      Ico =  GetAnnotationIcoImageForKeyScanCode(this);
    }
    #endregion

    /// <summary>
    /// This parameterless constructor is for subclasses and deserializers. It sets no category, so
    /// KeyScanCodeCategory keeps its default value.
    /// </summary>
    protected KeyScanCodeV2()
    {
    }

    /// <summary>
    /// This is the ISerializable-style constructor that goes with [Serializable]. It restores only
    /// what the base constructor reads from info.
    /// </summary>
    protected KeyScanCodeV2(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// These IsCategory* flags are plain category tests that subclasses cannot override, unlike the
    /// IsKeyboard/IsMouse overrides above.
    /// </summary>
    public bool IsCategoryKeyboardStandart => KeyScanCodeCategory == KeyScanCodeCategory.KeyboardStandart;

    public bool IsCategoryKeyboardSystem => KeyScanCodeCategory == KeyScanCodeCategory.KeyboardSystem;

    public bool IsCategoryKeyboardStandartOrSystem => IsCategoryKeyboardStandart || IsCategoryKeyboardSystem;

    public bool IsCategoryKeyboardConsumer => KeyScanCodeCategory == KeyScanCodeCategory.KeyboardConsumer;

    public bool IsCategoryMouseDigital => KeyScanCodeCategory == KeyScanCodeCategory.MouseDigital;

    public bool IsCategoryMouseAnalog => KeyScanCodeCategory == KeyScanCodeCategory.MouseAnalog;

    /// <summary>
    /// This covers the same three categories as IsKeyboard, and the next flag adds MouseDigital to
    /// them.
    /// </summary>
    public bool IsCategoryAllKeyboardTypes =>
      IsCategoryKeyboardStandart || IsCategoryKeyboardSystem || IsCategoryKeyboardConsumer;

    public bool IsCategoryAllKeyboardTypesOrMouseDigital =>
      IsCategoryKeyboardStandart || IsCategoryKeyboardSystem || IsCategoryKeyboardConsumer || IsCategoryMouseDigital;

    /// <summary>
    /// Both sides of the comparison widen to long, so comparing a uint with Length - 1 cannot wrap.
    /// With a table of 300 entries, index 299 returns the entry, while 300 or uint.MaxValue returns
    /// NoMap. Index 0 is not redirected: it returns whatever sits in slot 0.
    /// </summary>
    public static KeyScanCodeV2 GetKeyScanCodeByIndex(uint index) =>
      index > SCAN_CODE_TABLE.Length - 1 ? NoMap : SCAN_CODE_TABLE[index];

    /// <summary>
    /// This accepts 1 through Length - 1. With 300 entries, 0 and 300 are rejected and 1 and 299
    /// pass.
    /// </summary>
    public static bool IsValidIndex(uint index) =>
      index != 0 && index <= SCAN_CODE_TABLE.Length - 1;

    public static bool IsValid(KeyScanCodeV2 ksc) {
      var index = GetIndex(ksc);
      return index != 0 && index <= SCAN_CODE_TABLE.Length - 1;
    }
    
    /// <summary>
    /// This is the IsValid test with an added byte limit. For example, an entry at position 256 is
    /// valid but not peripheral-valid, while one at 255 passes both.
    /// </summary>
    public static bool IsPeripheralValid(KeyScanCodeV2 ksc)
    {
        var index = GetIndex(ksc);
        return index != 0 && index <= SCAN_CODE_TABLE.Length - 1 && index <= 0xFF;
    }

    /// <summary>
    /// Returns 0 for null, for a code not found (IndexOf gives -1, which is turned into 0), or
    /// when the lookup throws.
    /// </summary>
    public static int GetIndex(KeyScanCodeV2 ksc) {
      // Because 0 also means "not found", an entry that really sits in slot 0 cannot be told apart
      // from a missing one. The validity checks above treat both as invalid.
      if (ksc == null)
        return 0;
      int index;
      try { index = Array.IndexOf(SCAN_CODE_TABLE, ksc); } catch (Exception) { return 0; }
      // IndexOf never returns a value past the end; a missing code comes back from it as -1,
      // which is returned as 0.
      return index < 0 || index > SCAN_CODE_TABLE.Length - 1 ? 0 : index;
    }

    /// <summary>
    /// The X and Y checks count the wheel entries as analog axes too, so a wheel index passes this
    /// test as well as IsMappedKeyByteMouseWheel.
    /// </summary>
    public static bool IsMappedKeyByteMouseAnalog(uint index) =>
      IsMappedKeyByteMouseAnalogX(index) || IsMappedKeyByteMouseAnalogY(index);

    public static bool IsMappedKeyByteMouseFlickStick(uint index) =>
      GetKeyScanCodeByIndex(index).IsMouseFlickDirection;

    /// <summary>
    /// Out-of-range indexes become NoMap, which matches none of these four entries, so they return
    /// false without any separate bounds check.
    /// </summary>
    public static bool IsMappedKeyByteMouseAnalogX(uint index) {
      var keyScanCode = GetKeyScanCodeByIndex(index);
      return keyScanCode == MouseXLeft || keyScanCode == MouseXRight ||
        keyScanCode == MouseWheelLeft || keyScanCode == MouseWheelRight;
    }

    public static bool IsMappedKeyByteMouseAnalogY(uint index) {
      var keyScanCode = GetKeyScanCodeByIndex(index);
      return keyScanCode == MouseYUp || keyScanCode == MouseYDown ||
        keyScanCode == MouseWheelUp || keyScanCode == MouseWheelDown;
    }

    /// <summary>
    /// These are the same four wheel entries that are split between the X and Y checks above.
    /// </summary>
    public static bool IsMappedKeyByteMouseWheel(uint index) {
      var keyScanCode = GetKeyScanCodeByIndex(index);
      return keyScanCode == MouseWheelLeft || keyScanCode == MouseWheelRight ||
        keyScanCode == MouseWheelUp || keyScanCode == MouseWheelDown;
    }

    public static bool IsMappedKeyByteMouseDigital(uint index) =>
      GetKeyScanCodeByIndex(index).IsCategoryMouseDigital;

    /// <summary>
    /// The IsValidIndex guard is needed because GetKeyScanCodeByIndex(0) returns the entry in slot
    /// 0 instead of NoMap. This check is the only one in this group with that guard.
    /// </summary>
    public static bool IsMappedKeyByteKeyboard(uint index) =>
      IsValidIndex(index) && GetKeyScanCodeByIndex(index).IsKeyboard;

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this is a range test OR an exact match. The range
    /// relies on the table placing every gamepad entry from GamepadButton1 through the last
    /// two-finger swipe in one run, and GamepadTouchClick lies outside that run.
    /// </summary>
    public static bool IsMappedVirtualGamepad(uint index) =>
      index >= GetIndex(GamepadButton1) && index <= GetIndex(GamepadTouchpadSwipeTwoFingersRight) ||
      index == GetIndex(GamepadTouchClick);

    public static bool IsMappedVirtualGamepadDirection(uint index) =>
      IsMappedVirtualGamepadStickDirection(index) || IsMappedVirtualGamepadTriggerDirection(index);

    /// <summary>
    /// This range runs from left stick up to right stick right, so it assumes that all eight stick
    /// directions are stored next to each other in the table.
    /// </summary>
    public static bool IsMappedVirtualGamepadStickDirection(uint index) =>
      index >= GetIndex(GamepadButtonLeftStickUp) && index <= GetIndex(GamepadButtonRightStickRight);

    /// <summary>
    /// The six virtual gyro axes (pitch, roll, yaw, each way), which sit in one run from
    /// VirtualGyroPitchPlus to VirtualGyroYawMinus.
    /// </summary>
    public static bool IsMappedVirtualGamepadGyro(uint index) =>
      index >= GetIndex(VirtualGyroPitchPlus) && index <= GetIndex(VirtualGyroYawMinus);

    /// <summary>
    /// The two triggers are matched exactly, so their table positions do not need to be adjacent.
    /// </summary>
    public static bool IsMappedVirtualGamepadTriggerDirection(uint index) =>
      index == GetIndex(GamepadButtonTriggerLeft) || index == GetIndex(GamepadButtonTriggerRight);

    public static bool IsMappedVirtualGamepadTouchpad(uint index) =>
      index >= GetIndex(GamepadTouchpadTapLeft) && index <= GetIndex(GamepadTouchpadSwipeTwoFingersRight);

    /// <summary>
    /// The lower bound is GamepadTouchpadZoomIn, so the zoom entries count as swipes here, along
    /// with anything else stored between ZoomIn and the last two-finger swipe.
    /// </summary>
    public static bool IsMappedVirtualGamepadTouchpadSwipe(uint index) =>
      index >= GetIndex(GamepadTouchpadZoomIn) && index <= GetIndex(GamepadTouchpadSwipeTwoFingersRight);

    /// <summary>
    /// Unlike the range checks, this compares entries one by one, so it does not depend on table
    /// order. It calls GetKeyScanCodeByIndex up to four times.
    /// </summary>
    public static bool
      IsMappedVirtualGamepadLeftStickDirection(uint index) => GetKeyScanCodeByIndex(index) == GamepadButtonLeftStickUp
      || GetKeyScanCodeByIndex(index) == GamepadButtonLeftStickDown
      || GetKeyScanCodeByIndex(index) == GamepadButtonLeftStickLeft
      || GetKeyScanCodeByIndex(index) == GamepadButtonLeftStickRight;

    public static bool IsMappedVirtualTouchpadDirection(uint index) => GetKeyScanCodeByIndex(index) == GamepadTouchpadUp ||
                                                GetKeyScanCodeByIndex(index) == GamepadTouchpadDown
                                                 || GetKeyScanCodeByIndex(index) == GamepadTouchpadLeft ||
                                                 GetKeyScanCodeByIndex(index) == GamepadTouchpadRight;

    public static bool
      IsMappedVirtualGamepadRightStickDirection(uint index) => GetKeyScanCodeByIndex(index) == GamepadButtonRightStickUp
      || GetKeyScanCodeByIndex(index) == GamepadButtonRightStickDown
      || GetKeyScanCodeByIndex(index) == GamepadButtonRightStickLeft
      || GetKeyScanCodeByIndex(index) == GamepadButtonRightStickRight;

    public static bool IsMappedKeyByteMouseDigitalOrKeyboard(uint index) =>
      IsMappedKeyByteMouseDigital(index) || IsMappedKeyByteKeyboard(index);

    /// <summary>
    /// The scan code from DSUtils must lie inside the table. Unlike GetKeyScanCodeByIndex there is
    /// no NoMap fallback here, so an out-of-range value throws IndexOutOfRangeException.
    /// </summary>
    public static KeyScanCodeV2 FindKeyScanCodeByKey(Key key) =>
      SCAN_CODE_TABLE[DSUtils.GetScanCodeFromKey(key)];

    /// <summary>
    /// This maps the five WPF mouse buttons to entries, and any other value gives NoMap.
    /// FindMouseButtonByKeyScanCode is the reverse map.
    /// </summary>
    public static KeyScanCodeV2 FindKeyScanCodeByMouseButton(MouseButton mouseButton) {
      switch (mouseButton) {
        case MouseButton.Left:
          return MouseButtonLeft;
        case MouseButton.Right:
          return MouseButtonRight;
        case MouseButton.Middle:
          return MouseButtonMiddle;
        case MouseButton.XButton1:
          return MouseButtonX1;
        case MouseButton.XButton2:
          return MouseButtonX2;
      }

      return NoMap;
    }

    /// <summary>
    /// This is the mirror of FindGamepadButtonByKeyScanCode: BTN_DPAD_UP gives GamepadButtonDpadUp,
    /// and that maps back to BTN_DPAD_UP. A button added to one map needs a matching case in the
    /// other, or the round trip ends at NoMap or BTN_EMPTY.
    /// </summary>
    public static KeyScanCodeV2 FindKeyScanCodeByGamepadButton(GamepadButton gamepadButton) {
      switch (gamepadButton) {
        case GamepadButton.BUTTON_1:
          return GamepadButton1;
        case GamepadButton.BUTTON_2:
          return GamepadButton2;
        case GamepadButton.BUTTON_3:
          return GamepadButton3;
        case GamepadButton.BUTTON_4:
          return GamepadButton4;
        case GamepadButton.BUTTON_5:
          return GamepadButton5;
        case GamepadButton.BUTTON_6:
          return GamepadButton6;
        case GamepadButton.BUTTON_7:
          return GamepadButton7;
        case GamepadButton.BUTTON_8:
          return GamepadButton8;
        case GamepadButton.BUTTON_9:
          return GamepadButton9;
        case GamepadButton.BUTTON_10:
          return GamepadButton10;
        case GamepadButton.BUTTON_11:
          return GamepadButton11;
        case GamepadButton.BUTTON_12:
          return GamepadButton12;
        case GamepadButton.BTN_TRACKPAD_1_CLICK:
          return GamepadTouchClick;
        case GamepadButton.BTN_DPAD_UP:
          return GamepadButtonDpadUp;
        case GamepadButton.BTN_DPAD_DOWN:
          return GamepadButtonDpadDown;
        case GamepadButton.BTN_DPAD_LEFT:
          return GamepadButtonDpadLeft;
        case GamepadButton.BTN_DPAD_RIGHT:
          return GamepadButtonDpadRight;
        case GamepadButton.BTN_LEFT_TRIGGER:
          return GamepadButtonTriggerLeft;
        case GamepadButton.BTN_RIGHT_TRIGGER:
          return GamepadButtonTriggerRight;
        case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
          return GamepadButtonLeftStickUp;
        case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
          return GamepadButtonLeftStickDown;
        case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
          return GamepadButtonLeftStickLeft;
        case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
          return GamepadButtonLeftStickRight;
        case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
          return GamepadButtonRightStickUp;
        case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
          return GamepadButtonRightStickDown;
        case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
          return GamepadButtonRightStickLeft;
        case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
          return GamepadButtonRightStickRight;
        case GamepadButton.BTN_TOUCHPAD_TAP_LEFT:
          return GamepadTouchpadTapLeft;
        case GamepadButton.BTN_TOUCHPAD_TAP_RIGHT:
          return GamepadTouchpadTapRight;
        case GamepadButton.BTN_TOUCHPAD_TAP_CENTER:
          return GamepadTouchpadTapCenter;
        case GamepadButton.BTN_TOUCHPAD_MULTI_TAP:
          return GamepadTouchpadMultiTap;
        case GamepadButton.BTN_TOUCHPAD_ZOOM_IN:
          return GamepadTouchpadZoomIn;
        case GamepadButton.BTN_TOUCHPAD_ZOOM_OUT:
          return GamepadTouchpadZoomOut;
        case GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP:
          return GamepadTouchpadSwipeOneFingerUp;
        case GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN:
          return GamepadTouchpadSwipeOneFingerDown;
        case GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT:
          return GamepadTouchpadSwipeOneFingerLeft;
        case GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT:
          return GamepadTouchpadSwipeOneFingerRight;
        case GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP:
          return GamepadTouchpadSwipeTwoFingersUp;
        case GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN:
          return GamepadTouchpadSwipeTwoFingersDown;
        case GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT:
          return GamepadTouchpadSwipeTwoFingersLeft;
        case GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT:
          return GamepadTouchpadSwipeTwoFingersRight;
        case GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP:
          return GamepadTouchpadUp;
        case GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN:
          return GamepadTouchpadDown;
        case GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT:
          return GamepadTouchpadLeft;
        case GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT:
          return GamepadTouchpadRight;
      }

      return NoMap;
    }

    /// <summary>
    /// The == tests run in order and the first match wins. A null, NoMap, keyboard or mouse entry
    /// matches none of them and falls through to BTN_EMPTY.
    /// </summary>
    public static GamepadButton FindGamepadButtonByKeyScanCode(KeyScanCodeV2 keyScanCode) {
      if (keyScanCode == GamepadButton1)
        return GamepadButton.BUTTON_1;
      if (keyScanCode == GamepadButton2)
        return GamepadButton.BUTTON_2;
      if (keyScanCode == GamepadButton3)
        return GamepadButton.BUTTON_3;
      if (keyScanCode == GamepadButton4)
        return GamepadButton.BUTTON_4;
      if (keyScanCode == GamepadButton5)
        return GamepadButton.BUTTON_5;
      if (keyScanCode == GamepadButton6)
        return GamepadButton.BUTTON_6;
      if (keyScanCode == GamepadButton7)
        return GamepadButton.BUTTON_7;
      if (keyScanCode == GamepadButton8)
        return GamepadButton.BUTTON_8;
      if (keyScanCode == GamepadButton9)
        return GamepadButton.BUTTON_9;
      if (keyScanCode == GamepadButton10)
        return GamepadButton.BUTTON_10;
      if (keyScanCode == GamepadButton11)
        return GamepadButton.BUTTON_11;
      if (keyScanCode == GamepadButton12)
        return GamepadButton.BUTTON_12;
      if (keyScanCode == GamepadTouchClick)
        return GamepadButton.BTN_TRACKPAD_1_CLICK;
      if (keyScanCode == GamepadButtonDpadUp)
        return GamepadButton.BTN_DPAD_UP;
      if (keyScanCode == GamepadButtonDpadDown)
        return GamepadButton.BTN_DPAD_DOWN;
      if (keyScanCode == GamepadButtonDpadLeft)
        return GamepadButton.BTN_DPAD_LEFT;
      if (keyScanCode == GamepadButtonDpadRight)
        return GamepadButton.BTN_DPAD_RIGHT;
      if (keyScanCode == GamepadButtonTriggerLeft)
        return GamepadButton.BTN_LEFT_TRIGGER;
      if (keyScanCode == GamepadButtonTriggerRight)
        return GamepadButton.BTN_RIGHT_TRIGGER;
      if (keyScanCode == GamepadButtonLeftStickUp)
        return GamepadButton.BTN_LEFT_THUMBSTICK_UP;
      if (keyScanCode == GamepadButtonLeftStickDown)
        return GamepadButton.BTN_LEFT_THUMBSTICK_DOWN;
      if (keyScanCode == GamepadButtonLeftStickLeft)
        return GamepadButton.BTN_LEFT_THUMBSTICK_LEFT;
      if (keyScanCode == GamepadButtonLeftStickRight)
        return GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT;
      if (keyScanCode == GamepadButtonRightStickUp)
        return GamepadButton.BTN_RIGHT_THUMBSTICK_UP;
      if (keyScanCode == GamepadButtonRightStickDown)
        return GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN;
      if (keyScanCode == GamepadButtonRightStickLeft)
        return GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT;
      if (keyScanCode == GamepadButtonRightStickRight)
        return GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT;
      if (keyScanCode == GamepadTouchpadTapLeft)
        return GamepadButton.BTN_TOUCHPAD_TAP_LEFT;
      if (keyScanCode == GamepadTouchpadTapRight)
        return GamepadButton.BTN_TOUCHPAD_TAP_RIGHT;
      if (keyScanCode == GamepadTouchpadTapCenter)
        return GamepadButton.BTN_TOUCHPAD_TAP_CENTER;
      if (keyScanCode == GamepadTouchpadMultiTap)
        return GamepadButton.BTN_TOUCHPAD_MULTI_TAP;
      if (keyScanCode == GamepadTouchpadZoomIn)
        return GamepadButton.BTN_TOUCHPAD_ZOOM_IN;
      if (keyScanCode == GamepadTouchpadZoomOut)
        return GamepadButton.BTN_TOUCHPAD_ZOOM_OUT;
      if (keyScanCode == GamepadTouchpadSwipeOneFingerUp)
        return GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP;
      if (keyScanCode == GamepadTouchpadSwipeOneFingerDown)
        return GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN;
      if (keyScanCode == GamepadTouchpadSwipeOneFingerLeft)
        return GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT;
      if (keyScanCode == GamepadTouchpadSwipeOneFingerRight)
        return GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT;
      if (keyScanCode == GamepadTouchpadSwipeTwoFingersUp)
        return GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP;
      if (keyScanCode == GamepadTouchpadSwipeTwoFingersDown)
        return GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN;
      if (keyScanCode == GamepadTouchpadSwipeTwoFingersLeft)
        return GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT;
      if (keyScanCode == GamepadTouchpadSwipeTwoFingersRight)
        return GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT;
      if (keyScanCode == GamepadTouchpadLeft)
        return GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT;
      if (keyScanCode == GamepadTouchpadRight)
        return GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT;
      if (keyScanCode == GamepadTouchpadUp)
        return GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP;
      if (keyScanCode == GamepadTouchpadDown)
        return GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN;
      // BTN_EMPTY is what VirtualGamepadButton reports for a gamepad-category entry that this
      // chain does not list.
      return GamepadButton.BTN_EMPTY;
    }

    /// <summary>
    /// This is the reverse of FindKeyScanCodeByMouseButton for the five mouse-button entries.
    /// </summary>
    public static MouseButton FindMouseButtonByKeyScanCode(KeyScanCodeV2 keyScanCode) {
      if (keyScanCode == MouseButtonLeft)
        return MouseButton.Left;
      if (keyScanCode == MouseButtonMiddle)
        return MouseButton.Middle;
      if (keyScanCode == MouseButtonRight)
        return MouseButton.Right;
      if (keyScanCode == MouseButtonX1)
        return MouseButton.XButton1;
      if (keyScanCode == MouseButtonX2)
        return MouseButton.XButton2;
      // Any other entry, including NoMap and the mouse axes, also yields Left, so a Left result
      // alone does not show that the input was MouseButtonLeft.
      return MouseButton.Left;
    }

    /// <summary>
    /// This takes the value from FindMouseServiceButtonIndexByKeyScanCode, converts it to int and
    /// adds 1. A result of 0 there becomes 1 here.
    /// </summary>
    public static int GetMouseServiceButton(KeyScanCodeV2 keyScanCode) => (int)FindMouseServiceButtonIndexByKeyScanCode(keyScanCode)+1;
  }
}

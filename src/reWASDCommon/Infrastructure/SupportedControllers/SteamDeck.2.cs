/*
 * Describes one controller model to the shared gamepad-support layer by overriding
 * SupportedGamepad members: a ControllerTypeEnum value, a fixed service type code, image and icon
 * resource keys, and a button table. The table maps each GamepadButton to a SupportedGamepadButton
 * holding a display label, an icon key, an optional zone icon, an editor-visibility flag and, for
 * some entries, a RealButton link. The model's own entries are merged with the button sets that
 * LeftStick, RightStick and Gyro expose. No fields are kept: every override is expression-bodied
 * and recomputed on each read, so callers need no particular call order.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers;

/// <summary>
/// Stateless descriptor with no constructor logic; the base class presumably reads these overrides
/// polymorphically, so the values here take effect only through the SupportedGamepad members they
/// replace.
/// </summary>
internal class SteamDeck : SupportedGamepad
{
    /// <summary>
    /// Enum identity of this descriptor, returned on every read as a constant.
    /// </summary>
    public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SteamDeck;
    /// <summary>
    /// Hard-coded uint returned as-is; it is not derived from ControllerType, so changing either
    /// value leaves the other unchanged and the two must be kept consistent by hand.
    /// </summary>
    public override uint ServiceControllerType => 141u;
    /// <summary>
    /// Resource key of the full-size controller picture, returned as a plain string with no lookup
    /// here, so a misspelled key only fails wherever the key is resolved.
    /// </summary>
    public override string Image => "GamepadValveSteamDeck";
    /// <summary>
    /// Resource key of the small icon; the same string is also returned by IconBT below.
    /// </summary>
    public override string Icon => "MiniGamepadValveSteamDeck";
    /// <summary>
    /// Returns exactly the same key as Icon, so both icon variants show one image for this
    /// controller.
    /// </summary>
    public override string IconBT => "MiniGamepadValveSteamDeck";

    public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
    {
        {
            GamepadButton.BUTTON_1,
            new SupportedGamepadButton("A", "IcoXbBtnA")
        },
        {
            GamepadButton.BUTTON_2,
            new SupportedGamepadButton("B", "IcoXbBtnB")
        },
        {
            GamepadButton.BUTTON_3,
            new SupportedGamepadButton("X", "IcoXbBtnX")
        },
        {
            GamepadButton.BUTTON_4,
            new SupportedGamepadButton("Y", "IcoXbBtnY")
        },
        {
            GamepadButton.BUTTON_5,
            new SupportedGamepadButton("L1", "IcoVSDBtnL1")
        },
        {
            GamepadButton.BUTTON_6,
            new SupportedGamepadButton("R1", "IcoVSDBtnR1")
        },
        {
            GamepadButton.BUTTON_7,
            new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoVSDView")
        },
        {
            GamepadButton.BUTTON_8,
            new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoVSDMenu")
        },
        {
            GamepadButton.BUTTON_9,
            new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")
        },
        {
            GamepadButton.BUTTON_10,
            new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb")
        },
        {
            GamepadButton.BUTTON_11,
            new SupportedGamepadButton("Steam", "IcoVSDButton")
        },
        {
            GamepadButton.BUTTON_13,
            new SupportedGamepadButton(DTLocalization.GetString(12747), "IcoVSDMore")
        },
        {
            GamepadButton.BUTTON_14,
            new SupportedGamepadButton(DTLocalization.GetString(12748), "IcoVSDLStickTouch")
        },
        {
            GamepadButton.BUTTON_15,
            new SupportedGamepadButton(DTLocalization.GetString(12749), "IcoVSDRStickTouch")
        },
        {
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
            GamepadButton.BTN_LEFT_LOWER_PADDLE,
            new SupportedGamepadButton("L5", "IcoVSDBtnL5")
        },
        {
            GamepadButton.BTN_RIGHT_LOWER_PADDLE,
            new SupportedGamepadButton("R5", "IcoVSDBtnR5")
        },
        {
            GamepadButton.BTN_LEFT_UPPER_PADDLE,
            new SupportedGamepadButton("L4", "IcoVSDBtnL4")
        },
        {
            GamepadButton.BTN_RIGHT_UPPER_PADDLE,
            new SupportedGamepadButton("R4", "IcoVSDBtnR4")
        },
        {
            GamepadButton.BTN_LEFT_TRIGGER,
            new SupportedGamepadButton("L2", "IcoVSDBtnL2")
        },
        {
            GamepadButton.BTN_LEFT_TRIGGER_LOW,
            new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT")
        },
        {
            GamepadButton.BTN_LEFT_TRIGGER_MED,
            new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT")
        },
        {
            GamepadButton.BTN_LEFT_TRIGGER_HIGH,
            new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT")
        },
        {
            GamepadButton.BTN_RIGHT_TRIGGER,
            new SupportedGamepadButton("R2", "IcoVSDBtnR2")
        },
        {
            GamepadButton.BTN_RIGHT_TRIGGER_LOW,
            new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT")
        },
        {
            GamepadButton.BTN_RIGHT_TRIGGER_MED,
            new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT")
        },
        {
            GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
            new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT")
        },
        {
            GamepadButton.BTN_TOUCHPAD_TAP_LEFT,
            new SupportedGamepadButton("Button 77", "IcoTapLeft", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_TAP_RIGHT,
            new SupportedGamepadButton("Button 78", "IcoTapRight", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_TAP_CENTER,
            new SupportedGamepadButton("Button 79", "IcoTapCenter", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_MULTI_TAP,
            new SupportedGamepadButton("Button 80", "IcoTapDouble", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_ZOOM_IN,
            new SupportedGamepadButton("Button 81", "IcoZoomIn", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_ZOOM_OUT,
            new SupportedGamepadButton("Button 82", "IcoZoomOut", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,
            new SupportedGamepadButton("Button 83", "IcoSwipeUp", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN,
            new SupportedGamepadButton("Button 84", "IcoSwipeDown", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT,
            new SupportedGamepadButton("Button 85", "IcoSwipeLeft", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,
            new SupportedGamepadButton("Button 86", "IcoSwipeRight", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,
            new SupportedGamepadButton("Button 87", "IcoTwoSwipeUp", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,
            new SupportedGamepadButton("Button 88", "IcoTwoSwipeDown", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,
            new SupportedGamepadButton("Button 89", "IcoTwoSwipeLeft", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT,
            new SupportedGamepadButton("Button 90", "IcoTwoSwipeRight", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_TRACKPAD_1_UP,
            new SupportedGamepadButton(DTLocalization.GetString(11927), "IcoVSDTrackPadUpL", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_1_DOWN,
            new SupportedGamepadButton(DTLocalization.GetString(11928), "IcoVSDTrackPadDownL", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_1_LEFT,
            new SupportedGamepadButton(DTLocalization.GetString(11929), "IcoVSDTrackPadLeftL", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_1_RIGHT,
            new SupportedGamepadButton(DTLocalization.GetString(11930), "IcoVSDTrackPadRightL", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_1_UP_LEFT,
            new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoVSDTrackPadUp-LeftL", null, hideInEditor: false)
        },
        {
            GamepadButton.BTN_TRACKPAD_1_UP_RIGHT,
            new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoVSDTrackPadUp-RightL", null, hideInEditor: false)
        },
        {
            GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT,
            new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoVSDTrackPadDown-LeftL", null, hideInEditor: false)
        },
        {
            GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT,
            new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoVSDTrackPadDown-RightL", null, hideInEditor: false)
        },
        {
            GamepadButton.BTN_TRACKPAD_1_CLICK,
            new SupportedGamepadButton(DTLocalization.GetString(11931), "IcoSTrackPadClickL", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_1_TAP,
            new SupportedGamepadButton(DTLocalization.GetString(11932), "IcoSTrackPadTapL", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_2_UP,
            new SupportedGamepadButton(DTLocalization.GetString(11933), "IcoVSDTrackPadUpR", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_2_DOWN,
            new SupportedGamepadButton(DTLocalization.GetString(11934), "IcoVSDTrackPadDownR", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_2_LEFT,
            new SupportedGamepadButton(DTLocalization.GetString(11935), "IcoVSDTrackPadLeftR", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_2_RIGHT,
            new SupportedGamepadButton(DTLocalization.GetString(11936), "IcoVSDTrackPadRightR", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_2_UP_LEFT,
            new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoVSDTrackPadUp-LeftR", null, hideInEditor: false)
        },
        {
            GamepadButton.BTN_TRACKPAD_2_UP_RIGHT,
            new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoVSDTrackPadUp-RightR", null, hideInEditor: false)
        },
        {
            GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT,
            new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoVSDTrackPadDown-LeftR", null, hideInEditor: false)
        },
        {
            GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT,
            new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoVSDTrackPadDown-RightR", null, hideInEditor: false)
        },
        {
            GamepadButton.BTN_TRACKPAD_2_CLICK,
            new SupportedGamepadButton(DTLocalization.GetString(11937), "IcoSTrackPadClickR", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_2_TAP,
            new SupportedGamepadButton(DTLocalization.GetString(11938), "IcoSTrackPadTapR", null, hideInEditor: false, new RealButton(default(GamepadButton?)))
        },
        {
            GamepadButton.BTN_TRACKPAD_1_PRESSURE_LOW,
            new SupportedGamepadButton(DTLocalization.GetString(12750), "UriZoneLow", "UriZoneLowLT", hideInEditor: false, new RealButton(GamepadButton.BTN_LEFT_TRIGGER_LOW, true))
        },
        {
            GamepadButton.BTN_TRACKPAD_1_PRESSURE_MED,
            new SupportedGamepadButton(DTLocalization.GetString(12751), "UriZoneMed", "UriZoneMedLT", hideInEditor: false, new RealButton(GamepadButton.BTN_LEFT_TRIGGER_MED, true))
        },
        {
            GamepadButton.BTN_TRACKPAD_1_PRESSURE_HIGH,
            new SupportedGamepadButton(DTLocalization.GetString(12752), "UriZoneHigh", "UriZoneHighLT", hideInEditor: false, new RealButton(GamepadButton.BTN_LEFT_TRIGGER_HIGH, true))
        },
        {
            GamepadButton.BTN_TRACKPAD_2_PRESSURE_LOW,
            new SupportedGamepadButton(DTLocalization.GetString(12753), "UriZoneLow", "UriZoneLowRT", hideInEditor: false, new RealButton(GamepadButton.BTN_RIGHT_TRIGGER_LOW, true))
        },
        {
            GamepadButton.BTN_TRACKPAD_2_PRESSURE_MED,
            new SupportedGamepadButton(DTLocalization.GetString(12754), "UriZoneMed", "UriZoneMedRT", hideInEditor: false, new RealButton(GamepadButton.BTN_RIGHT_TRIGGER_MED, true))
        },
        {
            GamepadButton.BTN_TRACKPAD_2_PRESSURE_HIGH,
            new SupportedGamepadButton(DTLocalization.GetString(12755), "UriZoneHigh", "UriZoneHighRT", hideInEditor: false, new RealButton(GamepadButton.BTN_RIGHT_TRIGGER_HIGH, true))
        },
        {
            GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP,
            new SupportedGamepadButton(null, "DS4TouchPadUp", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN,
            new SupportedGamepadButton(null, "DS4TouchPadDown", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT,
            new SupportedGamepadButton(null, "DS4TouchPadLeft", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT,
            new SupportedGamepadButton(null, "DS4TouchPadRight", null, hideInEditor: true)
        },
        {
            GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL,
            new SupportedGamepadButton(DTLocalization.GetString(12760), "UriTriggerFullL2")
        },
        {
            GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL,
            new SupportedGamepadButton(DTLocalization.GetString(12761), "UriTriggerFullR2")
        }
    }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).Union(new Gyro().Buttons).ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
}

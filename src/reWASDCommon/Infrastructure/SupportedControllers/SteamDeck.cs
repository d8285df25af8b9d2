/*
 * Describes one controller model to the remapping code by overriding SupportedGamepad members:
 * fixed type identifiers, image and icon names, and a map from each GamepadButton to a
 * SupportedGamepadButton that holds its title and icon. The map is built inside the Buttons
 * getter. Every read therefore makes new entries, runs the DTLocalization lookups again, and
 * creates fresh LeftStick, RightStick and Gyro objects whose buttons are merged in. Trackpad
 * pressure zones point, through RealButton, at the matching left or right trigger zone and reuse
 * that zone's icons. No state is kept between reads, and the members can be read in any order.
 */
using System.Linq;
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using JalraLia.NET.Base.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    // All keys for SteamDeck controller
    internal class SteamDeck : SupportedGamepad
    {
        /// <summary>
        /// The enum value is written with its full namespace so it reads as the enum and not as
        /// this property, which has the same name as its type. It is an expression-bodied property
        /// with no backing field, so the same value comes back on every read.
        /// </summary>
        public override ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.SteamDeck;

        /// <summary>
        /// A fixed unsigned number, kept separate from ControllerType and returned as a literal on
        /// every read. Nothing in this class computes or checks it, so any change to it goes
        /// straight to whatever reads this override.
        /// </summary>
        public override uint ServiceControllerType => 141u;

        /// <summary>
        /// Image and the icon names below are plain strings with no path or extension. They are
        /// only returned here, so a name that matches nothing is not caught by this class.
        /// </summary>
        public override string Image => "GamepadValveSteamDeck";

        /// <summary>
        /// The small icon name. IconBT below returns the same string.
        /// </summary>
        public override string Icon => "MiniGamepadValveSteamDeck";

        /// <summary>
        /// Returns exactly the same string as Icon, so both properties give one mini icon. To make
        /// them differ, only this line needs to change.
        /// </summary>
        public override string IconBT => "MiniGamepadValveSteamDeck";

        /// <summary>
        /// Each read rebuilds the whole map, so a caller that stores the result keeps the titles as
        /// they were looked up at that moment. A key repeated inside the initializer throws
        /// ArgumentException at once. Union drops only pairs that match in both key and value, so a
        /// key also produced by a stick or Gyro map appears twice, and ToDictionary then throws
        /// ArgumentException. BUTTON_9 and BUTTON_10 share string 11683, and the diagonals of both
        /// trackpads share 11889 to 11892; only their icons tell them apart. The diagonals pass no
        /// RealButton, while the trackpad directions, clicks and taps each pass a new RealButton().
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },

            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoVSDBtnL1") },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoVSDBtnR1") },

            //other buttons
            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoVSDView") },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoVSDMenu") },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },
            { GamepadButton.BUTTON_11, new SupportedGamepadButton("Steam", "IcoVSDButton") },
            { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(12747), "IcoVSDMore") },
            { GamepadButton.BUTTON_14, new SupportedGamepadButton(DTLocalization.GetString(12748), "IcoVSDLStickTouch") },
            { GamepadButton.BUTTON_15, new SupportedGamepadButton(DTLocalization.GetString(12749), "IcoVSDRStickTouch") },

            //dpad
            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

            { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton("L5", "IcoVSDBtnL5") },
            { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton("R5", "IcoVSDBtnR5") },
            { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("L4", "IcoVSDBtnL4") },
            { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("R4", "IcoVSDBtnR4") },
            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoVSDBtnL2") },
            {
                GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11698),
                    iconResourceName: "UriZoneLow",
                    extendedIconResourceName: "UriZoneLowLT")
            },
            {
                GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11705),
                    iconResourceName: "UriZoneMed",
                    extendedIconResourceName: "UriZoneMedLT")
            },
            {
                GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11712),
                    iconResourceName: "UriZoneHigh",
                    extendedIconResourceName: "UriZoneHighLT")
            },
            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoVSDBtnR2") },
            {
                GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11700),
                    iconResourceName: "UriZoneLow",
                    extendedIconResourceName: "UriZoneLowRT")
            },
            {
                GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11707),
                    iconResourceName: "UriZoneMed",
                    extendedIconResourceName: "UriZoneMedRT")
            },
            {
                GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11714),
                    iconResourceName: "UriZoneHigh",
                    extendedIconResourceName: "UriZoneHighRT")
            },

            { GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton("Button 77", "IcoTapLeft", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton("Button 78", "IcoTapRight", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton("Button 79", "IcoTapCenter", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton("Button 80", "IcoTapDouble", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton("Button 81", "IcoZoomIn", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton("Button 82", "IcoZoomOut", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton("Button 83", "IcoSwipeUp", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton("Button 84", "IcoSwipeDown", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton("Button 85", "IcoSwipeLeft", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton("Button 86", "IcoSwipeRight", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton("Button 87", "IcoTwoSwipeUp", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton("Button 88", "IcoTwoSwipeDown", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton("Button 89", "IcoTwoSwipeLeft", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton("Button 90", "IcoTwoSwipeRight", isVirtual: true) },

            {
                GamepadButton.BTN_TRACKPAD_1_UP,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11927),
                    iconResourceName: "IcoVSDTrackPadUpL",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_1_DOWN,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11928),
                    iconResourceName: "IcoVSDTrackPadDownL",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_1_LEFT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11929),
                    iconResourceName: "IcoVSDTrackPadLeftL",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_1_RIGHT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11930),
                    iconResourceName: "IcoVSDTrackPadRightL",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_1_UP_LEFT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11890),
                    iconResourceName: "IcoVSDTrackPadUp-LeftL")
            },
            {
                GamepadButton.BTN_TRACKPAD_1_UP_RIGHT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11889),
                    iconResourceName: "IcoVSDTrackPadUp-RightL")
            },
            {
                GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11892),
                    iconResourceName: "IcoVSDTrackPadDown-LeftL")
            },
            {
                GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11891),
                    iconResourceName: "IcoVSDTrackPadDown-RightL")
            },
            {
                GamepadButton.BTN_TRACKPAD_1_CLICK,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11931),
                    iconResourceName: "IcoSTrackPadClickL",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_1_TAP,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11932),
                    iconResourceName: "IcoSTrackPadTapL",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_2_UP,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11933),
                    iconResourceName: "IcoVSDTrackPadUpR",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_2_DOWN,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11934),
                    iconResourceName: "IcoVSDTrackPadDownR",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_2_LEFT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11935),
                    iconResourceName: "IcoVSDTrackPadLeftR",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_2_RIGHT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11936),
                    iconResourceName: "IcoVSDTrackPadRightR",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_2_UP_LEFT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11890),
                    iconResourceName: "IcoVSDTrackPadUp-LeftR")
            },
            {
                GamepadButton.BTN_TRACKPAD_2_UP_RIGHT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11889),
                    iconResourceName: "IcoVSDTrackPadUp-RightR")
            },
            {
                GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11892),
                    iconResourceName: "IcoVSDTrackPadDown-LeftR")
            },
            {
                GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11891),
                    iconResourceName: "IcoVSDTrackPadDown-RightR")
            },
            {
                GamepadButton.BTN_TRACKPAD_2_CLICK,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11937),
                    iconResourceName: "IcoSTrackPadClickR",
                    realButton: new RealButton())
            },
            {
                GamepadButton.BTN_TRACKPAD_2_TAP,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(11938),
                    iconResourceName: "IcoSTrackPadTapR",
                    realButton: new RealButton())
            },

            {
                GamepadButton.BTN_TRACKPAD_1_PRESSURE_LOW,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(12750),
                    iconResourceName: "UriZoneLow",
                    extendedIconResourceName: "UriZoneLowLT",
                    realButton: new RealButton(GamepadButton.BTN_LEFT_TRIGGER_LOW, nullIfUnmapped: true))
            },
            {
                GamepadButton.BTN_TRACKPAD_1_PRESSURE_MED,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(12751),
                    iconResourceName: "UriZoneMed",
                    extendedIconResourceName: "UriZoneMedLT",
                    realButton: new RealButton(GamepadButton.BTN_LEFT_TRIGGER_MED, nullIfUnmapped: true))
            },
            {
                GamepadButton.BTN_TRACKPAD_1_PRESSURE_HIGH,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(12752),
                    iconResourceName: "UriZoneHigh",
                    extendedIconResourceName: "UriZoneHighLT",
                    realButton: new RealButton(GamepadButton.BTN_LEFT_TRIGGER_HIGH, nullIfUnmapped: true))
            },
            {
                GamepadButton.BTN_TRACKPAD_2_PRESSURE_LOW,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(12753),
                    iconResourceName: "UriZoneLow",
                    extendedIconResourceName: "UriZoneLowRT",
                    realButton: new RealButton(GamepadButton.BTN_RIGHT_TRIGGER_LOW, nullIfUnmapped: true))
            },
            {
                GamepadButton.BTN_TRACKPAD_2_PRESSURE_MED,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(12754),
                    iconResourceName: "UriZoneMed",
                    extendedIconResourceName: "UriZoneMedRT",
                    realButton: new RealButton(GamepadButton.BTN_RIGHT_TRIGGER_MED, nullIfUnmapped: true))
            },
            {
                GamepadButton.BTN_TRACKPAD_2_PRESSURE_HIGH,
                new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(12755),
                    iconResourceName: "UriZoneHigh",
                    extendedIconResourceName: "UriZoneHighRT",
                    realButton: new RealButton(GamepadButton.BTN_RIGHT_TRIGGER_HIGH, nullIfUnmapped: true))
            },
            {
                GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP,
                new SupportedGamepadButton(
                    buttonName: null,
                    iconResourceName: "DS4TouchPadUp",
                    isVirtual: true)
            },
            {
                GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN,
                new SupportedGamepadButton(
                    buttonName: null,
                    iconResourceName: "DS4TouchPadDown",
                    isVirtual: true)
            },
            {
                GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT,
                new SupportedGamepadButton(
                    buttonName: null,
                    iconResourceName: "DS4TouchPadLeft",
                    isVirtual: true)
            },
            {
                GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT,
                new SupportedGamepadButton(
                    buttonName: null,
                    iconResourceName: "DS4TouchPadRight",
                    isVirtual: true)
            },

            { GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL, new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(12760),
                    iconResourceName: "UriTriggerFullL2") 
            },
            { GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL, new SupportedGamepadButton(
                    buttonName: DTLocalization.GetString(12761),
                    iconResourceName: "UriTriggerFullR2") 
            },

        }
            .Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .Union(new Gyro().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}

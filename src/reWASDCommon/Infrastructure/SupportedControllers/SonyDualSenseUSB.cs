/*
 * Supplies the controller profile by overriding members of Base.SupportedGamepad: fixed type
 * identifiers, icon and picture resource keys, a display name chosen from ManufacturerInfo, and
 * the table of mappable inputs. The class keeps no fields, so every member is computed on read and
 * instances share nothing. Buttons builds a new dictionary on each access, pulling labels from
 * DTLocalization and then adding the entries of the LeftStick, RightStick and Gyro groups. GetName
 * is the only member that looks at the connected device; the rest return the same values for every
 * instance.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDCommon.Utils.Extensions;
using reWASDProtocol.Infrastructure;
using reWASDProtocol.Infrastructure.Enums;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// With no access modifier the class is internal to its assembly, and since it declares no
    /// state, creating several instances is harmless.
    /// </summary>
    class SonyDualSenseUSB : Base.SupportedGamepad
    {
        /// <summary>
        /// The same enum value is returned for every instance, whatever device is actually
        /// attached.
        /// </summary>
        public override ControllerType ControllerType => ControllerType.PS5_Controller;

        /// <summary>
        /// A plain constant passed to whatever reads ServiceControllerType; changing it changes the
        /// id every consumer receives for this profile.
        /// </summary>
        public override uint ServiceControllerType => 25u;

        /// <summary>
        /// Icon and IconBT are resource keys held as plain strings, one for the wired mini icon and
        /// one for the Bluetooth variant, so a mistyped key is not caught at compile time.
        /// </summary>
        public override string Icon => "MiniGamepadDualSense";
        public override string IconBT => "MiniGamepadDualSenseBluetooth";

        /// <summary>
        /// Resource key for the full controller picture, returned unchanged like the icon keys.
        /// </summary>
        public override string Image => "GamepadDualSense";

        /// <summary>
        /// Chooses the display name in two ordered steps, the first match winning, so the result
        /// depends only on the ManufacturerInfo passed in.
        /// </summary>
        public override string GetName(ManufacturerInfo manufacturerInfo)
        {
            // Checked before the vendor id, so an accessibility controller gets this fixed English
            // name even when its VendorId would otherwise select the base name.
            if (manufacturerInfo.IsSonyAccessController())
                return "Sony Access Controller";

            // Only VendorId 0x054C falls through to base.GetName; for example, a VendorId of
            // 0x045E returns the fixed string "PS5 controller", which is not passed through
            // DTLocalization.
            return manufacturerInfo.VendorId == 0x054C ? base.GetName(manufacturerInfo) : "PS5 controller";
        }


        public override System.Collections.Generic.Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new System.Collections.Generic.Dictionary<GamepadButton, SupportedGamepadButton>
            {
                 { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross") },
                 { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle") },
                 { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare") },
                 { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle") },

                 { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
                 { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },

                 { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(12094), "IcoDS5BtnCreate") },
                 { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDS5BtnOptions") },

                 { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
                 { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },

                 { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoDS5BtnButton") },

                 { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(12078), "IcoDS5BtnMic") },

                 { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp") },
                 { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown") },
                 { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft") },
                 { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight") },

                 { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2") },
                 { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                 { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                 { GamepadButton.BTN_LEFT_TRIGGER_HIGH,  new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },

                 { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2") },
                 { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                 { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
                 { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },

                #region Touchpad Conditions

                 { GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft", isVirtual: true) },
                 { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight", isVirtual: true) },

                #endregion

                #region Virtual Touchpad Real Buttons
                {
                    GamepadButton.BTN_TRACKPAD_1_UP,
                    new SupportedGamepadButton(
                        DTLocalization.GetString(11690),
                        "IcoDSTouchLeftTop",
                        realButton: new RealButton(GamepadButton.BTN_TRACKPAD_1_UP))
                },
                {
                    GamepadButton.BTN_TRACKPAD_1_DOWN,
                    new SupportedGamepadButton(
                        DTLocalization.GetString(11696),
                        "IcoDSTouchRightBottom",
                        realButton: new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN))
                },
                {
                    GamepadButton.BTN_TRACKPAD_1_LEFT,
                    new SupportedGamepadButton(
                        DTLocalization.GetString(11694),
                        "IcoDSTouchLeftBottom",
                        realButton: new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT))
                },
                {
                    GamepadButton.BTN_TRACKPAD_1_RIGHT,
                    new SupportedGamepadButton(
                        DTLocalization.GetString(11692),
                        "IcoDSTouchRightTop",
                        realButton: new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT))
                },
                {
                    GamepadButton.BTN_TRACKPAD_1_CLICK,
                    new SupportedGamepadButton(
                        DTLocalization.GetString(11683),
                        "IcoDSTouchClick")
                },
                {
                    GamepadButton.BTN_TRACKPAD_1_TAP,
                    new SupportedGamepadButton(
                        DTLocalization.GetString(12375),
                        "IcoTapCenter")
                },
                #endregion

                #region Virtual Touchpad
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
                }
            #endregion
            }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}

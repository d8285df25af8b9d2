/*
 * Describes one wired controller model to the shared gamepad base class: its fixed type codes and
 * picture keys, a display name that depends on the vendor id, and the full table of inputs that
 * can be mapped. The name override checks the vendor id and hands off to the base class only for
 * Sony hardware. The button table is built fresh on every read: a literal dictionary of face,
 * shoulder, paddle, trigger zone and touchpad entries is merged with the left stick, right stick
 * and gyro groups. Every member is computed in a getter or method with no fields, so the class
 * holds no state and its members can be called in any order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using reWASDCommon.Infrastructure.Enums;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDProtocol.Infrastructure;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Every member overrides the base gamepad class, so callers that hold only a base reference
    /// get this model's codes, names and inputs.
    /// </summary>
    internal class SonyDualSenseEdgeUSB : Base.SupportedGamepad
    {
        /// <summary>
        /// A constant enum value, so the same instance always reports the same controller type.
        /// </summary>
        public override ControllerType ControllerType { get { return ControllerType.SONY_DUALSENSE_EDGE_USB; } }
        /// <summary>
        /// A fixed numeric code kept apart from the enum value above; neither is derived from the
        /// other, so changing one does not change the other.
        /// </summary>
        public override uint ServiceControllerType { get { return 25u; } }
        /// <summary>
        /// Icon, IconBT and Image return resource key strings. Nothing here checks that the keys
        /// exist, so renaming a resource elsewhere means changing these strings by hand.
        /// </summary>
        public override string Icon { get { return "MiniGamepadDualSenseEdge"; } }
        public override string IconBT { get { return "MiniGamepadDualSenseEdgeBluetooth"; } }
        public override string Image { get { return "GamepadDualSenseEdge"; } }

        /// <summary>
        /// The result depends only on the vendor id. The product id and any other field of
        /// manufacturerInfo play no part here.
        /// </summary>
        public override string GetName(ManufacturerInfo manufacturerInfo)
        {
            // The enum value is cast to ushort to compare it with VendorId. Any device whose
            // vendor id differs gets the fixed English text on the next line, which does not pass
            // through DTLocalization.
            if (manufacturerInfo.VendorId != (ushort)VID.SONY_VID)
                return "PS5 controller";

            // Only a matching vendor id reaches the base implementation, so hardware from the
            // original maker keeps whatever name the base class chooses.
            return base.GetName(manufacturerInfo);
        }

        /// <summary>
        /// The keys are GamepadButton values. Lookups use the standard Dictionary indexer, which
        /// throws KeyNotFoundException for a key that is not listed, so TryGetValue is the safe
        /// form for inputs this model may lack.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // A new dictionary is built on each read. DTLocalization.GetString therefore runs
            // again each time and picks up the current language. Callers that change the returned
            // dictionary do not affect later reads.
            get
            {
                // Entries differ in their constructor arguments: trigger zones pass a second
                // resource string, touchpad gestures and virtual touchpad directions pass null and
                // true, and trackpad directions pass a RealButton built from their own key. The
                // literal is then merged with the stick and gyro groups through Enumerable.Union,
                // which drops only pairs it judges equal. A key that appears in two sources with
                // different values therefore reaches ToDictionary, which throws ArgumentException
                // on a repeated key. For example, adding a stick direction to the literal that
                // LeftStick also supplies would make every read of this property fail.
                return new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    {GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671) , "IcoDSBtnCross") },
                    {GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672) , "IcoDSBtnCircle") },
                    {GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673) , "IcoDSBtnSquare") },
                    {GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674) , "IcoDSBtnTriangle") },
                    {GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
                    {GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },
                    {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(12094), "IcoDS5BtnCreate") },
                    {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDS5BtnOptions") },
                    {GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
                    {GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },
                    {GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoDS5BtnButton") },
                    {GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(12078), "IcoDS5BtnMic") },
                    // edge stuff
                    { GamepadButton.BUTTON_14, new SupportedGamepadButton("FnL", "IcoDSEBtnFn") },
                    { GamepadButton.BUTTON_15, new SupportedGamepadButton("FnR", "IcoDSEBtnFn") },
                    { GamepadButton.BUTTON_16, new SupportedGamepadButton("LB", "IcoDSEBtnLB") },
                    { GamepadButton.BUTTON_17, new SupportedGamepadButton("RB", "IcoDSEBtnRB") },
                    // common buttons
                    {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp")},
                    {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown")},
                    {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft")},
                    {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight")},

                    {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2") },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                    {GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705) , "UriZoneMed", "UriZoneMedLT")},
                    {GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712) , "UriZoneHigh", "UriZoneHighLT")},

                    {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                    {GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707) , "UriZoneMed", "UriZoneMedRT")},
                    {GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },

                    {GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11250) , "IcoTapLeft", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11251) , "IcoTapRight", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton(DTLocalization.GetString(11252) , "IcoTapCenter", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton(DTLocalization.GetString(11253) , "IcoTapDouble", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton(DTLocalization.GetString(11254) , "IcoZoomIn", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton(DTLocalization.GetString(11255) , "IcoZoomOut", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton(DTLocalization.GetString(11256) , "IcoSwipeUp", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11257) , "IcoSwipeDown", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11258) , "IcoSwipeLeft", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11259) , "IcoSwipeRight", null, true)},

                    {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton(DTLocalization.GetString(11260) , "IcoTwoSwipeUp", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11261) , "IcoTwoSwipeDown" ,  null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11262) , "IcoTwoSwipeLeft" , null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11263) , "IcoTwoSwipeRight", null, true)},

                    {GamepadButton.BTN_TRACKPAD_1_UP, new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_UP)) },
                    {GamepadButton.BTN_TRACKPAD_1_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN)) },
                    {GamepadButton.BTN_TRACKPAD_1_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT)) },
                    {GamepadButton.BTN_TRACKPAD_1_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT)) },

                    {GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick") },
                    { GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter") },

                    {GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null, "DS4TouchPadUp", null, true)},
                    {GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", null, true)},
                    {GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true)},
                    {GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", null, true)},
                }.Union(new LeftStick().Buttons)
                .Union(new RightStick().Buttons)
                .Union(new Gyro().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}

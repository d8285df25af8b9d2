using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Utils.XBUtilModel
{
    /// <summary>
    /// What a binding view's remap mark draws for a hardware remap (XBBinding.RemapedTo): the
    /// controller's button the control is sent as, or, for a control switched off, the scan code
    /// table's "not mapped" key. The view calls the two overloads on the remap target first and
    /// then the two on its controller type, each one filling or refining the values the one
    /// before left.
    /// </summary>
    public static partial class XBUtils
    {
        /// <summary>
        /// The button the remap sends. Unmapped (BTN_EMPTY) and the other non-buttons leave the
        /// value as it is.
        /// </summary>
        public static void ExtractGamepadButton(GamepadButtonDescription remapedTo, ref GamepadButton? gamepadButton)
        {
            if (remapedTo != null && remapedTo.Button.IsRealButton())
            {
                gamepadButton = remapedTo.Button;
            }
        }

        /// <summary>
        /// A control switched off (RemapedTo is GamepadButtonDescription.Unmapped) is sent as no
        /// button: its key is NoMap, the scan code table's entry for BTN_EMPTY. A remap to a button
        /// leaves both values as they are.
        /// </summary>
        public static void ExtractGamepadButtonAndKeyScanCode(GamepadButtonDescription remapedTo, ref GamepadButton? gamepadButton, ref KeyScanCodeV2 keyScanCode)
        {
            if (Equals(remapedTo, GamepadButtonDescription.Unmapped))
            {
                gamepadButton = null;
                keyScanCode = KeyScanCodeV2.NoMap;
            }
        }

        /// <summary>
        /// The button under the name the controller gives it. On the pads with a Sony touchpad the
        /// hardware button 12 is the touchpad click (the compiler's hardware table gives BUTTON_12
        /// and BTN_TRACKPAD_1_CLICK both the value 12 there), and their layouts name it
        /// BTN_TRACKPAD_1_CLICK only, so BUTTON_12 is drawn as the touchpad click. Other buttons
        /// and controllers keep the value.
        /// </summary>
        public static void ExtractGamepadButton(ControllerType controllerType, ref GamepadButton? gamepadButton)
        {
            if (gamepadButton == GamepadButton.BUTTON_12 && controllerType.IsGamepadWithSonyTouchpad())
            {
                gamepadButton = GamepadButton.BTN_TRACKPAD_1_CLICK;
            }
        }

        /// <summary>
        /// No controller changes the pair: a remap sends a button, which the overload above has
        /// already named for the controller, or no button (NoMap), which is the same on every
        /// controller. Both values are left as they are.
        /// </summary>
        public static void ExtractGamepadButtonAndKeyScanCode(ControllerType controllerType, ref GamepadButton? gamepadButton, ref KeyScanCodeV2 keyScanCode)
        {
        }
    }
}

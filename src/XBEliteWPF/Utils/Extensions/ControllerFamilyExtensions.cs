/*
 * Tells the device families apart: gamepads, keyboards and mice.
 */
using reWASDCommon.Enums;

namespace XBEliteWPF.Utils.Extensions
{
    /// <summary>
    /// Each check is a plain equality test on one ControllerFamily value, so Unknown fails all
    /// four.
    /// </summary>
    public static class ControllerFamilyExtensions
    {
        public static bool IsGamepad(this ControllerFamily controllerFamily)
        {
            return controllerFamily == ControllerFamily.Gamepad;
        }

        public static bool IsKeyboard(this ControllerFamily controllerFamily)
        {
            return controllerFamily == ControllerFamily.Keyboard;
        }

        public static bool IsMouse(this ControllerFamily controllerFamily)
        {
            return controllerFamily == ControllerFamily.Mouse;
        }

        /// <summary>
        /// Gamepad and Unknown both return false here, so this is not the opposite of IsGamepad.
        /// </summary>
        public static bool IsKeyboardOrMouse(this ControllerFamily controllerFamily)
        {
            return controllerFamily.IsKeyboard() || controllerFamily.IsMouse();
        }
    }
}

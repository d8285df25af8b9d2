using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using reWASDCommon.MacroCompilers;
using XBEliteWPF.Infrastructure;

namespace XBEliteWPF.Utils.XBUtilModel
{
    /// <summary>
    /// The helpers that rest on the profile compiler's tables: device checks of mask conditions
    /// and the buttons behind the service's button numbers.
    /// </summary>
    public static partial class XBUtils
    {
        /// <summary>
        /// The conditions can be compiled when each one was matched to a connected device: the
        /// device lists hold one type and one device bit mask per condition, and none is unknown
        /// or empty.
        /// </summary>
        public static bool IsMaskItemConditionsValid(this List<MacroCompiler.MaskItemConditionCompiler> maskItemConditions, List<ControllerTypeEnum> controllerTypes, List<int> controllerBitmasks)
        {
            if (maskItemConditions == null || controllerTypes == null || controllerBitmasks == null || maskItemConditions.Count == 0)
            {
                return false;
            }

            if (controllerTypes.Count != maskItemConditions.Count || controllerBitmasks.Count != maskItemConditions.Count)
            {
                return false;
            }

            return !controllerTypes.Any(controllerType => controllerType == ControllerTypeEnum.Unknown) && !controllerBitmasks.Any(bitmask => bitmask == 0);
        }

        /// <summary>
        /// The button that the service reports under a button number for a controller type: the
        /// button the compiler sends under that number, for a virtual gamepad the virtual one.
        /// Null when no button has that number. The Elite slot and controller id leave the answer
        /// unchanged here: the number alone names the button.
        /// </summary>
        public static GamepadButtonDescription GetGamepadButton(JALRALIA_GAMEPAD_BUTTON button, ControllerTypeEnum controllerType, bool isVirtualGamepad = false, bool returnElitePhysSlot = false, ulong controllerId = 0)
        {
            foreach (GamepadButton gamepadButton in System.Enum.GetValues(typeof(GamepadButton)))
            {
                int index = isVirtualGamepad
                    ? (MacroCompiler.IsVirtualGamepadDigitalButtonValid(gamepadButton) ? MacroCompiler.GetVirtualGamepadDigitalButton(gamepadButton) : -1)
                    : MacroCompiler.GetGamepadButtonIndex(gamepadButton, controllerType, false, true);
                if (index == (int)button)
                {
                    return GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(gamepadButton);
                }
            }

            return null;
        }

        /// <summary>
        /// The name of the button behind a button number, or "button N" (N counted from 1) for a
        /// number no button has.
        /// </summary>
        public static string GetGamepadButtonDescription(JALRALIA_GAMEPAD_BUTTON button, ControllerTypeEnum controllerType)
        {
            return GetGamepadButton(button, controllerType)?.FriendlyName ?? $"button {(int)button + 1}";
        }
    }
}

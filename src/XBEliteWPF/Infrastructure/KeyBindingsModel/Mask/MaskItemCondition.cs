using Newtonsoft.Json;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.Mask
{
    /// <summary>
    /// One input of a button combination (mask): a gamepad button, or a keyboard or mouse key,
    /// on the device of ControllerFamily numbered ControllerFamilyIndex within that family.
    /// A condition whose family is neither gamepad, keyboard nor mouse is an empty slot.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class MaskItemCondition
    {
        [JsonProperty("ControllerFamily")]
        public ControllerFamily ControllerFamily { get; set; }

        [JsonProperty("ControllerFamilyIndex")]
        public byte ControllerFamilyIndex { get; set; }

        [JsonProperty("GamepadButton")]
        public GamepadButton GamepadButton { get; set; }

        [JsonProperty("KeyScanCode")]
        public KeyScanCodeV2 KeyScanCode { get; set; }

        /// <summary>
        /// For gyro buttons: the condition means the tilt of the controller, not its rotation.
        /// </summary>
        [JsonProperty("IsTiltMode")]
        public bool IsTiltMode { get; set; }

        /// <summary>
        /// The input as a controller button: the gamepad button for a gamepad condition, the key
        /// otherwise. Built on each read.
        /// </summary>
        public AssociatedControllerButton ControllerButton
        {
            get
            {
                if (ControllerFamily.IsGamepad())
                {
                    return new AssociatedControllerButton { GamepadButton = GamepadButton };
                }

                return new AssociatedControllerButton { KeyScanCode = KeyScanCode };
            }
        }

        /// <summary>
        /// True when the condition names an input: a gamepad button other than BTN_EMPTY, or a
        /// key other than NoMap.
        /// </summary>
        internal bool IsRelevant
        {
            get
            {
                if (ControllerFamily.IsGamepad())
                {
                    return GamepadButton != GamepadButton.BTN_EMPTY;
                }

                return ControllerFamily.IsKeyboardOrMouse() && KeyScanCode != null && KeyScanCode != KeyScanCodeV2.NoMap;
            }
        }

        /// <summary>
        /// An empty slot: family Unknown, no input.
        /// </summary>
        public MaskItemCondition()
        {
        }

        public MaskItemCondition(byte controllerFamilyIndex, KeyScanCodeV2 keyScanCode, ControllerFamily controllerFamily)
        {
            ControllerFamilyIndex = controllerFamilyIndex;
            KeyScanCode = keyScanCode;
            ControllerFamily = controllerFamily;
        }

        /// <summary>
        /// Leaves ControllerFamily at Unknown; callers set it.
        /// </summary>
        public MaskItemCondition(byte controllerFamilyIndex, GamepadButton gamepadButton)
        {
            ControllerFamilyIndex = controllerFamilyIndex;
            GamepadButton = gamepadButton;
        }

        /// <summary>
        /// Same device and same input; for a gamepad button the tilt mode must match too.
        /// </summary>
        internal bool IsSameInput(MaskItemCondition other)
        {
            if (other == null || ControllerFamily != other.ControllerFamily || ControllerFamilyIndex != other.ControllerFamilyIndex)
            {
                return false;
            }

            if (ControllerFamily.IsGamepad())
            {
                return GamepadButton == other.GamepadButton && IsTiltMode == other.IsTiltMode;
            }

            return KeyScanCode == other.KeyScanCode;
        }
    }
}

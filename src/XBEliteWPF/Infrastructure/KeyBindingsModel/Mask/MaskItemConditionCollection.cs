using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.Mask
{
    /// <summary>
    /// The conditions of one mask: always MAX_CONDITIONS slots, of which the filled ones (the
    /// relevant items) make up the combination. MaskItemBitMaskWrapper is worked out from the
    /// relevant items by RecalculateBitMask, not on every change.
    /// </summary>
    public class MaskItemConditionCollection : List<MaskItemCondition>
    {
        /// <summary>
        /// A combination holds at most four inputs.
        /// </summary>
        public const int MAX_CONDITIONS = 4;

        public MaskItemBitMaskWrapper MaskItemBitMaskWrapper { get; private set; }

        public int RelevantItemsCount => GetRelevantItemsCollection().Count();

        public MaskItemConditionCollection() : this(null)
        {
        }

        /// <summary>
        /// hostMaskItem is the mask the conditions are made for, null for conditions built only
        /// for compiling; the conditions keep no link back to it.
        /// </summary>
        public MaskItemConditionCollection(MaskItem hostMaskItem)
        {
            for (int i = 0; i < MAX_CONDITIONS; i++)
            {
                Add(new MaskItemCondition());
            }

            RecalculateBitMask();
        }

        /// <summary>
        /// The filled slots, in slot order.
        /// </summary>
        public IEnumerable<MaskItemCondition> GetRelevantItemsCollection()
        {
            return this.Where(condition => condition.IsRelevant);
        }

        public void RecalculateBitMask()
        {
            MaskItemBitMaskWrapper = new MaskItemBitMaskWrapper(GetRelevantItemsCollection());
        }

        /// <summary>
        /// True when a gamepad condition is a stick, trackpad or gyro zone or direction.
        /// </summary>
        public bool IsZoneOrDirectionsPresent()
        {
            return GetRelevantItemsCollection().Any(condition => condition.ControllerFamily.IsGamepad() && condition.GamepadButton.IsAnyZoneOrDirections());
        }

        public bool IsGamepadButtonPresent(GamepadButton gamepadButton)
        {
            return GetRelevantItemsCollection().Any(condition => condition.ControllerFamily.IsGamepad() && condition.GamepadButton == gamepadButton);
        }

        public bool IsKeyScanCodePresent(KeyScanCodeV2 keyScanCode)
        {
            return GetRelevantItemsCollection().Any(condition => condition.ControllerFamily.IsKeyboardOrMouse() && condition.KeyScanCode == keyScanCode);
        }

        public bool IsKeyboardPresent()
        {
            return GetRelevantItemsCollection().Any(condition => condition.ControllerFamily.IsKeyboard());
        }

        public bool IsMouseDigitalPresent()
        {
            return GetRelevantItemsCollection().Any(condition => condition.ControllerFamily.IsMouse() && condition.KeyScanCode.IsMouseDigital);
        }
    }
}

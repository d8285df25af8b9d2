using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.Mask
{
    /// <summary>
    /// A mask reduced to numbers for comparing: one bit mask per condition, in condition order.
    /// Each holds the input (gamepad button or key index) in bits 0-15, the device index within
    /// its family in bits 16-23, the family in bits 24-31 and the tilt mode in bit 32. Two masks
    /// with equal lists name the same inputs on the same devices.
    /// </summary>
    public class MaskItemBitMaskWrapper
    {
        public List<ulong> MaskItemBitMaskList { get; }

        public MaskItemBitMaskWrapper(IEnumerable<MaskItemCondition> conditions)
        {
            MaskItemBitMaskList = conditions.Select(GetBitMask).ToList();
        }

        private static ulong GetBitMask(MaskItemCondition condition)
        {
            ulong input = condition.ControllerFamily.IsGamepad()
                ? (ulong)(ushort)condition.GamepadButton
                : (ulong)(ushort)KeyScanCodeV2.GetIndex(condition.KeyScanCode);

            return input
                   | ((ulong)condition.ControllerFamilyIndex << 16)
                   | ((ulong)(byte)condition.ControllerFamily << 24)
                   | ((condition.IsTiltMode ? 1UL : 0UL) << 32);
        }

        /// <summary>
        /// Same conditions in any order.
        /// </summary>
        public bool Equals(MaskItemBitMaskWrapper other)
        {
            return Equals(other, false);
        }

        /// <summary>
        /// With isOrderImportant the conditions must also come in the same order, so A+B and B+A
        /// differ; without it they are the same mask.
        /// </summary>
        public bool Equals(MaskItemBitMaskWrapper other, bool isOrderImportant)
        {
            if (other == null || other.MaskItemBitMaskList.Count != MaskItemBitMaskList.Count)
            {
                return false;
            }

            if (isOrderImportant)
            {
                return MaskItemBitMaskList.SequenceEqual(other.MaskItemBitMaskList);
            }

            return MaskItemBitMaskList.OrderBy(x => x).SequenceEqual(other.MaskItemBitMaskList.OrderBy(x => x));
        }
    }
}

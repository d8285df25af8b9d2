/*
 * A MaskItemConditionCollection is a fixed set of slots, and only the filled slots form the
 * combination. After the slots change, its bit mask wrapper must be rebuilt with
 * RecalculateBitMask before two sets can be compared. Validation runs in two steps: each MaskItem
 * checks its own conditions, then the MaskItemCollection flags items that repeat an earlier one.
 * Overlay hotkeys are turned into the same condition sets so they can be compared with the
 * compiled ones.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Utils.XBUtilModel;
using Xunit;

namespace Tests.Model
{
    public class MaskConditionTests
    {
        /// <summary>
        /// Only the slot's fields are set, not the bit mask. Callers that compare
        /// MaskItemBitMaskWrapper must call RecalculateBitMask afterwards.
        /// </summary>
        private static void Fill(MaskItemConditionCollection conditions, int slot, GamepadButton button, byte gamepadIndex = 0)
        {
            conditions[slot].ControllerFamily = ControllerFamily.Gamepad;
            conditions[slot].ControllerFamilyIndex = gamepadIndex;
            conditions[slot].GamepadButton = button;
        }

        [Fact]
        public void OnlyFilledSlotsMakeTheCombinationAndTheirOrderDoesNotMatter()
        {
            // The first set uses slots 0 and 2, and the second uses slots 0 and 1 with the same
            // two inputs in the opposite order.
            var first = new MaskItemConditionCollection();
            Fill(first, 0, GamepadButton.BUTTON_1);
            Fill(first, 2, GamepadButton.BTN_DPAD_UP, 1);
            var second = new MaskItemConditionCollection();
            Fill(second, 0, GamepadButton.BTN_DPAD_UP, 1);
            Fill(second, 1, GamepadButton.BUTTON_1);
            first.RecalculateBitMask();
            second.RecalculateBitMask();

            // There are four slots in all, but only two are filled.
            Assert.Equal(4, first.Count);
            Assert.Equal(2, first.RelevantItemsCount);
            Assert.True(first.IsGamepadButtonPresent(GamepadButton.BUTTON_1));
            Assert.False(first.IsGamepadButtonPresent(GamepadButton.BUTTON_2));
            // A D-pad press is a plain button, not a stick direction or zone.
            Assert.False(first.IsZoneOrDirectionsPresent());
            Assert.False(first.IsKeyboardPresent());
            // Plain Equals ignores which slot holds which input. With true as the second argument,
            // the same two masks compare unequal, so that form is stricter.
            Assert.True(first.MaskItemBitMaskWrapper.Equals(second.MaskItemBitMaskWrapper));
            Assert.False(first.MaskItemBitMaskWrapper.Equals(second.MaskItemBitMaskWrapper, true));

            // The same button on another gamepad is another combination.
            Fill(second, 1, GamepadButton.BUTTON_1, 2);
            // The mask is rebuilt after the refill. BUTTON_1 on gamepad 2 gives different bits
            // from the same button on gamepad 0.
            second.RecalculateBitMask();
            Assert.False(first.MaskItemBitMaskWrapper.Equals(second.MaskItemBitMaskWrapper));

            Fill(second, 3, GamepadButton.BTN_LEFT_THUMBSTICK_UP);
            // This check reads the slots directly, with no recalculation, and finds the stick
            // direction.
            Assert.True(second.IsZoneOrDirectionsPresent());
        }

        [Fact]
        public void ACombinationNeedsTwoDifferentInputsAndMustNotRepeatAnEarlierOne()
        {
            var masks = new MaskItemCollection();
            var single = new MaskItem(masks);
            Fill(single.MaskConditions, 0, GamepadButton.BUTTON_1);
            var repeated = new MaskItem(masks);
            Fill(repeated.MaskConditions, 0, GamepadButton.BUTTON_1);
            Fill(repeated.MaskConditions, 1, GamepadButton.BUTTON_1);
            var pair = new MaskItem(masks);
            Fill(pair.MaskConditions, 0, GamepadButton.BUTTON_1);
            Fill(pair.MaskConditions, 1, GamepadButton.BUTTON_2);
            var samePairReversed = new MaskItem(masks);
            Fill(samePairReversed.MaskConditions, 0, GamepadButton.BUTTON_2);
            Fill(samePairReversed.MaskConditions, 3, GamepadButton.BUTTON_1);
            masks.AddRange(new[] { single, repeated, pair, samePairReversed });
            // Each item's own conditions are checked first: single has one input and repeated uses
            // the same button twice, so both fail this step.
            masks.ForEach(item => item.ValidateInternalConditions());

            // Then each item is compared with the ones before it. samePairReversed uses slots 0
            // and 3 for the same two buttons as pair, so only it, the later one, is flagged.
            masks.ValidateIsDuplicateToAnotherForChildren();

            Assert.Equal(new[] { false, false, true, false }, masks.Select(item => item.IsMaskConditionsValid));
        }

        [Fact]
        public void AnOverlayHotkeyBecomesConditionsOnTheChosenGamepad()
        {
            var hotkeys = new List<List<AssociatedControllerButton>>
            {
                new List<AssociatedControllerButton>
                {
                    new AssociatedControllerButton { GamepadButton = GamepadButton.BUTTON_7 },
                    new AssociatedControllerButton { GamepadButton = GamepadButton.BUTTON_8 }
                }
            };

            // The 2 is the gamepad index that every condition receives. One inner hotkey list
            // gives one condition set.
            var conditions = XBUtils.ConvertOverlayHotkeyToMaskItemConditionCollectionList(2, ref hotkeys).Single();

            Assert.Equal(2, conditions.RelevantItemsCount);
            Assert.All(conditions.GetRelevantItemsCollection(), c => Assert.Equal((ControllerFamily.Gamepad, (byte)2), (c.ControllerFamily, c.ControllerFamilyIndex)));
            // The buttons keep the order of the hotkey list.
            Assert.Equal(new[] { GamepadButton.BUTTON_7, GamepadButton.BUTTON_8 }, conditions.GetRelevantItemsCollection().Select(c => c.GamepadButton));
            // The set is ready to compare with the compiled ones.
            Assert.Equal(2, conditions.MaskItemBitMaskWrapper.MaskItemBitMaskList.Count);
        }
    }
}

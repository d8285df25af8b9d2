/*
 * Each test builds its own main binding layer with one common shift layer through NewMainLayer, so
 * no state is shared between tests. The shift type the compiler reads for a jump is derived from
 * two things: the JumpToShift of an activator in the main layer, and which activator of the same
 * button in the target layer jumps back to layer 0. The cloning test checks that a copied binding
 * owns its activators and macro steps. The reset test checks which fields a shift modificator
 * keeps after Reset.
 */
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// Layer jumps as the loaders set them up for a shift button and as the compiler reads them
    /// back (hold, toggle, custom), and copies that must not share activators.
    /// </summary>
    public class ActivatorShiftTests
    {
        /// <summary>
        /// Gives layer index 1 to the single common shift layer, which is the target of the jumps
        /// below. The SubConfigData is not kept in a local; only its effect on main is used, and -1
        /// is passed because no non-common layer exists yet.
        /// </summary>
        private static MainXBBindingCollection NewMainLayer()
        {
            var main = new MainXBBindingCollection();
            new SubConfigData(null, main, ControllerFamily.Gamepad, 0);
            main.AddShift(ShiftType.Common, -1);
            return main;
        }

        [Fact]
        public void ShiftTypeFollowsTheWayBackFromTheTargetLayer()
        {
            var main = NewMainLayer();
            var shift = main.ShiftXBBindingCollections[0];
            var single = main[GamepadButton.BUTTON_5].SingleActivator;

            // JumpToShift has not been set, so no jump exists and the type reads None.
            Assert.Equal(ActivatorShiftType.None, single.GetCurrentShiftType());

            // A jump with no way back.
            single.JumpToShift = 1;
            // Layer 1 has no activator for BUTTON_5 that jumps to 0, so no return activator is
            // linked.
            Assert.Equal(ActivatorShiftType.Custom, single.GetCurrentShiftType());
            Assert.Null(single.ShiftActivatorXBBinding);

            // Hold: the shift layer's release of the same button jumps back.
            shift[GamepadButton.BUTTON_5].ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Release);
            // FillEmpty has just created the release activator, so this reads a real object. Its
            // jump to 0 is what turns the main single press into Hold.
            var release = shift[GamepadButton.BUTTON_5].ReleaseActivator;
            release.JumpToShift = 0;
            Assert.Equal(ActivatorShiftType.Hold, single.GetCurrentShiftType());
            Assert.Same(release, single.ShiftActivatorXBBinding);

            // Toggle: a second single press jumps back.
            release.JumpToShift = -1;
            // The release is reset to -1 first, so the shift layer's single press is the only way
            // back, and the pair reads as Toggle.
            shift[GamepadButton.BUTTON_5].SingleActivator.JumpToShift = 0;
            Assert.Equal(ActivatorShiftType.Toggle, single.GetCurrentShiftType());
            // A jump counts as a virtual mapping. The SkipJumpToLayer variant finds nothing
            // because the binding holds no other mapping.
            Assert.True(main[GamepadButton.BUTTON_5].IsAnyActivatorJumpToLayerPresent);
            Assert.True(main[GamepadButton.BUTTON_5].IsAnyActivatorVirtualMappingPresent);
            Assert.False(main[GamepadButton.BUTTON_5].IsAnyActivatorVirtualMappingPresentSkipJumpToLayer);
        }

        [Fact]
        public void CloneKeepsItsOwnActivators()
        {
            var main = NewMainLayer();
            var binding = main[GamepadButton.BUTTON_6];
            binding.SingleActivator.JumpToShift = 1;
            binding.SingleActivator.Description = "Shift";
            binding.SingleActivator.MacroSequence.Add(new MacroPause(100));

            // From here on, only the clone is changed. Each assertion on binding proves that the
            // copy shares no activator, macro list or dictionary with it.
            var clone = binding.Clone();
            clone.SingleActivator.JumpToShift = -1;
            clone.SingleActivator.MacroSequence.Add(new MacroPause(200));
            clone.ActivatorXBBindingDictionary.FillEmpty(ActivatorType.Long);

            Assert.Equal(GamepadButton.BUTTON_6, clone.GamepadButton);
            // The host collection stays the same, so the clone is not re-hosted.
            Assert.Same(main, clone.HostCollection);
            Assert.Equal("Shift", clone.SingleActivator.Description);
            Assert.Equal(1, binding.SingleActivator.JumpToShift);
            Assert.Single(binding.SingleActivator.MacroSequence);
            Assert.Equal(2, clone.SingleActivator.MacroSequence.Count);
            // The macro steps themselves are copied, not shared.
            Assert.NotSame(binding.SingleActivator.MacroSequence[0], clone.SingleActivator.MacroSequence[0]);
            Assert.False(binding.ActivatorXBBindingDictionary.HasLong);
            // The activator dictionary is re-pointed to the clone, so an activator added after
            // cloning, such as Long, takes the clone's button.
            Assert.Same(clone, clone.ActivatorXBBindingDictionary.HostXBBinding);
            Assert.Equal(GamepadButton.BUTTON_6, clone.LongActivator.GamepadButton);
        }

        [Fact]
        public void ShiftModificatorResetClearsTheButtonAndToggle()
        {
            var modificators = new XBEliteWPF.Infrastructure.KeyBindingsModel.ShiftModificators.ShiftModificatorDictionary();
            var modificator = new ShiftModificator(modificators, ShiftModificatorNum.Shift1) { GamepadButton = GamepadButton.BUTTON_5, IsToggle = true, Description = "Aim" };
            modificators.Add(ShiftModificatorNum.Shift1, modificator);
            // IsGamepad follows from GamepadButton having been set in the initializer.
            Assert.True(modificator.IsGamepad);

            // TryGetValue returns the same instance that was added, so Reset is observed through
            // modificator.
            modificators.TryGetValue(ShiftModificatorNum.Shift1).Reset();

            Assert.False(modificator.IsSet);
            Assert.False(modificator.IsToggle);
            Assert.Equal("Aim", modificator.Description);
            // An absent key reads as null rather than throwing.
            Assert.Null(modificators.TryGetValue(ShiftModificatorNum.Shift2));
        }
    }
}

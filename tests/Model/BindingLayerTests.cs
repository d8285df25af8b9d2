/*
 * Each test builds a main layer by hand and stores or reads bindings through the indexer. A
 * binding's flags (IsRemaped, IsUnmapped, IsInheritedBinding) are derived from its RemapedTo and
 * from its host layer. Layer numbers come from the order in which AddShift is called and from its
 * position argument, at both the collection level and the ConfigData level.
 */
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// The layer rules the loaders and the compiler rest on: bindings are found by their button,
    /// each profile layer after the main one is one shift collection, and a shift layer falls back
    /// to the main layer.
    /// </summary>
    public class BindingLayerTests
    {
        /// <summary>
        /// Adds the given number of common layers, which are numbered 1 to shifts in order. The
        /// SubConfigData is not kept; the last test below checks that it is shared by all of the
        /// shift layers.
        /// </summary>
        private static MainXBBindingCollection NewMainLayer(int shifts)
        {
            var main = new MainXBBindingCollection();
            new SubConfigData(null, main, ControllerFamily.Gamepad, 0);
            for (var i = 0; i < shifts; i++)
            {
                main.AddShift(ShiftType.Common, -1);
            }

            return main;
        }

        [Fact]
        public void BindingStoredByTheLoaderIsFoundByItsButton()
        {
            var main = NewMainLayer(0);

            // The XML/JSON readers store a hardware remap this way.
            main[GamepadButton.BUTTON_1] = new XBBinding(main, GamepadButtonDescription.Button1, GamepadButtonDescription.Button2);

            Assert.True(main.Contains(GamepadButton.BUTTON_1));
            var binding = main.TryGetValue(GamepadButton.BUTTON_1);
            Assert.Same(main, binding.HostCollection);
            // Remapping BUTTON_1 to Button2 sets IsRemaped and also makes the whole layer report
            // HasHardwareRemap.
            Assert.True(binding.IsRemaped);
            Assert.False(binding.IsUnmapped);
            Assert.Equal(GamepadButton.BUTTON_2, binding.RemapedTo.Button);
            Assert.True(main.HasHardwareRemap);

            // A button never bound reads as not remapped, and is added by the read.
            Assert.False(main.Contains(GamepadButton.BUTTON_3));
            // Contains has to be checked before this read, because the indexer creates an empty
            // binding. That is why Count goes from 1 to 2 even though only one binding was stored.
            Assert.False(main[GamepadButton.BUTTON_3].IsRemapedOrUnmapped);
            Assert.Equal(2, main.Count);
        }

        [Fact]
        public void UnmappedBindingIsNotARemap()
        {
            var main = NewMainLayer(0);
            main[GamepadButton.BUTTON_4] = new XBBinding(main, GamepadButtonDescription.Button4, GamepadButtonDescription.Unmapped);

            // Remapping to Unmapped is its own case: IsUnmapped is set and IsRemaped is not.
            // HasHardwareMapping covers both cases, while HasHardwareRemap covers only a real
            // remap.
            Assert.True(main[GamepadButton.BUTTON_4].IsUnmapped);
            Assert.False(main[GamepadButton.BUTTON_4].IsRemaped);
            Assert.False(main.HasHardwareRemap);
            Assert.True(main.HasHardwareMapping);
        }

        [Fact]
        public void ShiftLayersAreNumberedFromOneAndANewLayerGoesBeforeTheRadialMenu()
        {
            // Trace: the common layers are 1 and 2, then the overlay is added as 3.
            // AddShift(Common, 3) inserts at 3 and pushes the overlay to 4.
            var main = NewMainLayer(2);
            main.AddShift(ShiftType.Overlay, -1);

            // ConfigData.AddShift passes the number of the first non-common layer.
            main.AddShift(ShiftType.Common, 3);

            Assert.Equal(4, main.ShiftXBBindingCollections.Count);
            Assert.Equal(new[] { 1, 2, 3, 4 }, main.ShiftXBBindingCollections.ConvertAll(s => s.ShiftModificatorNum));
            // Layer 0 is the main collection itself. A number past the last layer (5 here) gives
            // null.
            Assert.Same(main, main.GetCollectionByLayer(0));
            Assert.True(main.GetCollectionByLayer(4).IsRadialMenuCollection);
            Assert.False(main.GetCollectionByLayer(3).IsRadialMenuCollection);
            Assert.Null(main.GetCollectionByLayer(5));
            Assert.All(main.ShiftXBBindingCollections, s => Assert.Same(main.SubConfigData, s.SubConfigData));
        }

        [Fact]
        public void ProfileLayerAddedBeforeTheRadialMenuTakesItsNumberAndTheRadialMenuMovesUp()
        {
            var config = new ConfigData();
            var main = new MainXBBindingCollection();
            // Here the SubConfigData is added to a ConfigData, so the ConfigData-level AddShift
            // works out the insert position.
            config.Add(new SubConfigData(config, main, ControllerFamily.Gamepad, 0));
            config.AddShift();
            config.AddShift(ShiftType.Overlay);

            // Before this call the overlay is layer 2. The new common layer takes 2, and the
            // radial menu moves to 3.
            config.AddShift();

            Assert.Equal(2, config.GetShiftMaskBindingCollection(2).ShiftModificatorNum);
            Assert.Equal(3, config.GetShiftMaskBindingCollection(3).ShiftModificatorNum);
            Assert.True(config.GetShiftMaskBindingCollection(3).LayerBindingCollection.IsRadialMenuCollection);
        }

        [Fact]
        public void ShiftLayerBindingInheritsOnlyWhileItHasNothingOfItsOwn()
        {
            var main = NewMainLayer(1);
            var shift = main.ShiftXBBindingCollections[0];
            main[GamepadButton.BUTTON_1] = new XBBinding(main, GamepadButtonDescription.Button1, GamepadButtonDescription.Button2);

            // The shift layer's BUTTON_1 has nothing of its own, so it inherits the main remap.
            // BUTTON_2 is unbound in main, so there is nothing to inherit, and main itself never
            // inherits.
            Assert.True(shift[GamepadButton.BUTTON_1].IsInheritedBinding);
            Assert.False(shift[GamepadButton.BUTTON_2].IsInheritedBinding);
            Assert.False(main[GamepadButton.BUTTON_1].IsInheritedBinding);

            // Any value of its own ends inheritance, even Unmapped.
            shift[GamepadButton.BUTTON_1].RemapedTo = GamepadButtonDescription.Unmapped;
            Assert.False(shift[GamepadButton.BUTTON_1].IsInheritedBinding);
        }
    }
}

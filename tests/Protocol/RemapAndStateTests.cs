/*
 * Checks extension methods on three driver-facing values. The first is a kernel remap: unmapping
 * and remapping buttons in it, then cloning it. The second is the context bits of a profile-state
 * reply, and the third is a stick sensitivity preset compared with a cloned curve by its point
 * values.
 */
using BelsaZo;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.XBEliteService;
using XBEliteWPF.Utils.Extensions;
using Xunit;

namespace Tests.Protocol
{
    public class RemapAndStateTests
    {
        [Fact]
        public void UnmappingAButtonMarksItsBitInTheDriverRemap()
        {
            var remap = JALRALIA_KERNEL_REMAP_EX.CreateBlankInstance();

            // Target 0 unmaps the button: button 13 sets bit 5 of byte 1 (0x20), and button 31
            // sets bit 7 of byte 3 (0x80).
            Assert.True(remap.SetGamepadButton(13, 0));
            Assert.True(remap.SetGamepadButton(31, 0));
            // A non-zero target remaps and leaves the unmapped bits alone; 32 is past the 32 bits
            // of the four-byte mask and is refused.
            Assert.True(remap.SetGamepadButton(2, 5));
            Assert.False(remap.SetGamepadButton(32, 0));

            Assert.Equal(new byte[] { 0x00, 0x20, 0x00, 0x80 }, remap.ServiceRemap.Gamepad.UnmappedButtons);
            Assert.Equal(5, remap.GetGamepadButton(2));

            // The compiler copies a layer's remap through its 128-byte block (the gamepad view).
            var copy = remap.ServiceRemap.DeepClone(reWASDProtocol.Infrastructure.Enums.ControllerType.Xbox360);
            Assert.Equal(new byte[] { 0x00, 0x20, 0x00, 0x80 }, copy.Gamepad.UnmappedButtons);
        }

        [Fact]
        public void ProfileStateContextBitsDecode()
        {
            var state = REWASD_GET_PROFILE_STATE_RESPONSE.CreateBlankInstance();
            // The upper 32 bits give wrapper 5, slot byte 0x02 gives Slot3, and the byte above the
            // slot holds 0x01.
            state.GuiContext = 0x0000000500010211;

            Assert.Equal(5u, state.GetSlotsWrapperId());
            Assert.Equal(Slot.Slot3, state.GetSlot());
            Assert.True(state.IsSlotManagerProfile());
            Assert.True(state.IsUdpPresent());
            Assert.False(state.IsSpecialProfilePresent());

            // A slot byte past the known slots falls back to the first one.
            state.GuiContext = 0xFF00;
            Assert.Equal(Slot.Slot1, state.GetSlot());

            // The lowest set bit of the apply-to-physical mask picks the controller.
            Assert.False(state.GetApplyToPhysicalGamepadIdAndType(out _));
            state.Id[2] = 0x1234;
            state.Type[2] = 23;
            // The low half, 0x000C, sets bits 2 and 3; the lowest of them, bit 2, selects Id[2]
            // and Type[2].
            state.GuiContextExtended = 0xFFFF0000 | 0x000C;
            Assert.True(state.GetApplyToPhysicalGamepadIdAndType(out var gamepad));
            Assert.Equal(0x1234ul, gamepad.Key);
            Assert.Equal(23u, gamepad.Value);
        }

        [Fact]
        public void StickPresetIsRecognisedByItsPointsNotItsObjects()
        {
            // Y4 reads back the last argument, 24575.
            var preset = new ThumbstickSensitivity("Default", null, 8190, 8195, 24575, 24575);
            var copy = preset.Clone();

            Assert.NotSame(preset.Deflection, copy.Deflection);
            Assert.True(preset.CheckEqualsForDeflection(copy.Deflection));

            // Editing the clone's curve makes it stop matching the preset, yet leaves the preset's
            // own Y4 unchanged.
            copy.Deflection.HorizontalPoint[3].NewValue = 1;
            Assert.False(preset.CheckEqualsForDeflection(copy.Deflection));
            Assert.Equal(24575, preset.Y4);
        }
    }
}

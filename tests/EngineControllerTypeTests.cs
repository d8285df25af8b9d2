/*
 * Checks the controller-type extension checks: a keyboard counts as keyboard or mouse, a touchpad
 * mouse counts as any mouse but not as a plain mouse, and a mouse is not a gamepad.
 */
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Utils.Extensions;
using Xunit;

namespace Tests
{
    public class EngineControllerTypeTests
    {
        [Fact]
        public void KeyboardAndMiceAreNotGamepads()
        {
            Assert.True(EngineControllerType.Keyboard.IsKeyboardOrMouse());
            Assert.True(EngineControllerType.MouseTouchpad.IsAnyMouse());
            Assert.False(EngineControllerType.MouseTouchpad.IsMouse());
            Assert.False(EngineControllerType.Mouse.IsGamepad());
        }
    }
}

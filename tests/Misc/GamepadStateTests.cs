using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using Xunit;

namespace Tests.Misc
{
    public class GamepadStateTests
    {
        private static GamepadState Pressed(params GamepadButton[] buttons)
        {
            var state = new GamepadState();
            state.PressedButtons.AddRange(buttons.Select(GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton));
            return state;
        }

        // The state handed to the service carries each pressed button as the bit the service
        // reports it under, so reading the service's mask back gives the same buttons.
        [Theory]
        [InlineData(ControllerType.XboxOne)]
        [InlineData(ControllerType.Dualshock4ControllerPC)]
        public void PressedButtonsGoToTheServiceAsTheBitsTheyAreReadBackFrom(ControllerType type)
        {
            GamepadButton[] buttons = { GamepadButton.BUTTON_1, GamepadButton.BUTTON_8, GamepadButton.BTN_DPAD_UP, GamepadButton.BTN_LEFT_TRIGGER };

            ulong mask = Pressed(buttons).GetCoreState(type).Buttons[0];

            Assert.Equal(buttons.OrderBy(b => b),
                GamepadButtonDescription.GetPressedButtons(mask, new List<GamepadButton>(), type).Select(d => d.Button).OrderBy(b => b));
        }

        // Merging states (several devices feeding one view): buttons add up, axes keep the value
        // farther from zero with its sign, triggers and feedback keep the larger value.
        [Fact]
        public void AddingAStateKeepsTheStrongerInputs()
        {
            GamepadState state = Pressed(GamepadButton.BUTTON_1);
            state.LeftStickX = 200;
            state.LeftTrigger = 10;
            GamepadState other = Pressed(GamepadButton.BUTTON_2);
            other.LeftStickX = -300;
            other.LeftTrigger = 5;
            other.RightMotor = 90;

            state.Add(other);

            Assert.Equal(new[] { GamepadButton.BUTTON_1, GamepadButton.BUTTON_2 }, state.PressedButtons.Select(b => b.Button));
            Assert.Equal(-300, state.LeftStickX);
            Assert.Equal(10, state.LeftTrigger);
            Assert.Equal(90, state.RightMotor);
        }
    }
}

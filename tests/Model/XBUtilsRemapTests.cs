using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Utils.XBUtilModel;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// The button a binding view's remap mark draws, in the order the view asks for it: from the
    /// binding's remap target, then named for the controller. (The key side of the mark reads the
    /// scan code table, which needs WPF, and is not run here.)
    /// </summary>
    public class XBUtilsRemapTests
    {
        [Fact]
        public void TheRemapMarkNamesTheTargetButtonAsTheControllerDoes()
        {
            var binding = new XBBinding(new MainXBBindingCollection(), GamepadButtonDescription.Button1, GamepadButtonDescription.Button12);
            GamepadButton? Drawn(ControllerType controllerType)
            {
                GamepadButton? gamepadButton = null;
                XBUtils.ExtractGamepadButton(binding.RemapedTo, ref gamepadButton);
                XBUtils.ExtractGamepadButton(controllerType, ref gamepadButton);
                return gamepadButton;
            }

            Assert.True(binding.GetIsRemapedOrUnmappedShouldBeShown(ControllerType.SonyDualshock4USB));
            // Button 12 is the touchpad click on a pad with a Sony touchpad, the capture button on a Switch pad.
            Assert.Equal(GamepadButton.BTN_TRACKPAD_1_CLICK, Drawn(ControllerType.SonyDualshock4USB));
            Assert.Equal(GamepadButton.BUTTON_12, Drawn(ControllerType.NintendoSwitchPro));

            // Switched off, the control is sent as no button.
            binding.RemapedTo = GamepadButtonDescription.Unmapped;
            Assert.True(binding.GetIsRemapedOrUnmappedShouldBeShown(ControllerType.SonyDualshock4USB));
            Assert.Null(Drawn(ControllerType.SonyDualshock4USB));
        }
    }
}

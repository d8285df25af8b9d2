using BelsaZo;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.MacroData;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// The service-side readings the model leans on: a controller's service code read back as its
    /// type, and a controller state written to the service's 128-byte block and read back.
    /// </summary>
    public class ServiceConversionTests
    {
        [Theory]
        [InlineData(ControllerType.Xbox360)]
        [InlineData(ControllerType.XboxOne)]
        [InlineData(ControllerType.SonyDualshock4USB)]
        [InlineData(ControllerType.SonyDualSenseBT)]
        [InlineData(ControllerType.NintendoSwitchPro)]
        [InlineData(ControllerType.Mouse)]
        [InlineData(ControllerType.Keyboard)]
        public void AServiceCodeReadsBackAsTheTypeItWasWrittenFor(ControllerType type)
        {
            uint code = type.ConvertEnumToPhysicalType();

            Assert.NotEqual(0u, code);
            Assert.Equal(type, ControllerType.Unknown.ConvertPhysicalTypeToEnum(code));
            // With no controller id the compiler's form reads the same; the receiver is not read.
            Assert.Equal(type, ControllerType.XboxOne.ConvertPhysicalTypeToEnum(code, 0UL));
        }

        [Fact]
        public void ACodeNoControllerHasReadsAsOutOfSupported()
        {
            Assert.Equal(ControllerType.OutOfSupported, ControllerType.Unknown.ConvertPhysicalTypeToEnum(0x7FFFFFFEu));
        }

        [Fact]
        public void AGamepadStateFillsTheCallersStructFromItsBlock()
        {
            var state = REWASD_CONTROLLER_STATE.CreateBlankInstance();
            state.Gamepad.LeftStickX = -1234;
            state.Gamepad.RightTrigger = 900;
            state.Gamepad.LeftMotor = 7;

            byte[] block = state.GetBytes(1u); // a gamepad code

            Assert.Equal(128, block.Length);
            var copy = REWASD_CONTROLLER_STATE.CreateBlankInstance();
            copy.FillWithBytes(block);
            Assert.Equal(-1234, copy.Gamepad.LeftStickX);
            Assert.Equal(900, copy.Gamepad.RightTrigger);
            Assert.Equal(7, copy.Gamepad.LeftMotor);
        }

        [Fact]
        public void AMouseCodeWritesTheMouseView()
        {
            var state = REWASD_CONTROLLER_STATE.CreateBlankInstance();
            state.Gamepad.LeftStickX = -1234;

            // The mouse codes (0x80000001, and 0x0FFFFFFE) write the mouse view, which is blank here.
            Assert.Equal(state.GetBytes(0x80000001u), state.GetBytes(0x0FFFFFFEu));
            var copy = REWASD_CONTROLLER_STATE.CreateBlankInstance();
            copy.FillWithBytes(state.GetBytes(0x80000001u));
            Assert.Equal(0, copy.Gamepad.LeftStickX);
        }
    }
}

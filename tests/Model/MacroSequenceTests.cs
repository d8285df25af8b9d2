using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using Xunit;

namespace Tests.Model
{
    /// <summary>
    /// Macro steps are built from gamepad inputs here: key steps, and the JSON form of a
    /// sequence (its controller button names a scan code type), need the scan code table, which
    /// draws its icons through WPF and so cannot be built on this host.
    /// </summary>
    public class MacroSequenceTests
    {
        private static MacroSequence Onetime() => new MacroSequence(GamepadButton.BUTTON_1, MacroSequenceType.Onetime, ActivatorType.Single);

        private static MacroGamepadBinding Button(GamepadButton button, MacroKeyType macroKeyType) =>
            new MacroGamepadBinding(GamepadButtonDescription.FindGamepadButtonDescriptionByGamepadButton(button), macroKeyType);

        [Fact]
        public void FixingAOnetimeSequenceReleasesWhatIsStillHeldLastPressedFirst()
        {
            var sequence = Onetime();
            sequence.Add(Button(GamepadButton.BUTTON_1, MacroKeyType.Down));
            sequence.Add(new MacroPause(100));
            sequence.Add(Button(GamepadButton.BUTTON_2, MacroKeyType.Down));
            sequence.Add(Button(GamepadButton.BUTTON_3, MacroKeyType.Down));
            sequence.Add(Button(GamepadButton.BUTTON_1, MacroKeyType.Up));
            // A single-down press stays held on purpose, and a release with no press before it
            // (another activator's press) is kept.
            sequence.Add(Button(GamepadButton.BUTTON_4, MacroKeyType.SingleDown));
            sequence.Add(Button(GamepadButton.BUTTON_5, MacroKeyType.Up));

            sequence.FixMacroSequenceKeys();

            Assert.Equal(9, sequence.Count);
            Assert.Equal(new[] { GamepadButton.BUTTON_3, GamepadButton.BUTTON_2 }, sequence.Skip(7).Cast<MacroGamepadBinding>().Select(m => m.GamepadButtonDescription.Button));
            Assert.All(sequence.Skip(7).Cast<MacroGamepadBinding>(), m => Assert.Equal(MacroKeyType.Up, m.MacroKeyType));

            // Fixing again adds nothing.
            sequence.FixMacroSequenceKeys();
            Assert.Equal(9, sequence.Count);
        }

        [Fact]
        public void FixingReleasesAHeldButtonOnTheGamepadItWasPressedOn()
        {
            var sequence = Onetime();
            var press = Button(GamepadButton.BUTTON_2, MacroKeyType.Down);
            press.GamepadIndex = 1;
            sequence.Add(press);

            sequence.FixMacroSequenceKeys();

            var release = Assert.IsType<MacroGamepadBinding>(sequence[1]);
            Assert.Equal((MacroKeyType.Up, (byte)1), (release.MacroKeyType, release.GamepadIndex));
        }

        [Fact]
        public void AHoldUntilReleaseSequenceKeepsItsPressesForTheButtonRelease()
        {
            var sequence = new MacroSequence(GamepadButton.BUTTON_1, MacroSequenceType.HoldUntilRelease, ActivatorType.Single);
            sequence.Add(Button(GamepadButton.BUTTON_2, MacroKeyType.Down));

            sequence.FixMacroSequenceKeys();

            Assert.Single(sequence);
        }

        [Fact]
        public void OnlySequencesThatDoSomethingAreValid()
        {
            var sequence = Onetime();
            Assert.False(sequence.IsMacroSequenceValid(false));
            sequence.Add(new MacroPause(50));
            sequence.Add(new MacroBreak());
            Assert.False(sequence.IsMacroSequenceValid(false));
            sequence.Add(new MacroRumble(200, 50, 50, 0, 0));
            Assert.True(sequence.IsMacroSequenceValid(false));
        }
    }
}

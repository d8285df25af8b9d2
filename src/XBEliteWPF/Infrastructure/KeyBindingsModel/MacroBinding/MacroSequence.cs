using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.JsonConverters;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    /// <summary>
    /// The ordered steps one activator of a controller button plays, with how they are played:
    /// once or while the button is held (MacroSequenceType), how often and how fast. Times are in
    /// milliseconds. The whole sequence is written to JSON through MacroSequenceConverter.
    /// </summary>
    [JsonConverter(typeof(MacroSequenceConverter))]
    public class MacroSequence : List<BaseMacro>
    {
        private int _keyDelay;

        /// <summary>
        /// The button or key whose activator owns this sequence.
        /// </summary>
        public AssociatedControllerButton ControllerButton { get; private set; }

        public ActivatorType ActivatorType { get; private set; }

        public MacroSequenceType MacroSequenceType { get; set; }

        /// <summary>
        /// How many times a one-time sequence plays; 1 plays it once.
        /// </summary>
        public int RepeatCount { get; set; } = 1;

        /// <summary>
        /// Wait between two repetitions.
        /// </summary>
        public int RepeatInterval { get; set; }

        public int TurboDelay { get; set; }

        /// <summary>
        /// Wait the compiler puts after each key or gamepad step of a one-time sequence.
        /// </summary>
        public int KeyDelay
        {
            get { return _keyDelay; }
            set { _keyDelay = value; }
        }

        /// <summary>
        /// Sets KeyDelay the way the loaders do, straight into the stored value.
        /// </summary>
        public int KeyDelaySilentChange
        {
            set { _keyDelay = value; }
        }

        /// <summary>
        /// Recording settings kept with the sequence: pauses shorter than the threshold are
        /// dropped, and the pause put between recorded items.
        /// </summary>
        public int MacroCleanThreshold { get; set; }

        public int MacroPauseBetweenItems { get; set; }

        public bool IsHoldUntilRelease => MacroSequenceType == MacroSequenceType.HoldUntilRelease;

        public bool IsOnetime => MacroSequenceType == MacroSequenceType.Onetime;

        public bool IsSingleActivator => ActivatorType == ActivatorType.Single;

        public bool IsGamepadStickBindingPresent => this.Any(macro => macro.IsGamepadStick);

        public MacroSequence(GamepadButton gamepadButton, MacroSequenceType macroSequenceType, ActivatorType activatorType)
            : this(new AssociatedControllerButton { GamepadButton = gamepadButton }, macroSequenceType, activatorType)
        {
        }

        public MacroSequence(AssociatedControllerButton controllerButton, MacroSequenceType macroSequenceType, ActivatorType activatorType)
        {
            ControllerButton = controllerButton;
            MacroSequenceType = macroSequenceType;
            ActivatorType = activatorType;
        }

        /// <summary>
        /// Pairs every key and gamepad button press with a release. In a one-time sequence each
        /// input still held at the end gets a release step appended, the last pressed released
        /// first, so the sequence never leaves an input down. A hold-until-release sequence is
        /// left as it is: its held inputs are released when the button is. Single-down presses
        /// stay held on purpose and releases without a press before them are kept, since another
        /// activator may have pressed that input.
        /// </summary>
        public void FixMacroSequenceKeys()
        {
            if (!IsOnetime)
            {
                return;
            }

            List<BaseMacroBinding> held = new List<BaseMacroBinding>();
            foreach (BaseMacro macro in this)
            {
                if (!macro.IsBinding)
                {
                    continue;
                }

                BaseMacroBinding binding = (BaseMacroBinding)macro;
                int heldIndex = held.FindIndex(item => IsSameInput(item, binding));
                if (binding.MacroKeyType == MacroKeyType.Down && heldIndex == -1)
                {
                    held.Add(binding);
                }
                else if (binding.MacroKeyType == MacroKeyType.Up && heldIndex != -1)
                {
                    held.RemoveAt(heldIndex);
                }
            }

            for (int i = held.Count - 1; i >= 0; i--)
            {
                BaseMacroBinding release = (BaseMacroBinding)held[i].Clone();
                release.MacroKeyType = MacroKeyType.Up;
                Add(release);
            }
        }

        private static bool IsSameInput(BaseMacroBinding first, BaseMacroBinding second)
        {
            if (first is MacroKeyBinding firstKey && second is MacroKeyBinding secondKey)
            {
                return firstKey.KeyScanCode == secondKey.KeyScanCode;
            }

            if (first is MacroGamepadBinding firstButton && second is MacroGamepadBinding secondButton)
            {
                return firstButton.GamepadButtonDescription?.Button == secondButton.GamepadButtonDescription?.Button;
            }

            return false;
        }

        /// <summary>
        /// A sequence is worth keeping when it does something: it holds at least one step that is
        /// neither a pause nor a break. An invalid sequence is reported to the trace unless
        /// isTraceInvalid is false.
        /// </summary>
        public bool IsMacroSequenceValid(bool isTraceInvalid = true)
        {
            bool isValid = this.Any(macro => !macro.IsPause && !macro.IsBreak);
            if (!isValid && isTraceInvalid)
            {
                Tracer.TraceWrite($"MacroSequence.IsMacroSequenceValid: {ActivatorType} sequence of {Count} steps has no action");
            }

            return isValid;
        }
    }
}

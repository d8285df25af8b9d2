/*
 * Abstract gamepad-button duration macro whose subclasses must also expose a PossibleButtons list;
 * both constructors just forward to BaseDurationGamepadButtonMacro.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public abstract class BaseDurationMultiGamepadButtonMacro : BaseDurationGamepadButtonMacro
    {
        /// <summary>
        /// Supplied by each subclass; nothing here checks GamepadButton against it.
        /// </summary>
        public abstract List<GamepadButton> PossibleButtons { get; }

        protected BaseDurationMultiGamepadButtonMacro()
        {
        }

        protected BaseDurationMultiGamepadButtonMacro(uint duration, GamepadButton gamepadButton, uint step = 10, uint minDuration = 10, uint maxDuration = UInt32.MaxValue) : base(duration, gamepadButton, step, minDuration, maxDuration)
        {
        }
    }
}

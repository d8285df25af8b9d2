using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    /// <summary>
    /// Moves a virtual stick axis in a macro. DeflectionPercentage is signed: a negative value
    /// moves toward the opposite direction of the axis. A Relative step adds to the stick's
    /// current position instead of setting it.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public class MacroGamepadStick : BaseMacroBinding
    {
        [JsonProperty("GamepadIndex")]
        public byte GamepadIndex { get; set; }

        [JsonProperty("GamepadButtonDescription")]
        public GamepadButtonDescription GamepadButtonDescription { get; set; }

        [JsonProperty("DeflectionPercentage")]
        public short DeflectionPercentage { get; set; }

        [JsonProperty("Relative")]
        public bool Relative { get; set; }

        public override MacroItemType MacroItemType { get { return MacroItemType.GamepadStickAxis; } }

        public MacroGamepadStick()
        {
        }

        /// <summary>
        /// Like MacroGamepadBinding, starts at gamepad 0 with full deflection.
        /// </summary>
        public MacroGamepadStick(GamepadButtonDescription gamepadButtonDescription, MacroKeyType macroType) : base(macroType)
        {
            GamepadIndex = 0;
            GamepadButtonDescription = gamepadButtonDescription;
            DeflectionPercentage = 100;
        }

        public override BaseMacro Clone()
        {
            return new MacroGamepadStick(GamepadButtonDescription, MacroKeyType)
            {
                GamepadIndex = GamepadIndex,
                DeflectionPercentage = DeflectionPercentage,
                Relative = Relative
            };
        }
    }
}

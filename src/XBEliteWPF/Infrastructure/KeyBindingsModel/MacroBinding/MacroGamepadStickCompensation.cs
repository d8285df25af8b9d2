using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    /// <summary>
    /// Collects the relative stick moves of a one-time macro, one signed percentage per axis, so
    /// the compiler can move the sticks back once the macro has run. A value of 0 means the axis
    /// needs no compensation.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public class MacroGamepadStickCompensation : BaseMacroBinding
    {
        [JsonProperty("GamepadIndex")]
        public byte GamepadIndex { get; set; }

        [JsonProperty("LeftStickX")]
        public short LeftStickX { get; set; }

        [JsonProperty("LeftStickY")]
        public short LeftStickY { get; set; }

        [JsonProperty("RightStickX")]
        public short RightStickX { get; set; }

        [JsonProperty("RightStickY")]
        public short RightStickY { get; set; }

        public override MacroItemType MacroItemType { get { return MacroItemType.GamepadStickAxis; } }

        public MacroGamepadStickCompensation()
        {
        }

        public MacroGamepadStickCompensation(MacroKeyType macroKeyType) : base(macroKeyType)
        {
        }

        public override BaseMacro Clone()
        {
            return new MacroGamepadStickCompensation(MacroKeyType)
            {
                GamepadIndex = GamepadIndex,
                LeftStickX = LeftStickX,
                LeftStickY = LeftStickY,
                RightStickX = RightStickX,
                RightStickY = RightStickY
            };
        }
    }
}

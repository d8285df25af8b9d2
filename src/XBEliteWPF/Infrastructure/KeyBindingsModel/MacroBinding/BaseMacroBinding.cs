using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    /// <summary>
    /// A macro step that acts on an input: MacroKeyType says whether it is pressed, released or
    /// pressed once. Key, gamepad button and stick steps derive from it.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public abstract class BaseMacroBinding : BaseMacro
    {
        [JsonProperty("MacroKeyType")]
        public MacroKeyType MacroKeyType { get; set; }

        /// <summary>
        /// The step seen as a gamepad button step, or null when it is another kind.
        /// </summary>
        [JsonIgnore]
        public MacroGamepadBinding GamepadBinding => this as MacroGamepadBinding;

        /// <summary>
        /// Leaves MacroKeyType at Down, its first value; the JSON reader fills it in afterwards.
        /// </summary>
        protected BaseMacroBinding()
        {
        }

        protected BaseMacroBinding(MacroKeyType macroKeyType)
        {
            MacroKeyType = macroKeyType;
        }
    }
}

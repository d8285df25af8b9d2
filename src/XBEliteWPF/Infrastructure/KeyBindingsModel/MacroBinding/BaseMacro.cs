/*
 * Root of every macro item: subclasses supply a MacroItemType and a Clone, and JSON handling goes
 * through BaseMacroJsonConverter. The Is* properties are plain runtime type tests, so a subclass
 * of, say, MacroKeyBinding also reports IsKeyBinding.
 */
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel.MacroBinding;
using Newtonsoft.Json;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    [JsonConverter(typeof(BaseMacroJsonConverter))]
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public abstract class BaseMacro
    {
        [JsonProperty("MacroItemType")]
        public abstract MacroItemType MacroItemType { get; }

        public abstract BaseMacro Clone();

        public bool IsBinding => IsKeyBinding || IsGamepadBinding;
        public bool IsKeyBinding => this is MacroKeyBinding;
        public bool IsGamepadBinding => this is MacroGamepadBinding;
        public bool IsGamepadStick => this is MacroGamepadStick;
        public bool IsGamepadStickCompensation => this is MacroGamepadStickCompensation;
        public bool IsTouchSwipe => this is MacroTouchSwipe;
        public bool IsTouchZoom => this is MacroTouchZoom;
        public bool IsPause => this is MacroPause;
        public bool IsBreak => this is MacroBreak;
        public bool IsRumble => this is MacroRumble;

        /// <summary>
        /// Private, yet marked with JsonProperty, so the runtime class name, such as MacroBreak, is
        /// marked to be written next to MacroItemType.
        /// </summary>
        [JsonProperty("DataType")]
        private string DataType { get { return GetType().Name; } }

        public BaseMacro()
        {
        }
    }
}

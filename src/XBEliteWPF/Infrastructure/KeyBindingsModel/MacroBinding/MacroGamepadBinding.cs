/*
 * Macro item naming a gamepad button by its GamepadButtonDescription, with a GamepadIndex and a
 * DeflectionPercentage; it reports MacroItemType.Gamepad and passes its MacroKeyType to
 * BaseMacroBinding.
 */
using reWASDCommon.Enums;
using Newtonsoft.Json;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public class MacroGamepadBinding : BaseMacroBinding
    {
        [JsonProperty("GamepadIndex")]
        public byte GamepadIndex { get; set; }

        [JsonProperty("DeflectionPercentage")]
        public short DeflectionPercentage { get; set; }

        public override MacroItemType MacroItemType { get { return MacroItemType.Gamepad; } }

        [JsonProperty("GamepadButtonDescription")]
        public GamepadButtonDescription GamepadButtonDescription { get; set; }

        /// <summary>
        /// Looked up from GamepadButtonDescription.Button on every read, not stored; a null
        /// description throws NullReferenceException here.
        /// </summary>
        public KeyScanCodeV2 KeyScanCode { get { return KeyScanCodeV2.FindKeyScanCodeByGamepadButton(GamepadButtonDescription.Button); } }

        /// <summary>
        /// Leaves GamepadIndex and DeflectionPercentage at 0, unlike the other constructor's
        /// deflection of 100.
        /// </summary>
        public MacroGamepadBinding()
        {
        }

        /// <summary>
        /// Starts every binding on gamepad index 0 at 100 percent deflection; callers change them
        /// afterwards.
        /// </summary>
        public MacroGamepadBinding(GamepadButtonDescription gamepadButtonDescription, MacroKeyType macroType) : base(macroType)
        {
            GamepadIndex = 0;
            GamepadButtonDescription = gamepadButtonDescription;
            DeflectionPercentage = 100;
        }

        /// <summary>
        /// Builds through the constructor, then copies GamepadIndex and DeflectionPercentage over
        /// their defaults of 0 and 100.
        /// </summary>
        public override BaseMacro Clone()
        {
            return new MacroGamepadBinding(GamepadButtonDescription, MacroKeyType)
            {
                GamepadIndex = GamepadIndex,
                DeflectionPercentage = DeflectionPercentage
            };
        }
    }
}

using Newtonsoft.Json;
using reWASDCommon.Enums;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    /// <summary>
    /// A keyboard or mouse key pressed or released in a macro.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public class MacroKeyBinding : BaseMacroBinding
    {
        [JsonProperty("KeyScanCode")]
        public KeyScanCodeV2 KeyScanCode { get; set; }

        public override MacroItemType MacroItemType { get { return MacroItemType.Key; } }

        public MacroKeyBinding()
        {
        }

        public MacroKeyBinding(KeyScanCodeV2 keyScanCode, MacroKeyType macroKeyType) : base(macroKeyType)
        {
            KeyScanCode = keyScanCode;
        }

        /// <summary>
        /// Takes the key by its index in the scan code table, as the config files store it; an
        /// index past the table gives NoMap.
        /// </summary>
        public MacroKeyBinding(ushort keyScanCodeIndex, MacroKeyType macroKeyType)
            : this(KeyScanCodeV2.GetKeyScanCodeByIndex(keyScanCodeIndex), macroKeyType)
        {
        }

        public override BaseMacro Clone()
        {
            return new MacroKeyBinding(KeyScanCode, MacroKeyType);
        }
    }
}

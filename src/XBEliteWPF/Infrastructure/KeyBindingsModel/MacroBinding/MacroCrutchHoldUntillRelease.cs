/*
 * Macro item holding a gamepad button description together with a key scan code, and reporting
 * MacroItemType.InvalidType rather than a type of its own.
 */
using reWASDCommon.Enums;
using Newtonsoft.Json;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public class MacroCrutchHoldUntillRelease : BaseMacro
    {
        [JsonProperty("GamepadButtonDescription")]
        public GamepadButtonDescription GamepadButtonDescription { get; set; }

        [JsonProperty("KeyScanCode")]
        public KeyScanCodeV2 KeyScanCode { get; set; }

        public MacroCrutchHoldUntillRelease()
        {
        }

        public MacroCrutchHoldUntillRelease(GamepadButtonDescription gbd, KeyScanCodeV2 ksc)
        {
            GamepadButtonDescription = gbd;
            KeyScanCode = ksc;
        }

        public override MacroItemType MacroItemType { get { return MacroItemType.InvalidType; } }

        /// <summary>
        /// Passes the current two values to the constructor; neither is cloned here, so any
        /// reference-type value ends up shared with the copy.
        /// </summary>
        public override BaseMacro Clone()
        {
            return new MacroCrutchHoldUntillRelease(GamepadButtonDescription, KeyScanCode);
        }
    }
}

/*
 * A macro step that only waits. It keeps a duration and its range settings, reports itself as a
 * pause, and copies those settings into a new pause when cloned.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    /// <summary>
    /// A wait between macro steps; Duration is in milliseconds.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public class MacroPause : BaseDurationMacro
    {
        public override MacroItemType MacroItemType { get { return MacroItemType.Pause; } }

        public MacroPause()
        {
        }

        public MacroPause(uint duration) : base(duration)
        {
        }

        public override BaseMacro Clone()
        {
            // Step and the duration range are not constructor arguments, so they are set after
            // construction.
            return new MacroPause(Duration) { Step = Step, MinDuration = MinDuration, MaxDuration = MaxDuration };
        }
    }
}

/*
 * Abstract base for macro steps with a timed length: Duration plus MinDuration, MaxDuration and
 * Step, each serialized under its own name.
 */
using System;
using Newtonsoft.Json;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public abstract class BaseDurationMacro : BaseMacro
    {
        [JsonProperty("Duration")]
        public uint Duration { get; set; }

        [JsonProperty("MinDuration")]
        public uint MinDuration { get; set; }

        [JsonProperty("MaxDuration")]
        public uint MaxDuration { get; set; }

        [JsonProperty("Step")]
        public uint Step { get; set; }


        public BaseDurationMacro()
        {
        }

        /// <summary>
        /// Stores all four as given; Duration is not checked against the bounds, so a duration of 5
        /// with the default minimum of 10 stays 5.
        /// </summary>
        public BaseDurationMacro(uint duration, uint step = 10, uint minDuration = 10, uint maxDuration = UInt32.MaxValue)
        {
            Duration = duration;
            MinDuration = minDuration;
            MaxDuration = maxDuration;
            Step = step;
        }
    }
}

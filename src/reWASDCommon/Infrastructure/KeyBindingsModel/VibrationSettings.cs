/*
 * Holds vibration options, serialized by Newtonsoft.Json in opt-in mode. Only fields that carry
 * JsonProperty are written, under the names given.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.KeyBindingsModel
{
    [JsonObject(MemberSerialization.OptIn)]
    public class VibrationSettings
    {
        [JsonProperty("Intensivity")]
        public ushort Intensivity = 100;
        [JsonProperty("TurnedOn")]
        public bool TurnedOn = true;
        [JsonProperty("InsteadOfMainLeft")]
        public bool InsteadOfMainLeft = false;
        [JsonProperty("InsteadOfMainRight")]
        public bool InsteadOfMainRight = false;
        [JsonProperty("InsteadOfTriggerLeft")]
        public bool InsteadOfTriggerLeft = false;
        [JsonProperty("InsteadOfTriggerRight")]
        public bool InsteadOfTriggerRight = false;

        /// <summary>
        /// True only when every field still has its initializer value. For example, Intensivity 99,
        /// or any one InsteadOf flag set to true, makes it false.
        /// </summary>
        public bool IsDefault()
        {
            return Intensivity == 100 && TurnedOn && !(InsteadOfMainLeft || InsteadOfMainRight || InsteadOfTriggerLeft || InsteadOfTriggerRight);
        }
    }
}

/*
 * A macro step that drives the controller's vibration. The four motor strengths are set by the
 * constructor or read from JSON. Clone rebuilds the step through that same constructor and then
 * copies the step and duration range settings.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding
{
    /// <summary>
    /// A vibration step: the main and trigger motors run at the given strengths (0 to 100) for
    /// Duration milliseconds.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptOut)]
    public class MacroRumble : BaseDurationMacro
    {
        [JsonProperty("MotorLeft")]
        public byte MotorLeft { get; set; }

        [JsonProperty("MotorRight")]
        public byte MotorRight { get; set; }

        [JsonProperty("TriggerLeft")]
        public byte TriggerLeft { get; set; }

        [JsonProperty("TriggerRight")]
        public byte TriggerRight { get; set; }

        public override MacroItemType MacroItemType { get { return MacroItemType.Rumble; } }

        public MacroRumble()
        {
        }

        /// <summary>
        /// The base constructor takes the duration first, then the four strengths are stored as
        /// given.
        /// </summary>
        public MacroRumble(uint duration, byte motorLeft, byte motorRight, byte triggerLeft, byte triggerRight) : base(duration)
        {
            MotorLeft = motorLeft;
            MotorRight = motorRight;
            TriggerLeft = triggerLeft;
            TriggerRight = triggerRight;
        }

        public override BaseMacro Clone()
        {
            // Step, MinDuration and MaxDuration are not constructor arguments, so they are
            // assigned after construction.
            return new MacroRumble(Duration, MotorLeft, MotorRight, TriggerLeft, TriggerRight)
            {
                Step = Step,
                MinDuration = MinDuration,
                MaxDuration = MaxDuration
            };
        }
    }
}

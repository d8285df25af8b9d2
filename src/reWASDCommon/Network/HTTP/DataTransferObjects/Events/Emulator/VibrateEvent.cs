/*
 * An emulator event of type Vibrate carrying four motor values, each a byte and so limited to 0 to
 * 255.
 */
using Newtonsoft.Json;
using XBEliteWPF.Events.SDL;
using XBEliteWPF.Events.Settings;
using XBEliteWPF.Macro.Events;
using XBEliteWPF.Managers.ConfigurationManager;
using XBEliteWPF.Models.Settings;
using XBEliteWPF.Services;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator
{
    [JsonObject(MemberSerialization.OptOut)]
    public class VibrateEvent : EmulatorEvent
    {
        public byte LeftMotor;
        public byte RightMotor;
        public byte LeftTriggerMotor;
        public byte RightTriggerMotor;

        /// <summary>
        /// Arguments map onto the fields in order: left and right main motors, then left and right
        /// trigger motors. All four share a type, so swapped arguments compile and silently swap
        /// motors.
        /// </summary>
        public VibrateEvent(byte leftMotor, byte rightMotor, byte leftTriggerMotor, byte rightTriggerMotor)
            : base(EmulatorEventType.Vibrate)
        {
            LeftMotor = leftMotor;
            RightMotor = rightMotor;
            LeftTriggerMotor = leftTriggerMotor;
            RightTriggerMotor = rightTriggerMotor;
        }
    }
}

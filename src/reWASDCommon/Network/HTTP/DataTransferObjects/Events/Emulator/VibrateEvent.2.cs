/*
 * An emulator event tagged EmulatorEventType.Vibrate with four motor strengths, two main motors
 * and two trigger motors, copied in argument order.
 */
using Newtonsoft.Json;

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
        /// Each value is a byte from 0 to 255, stored without scaling or range checks.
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

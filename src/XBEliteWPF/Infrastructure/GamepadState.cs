/*
 * A serializable snapshot of one controller's inputs and outputs (triggers, sticks, tilt, motion
 * deltas, touch points, orientation, rumble motors and LEDs), plus the list of pressed buttons.
 * GetFromCoreState fills the scalar fields from a core struct. GetCoreState builds such a struct
 * back and packs PressedButtons into a bit mask, and Add merges another snapshot into this one.
 * GetFromCoreState leaves PressedButtons untouched, so a caller who needs button state must set it
 * separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.MacroCompilers;

namespace XBEliteWPF.Infrastructure
{
    [JsonObject(MemberSerialization.OptOut)]
    public class GamepadState
    {
        /// <summary>
        /// Starts empty, so a new instance yields a zero button mask and Add can append to it at
        /// once.
        /// </summary>
        public List<GamepadButtonDescription> PressedButtons { get; set; } = new List<GamepadButtonDescription>();
        
        public ushort LeftTrigger { get; set; }
        public ushort RightTrigger { get; set; }
        public short LeftStickX { get; set; }
        public short LeftStickY { get; set; }
        public short RightStickX { get; set; }
        public short RightStickY { get; set; }
        public short TiltX { get; set; }
        public short TiltY { get; set; }
        public long GyroXDelta { get; set; }
        public long GyroYDelta { get; set; }
        public long GyroZDelta { get; set; }
        public long AccelXDelta { get; set; }
        public long AccelYDelta { get; set; }
        public long AccelZDelta { get; set; }
        public ushort LeftFingerX { get; set; }
        public ushort LeftFingerY { get; set; }
        public ushort RightFingerX { get; set; }
        public ushort RightFingerY { get; set; }
        public float QuaternionW { get; set; }
        public float QuaternionX { get; set; }
        public float QuaternionY { get; set; }
        public float QuaternionZ { get; set; }

        public byte LeftMotor { get; set; }
        public byte RightMotor { get; set; }
        public byte LeftTriggerMotor { get; set; }
        public byte RightTriggerMotor { get; set; }
        public byte RedLed { get; set; }
        public byte GreenLed { get; set; }
        public byte BlueLed { get; set; }
        public byte UserLeds { get; set; }

        /// <summary>
        /// Returns whichever argument is farther from zero, keeping its sign; on equal magnitudes
        /// it returns val2. Example: -300 and 200 give -300.
        /// </summary>
        private short GetMaxValue(short val1, short val2)
        {
            return Math.Abs(val1) > Math.Abs(val2) ? val1 : val2;
        }

        /// <summary>
        /// For unsigned values the magnitude is the value itself, so this is a plain maximum;
        /// Math.Abs works on the value widened to int.
        /// </summary>
        private ushort GetMaxValue(ushort val1, ushort val2)
        {
            return Math.Abs(val1) > Math.Abs(val2) ? val1 : val2;
        }

        /// <summary>
        /// Same rule for the 64-bit motion deltas; Math.Abs throws OverflowException for
        /// long.MinValue.
        /// </summary>
        private long GetMaxValue(long val1, long val2)
        {
            return Math.Abs(val1) > Math.Abs(val2) ? val1 : val2;
        }
        /// <summary>
        /// Merges value into this snapshot field by field. Buttons are appended with duplicates
        /// kept, triggers and unsigned fields take the larger value, and signed axes and deltas
        /// take the value of larger magnitude. The quaternion fields are not merged and keep this
        /// instance's values. Example: LeftStickX 1000 here and -2000 in value gives -2000.
        /// </summary>
        public void Add(GamepadState value)
        {
            PressedButtons.AddRange(value.PressedButtons);
            LeftTrigger = Math.Max(LeftTrigger, value.LeftTrigger);
            RightTrigger = Math.Max(RightTrigger, value.RightTrigger);
            LeftStickX = GetMaxValue(LeftStickX, value.LeftStickX);
            LeftStickY = GetMaxValue(LeftStickY, value.LeftStickY);
            RightStickX = GetMaxValue(RightStickX, value.RightStickX);
            RightStickY = GetMaxValue(RightStickY, value.RightStickY);
            TiltX = GetMaxValue(TiltX, value.TiltX);
            TiltY = GetMaxValue(TiltY, value.TiltY);
            GyroXDelta = GetMaxValue(GyroXDelta, value.GyroXDelta);
            GyroYDelta = GetMaxValue(GyroYDelta, value.GyroYDelta);
            GyroZDelta = GetMaxValue(GyroZDelta, value.GyroZDelta);
            AccelXDelta = GetMaxValue(AccelXDelta, value.AccelXDelta);
            AccelYDelta = GetMaxValue(AccelYDelta, value.AccelYDelta);
            AccelZDelta = GetMaxValue(AccelZDelta, value.AccelZDelta);
            LeftFingerX = GetMaxValue(LeftFingerX, value.LeftFingerX);
            LeftFingerY = GetMaxValue(LeftFingerY, value.LeftFingerY);
            RightFingerX = GetMaxValue(RightFingerX, value.RightFingerX);
            RightFingerY = GetMaxValue(RightFingerY, value.RightFingerY);
            // The byte arguments widen to short; both are non-negative, so the larger one wins and
            // always fits back into a byte.
            LeftMotor = (byte)GetMaxValue(LeftMotor, value.LeftMotor);
            RightMotor = (byte)GetMaxValue(RightMotor, value.RightMotor);
            LeftTriggerMotor = (byte)GetMaxValue(LeftTriggerMotor, value.LeftTriggerMotor);
            RightTriggerMotor = (byte)GetMaxValue(RightTriggerMotor, value.RightTriggerMotor);
            RedLed = (byte)GetMaxValue(RedLed, value.RedLed);
            GreenLed = (byte)GetMaxValue(GreenLed, value.GreenLed);
            BlueLed = (byte)GetMaxValue(BlueLed, value.BlueLed);
            UserLeds = (byte)GetMaxValue(UserLeds, value.UserLeds);
        }

        /// <summary>
        /// Copies every scalar field and reads the finger coordinates from the nested finger
        /// structs; ref passes the struct without copying it for the call. Button state in
        /// coreState is not read.
        /// </summary>
        public void GetFromCoreState(ref REWASD_CONTROLLER_STATE_Gamepad coreState)
        {
            LeftTrigger = coreState.LeftTrigger;
            RightTrigger = coreState.RightTrigger;
            LeftStickX = coreState.LeftStickX;
            LeftStickY = coreState.LeftStickY;
            RightStickX = coreState.RightStickX;
            RightStickY = coreState.RightStickY;
            TiltX = coreState.TiltX;
            TiltY = coreState.TiltY;
            GyroXDelta = coreState.GyroXDelta;
            GyroYDelta = coreState.GyroYDelta;
            GyroZDelta = coreState.GyroZDelta;
            AccelXDelta = coreState.AccelXDelta;
            AccelYDelta = coreState.AccelYDelta;
            AccelZDelta = coreState.AccelZDelta;
            LeftFingerX = coreState.LeftFinger.X;
            LeftFingerY = coreState.LeftFinger.Y;
            RightFingerX = coreState.RightFinger.X;
            RightFingerY = coreState.RightFinger.Y;
            QuaternionW = coreState.QuaternionW;
            QuaternionX = coreState.QuaternionX;
            QuaternionY = coreState.QuaternionY;
            QuaternionZ = coreState.QuaternionZ;
            LeftMotor = coreState.LeftMotor;
            RightMotor = coreState.RightMotor;
            LeftTriggerMotor = coreState.LeftTriggerMotor;
            RightTriggerMotor = coreState.RightTriggerMotor;
            RedLed = coreState.RedLed;
            GreenLed = coreState.GreenLed;
            BlueLed = coreState.BlueLed;
            UserLeds = coreState.UserLeds;
        }

        /// <summary>
        /// type is used only to map each pressed button to its bit index for that controller type.
        /// </summary>
        public REWASD_CONTROLLER_STATE_Gamepad GetCoreState(ControllerTypeEnum type)
        {
            REWASD_CONTROLLER_STATE_Gamepad coreState = new REWASD_CONTROLLER_STATE_Gamepad();
            coreState.LeftTrigger = LeftTrigger;
            coreState.RightTrigger = RightTrigger;
            coreState.LeftStickX = LeftStickX;
            coreState.LeftStickY = LeftStickY;
            coreState.RightStickX = RightStickX;
            coreState.RightStickY = RightStickY;
            coreState.TiltX = TiltX;
            coreState.TiltY = TiltY;
            coreState.GyroXDelta = GyroXDelta;
            coreState.GyroYDelta = GyroYDelta;
            coreState.GyroZDelta = GyroZDelta;
            coreState.AccelXDelta = AccelXDelta;
            coreState.AccelYDelta = AccelYDelta;
            coreState.AccelZDelta = AccelZDelta;
            coreState.QuaternionW = QuaternionW;
            coreState.QuaternionX = QuaternionX;
            coreState.QuaternionY = QuaternionY;
            coreState.QuaternionZ = QuaternionZ;
            // Each finger struct starts from CreateBlankInstance, so any field besides X and Y
            // keeps whatever value that method sets.
            REWASD_FINGER_DATA leftFinger = REWASD_FINGER_DATA.CreateBlankInstance();
            leftFinger.X = LeftFingerX;
            leftFinger.Y = LeftFingerY;
            coreState.LeftFinger = leftFinger;
            REWASD_FINGER_DATA rightFinger = REWASD_FINGER_DATA.CreateBlankInstance();
            rightFinger.X = RightFingerX;
            rightFinger.Y = RightFingerY;
            coreState.RightFinger = rightFinger;
            coreState.LeftMotor = LeftMotor;
            coreState.RightMotor = RightMotor;
            coreState.LeftTriggerMotor = LeftTriggerMotor;
            coreState.RightTriggerMotor = RightTriggerMotor;
            coreState.RedLed = RedLed;
            coreState.GreenLed = GreenLed;
            coreState.BlueLed = BlueLed;
            coreState.UserLeds = UserLeds;
            // Two 64-bit words are allocated, but the loop below sets bits only in the first;
            // Buttons[1] stays zero.
            coreState.Buttons = new ulong[2];
            foreach (GamepadButtonDescription button in PressedButtons)
            {
                // A physical controller's state: no tilt direction, hardware buttons only.
                int buttonIndex =
                    MacroCompiler.GetGamepadButtonIndex(button.Button, type, false, true);
                // Each pressed button ORs in one bit at its index, so a repeated button sets the
                // same bit again without harm; e.g. index 3 sets 0x8.
                coreState.Buttons[0] |= ((ulong)1) << buttonIndex;
            }

            return coreState;
        }
    }
}

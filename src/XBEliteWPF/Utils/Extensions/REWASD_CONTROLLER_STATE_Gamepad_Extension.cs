/*
 * Copies a full gamepad state, field by field, from one struct into another: buttons, triggers,
 * sticks, tilt, motion deltas, quaternion, touch, rumble, lights and pressure values. Both
 * parameters are passed by ref, so the target is written in place and neither struct is copied at
 * the call.
 */
using BelsaZo;

namespace XBEliteWPF.Utils.Extensions
{
	public static class REWASD_CONTROLLER_STATE_Gamepad_Extension
	{
		/// <summary>
		/// Only the fields named below are assigned; a field added to the struct later but not
		/// listed here keeps whatever value result already held.
		/// </summary>
		public static void CopyTo(this ref REWASD_CONTROLLER_STATE_Gamepad instance, ref REWASD_CONTROLLER_STATE_Gamepad result)
		{
			result.Buttons = instance.Buttons;
			result.LeftTrigger = instance.LeftTrigger;
			result.RightTrigger = instance.RightTrigger;
			result.LeftStickX = instance.LeftStickX;
			result.LeftStickY = instance.LeftStickY;
			result.RightStickX = instance.RightStickX;
			result.RightStickY = instance.RightStickY;
			result.TiltX = instance.TiltX;
			result.TiltY = instance.TiltY;
			result.GyroXDelta = instance.GyroXDelta;
			result.GyroYDelta = instance.GyroYDelta;
			result.GyroZDelta = instance.GyroZDelta;
			result.AccelXDelta = instance.AccelXDelta;
			result.AccelYDelta = instance.AccelYDelta;
			result.AccelZDelta = instance.AccelZDelta;
			result.QuaternionW = instance.QuaternionW;
			result.QuaternionX = instance.QuaternionX;
			result.QuaternionY = instance.QuaternionY;
			result.QuaternionZ = instance.QuaternionZ;
			result.LeftFinger = instance.LeftFinger;
			result.RightFinger = instance.RightFinger;
			// Rumble and LED values are copied along with the input values, so the target also
			// takes on the source's output settings.
			result.LeftMotor = instance.LeftMotor;
			result.RightMotor = instance.RightMotor;
			result.LeftTriggerMotor = instance.LeftTriggerMotor;
			result.RightTriggerMotor = instance.RightTriggerMotor;
			result.RedLed = instance.RedLed;
			result.GreenLed = instance.GreenLed;
			result.BlueLed = instance.BlueLed;
			result.UserLeds = instance.UserLeds;
			// The pressure values are copied unconditionally, even for states whose controller has
			// no pressure data.
			result.DS3PressureCross = instance.DS3PressureCross;
			result.DS3PressureCircle = instance.DS3PressureCircle;
			result.DS3PressureSquare = instance.DS3PressureSquare;
			result.DS3PressureTriangle = instance.DS3PressureTriangle;
			result.DS3PressureL1 = instance.DS3PressureL1;
			result.DS3PressureR1 = instance.DS3PressureR1;
			result.DS3PressureDpadUp = instance.DS3PressureDpadUp;
			result.DS3PressureDpadDown = instance.DS3PressureDpadDown;
			result.DS3PressureDpadLeft = instance.DS3PressureDpadLeft;
			result.DS3PressureDpadRight = instance.DS3PressureDpadRight;
		}
	}
}

/*
 * Registers the virtual global analog buttons for the gamepad's motion sensor and its two sticks
 * in one shared VirtualGlobalButtons set. Both helpers pass a running button index and the set by
 * reference into InitVirtualGlobalButton, one button at a time, so each call sees whatever the
 * previous one left. The gyro/tilt helper registers one of two fixed lists chosen by tiltMode, and
 * the stick helper registers a fixed 46-button list. Each helper returns false at the first call
 * that fails and true only when every call in its list succeeds. Callers can chain them by passing
 * the same index and set.
 */
namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
		/// <summary>
		/// Registers either the 19 tilt buttons or the 29 gyro buttons for the controllers selected
		/// by controllerIndexBitmask, which is passed unchanged to every call. Both
		/// currentVirtualGlobalButtonIndex and virtualGlobalButtons are ref parameters, so any
		/// change the callee makes to them reaches the caller, even if VirtualGlobalButtons is a
		/// value type. tiltMode defaults to false, so a caller that omits it gets the gyro list. On
		/// failure the method returns false at once. Buttons already registered and the index as
		/// last updated are left in place, because nothing here rolls them back.
		/// </summary>
		private static bool InitGamepadGyroTiltZonesAndDirectionsVirtualGlobalButtons(ref uint currentVirtualGlobalButtonIndex,
			ref VirtualGlobalButtons virtualGlobalButtons,
			ushort controllerIndexBitmask,
			bool tiltMode = false)
		{
			// Tilt list order: the four plain directions first, then the High, Med and Low zones,
			// each followed by its own Up, Down, Left and Right variants, for 4 + 3 × 5 = 19
			// calls.
			if (tiltMode)
			{
				// Each call receives the index as the previous call left it, so the order of these
				// calls decides the sequence in which buttons meet the counter. Inserting,
				// removing or reordering one changes what every later call receives.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltUp)) return false;

				// Every check returns false on the first failure and skips the rest. For example,
				// if the third call fails, only the first two have run, and the caller gets false
				// with their effects kept.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltDown)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltLeft)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltRight)) return false;
				// The High zone group begins here: the zone button itself and then its four
				// directional variants, in the same Up, Down, Left, Right order as the plain
				// directions.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltHigh)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltHighUp)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltHighDown)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltHighLeft)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltHighRight)) return false;
				// The Med zone group repeats the High group's pattern, with the zone first and
				// then its four directions.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltMed)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltMedUp)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltMedDown)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltMedLeft)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltMedRight)) return false;
				// The Low zone group closes the tilt list. After its last direction the tilt
				// branch has made 19 calls and falls through to the final return.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltLow)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltLowUp)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltLowDown)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltLowLeft)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.TiltLowRight)) return false;
			}
			else
			{
				// Gyro list order: the three magnitude zones Low, Med and High with no axis, then
				// a block per axis. Unlike the tilt list, there are no diagonal or
				// combined-direction buttons here, only per-axis signs.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroLow)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroMed)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroHigh)) return false;
				// X axis block: the plain plus/minus pair first, then the plus side for Low, Med
				// and High, then the minus side for Low, Med and High. That makes eight calls, and
				// the Y and Z blocks follow the same layout.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroXPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroXMinus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroLowXPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroMedXPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroHighXPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroLowXMinus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroMedXMinus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroHighXMinus)) return false;
				// The Y axis block mirrors the X block's layout exactly, pair first and then the
				// zone variants for each sign.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroYPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroYMinus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroLowYPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroMedYPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroHighYPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroLowYMinus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroMedYMinus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroHighYMinus)) return false;
				// The Z axis block again uses the same eight-call layout as X and Y.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroZPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroZMinus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroLowZPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroMedZPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroHighZPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroLowZMinus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroMedZMinus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroHighZMinus)) return false;
				// A combined YZ plus/minus pair ends the gyro list, with no zone variants. That
				// brings the branch to 3 + 3 × 8 + 2 = 29 calls.
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroYZPlus)) return false;
				if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
					VirtualGlobalAnalogButtonEnum.GyroYZMinus)) return false;
			}

			// True is reached only when every call in the chosen branch has succeeded. The ref
			// index then holds whatever the last call left, ready for the next registration step.
			return true;
		}

		/// <summary>
		/// Registers 46 stick buttons, 23 for the left stick and then 23 for the right, with
		/// controllerIndexBitmask passed unchanged to each call. It uses the same ref index and ref
		/// set contract as the gyro/tilt helper. It returns false at the first failed call, keeping
		/// earlier registrations, and true only when all 46 succeed.
		/// </summary>
		private static bool InitGamepadSticksZonesAndDirectionsVirtualGlobalButtons(ref uint currentVirtualGlobalButtonIndex,
			ref VirtualGlobalButtons virtualGlobalButtons,
			ushort controllerIndexBitmask)
		{
			// Per-stick order: four cardinal directions, four diagonals, then the High, Med and
			// Low zones, each a zone button followed by its four cardinal variants, giving 4 + 4 +
			// 3 × 5 = 23 calls.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickUp)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickDown)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickRight)) return false;
			// The diagonals are registered only at this plain level, since the zone groups further
			// down carry cardinal directions alone.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickUpLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickDownLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickUpRight)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickDownRight)) return false;
			// Left stick High zone: the zone button first, then Up, Down, Left and Right, matching
			// the layout used for the tilt zones.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickHigh)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickHighUp)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickHighDown)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickHighLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickHighRight)) return false;
			// The Med zone follows the same five-call pattern as High.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickMed)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickMedUp)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickMedDown)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickMedLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickMedRight)) return false;
			// The Low zone is the last left stick group. The left stick's 23 calls end after
			// LeftStickLowRight.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickLow)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickLowUp)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickLowDown)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickLowLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.LeftStickLowRight)) return false;
			// The right stick list mirrors the left stick's 23-call order one for one. Because the
			// index carries over from the left stick's last call, changing how many left stick
			// buttons are registered shifts what every right stick call receives.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickUp)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickDown)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickRight)) return false;
			// The right stick diagonals, like the left stick's, appear only at this plain level
			// and not inside the zone groups.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickUpLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickDownLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickUpRight)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickDownRight)) return false;
			// Right stick zone groups begin here, High first, each with the zone button followed
			// by its four cardinal variants.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickHigh)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickHighUp)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickHighDown)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickHighLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickHighRight)) return false;
			// The right stick Med zone keeps the same five-call layout.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickMed)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickMedUp)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickMedDown)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickMedLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickMedRight)) return false;
			// The right stick Low zone is the final group of the 46-call list.
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickLow)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickLowUp)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickLowDown)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickLowLeft)) return false;
			if (!virtualGlobalButtons.InitVirtualGlobalButton(ref currentVirtualGlobalButtonIndex, controllerIndexBitmask,
				VirtualGlobalAnalogButtonEnum.RightStickLowRight)) return false;
			// True is reached only after all 46 stick registrations have succeeded. The ref index
			// is left as the last call set it, so a further registration step can continue from
			// it.
			return true;
		}
	}
}

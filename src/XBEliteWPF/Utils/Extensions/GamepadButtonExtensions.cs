/*
 * Sorts GamepadButton values into input families and maps between them. The families are face
 * buttons, d-pad, three sticks, the mouse stick and scroll, gyro tilt and lean, virtual touchpad
 * gestures, two physical trackpads, triggers, paddles and pressure zones. Leaf predicates compare
 * against fixed enum members, and wider predicates OR them together, so a member added to a leaf
 * is picked up by every family built on it. Capability checks such as IsShiftModifierable combine
 * these families with negation to decide which mapping options a button gets. A few converters
 * turn a button into a zone level, a related button, a category or a direction. Every member is a
 * stateless static method, so call order never matters.
 */
using reWASDCommon.Enums;
using Direction = reWASDCommon.Infrastructure.Enums.Direction;

namespace XBEliteWPF.Utils.Extensions
{
	/// <summary>
	/// None of these extensions throws for values outside the members they list; they return false
	/// or a fixed fallback such as Zone.High, BTN_CONNECT, GamepadButtonCategory.None or null.
	/// </summary>
	public static class GamepadButtonExtensions
	{
		/// <summary>
		/// False only for the three marker members; every other value is true, including values
		/// that match no named member.
		/// </summary>
		public static bool IsRealButton(this GamepadButton gb)
		{
			return gb != GamepadButton.BTN_EMPTY && gb != GamepadButton.BTN_LAST_ITEM && gb != GamepadButton.BTN_NOT_SELECTED;
		}

		/// <summary>
		/// Only the four plain d-pad directions; the d-pad pressure zones such as BTN_DPAD_UP_LOW
		/// are matched by IsDPADZone instead.
		/// </summary>
		public static bool IsDPAD(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_DPAD_LEFT || gb == GamepadButton.BTN_DPAD_UP || gb == GamepadButton.BTN_DPAD_RIGHT || gb == GamepadButton.BTN_DPAD_DOWN)
				return true;
			return false;
		}

		/// <summary>
		/// BUTTON_1 to BUTTON_4; GetZone maps them in that order to the cross, circle, square and
		/// triangle zone members.
		/// </summary>
		public static bool IsDiamond(this GamepadButton gb)
		{
			if (gb == GamepadButton.BUTTON_1 || gb == GamepadButton.BUTTON_2 || gb == GamepadButton.BUTTON_3 || gb == GamepadButton.BUTTON_4)
				return true;
			return false;
		}

		/// <summary>
		/// True for the four mouse directions and all fifteen mouse zones (three plain levels plus
		/// twelve directional ones); scroll is kept apart in IsMouseScroll.
		/// </summary>
		public static bool IsMouseStick(this GamepadButton gb)
		{
			return gb.IsMouseDirection() || gb.IsMouseZone();
		}

		/// <summary>
		/// The analog mouse inputs: the same directions and zones as IsMouseStick.
		/// </summary>
		public static bool IsAnyMouseAnalog(this GamepadButton gb)
		{
			return gb.IsMouseStick();
		}

		/// <summary>
		/// IsMouseStick does not include scroll, so checks that must exclude both test them
		/// separately, as IsGamepadMappingAvailiable does.
		/// </summary>
		public static bool IsMouseScroll(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_MOUSE_SCROLL_UP || gb == GamepadButton.BTN_MOUSE_SCROLL_DOWN || gb == GamepadButton.BTN_MOUSE_SCROLL_LEFT || gb == GamepadButton.BTN_MOUSE_SCROLL_RIGHT;
		}

		/// <summary>
		/// Covers the eight left-stick directions (four cardinal, four diagonal) and all fifteen
		/// left-stick zones; the stick click BUTTON_9 is not part of it.
		/// </summary>
		public static bool IsLeftStick(this GamepadButton gb)
		{
			return gb.IsLeftStickDirection() || gb.IsLeftStickZone();
		}

		/// <summary>
		/// Same shape as IsLeftStick for the right stick; the click BUTTON_10 is left out.
		/// </summary>
		public static bool IsRightStick(this GamepadButton gb)
		{
			return gb.IsRightStickDirection() || gb.IsRightStickZone();
		}

		/// <summary>
		/// Same shape again for the BTN_THUMBSTICK_3 family, which all the Additional methods refer
		/// to.
		/// </summary>
		public static bool IsAdditionalStick(this GamepadButton gb)
		{
			return gb.IsAdditionalStickDirection() || gb.IsAdditionalStickZone();
		}

		/// <summary>
		/// All eight BTN_THUMBSTICK_3 directions, diagonals included; Is3StickDirection is the
		/// cardinal-only subset.
		/// </summary>
		public static bool IsAdditionalStickDirection(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_THUMBSTICK_3_LEFT || gb == GamepadButton.BTN_THUMBSTICK_3_UP ||
				gb == GamepadButton.BTN_THUMBSTICK_3_DOWN || gb == GamepadButton.BTN_THUMBSTICK_3_RIGHT ||
				gb == GamepadButton.BTN_THUMBSTICK_3_UP_LEFT || gb == GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT ||
				gb == GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT || gb == GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT)
				return true;
			return false;
		}

		/// <summary>
		/// Three plain levels plus twelve directional zones; IsAnyNonDirectionalZone subtracts the
		/// directional part to isolate the three plain levels.
		/// </summary>
		public static bool IsAdditionalStickZone(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_THUMBSTICK_3_LOW || gb == GamepadButton.BTN_THUMBSTICK_3_MED ||
				gb == GamepadButton.BTN_THUMBSTICK_3_HIGH || gb.IsAdditionalStickZoneDirectional());
		}

		/// <summary>
		/// Built from one helper per direction so that the IsAny...DirectionalZone aggregators, and
		/// through them GetDirection, can tell the four directions apart.
		/// </summary>
		public static bool IsAdditionalStickZoneDirectional(this GamepadButton gb)
		{
			return gb.IsAdditionalStickZoneDirectionalLeft() || gb.IsAdditionalStickZoneDirectionalUp() ||
				gb.IsAdditionalStickZoneDirectionalRight() || gb.IsAdditionalStickZoneDirectionalDown();
		}

		/// <summary>
		/// Each of these four helpers matches the LOW, MED and HIGH zone of one direction; up,
		/// right and down below follow the same pattern.
		/// </summary>
		public static bool IsAdditionalStickZoneDirectionalLeft(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT || gb == GamepadButton.BTN_THUMBSTICK_3_MED_LEFT ||
				gb == GamepadButton.BTN_THUMBSTICK_3_HIGH_LEFT;
		}

		public static bool IsAdditionalStickZoneDirectionalUp(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_THUMBSTICK_3_LOW_UP || gb == GamepadButton.BTN_THUMBSTICK_3_MED_UP ||
				gb == GamepadButton.BTN_THUMBSTICK_3_HIGH_UP;
		}

		public static bool IsAdditionalStickZoneDirectionalRight(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT || gb == GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT ||
				gb == GamepadButton.BTN_THUMBSTICK_3_HIGH_RIGHT;
		}

		public static bool IsAdditionalStickZoneDirectionalDown(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN || gb == GamepadButton.BTN_THUMBSTICK_3_MED_DOWN ||
				gb == GamepadButton.BTN_THUMBSTICK_3_HIGH_DOWN;
		}

		/// <summary>
		/// Cardinal mouse directions only; there are no mouse diagonals. IsAnalog counts these as
		/// analog but not the mouse zones.
		/// </summary>
		public static bool IsMouseDirection(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_MOUSE_LEFT || gb == GamepadButton.BTN_MOUSE_UP ||
				gb == GamepadButton.BTN_MOUSE_DOWN || gb == GamepadButton.BTN_MOUSE_RIGHT;
		}

		/// <summary>
		/// Widest gyro check: four tilt directions, two lean directions and every gyro zone, lean
		/// zones included through IsGyroTiltZoneDirectional.
		/// </summary>
		public static bool IsGyroTilt(this GamepadButton gb)
		{
			return gb.IsGyroTiltDirection() || gb.IsGyroLean() || gb.IsGyroTiltZone();
		}

		/// <summary>
		/// Tilt and lean directions without any zone, so callers that exclude only this, such as
		/// IsGamepadMappingAvailiable, still allow gyro zones.
		/// </summary>
		public static bool IsAnyGyroTiltDirection(this GamepadButton gb)
		{
			return gb.IsGyroTiltDirection() || gb.IsGyroLean();
		}

		/// <summary>
		/// Cardinal tilt directions only; the lean directions are matched by IsGyroLean.
		/// </summary>
		public static bool IsGyroTiltDirection(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_GYRO_TILT_LEFT || gb == GamepadButton.BTN_GYRO_TILT_UP ||
				gb == GamepadButton.BTN_GYRO_TILT_DOWN || gb == GamepadButton.BTN_GYRO_TILT_RIGHT;
		}

		/// <summary>
		/// GetGamepadButtonCategory files these two with the tilt directions under
		/// GyroTiltDirection.
		/// </summary>
		public static bool IsGyroLean(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_GYRO_TILT_LEAN_LEFT || gb == GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT;
		}

		/// <summary>
		/// Left and right tilt plus both leans; up and down tilt are excluded, so BTN_GYRO_TILT_UP
		/// gives false and BTN_GYRO_TILT_LEAN_RIGHT gives true.
		/// </summary>
		public static bool IsGyroYZDirection(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_GYRO_TILT_LEFT || gb == GamepadButton.BTN_GYRO_TILT_RIGHT
				|| gb == GamepadButton.BTN_GYRO_TILT_LEAN_LEFT || gb == GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT;
		}

		/// <summary>
		/// Six values, three levels per lean side; IsGyroTiltZone counts these too through
		/// IsGyroTiltZoneDirectional.
		/// </summary>
		public static bool IsGyroLeanZone(this GamepadButton gb)
		{
			return gb.IsGyroTiltLeanZoneDirectionalLeft() || gb.IsGyroTiltLeanZoneDirectionalRight();
		}

		/// <summary>
		/// A lean zone also counts as a gyro tilt zone here, because the directional part includes
		/// the lean helpers.
		/// </summary>
		public static bool IsGyroTiltZone(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_GYRO_TILT_LOW || gb == GamepadButton.BTN_GYRO_TILT_MED ||
				gb == GamepadButton.BTN_GYRO_TILT_HIGH || gb.IsGyroTiltZoneDirectional());
		}

		/// <summary>
		/// Six helpers covering four tilt directions and two lean sides, eighteen members in all;
		/// unlike the stick and mouse versions, this one includes lean.
		/// </summary>
		public static bool IsGyroTiltZoneDirectional(this GamepadButton gb)
		{
			return gb.IsGyroTiltZoneDirectionalLeft() || gb.IsGyroTiltLeanZoneDirectionalLeft() ||
				gb.IsGyroTiltZoneDirectionalUp() || gb.IsGyroTiltZoneDirectionalRight() ||
				gb.IsGyroTiltLeanZoneDirectionalRight() || gb.IsGyroTiltZoneDirectionalDown();
		}

		/// <summary>
		/// Lean zones are matched by separate helpers so that GetDirection can report LeanLeft and
		/// LeanRight instead of Left and Right.
		/// </summary>
		public static bool IsGyroTiltZoneDirectionalLeft(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_GYRO_TILT_LOW_LEFT || gb == GamepadButton.BTN_GYRO_TILT_MED_LEFT ||
				gb == GamepadButton.BTN_GYRO_TILT_HIGH_LEFT;
		}

		/// <summary>
		/// Not part of IsAnyLeftDirectionalZone, which is how GetDirection reaches its LeanLeft
		/// branch for these values.
		/// </summary>
		public static bool IsGyroTiltLeanZoneDirectionalLeft(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT || gb == GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT ||
				gb == GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_LEFT;
		}

		/// <summary>
		/// Same LOW, MED and HIGH pattern as the left helper above.
		/// </summary>
		public static bool IsGyroTiltZoneDirectionalUp(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_GYRO_TILT_LOW_UP || gb == GamepadButton.BTN_GYRO_TILT_MED_UP ||
				gb == GamepadButton.BTN_GYRO_TILT_HIGH_UP;
		}

		public static bool IsGyroTiltZoneDirectionalRight(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_GYRO_TILT_LOW_RIGHT || gb == GamepadButton.BTN_GYRO_TILT_MED_RIGHT ||
				gb == GamepadButton.BTN_GYRO_TILT_HIGH_RIGHT;
		}

		/// <summary>
		/// Mirror of the lean-left helper; GetDirection reaches its LeanRight branch through
		/// IsAnyLeanRightDirectionalZone.
		/// </summary>
		public static bool IsGyroTiltLeanZoneDirectionalRight(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT || gb == GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT ||
				gb == GamepadButton.BTN_GYRO_TILT_LEAN_HIGH_RIGHT;
		}

		public static bool IsGyroTiltZoneDirectionalDown(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_GYRO_TILT_LOW_DOWN || gb == GamepadButton.BTN_GYRO_TILT_MED_DOWN ||
				gb == GamepadButton.BTN_GYRO_TILT_HIGH_DOWN;
		}

		/// <summary>
		/// Eight left-stick directions; RevertStickAxis uses this as its guard, though it flips
		/// only the four cardinal ones.
		/// </summary>
		public static bool IsLeftStickDirection(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_UP ||
				gb == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN || gb == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT
				|| gb == GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT
				|| gb == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT);
		}

		/// <summary>
		/// Horizontal cardinals only; a diagonal such as BTN_LEFT_THUMBSTICK_UP_LEFT gives false
		/// here and in the Y-axis check below.
		/// </summary>
		public static bool IsLeftStickDirectionXAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT);
		}

		public static bool IsLeftStickDirectionYAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_LEFT_THUMBSTICK_UP || gb == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN);
		}

		/// <summary>
		/// Right-stick counterpart of IsLeftStickDirection, also eight values with diagonals.
		/// </summary>
		public static bool IsRightStickDirection(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_UP ||
				gb == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT
				|| gb == GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT
				|| gb == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT);
		}

		/// <summary>
		/// Cardinal-only subset of IsAdditionalStickDirection: BTN_THUMBSTICK_3_UP_LEFT passes that
		/// method but fails this one.
		/// </summary>
		public static bool Is3StickDirection(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_THUMBSTICK_3_LEFT || gb == GamepadButton.BTN_THUMBSTICK_3_UP ||
				gb == GamepadButton.BTN_THUMBSTICK_3_DOWN || gb == GamepadButton.BTN_THUMBSTICK_3_RIGHT);
		}

		/// <summary>
		/// The per-stick axis helpers for all three sticks test cardinal members only.
		/// </summary>
		public static bool IsRightStickDirectionXAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT);
		}

		public static bool IsRightStickDirectionYAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_RIGHT_THUMBSTICK_UP || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN);
		}

		/// <summary>
		/// Horizontal pair of the third stick; IsAnyXStickDirection includes it alongside the two
		/// main sticks.
		/// </summary>
		public static bool IsAdditionalStickDirectionXAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_THUMBSTICK_3_LEFT || gb == GamepadButton.BTN_THUMBSTICK_3_RIGHT);
		}

		public static bool IsAdditionalStickDirectionYAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_THUMBSTICK_3_UP || gb == GamepadButton.BTN_THUMBSTICK_3_DOWN);
		}

		/// <summary>
		/// Three plain levels plus twelve directional mouse zones, fifteen values in all.
		/// </summary>
		public static bool IsMouseZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_MOUSE_LOW || gb == GamepadButton.BTN_MOUSE_MED ||
				gb == GamepadButton.BTN_MOUSE_HIGH || gb.IsMouseZoneDirectional();
		}

		/// <summary>
		/// Each of the four helpers adds its LOW, MED and HIGH members.
		/// </summary>
		public static bool IsMouseZoneDirectional(this GamepadButton gb)
		{
			return gb.IsMouseZoneDirectionalLeft() || gb.IsMouseZoneDirectionalUp() ||
				gb.IsMouseZoneDirectionalRight() || gb.IsMouseZoneDirectionalDown();
		}

		/// <summary>
		/// The mouse helpers follow the stick pattern and feed the same IsAny...DirectionalZone
		/// aggregators used by GetDirection.
		/// </summary>
		public static bool IsMouseZoneDirectionalLeft(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_MOUSE_LOW_LEFT || gb == GamepadButton.BTN_MOUSE_MED_LEFT ||
				gb == GamepadButton.BTN_MOUSE_HIGH_LEFT;
		}

		public static bool IsMouseZoneDirectionalUp(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_MOUSE_LOW_UP || gb == GamepadButton.BTN_MOUSE_MED_UP ||
				gb == GamepadButton.BTN_MOUSE_HIGH_UP;
		}

		public static bool IsMouseZoneDirectionalRight(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_MOUSE_LOW_RIGHT || gb == GamepadButton.BTN_MOUSE_MED_RIGHT ||
				gb == GamepadButton.BTN_MOUSE_HIGH_RIGHT;
		}

		public static bool IsMouseZoneDirectionalDown(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_MOUSE_LOW_DOWN || gb == GamepadButton.BTN_MOUSE_MED_DOWN ||
				gb == GamepadButton.BTN_MOUSE_HIGH_DOWN;
		}

		/// <summary>
		/// Fifteen values: BTN_LEFT_THUMBSTICK_LOW, MED and HIGH plus four directions times three
		/// levels.
		/// </summary>
		public static bool IsLeftStickZone(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_LEFT_THUMBSTICK_LOW || gb == GamepadButton.BTN_LEFT_THUMBSTICK_MED ||
				gb == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH || gb.IsLeftStickZoneDirectional());
		}

		/// <summary>
		/// The union of the four per-direction helpers below, twelve values.
		/// </summary>
		public static bool IsLeftStickZoneDirectional(this GamepadButton gb)
		{
			return gb.IsLeftStickZoneDirectionalLeft() || gb.IsLeftStickZoneDirectionalUp() ||
				gb.IsLeftStickZoneDirectionalRight() || gb.IsLeftStickZoneDirectionalDown();
		}

		public static bool IsLeftStickZoneDirectionalLeft(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT ||
				gb == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT;
		}

		public static bool IsLeftStickZoneDirectionalUp(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP || gb == GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP ||
				gb == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP;
		}

		public static bool IsLeftStickZoneDirectionalRight(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT ||
				gb == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT;
		}

		public static bool IsLeftStickZoneDirectionalDown(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN || gb == GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN ||
				gb == GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN;
		}

		/// <summary>
		/// Right-stick counterpart of IsLeftStickZone, also fifteen values.
		/// </summary>
		public static bool IsRightStickZone(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_MED ||
				gb == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH || gb.IsRightStickZoneDirectional());
		}

		/// <summary>
		/// The union of the four right-stick per-direction helpers, twelve values.
		/// </summary>
		public static bool IsRightStickZoneDirectional(this GamepadButton gb)
		{
			return gb.IsRightStickZoneDirectionalLeft() || gb.IsRightStickZoneDirectionalUp() ||
				gb.IsRightStickZoneDirectionalRight() || gb.IsRightStickZoneDirectionalDown();
		}

		public static bool IsRightStickZoneDirectionalLeft(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT ||
				gb == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT;
		}

		public static bool IsRightStickZoneDirectionalUp(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP ||
				gb == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP;
		}

		public static bool IsRightStickZoneDirectionalRight(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT ||
				gb == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT;
		}

		public static bool IsRightStickZoneDirectionalDown(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN ||
				gb == GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN;
		}

		/// <summary>
		/// Reads the level from explicit cases, not from the enum's numbering; the lists cover
		/// plain and directional zones of the three sticks, gyro tilt and lean, and both triggers.
		/// Any new LOW or MED member needs a case here.
		/// </summary>
		public static Zone ToZone(this GamepadButton gb)
		{
			switch (gb)
			{
				// Example: BTN_GYRO_TILT_LEAN_LOW_LEFT matches this group and returns Low, while
				// BTN_LEFT_TRIGGER_HIGH matches no case and reaches the default.
				case GamepadButton.BTN_LEFT_THUMBSTICK_LOW:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW:
				case GamepadButton.BTN_LEFT_TRIGGER_LOW:
				case GamepadButton.BTN_RIGHT_TRIGGER_LOW:
				case GamepadButton.BTN_GYRO_TILT_LOW:
				case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP:
				case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN:
				case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT:
				case GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT:
				case GamepadButton.BTN_GYRO_TILT_LOW_UP:
				case GamepadButton.BTN_GYRO_TILT_LOW_DOWN:
				case GamepadButton.BTN_GYRO_TILT_LOW_LEFT:
				case GamepadButton.BTN_GYRO_TILT_LOW_RIGHT:
				case GamepadButton.BTN_GYRO_TILT_LEAN_LOW_LEFT:
				case GamepadButton.BTN_GYRO_TILT_LEAN_LOW_RIGHT:
				case GamepadButton.BTN_THUMBSTICK_3_LOW:
				case GamepadButton.BTN_THUMBSTICK_3_LOW_UP:
				case GamepadButton.BTN_THUMBSTICK_3_LOW_DOWN:
				case GamepadButton.BTN_THUMBSTICK_3_LOW_LEFT:
				case GamepadButton.BTN_THUMBSTICK_3_LOW_RIGHT:
					return Zone.Low;
				// The MED list mirrors the LOW list member for member, so changes to one group
				// belong in the other too.
				case GamepadButton.BTN_LEFT_THUMBSTICK_MED:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_MED:
				case GamepadButton.BTN_LEFT_TRIGGER_MED:
				case GamepadButton.BTN_RIGHT_TRIGGER_MED:
				case GamepadButton.BTN_GYRO_TILT_MED:
				case GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP:
				case GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN:
				case GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT:
				case GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT:
				case GamepadButton.BTN_GYRO_TILT_MED_UP:
				case GamepadButton.BTN_GYRO_TILT_MED_DOWN:
				case GamepadButton.BTN_GYRO_TILT_MED_LEFT:
				case GamepadButton.BTN_GYRO_TILT_MED_RIGHT:
				case GamepadButton.BTN_GYRO_TILT_LEAN_MED_LEFT:
				case GamepadButton.BTN_GYRO_TILT_LEAN_MED_RIGHT:
				case GamepadButton.BTN_THUMBSTICK_3_MED:
				case GamepadButton.BTN_THUMBSTICK_3_MED_UP:
				case GamepadButton.BTN_THUMBSTICK_3_MED_DOWN:
				case GamepadButton.BTN_THUMBSTICK_3_MED_LEFT:
				case GamepadButton.BTN_THUMBSTICK_3_MED_RIGHT:
					return Zone.Med;
				// HIGH members and every non-zone value land here alike, so a High result does not
				// prove the input was a zone; callers needing that test IsAnyZone first.
				default:
					return Zone.High;
			}
		}

		/// <summary>
		/// Horizontal mouse pair; IsStickXAxis below covers only the two main sticks, not the mouse
		/// or the third stick.
		/// </summary>
		public static bool IsMouseStickXAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_MOUSE_LEFT || gb == GamepadButton.BTN_MOUSE_RIGHT);
		}

		/// <summary>
		/// Four values across the left and right sticks; IsAnyXStickDirection adds the
		/// BTN_THUMBSTICK_3 pair.
		/// </summary>
		public static bool IsStickXAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT ||
				gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT);
		}

		public static bool IsMouseStickYAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_MOUSE_UP || gb == GamepadButton.BTN_MOUSE_DOWN);
		}

		/// <summary>
		/// Vertical cardinals of the two main sticks; diagonals and the third stick give false.
		/// </summary>
		public static bool IsStickYAxis(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_LEFT_THUMBSTICK_UP || gb == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN ||
				gb == GamepadButton.BTN_RIGHT_THUMBSTICK_UP || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN);
		}

		/// <summary>
		/// The left-pointing member of either main stick, so together with IsStickXAxis it
		/// separates left from right: BTN_RIGHT_THUMBSTICK_RIGHT passes IsStickXAxis but fails
		/// this.
		/// </summary>
		public static bool IsStickXLeft(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT);
		}

		/// <summary>
		/// The down member of either main stick; with IsStickYAxis it separates up from down.
		/// </summary>
		public static bool IsStickYDown(this GamepadButton gb)
		{
			return (gb == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN);
		}

		/// <summary>
		/// Returns the opposite cardinal on the same stick, e.g. BTN_RIGHT_THUMBSTICK_LEFT gives
		/// BTN_RIGHT_THUMBSTICK_RIGHT; anything outside the two main sticks' directions comes back
		/// unchanged.
		/// </summary>
		public static GamepadButton RevertStickAxis(this GamepadButton gb)
		{
			if (gb.IsLeftStickDirection() || gb.IsRightStickDirection())
			{
				switch (gb)
				{
					case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
						return GamepadButton.BTN_LEFT_THUMBSTICK_DOWN;
					case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
						return GamepadButton.BTN_LEFT_THUMBSTICK_UP;
					case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
						return GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT;
					case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
						return GamepadButton.BTN_LEFT_THUMBSTICK_LEFT;
					case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
						return GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN;
					case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
						return GamepadButton.BTN_RIGHT_THUMBSTICK_UP;
					case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
						return GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT;
					case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
						return GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT;
				}
				// Reached by the four diagonals of each main stick, which pass the guard but match
				// no case and are returned as given.
				return gb;
			}
			else
				return gb;
		}

		/// <summary>
		/// BUTTON_9 is the left stick click, matching the LeftStickClick case in
		/// GetGamepadButtonCategory.
		/// </summary>
		public static bool IsLeftStickClick(this GamepadButton gb)
		{
			return gb == GamepadButton.BUTTON_9;
		}

		/// <summary>
		/// BUTTON_10 matches the RightStickClick case in GetGamepadButtonCategory.
		/// </summary>
		public static bool IsRightStickClick(this GamepadButton gb)
		{
			return gb == GamepadButton.BUTTON_10;
		}

		/// <summary>
		/// Directions and zones of all three sticks but no stick clicks; IsAnalog and several
		/// capability checks build on this.
		/// </summary>
		public static bool IsAnyStick(this GamepadButton gb)
		{
			return gb.IsLeftStick() || gb.IsRightStick() || gb.IsAdditionalStick();
		}

		/// <summary>
		/// Horizontal cardinals of all three sticks, six values.
		/// </summary>
		public static bool IsAnyXStickDirection(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_THUMBSTICK_LEFT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT ||
				gb == GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT ||
				gb == GamepadButton.BTN_THUMBSTICK_3_LEFT || gb == GamepadButton.BTN_THUMBSTICK_3_RIGHT;
		}

		/// <summary>
		/// Horizontal cardinals of both physical trackpads; the same values as
		/// IsPhysicalTrackPad1DirectionX or IsPhysicalTrackPad2DirectionX.
		/// </summary>
		public static bool IsPhysicalTrackXDirection(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TRACKPAD_1_LEFT || gb == GamepadButton.BTN_TRACKPAD_1_RIGHT ||
				gb == GamepadButton.BTN_TRACKPAD_2_LEFT || gb == GamepadButton.BTN_TRACKPAD_2_RIGHT;
		}

		/// <summary>
		/// Eight directions per stick, twenty-four in all; no zones.
		/// </summary>
		public static bool IsAnyStickDirection(this GamepadButton gb)
		{
			return gb.IsLeftStickDirection() || gb.IsRightStickDirection() || gb.IsAdditionalStickDirection();
		}

		/// <summary>
		/// Adds gyro tilt and lean directions, but not gyro zones.
		/// </summary>
		public static bool IsAnyStickOrGyroTiltDirection(this GamepadButton gb)
		{
			return gb.IsAnyStickDirection() || gb.IsAnyGyroTiltDirection();
		}

		/// <summary>
		/// Directional zones of the sticks, gyro tilt and the mouse; the four aggregators do not
		/// include lean zones, so this is false for them.
		/// </summary>
		public static bool IsAnyDirectionalZone(this GamepadButton gb)
		{
			return gb.IsAnyLeftDirectionalZone() || gb.IsAnyRightDirectionalZone() ||
				gb.IsAnyUpDirectionalZone() || gb.IsAnyDownDirectionalZone();
		}

		/// <summary>
		/// Used by GetDirection's first branch; BTN_MOUSE_HIGH_LEFT, for example, returns true
		/// here.
		/// </summary>
		public static bool IsAnyLeftDirectionalZone(this GamepadButton gb)
		{
			return gb.IsLeftStickZoneDirectionalLeft() || gb.IsRightStickZoneDirectionalLeft() ||
				gb.IsAdditionalStickZoneDirectionalLeft() || gb.IsGyroTiltZoneDirectionalLeft() ||
				gb.IsMouseZoneDirectionalLeft();
		}

		/// <summary>
		/// Same five families as the left aggregator, using each family's right helper.
		/// </summary>
		public static bool IsAnyRightDirectionalZone(this GamepadButton gb)
		{
			return gb.IsLeftStickZoneDirectionalRight() || gb.IsRightStickZoneDirectionalRight() ||
				gb.IsAdditionalStickZoneDirectionalRight() || gb.IsGyroTiltZoneDirectionalRight() ||
				gb.IsMouseZoneDirectionalRight();
		}

		public static bool IsAnyUpDirectionalZone(this GamepadButton gb)
		{
			return gb.IsLeftStickZoneDirectionalUp() || gb.IsRightStickZoneDirectionalUp() ||
				gb.IsAdditionalStickZoneDirectionalUp() || gb.IsGyroTiltZoneDirectionalUp() ||
				gb.IsMouseZoneDirectionalUp();
		}

		public static bool IsAnyDownDirectionalZone(this GamepadButton gb)
		{
			return gb.IsLeftStickZoneDirectionalDown() || gb.IsRightStickZoneDirectionalDown() ||
				gb.IsAdditionalStickZoneDirectionalDown() || gb.IsGyroTiltZoneDirectionalDown() ||
				gb.IsMouseZoneDirectionalDown();
		}

		/// <summary>
		/// Lean zones get their own aggregators so GetDirection can return LeanLeft rather than
		/// Left.
		/// </summary>
		public static bool IsAnyLeanLeftDirectionalZone(this GamepadButton gb)
		{
			return gb.IsGyroTiltLeanZoneDirectionalLeft();
		}

		public static bool IsAnyLeanRightDirectionalZone(this GamepadButton gb)
		{
			return gb.IsGyroTiltLeanZoneDirectionalRight();
		}

		/// <summary>
		/// BUTTON_9 or BUTTON_10.
		/// </summary>
		public static bool IsAnyStickClick(this GamepadButton gb)
		{
			return gb.IsLeftStickClick() || gb.IsRightStickClick();
		}

		/// <summary>
		/// Eight directions of trackpad 1, diagonals included; the same set
		/// IsPhysicalTrackPad1DigitalDirection builds from cardinals plus
		/// IsPhysicalTrack1DiagonalDirection.
		/// </summary>
		public static bool IsPhysicalTrackPad1Direction(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TRACKPAD_1_LEFT || gb == GamepadButton.BTN_TRACKPAD_1_UP ||
				gb == GamepadButton.BTN_TRACKPAD_1_DOWN || gb == GamepadButton.BTN_TRACKPAD_1_RIGHT
				|| gb == GamepadButton.BTN_TRACKPAD_1_UP_LEFT || gb == GamepadButton.BTN_TRACKPAD_1_UP_RIGHT
				|| gb == GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT || gb == GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT;
		}

		public static bool IsPhysicalTrackPad1DirectionX(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TRACKPAD_1_LEFT || gb == GamepadButton.BTN_TRACKPAD_1_RIGHT;
		}

		/// <summary>
		/// Trackpad 2 counterpart, also eight values with diagonals.
		/// </summary>
		public static bool IsPhysicalTrackPad2Direction(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TRACKPAD_2_LEFT || gb == GamepadButton.BTN_TRACKPAD_2_UP ||
				gb == GamepadButton.BTN_TRACKPAD_2_DOWN || gb == GamepadButton.BTN_TRACKPAD_2_RIGHT
				|| gb == GamepadButton.BTN_TRACKPAD_2_UP_LEFT || gb == GamepadButton.BTN_TRACKPAD_2_UP_RIGHT
				|| gb == GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT || gb == GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT;
		}

		public static bool IsPhysicalTrackPad2DirectionX(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TRACKPAD_2_LEFT || gb == GamepadButton.BTN_TRACKPAD_2_RIGHT;
		}

		/// <summary>
		/// Either trackpad's eight directions; taps, clicks and pressure zones are matched
		/// elsewhere.
		/// </summary>
		public static bool IsAnyPhysicalTrackPadDirection(this GamepadButton gb)
		{
			return gb.IsPhysicalTrackPad1Direction() || gb.IsPhysicalTrackPad2Direction();
		}

		/// <summary>
		/// The two tap members; IsGamepadMappingAvailiable and IsShiftModifierable both exclude
		/// them.
		/// </summary>
		public static bool IsAnyPhysicalTrackPadTap(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TRACKPAD_1_TAP || gb == GamepadButton.BTN_TRACKPAD_2_TAP;
		}

		/// <summary>
		/// The two click members; no capability check in this class excludes them, unlike taps.
		/// </summary>
		public static bool IsAnyPhysicalTrackPadClick(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_TRACKPAD_1_CLICK || gb == GamepadButton.BTN_TRACKPAD_2_CLICK)
				return true;
			else
				return false;
		}

		/// <summary>
		/// The four left-stick diagonals, which the cardinal-only axis checks all reject.
		/// </summary>
		public static bool IsLeftStickDiagonalDirection(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT || gb == GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT)
				return true;
			else
				return false;
		}

		public static bool IsRightStickDiagonalDirection(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT || gb == GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT)
				return true;
			else
				return false;
		}

		public static bool IsAdditionalStickDiagonalDirection(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_THUMBSTICK_3_UP_LEFT || gb == GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT || gb == GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT || gb == GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT)
				return true;
			else
				return false;
		}

		public static bool IsPhysicalTrack1DiagonalDirection(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_TRACKPAD_1_UP_LEFT || gb == GamepadButton.BTN_TRACKPAD_1_UP_RIGHT || gb == GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT || gb == GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT)
				return true;
			else
				return false;
		}

		public static bool IsPhysicalTrack2DiagonalDirection(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_TRACKPAD_2_UP_LEFT || gb == GamepadButton.BTN_TRACKPAD_2_UP_RIGHT || gb == GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT || gb == GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Diagonals of all three sticks, twelve values.
		/// </summary>
		public static bool IsAnyStickDiagonalDirection(this GamepadButton gb)
		{
			return gb.IsLeftStickDiagonalDirection() || gb.IsRightStickDiagonalDirection() || gb.IsAdditionalStickDiagonalDirection();
		}

		public static bool IsAnyPhysicalTrackDiagonalDirection(this GamepadButton gb)
		{
			return gb.IsPhysicalTrack1DiagonalDirection() || gb.IsPhysicalTrack2DiagonalDirection();
		}

		/// <summary>
		/// Cardinals plus diagonals of trackpad 1; IsAnyZoneOrDirections and
		/// IsAdvancedMappingAvailiable reach it through IsAnyPhysicalTrackPadDigitalDirection.
		/// </summary>
		public static bool IsPhysicalTrackPad1DigitalDirection(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_TRACKPAD_1_UP || gb == GamepadButton.BTN_TRACKPAD_1_DOWN || gb == GamepadButton.BTN_TRACKPAD_1_LEFT || gb == GamepadButton.BTN_TRACKPAD_1_RIGHT || gb.IsPhysicalTrack1DiagonalDirection())
				return true;
			else
				return false;
		}

		public static bool IsPhysicalTrackPad2DigitalDirection(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_TRACKPAD_2_UP || gb == GamepadButton.BTN_TRACKPAD_2_DOWN || gb == GamepadButton.BTN_TRACKPAD_2_LEFT || gb == GamepadButton.BTN_TRACKPAD_2_RIGHT || gb.IsPhysicalTrack2DiagonalDirection())
				return true;
			else
				return false;
		}

		/// <summary>
		/// Everything of trackpad 1 except its pressure zones, which
		/// IsAnyPhysicalTrackPadPressureZone matches instead.
		/// </summary>
		public static bool IsPhysicalTrackPad1(this GamepadButton gb)
		{
			if (gb.IsPhysicalTrackPad1DigitalDirection() || gb == GamepadButton.BTN_TRACKPAD_1_CLICK || gb == GamepadButton.BTN_TRACKPAD_1_TAP)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Trackpad 2 counterpart: directions, click and tap, no pressure zones.
		/// </summary>
		public static bool IsPhysicalTrackPad2(this GamepadButton gb)
		{
			if (gb.IsPhysicalTrackPad2DigitalDirection() || gb == GamepadButton.BTN_TRACKPAD_2_CLICK || gb == GamepadButton.BTN_TRACKPAD_2_TAP)
				return true;
			else
				return false;
		}

		/// <summary>
		/// One-finger swipes in four directions; the same four values as IsTouchpadOneFingerSwipe.
		/// </summary>
		public static bool IsVirtualTouchpadDirection(this GamepadButton gb)
		{
			if (gb == GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP || gb == GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN ||
				gb == GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT || gb == GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT)
				return true;
			else
				return false;
		}

		/// <summary>
		/// One-finger taps and swipes plus two-finger tap, zoom and swipe; calling the helpers in
		/// static form gives the same result as the extension form.
		/// </summary>
		public static bool IsAnyVirtualTouchpad(this GamepadButton gb)
		{
			return IsTouchpadAnyOneFinger(gb) || IsTouchpadAnyTwoFingers(gb);
		}

		public static bool IsAnyPhysicalTrackPad(this GamepadButton gb)
		{
			return gb.IsPhysicalTrackPad1() || gb.IsPhysicalTrackPad2();
		}

		public static bool IsAnyPhysicalTrackPadDigitalDirection(this GamepadButton gb)
		{
			return gb.IsPhysicalTrackPad1DigitalDirection() || gb.IsPhysicalTrackPad2DigitalDirection();
		}

		/// <summary>
		/// The virtual gestures plus everything IsAnyPhysicalTrackPad covers; trackpad pressure
		/// zones still give false.
		/// </summary>
		public static bool IsAnyTouchpad(this GamepadButton gb)
		{
			return gb.IsAnyVirtualTouchpad() || gb.IsAnyPhysicalTrackPad() || gb.IsVirtualTouchpadDirection();
		}

		/// <summary>
		/// Three one-finger taps: centre, left and right.
		/// </summary>
		public static bool IsTouchpadOneFingerTouch(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TOUCHPAD_TAP_CENTER || gb == GamepadButton.BTN_TOUCHPAD_TAP_LEFT ||
				gb == GamepadButton.BTN_TOUCHPAD_TAP_RIGHT;
		}

		/// <summary>
		/// The single multi-tap member is the only two-finger touch.
		/// </summary>
		public static bool IsTouchpadTwoFingersTouch(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TOUCHPAD_MULTI_TAP;
		}

		public static bool IsTouchpadOneFingerSwipe(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP || gb == GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN ||
				gb == GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT || gb == GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT;
		}

		public static bool IsTouchpadTwoFingersSwipe(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP || gb == GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN ||
				gb == GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT || gb == GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT;
		}

		/// <summary>
		/// Zoom in and out, which IsTouchpadAnyTwoFingers counts as two-finger gestures.
		/// </summary>
		public static bool IsTouchpadZoom(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TOUCHPAD_ZOOM_IN || gb == GamepadButton.BTN_TOUCHPAD_ZOOM_OUT;
		}

		public static bool IsTouchpadAnyOneFinger(this GamepadButton gb)
		{
			return gb.IsTouchpadOneFingerTouch() || gb.IsTouchpadOneFingerSwipe();
		}

		public static bool IsTouchpadAnyTwoFingers(this GamepadButton gb)
		{
			return gb.IsTouchpadTwoFingersTouch() || gb.IsTouchpadZoom() || gb.IsTouchpadTwoFingersSwipe();
		}

		/// <summary>
		/// One- and two-finger swipes, eight values; zoom is added in IsTouchpadSwipeOrZoom.
		/// </summary>
		public static bool IsTouchpadSwipe(this GamepadButton gb)
		{
			return gb.IsTouchpadOneFingerSwipe() || gb.IsTouchpadTwoFingersSwipe();
		}

		public static bool IsTouchpadSwipeOrZoom(this GamepadButton gb)
		{
			return gb.IsTouchpadSwipe() || gb.IsTouchpadZoom();
		}

		/// <summary>
		/// Fifteen zones for each of three sticks, forty-five values.
		/// </summary>
		public static bool IsAnyStickZone(this GamepadButton gb)
		{
			return gb.IsLeftStickZone() || gb.IsRightStickZone() || gb.IsAdditionalStickZone();
		}

		/// <summary>
		/// Widest zone test: stick, trigger, gyro (lean included) and mouse zones plus the pressure
		/// zones grouped under IsDS3AnalogZone; trackpad pressure zones are not part of it.
		/// </summary>
		public static bool IsAnyZone(this GamepadButton gb)
		{
			return gb.IsAnyStickZone() || gb.IsAnyTriggerZone() || gb.IsGyroTiltZone() ||
				gb.IsMouseZone() || gb.IsDS3AnalogZone();
		}

		/// <summary>
		/// Drops the trigger zones and the IsDS3AnalogZone pressure zones from IsAnyZone;
		/// GetDirection uses it to decide Direction.All.
		/// </summary>
		public static bool IsAnyZoneWithoutTriggers(this GamepadButton gb)
		{
			return gb.IsAnyStickZone() || gb.IsGyroTiltZone() || gb.IsMouseZone();
		}

		/// <summary>
		/// Each branch takes one family's zones minus its directional subset, leaving the three
		/// plain levels. BTN_MOUSE_MED returns true in the mouse branch, BTN_MOUSE_MED_UP fails
		/// every branch, and trigger zones give false because no branch covers them.
		/// </summary>
		public static bool IsAnyNonDirectionalZone(this GamepadButton gb)
		{
			if (gb.IsLeftStickZone() && !gb.IsLeftStickZoneDirectional())
			{
				return true;
			}
			else if (gb.IsRightStickZone() && !gb.IsRightStickZoneDirectional())
			{
				return true;
			}
			else if (gb.IsAdditionalStickZone() && !gb.IsAdditionalStickZoneDirectional())
			{
				return true;
			}
			else if (gb.IsMouseZone() && !gb.IsMouseZoneDirectional())
			{
				return true;
			}
			else if (gb.IsGyroTiltZone() && !gb.IsGyroTiltZoneDirectional())
			{
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Adds stick directions, gyro tilt and lean directions and trackpad digital directions to
		/// IsAnyZone; mouse directions are not among them.
		/// </summary>
		public static bool IsAnyZoneOrDirections(this GamepadButton gb)
		{
			return gb.IsAnyZone() || gb.IsAnyStickDirection() || gb.IsGyroTiltDirection() ||
				gb.IsGyroLean() || gb.IsAnyPhysicalTrackPadDigitalDirection();
		}

		/// <summary>
		/// Plain press, three zones and full pull; BTN_LEFT_TRIGGER_ANALOG is not among them.
		/// </summary>
		public static bool IsLeftTrigger(this GamepadButton gb)
		{
			return gb.IsLeftTriggerPress() || gb.IsLeftTriggerZone() || gb.IsLeftTriggerFullPullPress();
		}

		/// <summary>
		/// Right-trigger counterpart: press, three zones and full pull.
		/// </summary>
		public static bool IsRightTrigger(this GamepadButton gb)
		{
			return gb.IsRightTriggerPress() || gb.IsRightTriggerZone() || gb.IsRightTriggerFullPullPress();
		}

		public static bool IsLeftTriggerPress(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_TRIGGER;
		}

		public static bool IsRightTriggerPress(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_RIGHT_TRIGGER;
		}

		/// <summary>
		/// The full pull is a member separate from the plain press; IsZonesMappingAvailiable
		/// excludes it, while GetZone maps it to the same zones as the press.
		/// </summary>
		public static bool IsLeftTriggerFullPullPress(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL;
		}

		public static bool IsRightTriggerFullPullPress(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL;
		}

		/// <summary>
		/// Three levels; GetZone reaches them by offsetting from BTN_LEFT_TRIGGER_LOW.
		/// </summary>
		public static bool IsLeftTriggerZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_TRIGGER_LOW || gb == GamepadButton.BTN_LEFT_TRIGGER_MED ||
				gb == GamepadButton.BTN_LEFT_TRIGGER_HIGH;
		}

		public static bool IsRightTriggerZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_RIGHT_TRIGGER_LOW || gb == GamepadButton.BTN_RIGHT_TRIGGER_MED ||
				gb == GamepadButton.BTN_RIGHT_TRIGGER_HIGH;
		}

		/// <summary>
		/// Bumper pressure zones; GetZone starts BUTTON_5 at BTN_LEFT_BUMPER_LOW.
		/// </summary>
		public static bool IsLeftBumperZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_BUMPER_LOW || gb == GamepadButton.BTN_LEFT_BUMPER_MED ||
				gb == GamepadButton.BTN_LEFT_BUMPER_HIGH;
		}

		public static bool IsRightBumperZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_RIGHT_BUMPER_LOW || gb == GamepadButton.BTN_RIGHT_BUMPER_MED ||
				gb == GamepadButton.BTN_RIGHT_BUMPER_HIGH;
		}

		/// <summary>
		/// Zones for BUTTON_1, which GetZone maps to BTN_CROSS_LOW.
		/// </summary>
		public static bool IsCrossZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_CROSS_LOW || gb == GamepadButton.BTN_CROSS_MED ||
				gb == GamepadButton.BTN_CROSS_HIGH;
		}

		/// <summary>
		/// Zones for BUTTON_4, which GetZone maps to BTN_TRIANGLE_LOW.
		/// </summary>
		public static bool IsTriangleZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TRIANGLE_LOW || gb == GamepadButton.BTN_TRIANGLE_MED ||
				gb == GamepadButton.BTN_TRIANGLE_HIGH;
		}

		/// <summary>
		/// Zones for BUTTON_2, which GetZone maps to BTN_CIRCLE_LOW.
		/// </summary>
		public static bool IsCircleZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_CIRCLE_LOW || gb == GamepadButton.BTN_CIRCLE_MED ||
				gb == GamepadButton.BTN_CIRCLE_HIGH;
		}

		/// <summary>
		/// Zones for BUTTON_3, which GetZone maps to BTN_SQUARE_LOW.
		/// </summary>
		public static bool IsSquareZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_SQUARE_LOW || gb == GamepadButton.BTN_SQUARE_MED ||
				gb == GamepadButton.BTN_SQUARE_HIGH;
		}

		/// <summary>
		/// Each d-pad direction has its own three-level group, built in GetZone from that
		/// direction's LOW member.
		/// </summary>
		public static bool IsDPADUpZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_DPAD_UP_LOW || gb == GamepadButton.BTN_DPAD_UP_MED ||
				gb == GamepadButton.BTN_DPAD_UP_HIGH;
		}

		public static bool IsDPADDownZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_DPAD_DOWN_LOW || gb == GamepadButton.BTN_DPAD_DOWN_MED ||
				gb == GamepadButton.BTN_DPAD_DOWN_HIGH;
		}

		public static bool IsDPADRightZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_DPAD_RIGHT_LOW || gb == GamepadButton.BTN_DPAD_RIGHT_MED ||
				gb == GamepadButton.BTN_DPAD_RIGHT_HIGH;
		}

		public static bool IsDPADLeftZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_DPAD_LEFT_LOW || gb == GamepadButton.BTN_DPAD_LEFT_MED ||
				gb == GamepadButton.BTN_DPAD_LEFT_HIGH;
		}

		/// <summary>
		/// All twelve d-pad zones; IsLeftDS3AnalogZone groups them with the left bumper zones.
		/// </summary>
		public static bool IsDPADZone(this GamepadButton gb)
		{
			return gb.IsDPADUpZone() || gb.IsDPADDownZone() || gb.IsDPADLeftZone() || gb.IsDPADRightZone();
		}

		/// <summary>
		/// Bumper, face-button and d-pad pressure zones; trigger zones are not counted here.
		/// </summary>
		public static bool IsDS3AnalogZone(this GamepadButton gb)
		{
			return gb.IsLeftDS3AnalogZone() || gb.IsRightDS3AnalogZone();
		}

		/// <summary>
		/// Left group: left bumper and d-pad zones, the same sources IsLeftDS3AnalogButton lists.
		/// </summary>
		public static bool IsLeftDS3AnalogZone(this GamepadButton gb)
		{
			return gb.IsLeftBumperZone() || gb.IsDPADZone();
		}

		/// <summary>
		/// Right group: right bumper and the four face-button zones, the same sources
		/// IsRightDS3AnalogButton lists.
		/// </summary>
		public static bool IsRightDS3AnalogZone(this GamepadButton gb)
		{
			return gb.IsRightBumperZone() || gb.IsCrossZone() || gb.IsTriangleZone() ||
				gb.IsCircleZone() || gb.IsSquareZone();
		}

		/// <summary>
		/// The pressure-sensitive buttons of a DualShock 3 whose zones are above: cross, circle,
		/// square, triangle (BUTTON_1 to BUTTON_4), L1 and R1 (BUTTON_5, BUTTON_6) and the d-pad.
		/// </summary>
		public static bool IsDS3AnalogButton(this GamepadButton gb)
		{
			return gb == GamepadButton.BUTTON_1 || gb == GamepadButton.BUTTON_2 || gb == GamepadButton.BUTTON_3 ||
				gb == GamepadButton.BUTTON_4 || gb == GamepadButton.BUTTON_5 || gb == GamepadButton.BUTTON_6 ||
				gb == GamepadButton.BTN_DPAD_UP || gb == GamepadButton.BTN_DPAD_DOWN ||
				gb == GamepadButton.BTN_DPAD_LEFT || gb == GamepadButton.BTN_DPAD_RIGHT;
		}

		/// <summary>
		/// The BTN_TILT directions (244 to 247), not the BTN_GYRO_TILT ones.
		/// </summary>
		public static bool IsTiltDirection(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TILT_UP || gb == GamepadButton.BTN_TILT_DOWN ||
				gb == GamepadButton.BTN_TILT_LEFT || gb == GamepadButton.BTN_TILT_RIGHT;
		}

		/// <summary>
		/// The low, medium and high pressure zones of either physical trackpad.
		/// </summary>
		public static bool IsAnyPhysicalTrackPadPressureZone(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_TRACKPAD_1_PRESSURE_LOW || gb == GamepadButton.BTN_TRACKPAD_1_PRESSURE_MED ||
				gb == GamepadButton.BTN_TRACKPAD_1_PRESSURE_HIGH || gb == GamepadButton.BTN_TRACKPAD_2_PRESSURE_LOW ||
				gb == GamepadButton.BTN_TRACKPAD_2_PRESSURE_MED || gb == GamepadButton.BTN_TRACKPAD_2_PRESSURE_HIGH;
		}

		/// <summary>
		/// Every pressure-zone group plus the trigger zones; unlike IsAnyZone, stick, gyro and
		/// mouse zones give false.
		/// </summary>
		public static bool IsAnalogZoneButton(this GamepadButton gb)
		{
			return gb.IsRightDS3AnalogZone() || gb.IsLeftDS3AnalogZone() || gb.IsLeftTriggerZone() || gb.IsRightTriggerZone();
		}

		/// <summary>
		/// BUTTON_5 and the d-pad, each of which GetZone maps to its own LOW zone member.
		/// </summary>
		public static bool IsLeftDS3AnalogButton(this GamepadButton gb)
		{
			return gb == GamepadButton.BUTTON_5 || gb == GamepadButton.BTN_DPAD_UP || gb == GamepadButton.BTN_DPAD_DOWN ||
				gb == GamepadButton.BTN_DPAD_LEFT || gb == GamepadButton.BTN_DPAD_RIGHT;
		}

		/// <summary>
		/// BUTTON_6 and BUTTON_1 to BUTTON_4, the sources of the right zone group.
		/// </summary>
		public static bool IsRightDS3AnalogButton(this GamepadButton gb)
		{
			return gb == GamepadButton.BUTTON_6 || gb == GamepadButton.BUTTON_1 || gb == GamepadButton.BUTTON_4 ||
				gb == GamepadButton.BUTTON_2 || gb == GamepadButton.BUTTON_3;
		}

		public static bool IsAnyTriggerPress(this GamepadButton gb)
		{
			return gb.IsLeftTriggerPress() || gb.IsRightTriggerPress();
		}

		public static bool IsAnyTriggerFullPullPress(this GamepadButton gb)
		{
			return gb.IsLeftTriggerFullPullPress() || gb.IsRightTriggerFullPullPress();
		}

		/// <summary>
		/// Any left- or right-trigger form: press, zones or full pull.
		/// </summary>
		public static bool IsAnyTrigger(this GamepadButton gb)
		{
			return gb.IsLeftTrigger() || gb.IsRightTrigger();
		}

		public static bool IsAnyTriggerZone(this GamepadButton gb)
		{
			return gb.IsLeftTriggerZone() || gb.IsRightTriggerZone();
		}

		/// <summary>
		/// All four paddles fall under the Paddles category in GetGamepadButtonCategory.
		/// </summary>
		public static bool IsAnyPaddle(this GamepadButton gb)
		{
			return gb == GamepadButton.BTN_LEFT_LOWER_PADDLE || gb == GamepadButton.BTN_LEFT_UPPER_PADDLE ||
				gb == GamepadButton.BTN_RIGHT_LOWER_PADDLE || gb == GamepadButton.BTN_RIGHT_UPPER_PADDLE;
		}

		/// <summary>
		/// BUTTON_5 and BUTTON_6, which GetZone maps to the left and right bumper zones.
		/// </summary>
		public static bool IsAnyBumper(this GamepadButton gb)
		{
			return gb == GamepadButton.BUTTON_5 || gb == GamepadButton.BUTTON_6;
		}

		/// <summary>
		/// Plain negation of IsAnalog, so the marker members and any unlisted value count as
		/// digital.
		/// </summary>
		public static bool IsDigital(this GamepadButton gb)
		{
			return gb.IsAnalog() == false;
		}

		/// <summary>
		/// Mouse zones, gyro lean and gyro zones are not analog here. BTN_LEFT_TRIGGER returns true
		/// through IsAnyTrigger even though it is the plain press.
		/// </summary>
		public static bool IsAnalog(this GamepadButton gb)
		{
			return gb.IsAnyStick() || gb.IsMouseDirection() || gb.IsMouseScroll() || gb.IsGyroTiltDirection() || gb.IsAnyTrigger();
		}

		/// <summary>
		/// Blocks sticks, the whole mouse stick, scroll, gyro tilt and lean directions and trackpad
		/// taps; gyro zones, trigger zones and trackpad clicks still pass.
		/// </summary>
		public static bool IsGamepadMappingAvailiable(this GamepadButton gb)
		{
			return !gb.IsAnyStick() && !gb.IsMouseStick() && !gb.IsMouseScroll()
				&& !gb.IsAnyGyroTiltDirection() && !gb.IsAnyPhysicalTrackPadTap();
		}

		/// <summary>
		/// Stricter than IsGamepadMappingAvailiable: it also blocks trigger zones, every gyro zone,
		/// trackpad digital directions and the IsDS3AnalogZone pressure zones, while trigger press,
		/// full pull and stick and trackpad clicks pass.
		/// </summary>
		public static bool IsShiftModifierable(this GamepadButton gb)
		{
			return !gb.IsAnyStick() && !gb.IsAnyTriggerZone() && !gb.IsMouseStick()
				&& !gb.IsMouseScroll() && !gb.IsGyroTilt() && !gb.IsAnyPhysicalTrackPadDigitalDirection()
				&& !gb.IsAnyPhysicalTrackPadTap()
				&& !gb.IsDS3AnalogZone();
		}

		/// <summary>
		/// Only the four mouse directions are blocked; mouse zones and scroll pass.
		/// </summary>
		public static bool IsKeyComboMappingAvailiable(this GamepadButton gb)
		{
			return !gb.IsMouseDirection();
		}

		/// <summary>
		/// True for sticks, mouse directions, any gyro tilt input and trackpad digital directions,
		/// the inputs the mapping checks above mostly block.
		/// </summary>
		public static bool IsAdvancedMappingAvailiable(this GamepadButton gb)
		{
			return gb.IsAnyStick() || gb.IsMouseDirection() || gb.IsGyroTilt() || gb.IsAnyPhysicalTrackPadDigitalDirection();
		}

		/// <summary>
		/// Triggers other than the full pulls qualify on any controller, trigger zones included
		/// since IsAnyTrigger counts them. Bumpers, face buttons and d-pad qualify only for
		/// ControllerTypeEnum.SonyDualshock3; the HasValue test fails a null controllerType
		/// whatever GetValueOrDefault yields.
		/// </summary>
		public static bool IsZonesMappingAvailiable(this GamepadButton gb, ControllerTypeEnum? controllerType)
		{
			return (gb.IsAnyTrigger() &&
				!gb.IsAnyTriggerFullPullPress()) || (controllerType.GetValueOrDefault() == ControllerTypeEnum.SonyDualshock3 && controllerType.HasValue && (gb.IsAnyBumper() || gb.IsDiamond() || gb.IsDPAD()));
		}

		/// <summary>
		/// Picks the LOW zone member for the source button and adds (int)zone to it, which relies
		/// on MED and HIGH following each LOW member in the enum at the offsets Zone's integer
		/// values give. For example, BUTTON_3 gives BTN_SQUARE_LOW plus (int)zone.
		/// </summary>
		public static GamepadButton GetZone(this GamepadButton gb, Zone zone)
		{
			// Inputs outside the switch keep this starting value, and the zone offset is still
			// added to it.
			GamepadButton res = GamepadButton.BTN_CONNECT;
			switch (gb)
			{
				// The plain press and the full pull share one set of trigger zones.
				case GamepadButton.BTN_LEFT_TRIGGER:
				case GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL:
					res = GamepadButton.BTN_LEFT_TRIGGER_LOW;
					break;
				case GamepadButton.BTN_RIGHT_TRIGGER:
				case GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL:
					res = GamepadButton.BTN_RIGHT_TRIGGER_LOW;
					break;
				case GamepadButton.BUTTON_5:
					res = GamepadButton.BTN_LEFT_BUMPER_LOW;
					break;
				case GamepadButton.BUTTON_6:
					res = GamepadButton.BTN_RIGHT_BUMPER_LOW;
					break;
				case GamepadButton.BUTTON_1:
					res = GamepadButton.BTN_CROSS_LOW;
					break;
				case GamepadButton.BUTTON_2:
					res = GamepadButton.BTN_CIRCLE_LOW;
					break;
				case GamepadButton.BUTTON_3:
					res = GamepadButton.BTN_SQUARE_LOW;
					break;
				case GamepadButton.BUTTON_4:
					res = GamepadButton.BTN_TRIANGLE_LOW;
					break;
				case GamepadButton.BTN_DPAD_DOWN:
					res = GamepadButton.BTN_DPAD_DOWN_LOW;
					break;
				case GamepadButton.BTN_DPAD_UP:
					res = GamepadButton.BTN_DPAD_UP_LOW;
					break;
				case GamepadButton.BTN_DPAD_RIGHT:
					res = GamepadButton.BTN_DPAD_RIGHT_LOW;
					break;
				case GamepadButton.BTN_DPAD_LEFT:
					res = GamepadButton.BTN_DPAD_LEFT_LOW;
					break;
			}
			// Enum arithmetic on the underlying integers with no range check: the result is the
			// LOW member's integer plus the zone's integer.
			res += (int)zone;
			return res;
		}

		/// <summary>
		/// Only BTN_LEFT_TRIGGER and BTN_RIGHT_TRIGGER qualify, not their zones or full pulls; a
		/// null controllerType gives false, otherwise the result is whatever IsSonyDualSense
		/// reports for the type.
		/// </summary>
		public static bool IsAdaptiveTriggerSettingsAvailiable(this GamepadButton gb, ControllerTypeEnum? controllerType)
		{
			if (gb.IsAnyTriggerPress())
				if (controllerType.HasValue)
					return controllerType.GetValueOrDefault().IsSonyDualSense();
				else
					return false;
			else
				return false;
		}

		/// <summary>
		/// Maps each of the eight right-stick directions to the BTN_THUMBSTICK_3 member with the
		/// same direction; right-stick zones and every other value are not converted.
		/// </summary>
		public static GamepadButton ConvertRightStickDirectionToAdditionalStick(this GamepadButton gb)
		{
			switch (gb)
			{
				case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
					return GamepadButton.BTN_THUMBSTICK_3_DOWN;
				case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
					return GamepadButton.BTN_THUMBSTICK_3_UP;
				case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
					return GamepadButton.BTN_THUMBSTICK_3_LEFT;
				case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
					return GamepadButton.BTN_THUMBSTICK_3_RIGHT;
				case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT:
					return GamepadButton.BTN_THUMBSTICK_3_DOWN_LEFT;
				case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT:
					return GamepadButton.BTN_THUMBSTICK_3_DOWN_RIGHT;
				case GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT:
					return GamepadButton.BTN_THUMBSTICK_3_UP_LEFT;
				case GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT:
					return GamepadButton.BTN_THUMBSTICK_3_UP_RIGHT;
			}
			// Fallback for unconverted values, so callers can compare the result with BTN_CONNECT
			// to detect that no mapping applied.
			return GamepadButton.BTN_CONNECT;
		}

		/// <summary>
		/// Only the listed members get a specific category. Diagonals, directional zones, scroll,
		/// trackpad inputs and full pulls all fall to the default None.
		/// </summary>
		public static GamepadButtonCategory GetGamepadButtonCategory(this GamepadButton gb)
		{
			switch (gb)
			{
				case GamepadButton.BUTTON_1:
				case GamepadButton.BUTTON_2:
				case GamepadButton.BUTTON_3:
				case GamepadButton.BUTTON_4:
				case GamepadButton.BUTTON_5:
				case GamepadButton.BUTTON_6:
				case GamepadButton.BUTTON_7:
				case GamepadButton.BUTTON_8:
					return GamepadButtonCategory.Button;
				// Same result as the default branch; listing these members does not change the
				// outcome.
				case GamepadButton.BTN_CONNECT:
				case GamepadButton.BUTTON_11:
				case GamepadButton.BUTTON_12:
				case GamepadButton.BUTTON_13:
				case GamepadButton.BUTTON_14:
				case GamepadButton.BUTTON_15:
				case GamepadButton.BUTTON_16:
				case GamepadButton.BUTTON_17:
				case GamepadButton.BUTTON_18:
				case GamepadButton.BUTTON_19:
				case GamepadButton.BUTTON_20:
				case GamepadButton.BUTTON_21:
				case GamepadButton.BUTTON_22:
				case GamepadButton.BUTTON_23:
				case GamepadButton.BUTTON_24:
				case GamepadButton.BUTTON_25:
				case GamepadButton.BUTTON_26:
				case GamepadButton.BUTTON_27:
				case GamepadButton.BTN_LEFT_TRIGGER_ANALOG:
				case GamepadButton.BTN_RIGHT_TRIGGER_ANALOG:
				case GamepadButton.BTN_MOUSE_LOW:
				case GamepadButton.BTN_MOUSE_MED:
				case GamepadButton.BTN_MOUSE_HIGH:
				case GamepadButton.BTN_MOUSE_UP:
				case GamepadButton.BTN_MOUSE_DOWN:
				case GamepadButton.BTN_MOUSE_LEFT:
				case GamepadButton.BTN_MOUSE_RIGHT:
					return GamepadButtonCategory.None;
				// Matches IsLeftStickClick and IsRightStickClick.
				case GamepadButton.BUTTON_9:
					return GamepadButtonCategory.LeftStickClick;
				case GamepadButton.BUTTON_10:
					return GamepadButtonCategory.RightStickClick;
				case GamepadButton.BTN_LEFT_UPPER_PADDLE:
				case GamepadButton.BTN_RIGHT_UPPER_PADDLE:
				case GamepadButton.BTN_LEFT_LOWER_PADDLE:
				case GamepadButton.BTN_RIGHT_LOWER_PADDLE:
					return GamepadButtonCategory.Paddles;
				case GamepadButton.BTN_DPAD_UP:
				case GamepadButton.BTN_DPAD_DOWN:
				case GamepadButton.BTN_DPAD_LEFT:
				case GamepadButton.BTN_DPAD_RIGHT:
					return GamepadButtonCategory.Dpad;
				case GamepadButton.BTN_LEFT_THUMBSTICK_LOW:
				case GamepadButton.BTN_LEFT_THUMBSTICK_MED:
				case GamepadButton.BTN_LEFT_THUMBSTICK_HIGH:
					return GamepadButtonCategory.LeftStickZone;
				case GamepadButton.BTN_LEFT_THUMBSTICK_UP:
				case GamepadButton.BTN_LEFT_THUMBSTICK_DOWN:
				case GamepadButton.BTN_LEFT_THUMBSTICK_LEFT:
				case GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT:
					return GamepadButtonCategory.LeftStickDirection;
				case GamepadButton.BTN_RIGHT_THUMBSTICK_LOW:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_MED:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH:
					return GamepadButtonCategory.RightStickZone;
				case GamepadButton.BTN_RIGHT_THUMBSTICK_UP:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT:
				case GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT:
					return GamepadButtonCategory.RightStickDirection;
				case GamepadButton.BTN_THUMBSTICK_3_LOW:
				case GamepadButton.BTN_THUMBSTICK_3_MED:
				case GamepadButton.BTN_THUMBSTICK_3_HIGH:
					return GamepadButtonCategory.AdditionalStickZone;
				case GamepadButton.BTN_THUMBSTICK_3_UP:
				case GamepadButton.BTN_THUMBSTICK_3_DOWN:
				case GamepadButton.BTN_THUMBSTICK_3_LEFT:
				case GamepadButton.BTN_THUMBSTICK_3_RIGHT:
					return GamepadButtonCategory.AdditionalStickDirection;
				// Only the plain gyro levels get this category; directional and lean gyro zones
				// fall to None.
				case GamepadButton.BTN_GYRO_TILT_LOW:
				case GamepadButton.BTN_GYRO_TILT_MED:
				case GamepadButton.BTN_GYRO_TILT_HIGH:
					return GamepadButtonCategory.GyroTiltDirectionZone;
				case GamepadButton.BTN_GYRO_TILT_UP:
				case GamepadButton.BTN_GYRO_TILT_DOWN:
				case GamepadButton.BTN_GYRO_TILT_LEFT:
				case GamepadButton.BTN_GYRO_TILT_RIGHT:
				// Lean directions share the tilt-direction category.
				case GamepadButton.BTN_GYRO_TILT_LEAN_LEFT:
				case GamepadButton.BTN_GYRO_TILT_LEAN_RIGHT:
					return GamepadButtonCategory.GyroTiltDirection;
				// Press and zones get separate categories; BTN_LEFT_TRIGGER_FULL_PULL is not
				// listed and returns None.
				case GamepadButton.BTN_LEFT_TRIGGER:
					return GamepadButtonCategory.LeftTriggerClick;
				case GamepadButton.BTN_LEFT_TRIGGER_LOW:
				case GamepadButton.BTN_LEFT_TRIGGER_MED:
				case GamepadButton.BTN_LEFT_TRIGGER_HIGH:
					return GamepadButtonCategory.LeftTriggerZone;
				case GamepadButton.BTN_RIGHT_TRIGGER:
					return GamepadButtonCategory.RightTriggerClick;
				case GamepadButton.BTN_RIGHT_TRIGGER_LOW:
				case GamepadButton.BTN_RIGHT_TRIGGER_MED:
				case GamepadButton.BTN_RIGHT_TRIGGER_HIGH:
					return GamepadButtonCategory.RightTriggerZone;
				default:
					return GamepadButtonCategory.None;
			}
		}

		/// <summary>
		/// Checks run in order: cardinal aggregators, then lean aggregators, then
		/// IsAnyZoneWithoutTriggers for All. BTN_MOUSE_MED_UP gives Up,
		/// BTN_GYRO_TILT_LEAN_HIGH_RIGHT gives LeanRight, BTN_LEFT_THUMBSTICK_HIGH gives All, and
		/// BTN_LEFT_TRIGGER_LOW or a plain button gives null.
		/// </summary>
		public static Direction? GetDirection(this GamepadButton gb)
		{
			if (gb.IsAnyLeftDirectionalZone())
			{
				return Direction.Left;
			}
			else if (gb.IsAnyRightDirectionalZone())
			{
				return Direction.Right;
			}
			else if (gb.IsAnyUpDirectionalZone())
			{
				return Direction.Up;
			}
			else if (gb.IsAnyDownDirectionalZone())
			{
				return Direction.Down;
			}
			else if (gb.IsAnyLeanLeftDirectionalZone())
			{
				return Direction.LeanLeft;
			}
			else if (gb.IsAnyLeanRightDirectionalZone())
			{
				return Direction.LeanRight;
			}
			else if (gb.IsAnyZoneWithoutTriggers())
			{
				return Direction.All;
			}
			else
				return null;
		}

		/// <summary>
		/// Left-hand set: left stick, its click, d-pad, every left-trigger form, left paddles,
		/// BUTTON_5, BUTTON_7, BUTTON_12 and every gyro tilt input. The gyro terms also appear in
		/// the right-hand check, so a gyro input returns true from both.
		/// </summary>
		public static bool IsJoyConLeftContainsButton(this GamepadButton gb)
		{
			if (gb.IsLeftStick() || gb.IsLeftStickClick() || gb.IsAnyGyroTiltDirection() ||gb.IsGyroTiltZone()
				|| gb.IsDPAD() || gb.IsLeftTrigger() || gb == GamepadButton.BTN_LEFT_UPPER_PADDLE ||
				gb == GamepadButton.BTN_LEFT_LOWER_PADDLE || gb == GamepadButton.BUTTON_5 ||
				gb == GamepadButton.BUTTON_7 || gb == GamepadButton.BUTTON_12)
				return true;
			return false;
		}

		/// <summary>
		/// Mirror of the left-hand check with the right stick and click, the face buttons, every
		/// right-trigger form, right paddles, BUTTON_6, BUTTON_8 and BUTTON_11.
		/// </summary>
		public static bool IsJoyConRightContainsButton(this GamepadButton gb)
		{
			if (gb.IsRightStick() || gb.IsRightStickClick() || gb.IsAnyGyroTiltDirection() ||gb.IsGyroTiltZone()
				|| gb.IsDiamond() || gb.IsRightTrigger() || gb == GamepadButton.BTN_RIGHT_UPPER_PADDLE ||
				gb == GamepadButton.BTN_RIGHT_LOWER_PADDLE || gb == GamepadButton.BUTTON_6 ||
				gb == GamepadButton.BUTTON_8 || gb == GamepadButton.BUTTON_11)
				return true;
			return false;
		}
	}
}

/*
 * Remap flags live in a uint bitmask passed by ref and changed in place. The public and private
 * Set and Reset wrappers call a Change method with a fixed bit and a bool, which then calls
 * SetRemapFlag or ResetRemapFlag. Those two accept only the eight known single bits, and
 * IsRemapFlagPresent reads the same bits. SetRemapFlagSticksRaw writes 0x400 directly and goes
 * around that path. The file also builds trace labels for gamepad buttons and finds an external
 * device relation by game, config and controller ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JalraLia.NET.Common.Utils.ExtensionMethods;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.ExternalDeviceRelations;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.MacroCompilers
{
	public static partial class MacroCompiler
	{

		/// <summary>
		/// Only the eight known single bits are accepted. Any other value, including a combined
		/// mask, is ignored without error.
		/// </summary>
		private static void SetRemapFlag(ref uint destination, uint flag)
		{
			switch (flag)
			{
			case 1u:
			case 2u:
			case 4u:
			case 8u:
			case 16u:
			case 32u:
			case 512u:
			case 256u:
				destination |= flag;
				break;
			}
		}

		/// <summary>
		/// Clears one known bit in place. The presence check makes clearing an absent bit a no-op,
		/// and unknown values such as 0x400 or 3 leave destination unchanged. For example,
		/// destination 0x105 with flag 4 gives 0x101.
		/// </summary>
		private static void ResetRemapFlag(ref uint destination, uint flag)
		{
			switch (flag)
			{
			case 1u:
			case 2u:
			case 4u:
			case 8u:
			case 16u:
			case 32u:
			case 512u:
			case 256u:
				if (IsRemapFlagPresent(ref destination, flag))
				{
					// The complement of a single bit keeps every other bit. Flag 4 gives the mask
					// 0xFFFFFFFB, so only bit 4 is cleared.
					destination &= ~flag;
				}
				break;
			}
		}

		/// <summary>
		/// Returns false for any value outside the eight known bits, including 0x400 and multi-bit
		/// masks. destination is read but not changed.
		/// </summary>
		private static bool IsRemapFlagPresent(ref uint destination, uint flag)
		{
			return flag switch
			{
				1u => Convert.ToBoolean(destination & 1), 
				2u => Convert.ToBoolean(destination & 2), 
				4u => Convert.ToBoolean(destination & 4), 
				8u => Convert.ToBoolean(destination & 8), 
				16u => Convert.ToBoolean(destination & 0x10), 
				32u => Convert.ToBoolean(destination & 0x20), 
				512u => Convert.ToBoolean(destination & 0x200), 
				256u => Convert.ToBoolean(destination & 0x100), 
				_ => false, 
			};
		}

		/// <summary>
		/// True when any of the eight known bits is set. A value holding only 0x400 gives false.
		/// </summary>
		private static bool IsAnyRemapFlagPresent(ref uint destination)
		{
			// The chain stops at the first set bit it finds. Taken together it equals (destination
			// & 0x33F) != 0, since 1+2+4+8+0x10+0x20+0x100+0x200 is 0x33F. For example, 0x401 is
			// true through bit 1, while 0x400 alone reaches the last check and gives false.
			if (!IsRemapFlagPresent(ref destination, 1u) && !IsRemapFlagPresent(ref destination, 2u) && !IsRemapFlagPresent(ref destination, 4u) && !IsRemapFlagPresent(ref destination, 8u) && !IsRemapFlagPresent(ref destination, 16u) && !IsRemapFlagPresent(ref destination, 32u) && !IsRemapFlagPresent(ref destination, 512u))
			{
				return IsRemapFlagPresent(ref destination, 256u);
			}
			return true;
		}

		/// <summary>
		/// Each single-flag reader tests one fixed bit through IsRemapFlagPresent: buttons 1,
		/// triggers 2, sticks 4, motors 8, LEDs 16, touchpad 512 and gyro 256. Bit 32, used for
		/// lock paddles, has no reader here.
		/// </summary>
		private static bool IsRemapFlagButtonsPresent(ref uint destination)
		{
			return IsRemapFlagPresent(ref destination, 1u);
		}

		private static bool IsRemapFlagTriggersPresent(ref uint destination)
		{
			return IsRemapFlagPresent(ref destination, 2u);
		}

		private static bool IsRemapFlagSticksPresent(ref uint destination)
		{
			return IsRemapFlagPresent(ref destination, 4u);
		}

		private static bool IsRemapFlagMotorsPresent(ref uint destination)
		{
			return IsRemapFlagPresent(ref destination, 8u);
		}

		public static bool IsRemapFlagLedsPresent(ref uint destination)
		{
			return IsRemapFlagPresent(ref destination, 16u);
		}

		private static bool IsRemapFlagTouchpadPresent(ref uint destination)
		{
			return IsRemapFlagPresent(ref destination, 512u);
		}

		private static bool IsRemapFlagGyroPresent(ref uint destination)
		{
			return IsRemapFlagPresent(ref destination, 256u);
		}

		/// <summary>
		/// Each Change method passes its fixed bit to SetRemapFlag when value is true and to
		/// ResetRemapFlag when it is false. The known-bit check in those helpers therefore applies
		/// to every change made this way.
		/// </summary>
		private static void ChangeRemapFlagButtons(ref uint destination, bool value)
		{
			if (value)
			{
				SetRemapFlag(ref destination, 1u);
			}
			else
			{
				ResetRemapFlag(ref destination, 1u);
			}
		}

		private static void ChangeRemapFlagTriggers(ref uint destination, bool value)
		{
			if (value)
			{
				SetRemapFlag(ref destination, 2u);
			}
			else
			{
				ResetRemapFlag(ref destination, 2u);
			}
		}

		private static void ChangeRemapFlagSticks(ref uint destination, bool value)
		{
			if (value)
			{
				SetRemapFlag(ref destination, 4u);
			}
			else
			{
				ResetRemapFlag(ref destination, 4u);
			}
		}

		private static void ChangeRemapFlagMotors(ref uint destination, bool value)
		{
			if (value)
			{
				SetRemapFlag(ref destination, 8u);
			}
			else
			{
				ResetRemapFlag(ref destination, 8u);
			}
		}

		private static void ChangeRemapFlagLeds(ref uint destination, bool value)
		{
			if (value)
			{
				SetRemapFlag(ref destination, 16u);
			}
			else
			{
				ResetRemapFlag(ref destination, 16u);
			}
		}

		private static void ChangeRemapFlagLockPaddles(ref uint destination, bool value)
		{
			if (value)
			{
				SetRemapFlag(ref destination, 32u);
			}
			else
			{
				ResetRemapFlag(ref destination, 32u);
			}
		}

		private static void ChangeRemapFlagTouchpad(ref uint destination, bool value)
		{
			if (value)
			{
				SetRemapFlag(ref destination, 512u);
			}
			else
			{
				ResetRemapFlag(ref destination, 512u);
			}
		}

		private static void ChangeRemapFlagGyro(ref uint destination, bool value)
		{
			if (value)
			{
				SetRemapFlag(ref destination, 256u);
			}
			else
			{
				ResetRemapFlag(ref destination, 256u);
			}
		}

		/// <summary>
		/// These wrappers fix the bool so callers only name the feature. For example,
		/// SetRemapFlagButtons on 0x400 gives 0x401, and a later ResetRemapFlagButtons returns it
		/// to 0x400. Whether a Set or Reset wrapper is public differs from flag to flag.
		/// </summary>
		public static void SetRemapFlagButtons(ref uint destination)
		{
			ChangeRemapFlagButtons(ref destination, value: true);
		}

		private static void ResetRemapFlagButtons(ref uint destination)
		{
			ChangeRemapFlagButtons(ref destination, value: false);
		}

		public static void SetRemapFlagTriggers(ref uint destination)
		{
			ChangeRemapFlagTriggers(ref destination, value: true);
		}

		private static void ResetRemapFlagTriggers(ref uint destination)
		{
			ChangeRemapFlagTriggers(ref destination, value: false);
		}

		public static void SetRemapFlagSticks(ref uint destination)
		{
			ChangeRemapFlagSticks(ref destination, value: true);
		}

		/// <summary>
		/// Calling this twice has the same effect as calling it once, because it only ORs in 0x400.
		/// </summary>
		public static void SetRemapFlagSticksRaw(ref uint destination)
		{
			// 0x400 is set directly because the flag helpers reject it. IsAnyRemapFlagPresent does
			// not see it, and ResetRemapFlag cannot clear it.
			destination |= 0x400u;
		}

		private static void ResetRemapFlagSticks(ref uint destination)
		{
			ChangeRemapFlagSticks(ref destination, value: false);
		}

		public static void SetRemapFlagMotors(ref uint destination)
		{
			ChangeRemapFlagMotors(ref destination, value: true);
		}

		public static void ResetRemapFlagMotors(ref uint destination)
		{
			ChangeRemapFlagMotors(ref destination, value: false);
		}

		public static void SetRemapFlagLeds(ref uint destination)
		{
			ChangeRemapFlagLeds(ref destination, value: true);
		}

		public static void ResetRemapFlagLeds(ref uint destination)
		{
			ChangeRemapFlagLeds(ref destination, value: false);
		}

		private static void SetRemapFlagLockPaddles(ref uint destination)
		{
			ChangeRemapFlagLockPaddles(ref destination, value: true);
		}

		public static void ResetRemapFlagLockPaddles(ref uint destination)
		{
			ChangeRemapFlagLockPaddles(ref destination, value: false);
		}

		private static void SetRemapFlagTouchpad(ref uint destination)
		{
			ChangeRemapFlagTouchpad(ref destination, value: true);
		}

		private static void ResetRemapFlagTouchpad(ref uint destination)
		{
			ChangeRemapFlagTouchpad(ref destination, value: false);
		}

		private static void SetRemapFlagGyro(ref uint destination)
		{
			ChangeRemapFlagGyro(ref destination, value: true);
		}

		private static void ResetRemapFlagGyro(ref uint destination)
		{
			ChangeRemapFlagGyro(ref destination, value: false);
		}

		/// <summary>
		/// The virtual analog check runs first, so a button valid in both forms is labelled as
		/// analog. Returns an empty string when neither form is valid.
		/// </summary>
		private static string GetGamepadButtonDescriptionForTrace(GamepadButton button, ControllerTypeEnum controllerType, bool isTiltMode)
		{
			// Both helpers receive isTiltMode, so the tilt setting is part of deciding which label
			// form is chosen.
			if (IsVirtualGlobalAnalogEnumValid(button, isTiltMode))
			{
				return GetGamepadButtonDescriptionForTrace(GetVirtualGlobalAnalogEnum(button, isTiltMode));
			}
			if (IsGamepadButtonIndexValid(button, controllerType, isTiltMode, false))
			{
				// The index is cast to the JALRALIA button type to select the overload that takes
				// controllerType. That overload strips the "button " prefix and renames buttons 13
				// to 16 as touchpad quadrants on Sony-touchpad and Engine-touchpad controllers.
				return GetGamepadButtonDescriptionForTrace((BelsaZo.JALRALIA_GAMEPAD_BUTTON)GetGamepadButtonIndex(button, controllerType, isTiltMode, false, false), controllerType);
			}
			return "";
		}

		/// <summary>
		/// Returns the first relation whose GameName and ConfigName match exactly and whose
		/// ControllerIds form the same set as the non-zero input ids, with the same count. Returns
		/// null when an input is null, when no usable id is given, or when nothing matches.
		/// </summary>
		private static ExternalDeviceRelation GetExternalDeviceRelation(ObservableCollection<ExternalDeviceRelation> externalDeviceRelationsCollection, string gameName, string configName, ulong[] controllerIds)
		{
			// A null collection or a null id array returns null before any id filtering takes
			// place.
			if (controllerIds == null || externalDeviceRelationsCollection == null)
			{
				return null;
			}
			// An empty array, or one holding only zeros, matches nothing.
			if (controllerIds.Length == 0 || controllerIds.All((ulong x) => x == 0))
			{
				return null;
			}
			// Zero ids are dropped before comparing, so 0 is never treated as a real controller
			// id.
			ulong[] compareIdsArray = new List<ulong>(controllerIds).Where((ulong x) => x != 0).ToArray();
			// The two Except calls compare ids as sets, and the length check compares counts. So
			// {5,5,7} matches {5,7,7}. A stored relation that contains a zero id never matches,
			// because zeros are removed from the compared ids.
			return externalDeviceRelationsCollection.FirstOrDefault((ExternalDeviceRelation item) => item.GameName == gameName && item.ConfigName == configName && item.ControllerIds != null && item.ControllerIds.Count == compareIdsArray.Length && !item.ControllerIds.Except(compareIdsArray).Any() && !compareIdsArray.Except(item.ControllerIds).Any());
		}

	}
}

/*
 * Decodes flags and small values packed into a profile state reply. In GuiContext, the high 32
 * bits hold a slot wrapper id, bits 8–15 a slot index, bits 16–23 a second flag byte, and bits 0
 * and 1 two flags of their own. In GuiContextExtended, the low 16 bits form a bitmask that picks
 * an entry from the parallel Id and Type arrays. Every method takes the large reply by ref, so no
 * copy is made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using reWASDProtocol.Infrastructure.Enums;
using BelsaZo;

namespace XBEliteWPF.Utils.Extensions
{
	public static class REWASD_GET_PROFILE_STATE_RESPONSE_Extension
	{
		public static uint GetSlotsWrapperId(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			// Example: a GuiContext of 0x0000000500000000 yields 5.
			return (uint)((instance.GuiContext >> 32) & 0xFFFFFFFF);
		}

		public static Slot GetSlot(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			// Example: a GuiContext of 0x0300 gives index 3, which is returned as a Slot only if
			// it is below the count of Slot names; otherwise default(Slot) is returned.
			int slot = (int)((instance.GuiContext >> 8) & 0xFF);
			if (slot < Enum.GetNames(typeof(Slot)).Length)
			{
				return (Slot)slot;
			}

			return default(Slot);
		}

		public static byte GetFlags2(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			// Example: a GuiContext of 0x050000 gives 5 (binary 101), which sets the UDP bit (0x1)
			// and the hidden-config bit (0x4) read below.
			return (byte)((((instance.GuiContext & 0xFF0000) >> 16) & 0xFF));
		}

		public static bool IsSlotManagerProfile(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			return Convert.ToBoolean(instance.GuiContext & 0x1);
		}

		public static bool IsExclusiveCaptureProfile(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			return Convert.ToBoolean(instance.GuiContext & 0x2);
		}

		public static bool IsHiddenAppliedConfig(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			return Convert.ToBoolean((instance.GetFlags2() & 0x4));
		}

		public static bool IsUdpPresent(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			return Convert.ToBoolean((instance.GetFlags2() & 0x1));
		}

		public static bool IsSpecialProfilePresent(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			return Convert.ToBoolean((instance.GetFlags2() & 0x2));
		}

		static ushort GetApplyToPhysicalBitmask(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			return (ushort)(instance.GuiContextExtended & 0xFFFF);
		}

		public static bool IsApplyToPhysicalPresent(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance)
		{
			return instance.GetApplyToPhysicalBitmask() != 0;
		}

		/// <summary>
		/// Scans the bitmask from bit 0 upward and returns the Id and Type at the first set bit;
		/// for example, bitmask 0x0004 yields Id[2] and Type[2] on a little-endian machine. If no
		/// bit is set, or the first set bit lies past the end of either array, the result is false
		/// with a (0, 0) pair.
		/// </summary>
		public static bool GetApplyToPhysicalGamepadIdAndType(this ref REWASD_GET_PROFILE_STATE_RESPONSE instance, out KeyValuePair<ulong, uint> gamepad)
		{
			if (!instance.IsApplyToPhysicalPresent())
			{
				gamepad = new KeyValuePair<ulong, uint>(0, 0);
				return false;
			}
			ushort bitmask = instance.GetApplyToPhysicalBitmask();
			BitArray bitArray = new BitArray(BitConverter.GetBytes(bitmask));
			for (int i = 0; i < bitArray.Length; ++i)
			{
				if (bitArray.Get(i))
				{
					if (i >= instance.Id.Length || i >= instance.Type.Length)
						break;
					gamepad = new KeyValuePair<ulong, uint>(instance.Id[i], instance.Type[i]);
					return true;
				}
			}
			gamepad = new KeyValuePair<ulong, uint>(0, 0);
			return false;
		}
	}
}

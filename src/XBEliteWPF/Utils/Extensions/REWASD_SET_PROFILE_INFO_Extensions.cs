/*
 * Tests single bits of the profile info Flags field: 0x1 enabled, 0x2 debug mask, 0x8 debug macro,
 * 0x20 connection state, 0x80 copy and 0x100 load. The 0x100 mask means Flags is wider than one
 * byte; bits 0x4, 0x10 and 0x40 are not read here.
 */
using System;
using BelsaZo;

namespace XBEliteWPF.Utils.Extensions
{
	public static class REWASD_SET_PROFILE_INFO_Extensions
	{
		public static bool IsEnabledFlag(this ref REWASD_SET_PROFILE_INFO instance)
		{
			return Convert.ToBoolean(instance.Flags & 0x1);
		}

		public static bool IsDebugMaskFlag(this ref REWASD_SET_PROFILE_INFO instance)
		{
			return Convert.ToBoolean(instance.Flags & 0x2);
		}

		public static bool IsDebugMacroFlag(this ref REWASD_SET_PROFILE_INFO instance)
		{
			return Convert.ToBoolean(instance.Flags & 0x8);
		}

		public static bool IsConnectionStateFlag(this ref REWASD_SET_PROFILE_INFO instance)
		{
			return Convert.ToBoolean(instance.Flags & 0x20);
		}

		public static bool IsCopyAmiiboFlag(this ref REWASD_SET_PROFILE_INFO instance)
		{
			return Convert.ToBoolean(instance.Flags & 0x80);
		}

		public static bool IsLoadAmiiboFlag(this ref REWASD_SET_PROFILE_INFO instance)
		{
			return Convert.ToBoolean(instance.Flags & 0x100);
		}
	}
}

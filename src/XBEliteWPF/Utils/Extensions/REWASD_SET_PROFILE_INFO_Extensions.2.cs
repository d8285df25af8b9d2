/*
 * Reads single bits of the Flags field of a REWASD_SET_PROFILE_INFO value, with each extension
 * masking one bit and reporting whether it is set.
 */
using System;
using BelsaZo;

namespace XBEliteWPF.Utils.Extensions
{
    public static class REWASD_SET_PROFILE_INFO_Extensions
    {
        public static bool IsEnabledFlag(this REWASD_SET_PROFILE_INFO instance)
        {
            // Convert.ToBoolean turns any nonzero masked value into true, so Flags 3 makes both
            // this check and the mask-2 check return true.
            return Convert.ToBoolean(instance.Flags & 1u);
        }

        public static bool IsDebugMaskFlag(this REWASD_SET_PROFILE_INFO instance)
        {
            return Convert.ToBoolean(instance.Flags & 2u);
        }

        public static bool IsDebugMacroFlag(this REWASD_SET_PROFILE_INFO instance)
        {
            // Across these methods the masks are 1, 2, 8, 32, 128 and 256, so the values 4 and 16
            // are never tested here.
            return Convert.ToBoolean(instance.Flags & 8u);
        }

        public static bool IsConnectionStateFlag(this REWASD_SET_PROFILE_INFO instance)
        {
            return Convert.ToBoolean(instance.Flags & 32u);
        }

        public static bool IsCopyAmiiboFlag(this REWASD_SET_PROFILE_INFO instance)
        {
            return Convert.ToBoolean(instance.Flags & 128u);
        }

        public static bool IsLoadAmiiboFlag(this REWASD_SET_PROFILE_INFO instance)
        {
            return Convert.ToBoolean(instance.Flags & 256u);
        }
    }
}

/*
 * Reads the packed GuiContext of a profile state response with the same bit layout the controller
 * profile uses. Bits 32-63 hold the slots wrapper id, bits 16-23 the extended flags, bits 8-15 the
 * slot index, and bits 0 and 1 the slot-manager and exclusive-capture flags.
 */
using System;
using BelsaZo;
using reWASDCommon.Enums;

namespace XBEliteWPF.Utils.Extensions;
public static class REWASD_GET_PROFILE_STATE_RESPONSE_Extension
{
    public static uint GetSlotsWrapperId(this REWASD_GET_PROFILE_STATE_RESPONSE instance)
    {
        return (uint)((instance.GuiContext >> 32) & 0xFFFFFFFF);
    }

    public static Slot GetSlot(this REWASD_GET_PROFILE_STATE_RESPONSE instance)
    {
        // A slot index that is not below the number of Slot names falls back to Slot.Slot1.
        var rez = (int)((instance.GuiContext >> 8) & 0xFF);
        if (rez < Enum.GetNames(typeof(Slot)).Length)
        {
            return (Slot)rez;
        }

        return Slot.Slot1;
    }

    public static bool IsSlotManagerProfile(this REWASD_GET_PROFILE_STATE_RESPONSE instance)
    {
        return Convert.ToBoolean(instance.GuiContext & 0x1);
    }

    public static bool IsExclusiveCaptureProfile(this REWASD_GET_PROFILE_STATE_RESPONSE instance)
    {
        return Convert.ToBoolean(instance.GuiContext & 0x2);
    }

    public static byte GetExtendedFlags(this REWASD_GET_PROFILE_STATE_RESPONSE instance)
    {
        // For example, GuiContext 0x030000 gives extended flags 0x03, so both IsUdpPresent and
        // IsNintendoConsoleHoneypotPresent return true.
        return (byte)((instance.GuiContext & 0xFF0000) >> 16);
    }


    public static bool IsUdpPresent(this REWASD_GET_PROFILE_STATE_RESPONSE instance)
    {
        return Convert.ToBoolean(instance.GetExtendedFlags() & 0x01);
    }

    public static bool IsNintendoConsoleHoneypotPresent(this REWASD_GET_PROFILE_STATE_RESPONSE instance)
    {
        return Convert.ToBoolean(instance.GetExtendedFlags() & 0x02);
    }
}

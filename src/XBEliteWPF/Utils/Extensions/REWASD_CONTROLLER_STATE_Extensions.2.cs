/*
 * Serializes and deserializes the controller state union, which is a 128-byte area that holds
 * gamepad, keyboard, mouse or consumer data. GetBytes picks one member by device type.
 * FillWithBytes decodes the same bytes into all four members, and the caller reads the one that
 * matches the device.
 */
using System;
using BelsaZo;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Utils.Extensions;

public static class REWASD_CONTROLLER_STATE_Extensions
{
    public static byte[] GetBytes(
        this REWASD_CONTROLLER_STATE instance, uint type)
    {
        // The output is always 128 bytes. The selected member is copied to the start, and any
        // remaining bytes stay zero.
        var rez = new byte[128];
        byte[] partArray;
        // Types 0x80000000-0x80000003, 0x0FFFFFFD and 0x0FFFFFFE select keyboard, mouse or
        // consumer; every other type is a gamepad.
        if (type != 0x80000000u && type != 0x80000001u && type != 0x80000002u && type != 0x80000003u && type != 0x0FFFFFFDu && type != 0x0FFFFFFEu)
        {
            partArray = XBUtils.ObjectToByteArray(instance.Gamepad);
        }
        else if (type == 0x80000002u || type == 0x80000003u)
        {
            partArray = XBUtils.ObjectToByteArray(instance.Consumer);
        }
        else if (type == 0x80000001u || type == 0x0FFFFFFEu)
        {
            partArray = XBUtils.ObjectToByteArray(instance.Mouse);
        }
        else
        {
            partArray = XBUtils.ObjectToByteArray(instance.Keyboard);
        }

        Buffer.BlockCopy(partArray, 0, rez, 0, partArray.Length);
        return rez;
    }

    /// <summary>
    /// The receiver is passed by ref, so the caller's state is changed in place. All four members
    /// are decoded from the same bytes, as a union overlays them.
    /// </summary>
    public static void FillWithBytes(
        this ref REWASD_CONTROLLER_STATE instance, byte[] bytes)
    {
        instance.Gamepad = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_STATE_Gamepad>(bytes);
        instance.Keyboard = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_STATE_Keyboard>(bytes);
        instance.Mouse = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_STATE_Mouse>(bytes);
        instance.Consumer = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_STATE_Consumer>(bytes);
    }
}

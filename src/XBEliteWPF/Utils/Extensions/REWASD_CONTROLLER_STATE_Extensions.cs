/*
 * Serializes one sub-struct of a controller state into a 128-byte block, choosing it by the
 * numeric device type, and parses a block back into all four sub-structs at once. The caller
 * decides by type which parsed view is meaningful.
 */
using BelsaZo;
using System;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Utils.Extensions
{
    public static class REWASD_CONTROLLER_STATE_Extensions
    {
        public static byte[] GetBytes(this ref REWASD_CONTROLLER_STATE instance, uint type)
        {
            // The block is always 128 bytes, and any space past the serialized struct is zero. The
            // serialized struct must fit in 128 bytes, or BlockCopy throws.
            byte[] array = new byte[128];
            // Every type outside the six listed values is written as Gamepad.
            if (type != 0x80000000u &&
                type != 0x80000001u &&
                type != 0x80000002u &&
                type != 0x80000003u &&
                type != 0x0FFFFFFDu &&
                type != 0x0FFFFFFEu)
            {
                byte[] serviceBytes = XBUtils.ObjectToByteArray(instance.Gamepad);
                System.Buffer.BlockCopy(serviceBytes, 0, array, 0, serviceBytes.Length);
            }
            else if (type == 0x80000002u ||
                    type == 0x80000003u)
            {
                // Types 0x80000002u and 0x80000003u are written as Consumer.
                byte[] serviceBytes = XBUtils.ObjectToByteArray(instance.Consumer);
                System.Buffer.BlockCopy(serviceBytes, 0, array, 0, serviceBytes.Length);
            }
            else if (type == 0x80000001u ||
                    type == 0x0FFFFFFEu)
            {
                // Types 0x80000001u and 0x0FFFFFFEu are written as Mouse.
                byte[] serviceBytes = XBUtils.ObjectToByteArray(instance.Mouse);
                System.Buffer.BlockCopy(serviceBytes, 0, array, 0, serviceBytes.Length);
            }
            else
            {
                // Only the remaining listed types, 0x80000000u and 0x0FFFFFFDu, reach this branch
                // and are written as Keyboard.
                byte[] serviceBytes = XBUtils.ObjectToByteArray(instance.Keyboard);
                System.Buffer.BlockCopy(serviceBytes, 0, array, 0, serviceBytes.Length);
            }

            return array;
        }

        public static void FillWithBytes(this ref REWASD_CONTROLLER_STATE instance, byte[] bytes)
        {
            // The same bytes are read into every view, the way a union is read. Only the view
            // matching the device type holds real data.
            instance.Gamepad = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_STATE_Gamepad>(bytes);
            instance.Keyboard = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_STATE_Keyboard>(bytes);
            instance.Mouse = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_STATE_Mouse>(bytes);
            instance.Consumer = XBUtils.ByteArrayToStructure<REWASD_CONTROLLER_STATE_Consumer>(bytes);
        }
    }
}

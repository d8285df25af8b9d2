/*
 * Serializes a kernel remap into a fixed 128-byte buffer and reads it back, so a remap can be
 * cloned by round-tripping through bytes. GetBytes writes only the one view that matches the
 * controller type, while FillWithBytes decodes a single array into all four views. DeepClone joins
 * the two by passing GetBytes output to the remap's byte-array constructor.
 */
using BelsaZo;
using reWASDCommon.Enums;

namespace XBEliteWPF.Utils.Extensions
{
    public static class JALRALIA_HID_REMAP_Extensions
    {
        public static JALRALIA_KERNEL_REMAP DeepClone(this JALRALIA_KERNEL_REMAP toClone, ControllerTypeEnum controllerType)
        {
            // The clone is built from GetBytes output, so only the view selected by controllerType
            // is carried into it.
            return new JALRALIA_KERNEL_REMAP(toClone.GetBytes(controllerType));
        }

        public static byte[] GetBytes(this JALRALIA_KERNEL_REMAP instance, ControllerTypeEnum controllerType)
        {
            // The new array starts zero-filled, so bytes past the serialized view stay zero, and
            // all 128 stay zero when no branch matches. A view longer than 128 bytes makes
            // BlockCopy throw.
            var allBytes = new byte[128];
            byte[] byteArray;
            if (controllerType.IsGamepad()) {
                byteArray = XBEliteWPF.Utils.XBUtilModel.XBUtils.ObjectToByteArray(instance.Gamepad, -1);
                System.Buffer.BlockCopy(byteArray, 0, allBytes, 0, byteArray.Length);
            }
            else if (controllerType.IsKeyboardStandartOrSystem()) {
                byteArray = XBEliteWPF.Utils.XBUtilModel.XBUtils.ObjectToByteArray(instance.Keyboard, -1);
                System.Buffer.BlockCopy(byteArray, 0, allBytes, 0, byteArray.Length);
            }
            else if (controllerType.IsMouse()) {
                byteArray = XBEliteWPF.Utils.XBUtilModel.XBUtils.ObjectToByteArray(instance.Mouse, -1);
                System.Buffer.BlockCopy(byteArray, 0, allBytes, 0, byteArray.Length);
            }
            else if (controllerType.IsConsumer()) {
                byteArray = XBEliteWPF.Utils.XBUtilModel.XBUtils.ObjectToByteArray(instance.Consumer, -1);
                System.Buffer.BlockCopy(byteArray, 0, allBytes, 0, byteArray.Length);
            }
            return allBytes;
        }

        public static void FillWithBytes(this JALRALIA_KERNEL_REMAP instance, byte[] bytes)
        {
            // All four views are decoded from the same array, so each of them reads whichever view
            // GetBytes wrote into it.
            instance.Gamepad = XBEliteWPF.Utils.XBUtilModel.XBUtils.ByteArrayToStructure<JALRALIA_KERNEL_REMAP_Gamepad>(bytes);
            instance.Keyboard = XBEliteWPF.Utils.XBUtilModel.XBUtils.ByteArrayToStructure<JALRALIA_KERNEL_REMAP_Keyboard>(bytes);
            instance.Mouse = XBEliteWPF.Utils.XBUtilModel.XBUtils.ByteArrayToStructure<JALRALIA_KERNEL_REMAP_Mouse>(bytes);
            instance.Consumer = XBEliteWPF.Utils.XBUtilModel.XBUtils.ByteArrayToStructure<JALRALIA_KERNEL_REMAP_Consumer>(bytes);
        }
    }
}

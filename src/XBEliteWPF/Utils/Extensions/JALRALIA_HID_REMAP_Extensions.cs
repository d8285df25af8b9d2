/*
 * Packs a kernel remap record into a 128-byte block, using the gamepad, keyboard, mouse or
 * consumer view chosen by controller type, and decodes such a block back into every view. Cloning
 * reuses these bytes as the source of the new record.
 */
using BelsaZo;
using reWASDProtocol.Infrastructure.Enums;
using System;
using XBEliteWPF.Utils.XBUtilModel;
namespace XBEliteWPF.Utils.Extensions
{
	public static class JALRALIA_HID_REMAP_Extensions
	{
		public static JALRALIA_KERNEL_REMAP DeepClone(this ref JALRALIA_KERNEL_REMAP toClone, ControllerType controllerType)
		{
			return new JALRALIA_KERNEL_REMAP(toClone.GetBytes(controllerType));
		}

		public static byte[] GetBytes(this ref JALRALIA_KERNEL_REMAP instance, ControllerType controllerType)
		{
			// The block size is fixed. A serialized view shorter than 128 bytes leaves the tail
			// zero, and a longer one makes BlockCopy throw.
			byte[] array = new byte[128];

			// The checks run in order and the first match wins. A type that matches none of them
			// returns all zeros.
			if (controllerType.IsGamepad())
			{
				byte[] sourceArray = XBUtils.ObjectToByteArray(instance.Gamepad);

				Buffer.BlockCopy(sourceArray, 0, array, 0, sourceArray.Length);
			}

			else if (controllerType.IsKeyboardStandartOrSystem())
			{
				byte[] sourceArray = XBUtils.ObjectToByteArray(instance.Keyboard);
				Buffer.BlockCopy(sourceArray, 0, array, 0, sourceArray.Length);
			}

			else if (controllerType.IsMouse())
			{
				byte[] sourceArray = XBUtils.ObjectToByteArray(instance.Mouse);
				Buffer.BlockCopy(sourceArray, 0, array, 0, sourceArray.Length);
			}
			else if (controllerType.IsConsumer())
			{
				byte[] sourceArray = XBUtils.ObjectToByteArray(instance.Consumer);
				Buffer.BlockCopy(sourceArray, 0, array, 0, sourceArray.Length);
			}

			return array;
		}

		/// <summary>
		/// All four views are decoded from the same bytes, so only the view that matches the device
		/// kind holds meaningful values.
		/// </summary>
		public static void FillWithBytes(this ref JALRALIA_KERNEL_REMAP instance, byte[] bytes)
		{
			instance.Gamepad = XBUtils.ByteArrayToStructure<JALRALIA_KERNEL_REMAP_Gamepad>(bytes);
			instance.Keyboard = XBUtils.ByteArrayToStructure<JALRALIA_KERNEL_REMAP_Keyboard>(bytes);
			instance.Mouse = XBUtils.ByteArrayToStructure<JALRALIA_KERNEL_REMAP_Mouse>(bytes);
			instance.Consumer = XBUtils.ByteArrayToStructure<JALRALIA_KERNEL_REMAP_Consumer>(bytes);
		}
	}
}

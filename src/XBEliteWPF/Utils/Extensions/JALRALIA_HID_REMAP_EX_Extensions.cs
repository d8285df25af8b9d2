/*
 * Copies an extended gamepad remap record into a blank instance. It copies the trigger assignments
 * and their min/max limits, the stick axes, the button array and both stick curves. Last, it
 * clones the nested service remap through its byte form for the given controller type.
 */
using BelsaZo;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Utils.Extensions
{
	public static class JALRALIA_HID_REMAP_EX_Extensions
	{
		public static JALRALIA_KERNEL_REMAP_EX DeepClone(this JALRALIA_KERNEL_REMAP_EX instance, ControllerType controllerType)
		{
			JALRALIA_KERNEL_REMAP_EX newInstance = JALRALIA_KERNEL_REMAP_EX.CreateBlankInstance();

			newInstance.GamepadLeftTrigger = instance.GamepadLeftTrigger;
			newInstance.GamepadRightTrigger = instance.GamepadRightTrigger;

			newInstance.GamepadLeftTriggerMin = instance.GamepadLeftTriggerMin;
			newInstance.GamepadLeftTriggerMax = instance.GamepadLeftTriggerMax;
			newInstance.GamepadRightTriggerMin = instance.GamepadRightTriggerMin;
			newInstance.GamepadRightTriggerMax = instance.GamepadRightTriggerMax;

			newInstance.GamepadLeftStickX = instance.GamepadLeftStickX;
			newInstance.GamepadLeftStickY = instance.GamepadLeftStickY;
			newInstance.GamepadRightStickX = instance.GamepadRightStickX;
			newInstance.GamepadRightStickY = instance.GamepadRightStickY;

			newInstance.SetGamepadButtonsArray(instance.GetGamepadButtonsArray());

			// The curves are passed by ref to a helper that copies their deflection data into the
			// new instance's curves.
			XBUtils.CopyStickDeflection(ref instance.GamepadLeftStickCurve, ref newInstance.GamepadLeftStickCurve);
			XBUtils.CopyStickDeflection(ref instance.GamepadRightStickCurve, ref newInstance.GamepadRightStickCurve);

			// controllerType is used only here. It selects which view of the service remap is
			// serialized and carried into the clone.
			newInstance.ServiceRemap = instance.ServiceRemap.DeepClone(controllerType);

			return newInstance;
		}
	}

}

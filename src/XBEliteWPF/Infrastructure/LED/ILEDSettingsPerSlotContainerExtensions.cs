/*
 * Builds the four per-slot LED settings of a container and forwards each slot's change event to
 * the container's own raise method. AttachOnSettingsChanged needs all four slots to be non-null,
 * so SetDefaultLEDSettingsPerSlot has to run first. Handlers stay on the objects they were
 * attached to, so slots that are recreated later must be attached again.
 */
using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure.LED
{
    public static class ILEDSettingsPerSlotContainerExtensions
    {
        /// <summary>
        /// When forceRecreate is true, every slot is replaced. When it is false, only null slots
        /// are built. For example, if only Slot2 is null and the flag is false, only Slot2 gets a
        /// new object for the given device.
        /// </summary>
        public static void SetDefaultLEDSettingsPerSlot(this ILEDSettingsPerSlotContainer instance, 
            bool forceRecreate = true, LEDSupportedDevice device = LEDSupportedDevice.DeviceIndependant)
        {
            if (forceRecreate || instance.Slot1LEDSettings == null)
            {
                instance.Slot1LEDSettings = new LEDSettingsPerSlot(Slot.Slot1, device);
            }

            if (forceRecreate || instance.Slot2LEDSettings == null)
            {
                instance.Slot2LEDSettings = new LEDSettingsPerSlot(Slot.Slot2, device);
            }

            if (forceRecreate || instance.Slot3LEDSettings == null)
            {
                instance.Slot3LEDSettings = new LEDSettingsPerSlot(Slot.Slot3, device);
            }

            if (forceRecreate || instance.Slot4LEDSettings == null)
            {
                instance.Slot4LEDSettings = new LEDSettingsPerSlot(Slot.Slot4, device);
            }
        }

        /// <summary>
        /// A null slot throws NullReferenceException here. Each call adds another handler per slot,
        /// so two calls make one slot change raise the container event twice.
        /// </summary>
        public static void AttachOnSettingsChanged(this ILEDSettingsPerSlotContainer instance)
        {
            instance.Slot1LEDSettings.OnLEDSettingsChanged += (sender, args) => { instance.RaiseOnLEDSettingsChanged(); };
            instance.Slot2LEDSettings.OnLEDSettingsChanged += (sender, args) => { instance.RaiseOnLEDSettingsChanged(); };
            instance.Slot3LEDSettings.OnLEDSettingsChanged += (sender, args) => { instance.RaiseOnLEDSettingsChanged(); };
            instance.Slot4LEDSettings.OnLEDSettingsChanged += (sender, args) => { instance.RaiseOnLEDSettingsChanged(); };
        }
    }
}

using System;
using BelsaZo;
using reWASDCommon.Utils.Converters;
using XBEliteWPF.Utils.MacroData;

// ReSharper disable once CheckNamespace
namespace XBEliteWPF.Utils.Extensions
{
    public static class REWASD_CONTROLLER_INFO_Extensions
    {
        public static bool IsPeripheral(this REWASD_CONTROLLER_INFO instance)
        {
            // Four consecutive type codes with the top bit set are treated as peripherals.
            return instance.Type == 0x80000000u ||
                   instance.Type == 0x80000001u ||
                   instance.Type == 0x80000002u ||
                   instance.Type == 0x80000003u;
        }

        /// <summary>
        /// What an entry of the service's full controller list is besides a plain controller: the
        /// keypad (consumer code 0x80000002) or the mouse (0x80000001) a gamepad brings along, or
        /// the wired 2015 NVIDIA Shield pad, whose keys come as such a keypad; null for anything
        /// else. The keypad and mouse codes are matched to their gamepad by ContainerId.
        /// </summary>
        public static AdditionalControllerType? GetAdditionalControllerType(this REWASD_CONTROLLER_INFO instance)
        {
            switch (instance.Type)
            {
                case 0x80000002u:
                    return AdditionalControllerType.GamepadInternalKeyboard;
                case 0x80000001u:
                    return AdditionalControllerType.GamepadInternalMouse;
            }

            return ControllerTypeConverter.FromPhysicalType(instance.Type, instance.Id).IsNVidiaShield2015()
                ? AdditionalControllerType.Nvidia20015Controller
                : null;
        }

        public static bool IsKeyboardMouseInput(this REWASD_CONTROLLER_INFO instance)
        {
            // True when bit 0x80000 is set in the properties flags.
            return Convert.ToBoolean(instance.Properties & 0x80000u);
        }
    }
}

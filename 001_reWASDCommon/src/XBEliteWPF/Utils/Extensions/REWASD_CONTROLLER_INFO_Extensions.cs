using System;
using BelsaZo;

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

        public static bool IsKeyboardMouseInput(this REWASD_CONTROLLER_INFO instance)
        {
            // True when bit 0x80000 is set in the properties flags.
            return Convert.ToBoolean(instance.Properties & 0x80000u);
        }
    }
}

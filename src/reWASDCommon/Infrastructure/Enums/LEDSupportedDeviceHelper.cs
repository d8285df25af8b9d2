/*
 * Returns every LED device value for the user to pick from, except DeviceIndependant, which is
 * removed.
 */
using System.Collections.Generic;

namespace reWASDCommon.Infrastructure.Enums;

public static class LEDSupportedDeviceHelper
{
    public static List<LEDSupportedDevice> GetUserAvailableItems()
    {
        var items = new List<LEDSupportedDevice>(System.Enum.GetValues<LEDSupportedDevice>());
        items.Remove(LEDSupportedDevice.DeviceIndependant);
        return items;
    }
}

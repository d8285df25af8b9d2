/*
 * Lists the device kinds the LED code can target, plus DeviceIndependant, which is not a real
 * device. GetUserAvailableItems builds the list offered to users from every value except
 * DeviceIndependant. Values follow declaration order, so adding members anywhere but the end
 * renumbers the ones after them.
 */
using JalraLia.NET.Common.Utils.Attributes;
using System;
using System.Collections.Generic;

namespace reWASD3rdPartyHelper.Enums
{
    public enum LEDSupportedDevice
    {
        /// <summary>
        /// DeviceIndependant is value 0 and is the only member without description attributes; the
        /// helper strips it out, so users cannot pick it.
        /// </summary>
        DeviceIndependant,

        [LocalizedDescription(11903)] // ds4
        [System.ComponentModel.Description("DualShock 4")]
        DualShock4,
        [LocalizedDescription(11904)] // ds3
        [System.ComponentModel.Description("DualShock 3")]
        DualShock3,
        [LocalizedDescription(11963)] // ds3 nav
        [System.ComponentModel.Description("PS3 Navigation")]
        PS3Navigation,
        [LocalizedDescription(11905)] // nintendo
        [System.ComponentModel.Description("Nintendo controllers")]
        Nintendo,
        [LocalizedDescription(11906)] // steam
        [System.ComponentModel.Description("Steam controller")]
        Steam,
        [LocalizedDescription(11907)] // keyboards
        [System.ComponentModel.Description("Razer Keyboards")]
        Keyboards,
        [LocalizedDescription(11908)] // mouses
        [System.ComponentModel.Description("Razer Mice")]
        Mice,

        /// <summary>
        /// The last member was appended after the keyboard and mouse entries, so the numeric values
        /// of the earlier members stay the same.
        /// </summary>
        [LocalizedDescription(12077)] // DS5
        [System.ComponentModel.Description("DualSense")]
        DualSense
    };

    public static class LEDSupportedDeviceHelper
    {
        /// <summary>
        /// Enum.GetValues returns values sorted by number, which is declaration order here. Remove
        /// drops the single DeviceIndependant entry. Each call returns a new list, so callers can
        /// change it freely.
        /// </summary>
        public static List<LEDSupportedDevice> GetUserAvailableItems()
        {
            var enumList = new List<LEDSupportedDevice>((LEDSupportedDevice[])Enum.GetValues(typeof(LEDSupportedDevice)));
            enumList.Remove(LEDSupportedDevice.DeviceIndependant);

            return enumList;
        }
    }
}

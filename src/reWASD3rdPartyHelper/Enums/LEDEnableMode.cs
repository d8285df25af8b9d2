/*
 * Lists when a device's LEDs are enabled: while it is connected, while remapping is on, or never;
 * each value carries display text.
 */
using JalraLia.NET.Common.Utils.Attributes;
using System.ComponentModel;

namespace reWASD3rdPartyHelper.Enums
{
    public enum LEDEnableMode
    {
        [Description("Device is connected")]
        [LocalizedDescription(11964)]
        DeviceIsConnected,
        [Description("Remap is ON")]
        [LocalizedDescription(11971)]
        RemapIsON,
        [Description("Never")]
        [LocalizedDescription(11965)]
        Never
    }
}

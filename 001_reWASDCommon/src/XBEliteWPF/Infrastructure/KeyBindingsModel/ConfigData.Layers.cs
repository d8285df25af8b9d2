using System;
using reWASDCommon.Infrastructure.LED.Settings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// The per-layer data under the names the profile readers and writers give it: Main is layer
    /// 0 of AdditionalData, ShiftN layer N. A layer the profile does not have throws
    /// ArgumentOutOfRangeException, as GetShiftVirtualSticks does.
    /// </summary>
    public partial class ConfigData
    {
        public VirtualDeviceSettings MainVirtualSticks => GetShiftVirtualSticks(0);

        public MaskItemCollection MainMaskBindingCollection => GetShiftMaskBindingCollection(0);

        public MaskItemCollection Shift1MaskBindingCollection => GetShiftMaskBindingCollection(1);

        public MaskItemCollection Shift2MaskBindingCollection => GetShiftMaskBindingCollection(2);

        public MaskItemCollection Shift3MaskBindingCollection => GetShiftMaskBindingCollection(3);

        public MaskItemCollection Shift4MaskBindingCollection => GetShiftMaskBindingCollection(4);

        public LEDSettingsPerCollection MainLEDSettings => GetShiftLEDSettings(0);

        public LEDSettingsPerCollection Shift1LEDSettings => GetShiftLEDSettings(1);

        public LEDSettingsPerCollection Shift2LEDSettings => GetShiftLEDSettings(2);

        public LEDSettingsPerCollection Shift3LEDSettings => GetShiftLEDSettings(3);

        public LEDSettingsPerCollection Shift4LEDSettings => GetShiftLEDSettings(4);

        private LEDSettingsPerCollection GetShiftLEDSettings(int shiftModificatorNum)
        {
            if (shiftModificatorNum < AdditionalData.Count)
            {
                return AdditionalData[shiftModificatorNum].LEDSettings;
            }

            throw new ArgumentOutOfRangeException($"GetShiftLEDSettings: Invalid ShiftModificatorNum: {shiftModificatorNum}");
        }
    }
}

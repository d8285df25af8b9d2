using reWASDCommon.Enums;

namespace XBEliteWPF.Infrastructure
{
    /// <summary>
    /// Virtual device settings of one layer (layer 0 is the main layer): the two virtual sticks
    /// and the virtual gyro. A shift layer made with the main layer's settings follows the main
    /// sticks' flash deadzone, as VirtualSticks does.
    /// </summary>
    public class VirtualDeviceSettings : VirtualSticks
    {
        public VirtualGyroSettings VirtualGyro { get; }

        public VirtualDeviceSettings(int shiftIndex, VirtualDeviceSettings main)
            : base(shiftIndex == 0 ? (ShiftModificatorNum?)null : (ShiftModificatorNum)(shiftIndex - 1), main)
        {
            VirtualGyro = new VirtualGyroSettings(shiftIndex, main);
        }
    }
}

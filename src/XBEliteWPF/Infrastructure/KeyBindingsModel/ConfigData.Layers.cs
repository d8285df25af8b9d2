using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// The main layer's data under the names the profile readers and the compiler give it: layer 0
    /// of AdditionalData, which every profile has.
    /// </summary>
    public partial class ConfigData
    {
        public VirtualDeviceSettings MainVirtualSticks => GetShiftVirtualSticks(0);

        public MaskItemCollection MainMaskBindingCollection => GetShiftMaskBindingCollection(0);
    }
}

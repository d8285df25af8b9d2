namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// Main-layer views over the per-layer data, for callers that name the main layer.
    /// </summary>
    public partial class ConfigData
    {
        /// <summary>
        /// The main layer's virtual device settings (layer 0 of AdditionalData).
        /// </summary>
        public VirtualDeviceSettings MainVirtualSticks => GetShiftVirtualSticks(0);
    }
}

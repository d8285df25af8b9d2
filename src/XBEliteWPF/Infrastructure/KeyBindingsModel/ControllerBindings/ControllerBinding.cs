using Newtonsoft.Json;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings
{
    /// <summary>
    /// One keyboard or mouse key of a layer: the key's binding, held in the layer's
    /// ControllerBindingsCollection (gamepad buttons live in the layer list itself).
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ControllerBinding
    {
        [JsonProperty("XBBinding")]
        public XBBinding XBBinding { get; set; }

        public ControllerBindingsCollection HostCollection { get; set; }

        public bool IsKeyboard => XBBinding?.KeyScanCode?.IsKeyboard == true;

        public bool IsMouse => XBBinding?.KeyScanCode?.IsMouse == true;

        /// <summary>
        /// Also the JSON constructor: the binding comes from the "XBBinding" value and the host is
        /// left null.
        /// </summary>
        [JsonConstructor]
        public ControllerBinding(XBBinding xbBinding, ControllerBindingsCollection hostCollection)
        {
            XBBinding = xbBinding;
            HostCollection = hostCollection;
        }

        /// <summary>
        /// Puts the binding on keyScanCode.
        /// </summary>
        public ControllerBinding(KeyScanCodeV2 keyScanCode, XBBinding xbBinding, ControllerBindingsCollection hostCollection)
            : this(xbBinding, hostCollection)
        {
            xbBinding.KeyScanCode = keyScanCode;
        }

        /// <summary>
        /// Called once a key's mappings are read: a binding that maps nothing, describes nothing
        /// and sends the key unchanged (as a lookup on a collection that creates on demand leaves
        /// one) is taken out of its collection.
        /// </summary>
        public void Validate()
        {
            if (!XBBinding.IsAnyActivatorVirtualMappingPresent && !XBBinding.IsAnyActivatorDescriptionPresent && !XBBinding.IsRemapedOrUnmapped)
            {
                HostCollection?.Remove(this);
            }
        }
    }
}

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// One shift layer of a device, owned by its main layer. ShiftModificatorNum is its layer
    /// number (1 for the first shift layer); the layer's masks and virtual device settings are the
    /// profile's for that number, and its sub config is the main layer's.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ShiftXBBindingCollection : BaseXBBindingCollection
    {
        public ShiftXBBindingCollection(MainXBBindingCollection parentBindingCollection, int shiftModificatorNum, ShiftType shiftType = ShiftType.Common)
        {
            ParentBindingCollection = parentBindingCollection;
            ShiftModificatorNum = shiftModificatorNum;
            ShiftType = shiftType;
        }

        /// <summary>
        /// For JSON; the reader sets ParentBindingCollection afterwards.
        /// </summary>
        [JsonConstructor]
        private ShiftXBBindingCollection()
        {
        }

        public MainXBBindingCollection ParentBindingCollection { get; set; }

        [JsonProperty("ShiftModificatorNum")]
        public int ShiftModificatorNum { get; set; }

        [JsonProperty("ShiftType")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ShiftType ShiftType { get; set; }

        /// <summary>
        /// The layer behind the radial (overlay) menu.
        /// </summary>
        public bool IsRadialMenuShift => ShiftType == ShiftType.Overlay;

        private SubConfigData _subConfigData;

        /// <summary>
        /// The main layer's, unless one was set on this layer.
        /// </summary>
        public override SubConfigData SubConfigData
        {
            get => _subConfigData ?? ParentBindingCollection?.SubConfigData;
            set => _subConfigData = value;
        }

        public VirtualDeviceSettings VirtualDeviceSettings => SubConfigData?.ConfigData?.GetShiftVirtualSticks(ShiftModificatorNum);

        public override MaskItemCollection MaskBindingCollection
        {
            get => SubConfigData?.ConfigData?.GetShiftMaskBindingCollection(ShiftModificatorNum) ?? base.MaskBindingCollection;
            set => base.MaskBindingCollection = value;
        }

        /// <summary>
        /// Takes over the main layer's left stick swap and inversion: the hardware remap of the
        /// four directions and of the stick click.
        /// </summary>
        public void CopyInheritedValuesFromMainLeftStick()
        {
            CopyInheritedStickValues(LeftStickDirectionalGroup, ParentBindingCollection.LeftStickDirectionalGroup, GamepadButton.BUTTON_9);
        }

        public void CopyInheritedValuesFromMainRightStick()
        {
            CopyInheritedStickValues(RightStickDirectionalGroup, ParentBindingCollection.RightStickDirectionalGroup, GamepadButton.BUTTON_10);
        }

        private void CopyInheritedStickValues(XBBindingDirectionalGroups.BaseDirectionalGroup target, XBBindingDirectionalGroups.BaseDirectionalGroup source, GamepadButton click)
        {
            target.LeftDirectionValue.RemapedTo = source.LeftDirectionValue.RemapedTo;
            target.UpDirectionValue.RemapedTo = source.UpDirectionValue.RemapedTo;
            target.RightDirectionValue.RemapedTo = source.RightDirectionValue.RemapedTo;
            target.DownDirectionValue.RemapedTo = source.DownDirectionValue.RemapedTo;
            this[click].RemapedTo = ParentBindingCollection[click].RemapedTo;
        }
    }
}

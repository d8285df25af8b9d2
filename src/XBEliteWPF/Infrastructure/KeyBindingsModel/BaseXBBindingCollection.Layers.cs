using System.Collections.Generic;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// Layer-level checks shared by the main and shift layers.
    /// </summary>
    public partial class BaseXBBindingCollection
    {
        /// <summary>
        /// A shift layer that is the radial menu's.
        /// </summary>
        public bool IsRadialMenuCollection => this is ShiftXBBindingCollection shiftCollection && shiftCollection.IsRadialMenuShift;

        /// <summary>
        /// A binding remapped to another control; unmapping alone does not count.
        /// </summary>
        public bool HasHardwareRemap => AnyValue(binding => binding.IsRemaped);

        /// <summary>
        /// Zones, sensitivity, rotation or inversion changed on one of the three sticks.
        /// </summary>
        public bool IsStickSettingsSet =>
            LeftStickDirectionalGroup.IsHardwareChangesPresent || LeftStickDirectionalGroup.IsZoneChangesPresent() || LeftStickDirectionalGroup.Rotation != 0 ||
            RightStickDirectionalGroup.IsHardwareChangesPresent || RightStickDirectionalGroup.IsZoneChangesPresent() || RightStickDirectionalGroup.Rotation != 0 ||
            AdditionalStickDirectionalGroup.IsZoneChangesPresent() || AdditionalStickDirectionalGroup.Rotation != 0;

        /// <summary>
        /// EnumAllBindings with each of its three parts (the layer's own, controller and mask
        /// bindings) switched on or off.
        /// </summary>
        public IEnumerable<XBBinding> EnumAllBindings(bool includeBindings, bool includeControllerBindings, bool includeMaskBindings)
        {
            if (includeBindings)
            {
                foreach (var binding in this)
                {
                    yield return binding;
                }
            }

            if (includeControllerBindings)
            {
                foreach (var controllerBinding in ControllerBindings)
                {
                    yield return controllerBinding.XBBinding;
                }
            }

            if (includeMaskBindings)
            {
                foreach (var maskItem in MaskBindingCollection)
                {
                    yield return maskItem.XBBinding;
                }
            }
        }
    }
}

using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Utils.Extensions;

namespace reWASDCommon.MacroCompilers
{
    /// <summary>
    /// The checks that decide, layer by layer, whether a physical input of a gamepad reaches the
    /// virtual gamepad as it is ("converted to virtual": its hardware remap is replaced by a macro
    /// on the virtual gamepad), and whether a Steam trackpad's stick or flick-stick binding of the
    /// main layer carries over to a shift layer.
    /// </summary>
    public static partial class MacroCompiler
    {
        /// <summary>
        /// The binding that holds in a layer: the shift layer's own binding of the same input when
        /// it has one that is not inherited, else the main layer's binding.
        /// </summary>
        private static XBBinding GetLayerBinding(int modeIndex, XBBinding mainLayerXBBinding, XBBinding shiftLayerXBBinding)
        {
            if (modeIndex > 0 && shiftLayerXBBinding != null && !shiftLayerXBBinding.IsInheritedBinding)
            {
                return shiftLayerXBBinding;
            }

            return mainLayerXBBinding;
        }

        /// <summary>
        /// An input passes on to the virtual gamepad unless its binding in the layer drives the
        /// output itself (a virtual mapping) or switches it off (unmapped, when the controller or
        /// the licence allows hardware mapping; a locked unmapping is ignored).
        /// </summary>
        private static bool IsBindingConvertToVirtual(XBBinding layerBinding, bool isHardwareMappingAllowed)
        {
            if (layerBinding == null)
            {
                return true;
            }

            if (layerBinding.IsAnyActivatorVirtualMappingPresent)
            {
                return false;
            }

            return !layerBinding.IsUnmapped || !isHardwareMappingAllowed;
        }

        /// <summary>
        /// Whether a digital gamepad button goes to the virtual gamepad in the given layer (0 is
        /// the main layer); the button manager then adds the layer to its convert-to-virtual list.
        /// </summary>
        private static bool IsGamepadButtonConvertToVirtual(ControllerTypeEnum controllerType, int layer, LicenseData licenseData,
            XBBinding mainLayerXBBinding, XBBinding shiftLayerXBBinding)
        {
            bool isHardwareMappingAllowed = controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() || licenseData.IsAdvancedMappingFeatureUnlocked;
            return IsBindingConvertToVirtual(GetLayerBinding(layer, mainLayerXBBinding, shiftLayerXBBinding), isHardwareMappingAllowed);
        }

        /// <summary>
        /// The starting value of the hardware-to-virtual conversion of a gamepad button: a button
        /// whose remap target the virtual gamepad of this type has no button for is not converted.
        /// </summary>
        private static bool IsGamepadButtonDoNotConvertToVirtual(ControllerTypeEnum controllerType, GamepadButton sourceGamepadButton,
            GamepadButton destinationGamepadButton, VirtualGamepadType virtualGamepadType)
        {
            return !IsVirtualGamepadDigitalButtonValid(destinationGamepadButton, GetVirtualGamepadServiceType(virtualGamepadType));
        }

        /// <summary>
        /// The profile's VirtualType of a virtual gamepad type, as CompileConfigToControllerProfileSlot
        /// sets it for a local virtual gamepad.
        /// </summary>
        private static uint GetVirtualGamepadServiceType(VirtualGamepadType virtualGamepadType)
        {
            switch (virtualGamepadType)
            {
                case VirtualGamepadType.SonyDualshock4:
                    return 23u;
                case VirtualGamepadType.SonyDualshock3:
                    return 20u;
                case VirtualGamepadType.XboxOneBT:
                    return 2u;
                case VirtualGamepadType.NintendoSwitchPro:
                    return 48u;
                default:
                    return 1u;
            }
        }

        /// <summary>
        /// Whether a physical stick goes to the virtual gamepad in the layer modeIndex: it must
        /// be sent to a virtual stick axis on both axes (stickX and stickY are its remap values,
        /// 0 when unmapped), and the layer's stick group must have no virtual mapping of its own
        /// (the shift group when the layer has one, else the main group).
        /// </summary>
        public static bool IsVirtualStickConvertToVirtual(int modeIndex, byte stickX, byte stickY, BaseDirectionalGroup mainStickGroup,
            BaseDirectionalGroup shiftStickGroup = null)
        {
            if (stickX == 0 || stickY == 0)
            {
                return false;
            }

            BaseDirectionalGroup layerStickGroup = modeIndex > 0 && shiftStickGroup != null ? shiftStickGroup : mainStickGroup;
            return !layerStickGroup.IsAnyDirectionVirtualMappingPresent && !layerStickGroup.IsUnmapped;
        }

        /// <summary>
        /// Whether a trackpad input (a direction or the click) goes to the virtual gamepad in the
        /// layer modeIndex.
        /// </summary>
        private static bool TrackPadCheckConvertToVirtual(MainXBBindingCollection bindingCollection, GamepadButton trackPadButton, int modeIndex)
        {
            XBBinding shiftLayerXBBinding = modeIndex > 0 && modeIndex - 1 < bindingCollection.ShiftXBBindingCollections.Count
                ? bindingCollection.ShiftXBBindingCollections[modeIndex - 1].TryGetValue(trackPadButton)
                : null;
            return IsBindingConvertToVirtual(GetLayerBinding(modeIndex, bindingCollection.TryGetValue(trackPadButton), shiftLayerXBBinding), true);
        }

        /// <summary>
        /// The trackpad form of IsVirtualStickInheritFromMainToShift (a trackpad has no diagonal
        /// setting): in the main layer, whether the pad is bound to a virtual stick or a flick
        /// stick; in a shift layer, whether the main layer's virtual stick or flick stick carries
        /// over because the shift group neither maps the pad (all directions, or the X directions
        /// for a flick stick) nor unmaps it.
        /// </summary>
        private static bool IsSteamTrackpadInheritVirtualStickFromMainToShift(int modeIndex, BaseDirectionalGroup mainTrackpadGroup,
            BaseDirectionalGroup shiftTrackpadGroup = null)
        {
            if (modeIndex == 0)
            {
                return mainTrackpadGroup.IsBoundToVirtualLeftStick || mainTrackpadGroup.IsBoundToVirtualRightStick || mainTrackpadGroup.IsBoundToFlickStick;
            }

            if (modeIndex < 0 || shiftTrackpadGroup == null || shiftTrackpadGroup.IsUnmapped)
            {
                return false;
            }

            return (mainTrackpadGroup.IsBoundToVirtualLeftStick || mainTrackpadGroup.IsBoundToVirtualRightStick) && !shiftTrackpadGroup.IsAnyDirectionVirtualMappingPresent
                   || IsSteamTrackpadInheritFlickStickFromMainToShift(modeIndex, mainTrackpadGroup, shiftTrackpadGroup);
        }

        /// <summary>
        /// The flick-stick half of IsSteamTrackpadInheritVirtualStickFromMainToShift.
        /// </summary>
        private static bool IsSteamTrackpadInheritFlickStickFromMainToShift(int modeIndex, BaseDirectionalGroup mainTrackpadGroup,
            BaseDirectionalGroup shiftTrackpadGroup = null)
        {
            if (modeIndex == 0)
            {
                return mainTrackpadGroup.IsBoundToFlickStick;
            }

            return modeIndex > 0 && shiftTrackpadGroup != null && mainTrackpadGroup.IsBoundToFlickStick &&
                   !shiftTrackpadGroup.IsXDirectionVirtualMappingPresent && !shiftTrackpadGroup.IsUnmapped;
        }

        /// <summary>
        /// Whether the trackpad acts as a virtual stick in the layer: its own group there is
        /// bound to a virtual stick, or it inherits the main layer's.
        /// </summary>
        private static bool IsSteamTrackpadVirtualStickOrInheritVirtualStickFromMain(int modeIndex, BaseDirectionalGroup mainTrackpadGroup,
            BaseDirectionalGroup shiftTrackpadGroup = null)
        {
            BaseDirectionalGroup layerTrackpadGroup = modeIndex > 0 && shiftTrackpadGroup != null ? shiftTrackpadGroup : mainTrackpadGroup;
            return layerTrackpadGroup.IsBoundToVirtualLeftStick || layerTrackpadGroup.IsBoundToVirtualRightStick ||
                   IsSteamTrackpadInheritVirtualStickFromMainToShift(modeIndex, mainTrackpadGroup, shiftTrackpadGroup);
        }
    }
}

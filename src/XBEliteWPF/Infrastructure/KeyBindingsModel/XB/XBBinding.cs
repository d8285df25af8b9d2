using System.Linq;
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.MacroBinding;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel.XB
{
    /// <summary>
    /// Everything one layer does with one control (a gamepad button or a keyboard/mouse key): its
    /// hardware remap (RemapedTo) and its activators (single, long, double, triple, start,
    /// release press). A binding that was never remapped reports its own description as
    /// RemapedTo; GamepadButtonDescription.Unmapped there means the control is switched off.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public partial class XBBinding
    {
        /// <summary>
        /// Filled by the compiler (passed by ref), 0 until then.
        /// </summary>
        public uint FeatureFlags;

        private ActivatorXBBindingDictionary _activatorXBBindingDictionary;
        private GamepadButtonDescription _remapedTo;

        #region Constructors

        public XBBinding(BaseXBBindingCollection hostCollection)
            : this(hostCollection, new AssociatedControllerButton())
        {
        }

        public XBBinding(BaseXBBindingCollection hostCollection, GamepadButton gamepadButton)
            : this(hostCollection, new AssociatedControllerButton { GamepadButton = gamepadButton })
        {
        }

        public XBBinding(BaseXBBindingCollection hostCollection, KeyScanCodeV2 keyScanCode)
            : this(hostCollection, new AssociatedControllerButton { KeyScanCode = keyScanCode })
        {
        }

        /// <summary>
        /// A gamepad binding hardware-remapped to remapedTo; passing the button's own description
        /// (or null) leaves it not remapped.
        /// </summary>
        public XBBinding(BaseXBBindingCollection hostCollection, GamepadButtonDescription gamepadButtonDescription, GamepadButtonDescription remapedTo)
            : this(hostCollection, gamepadButtonDescription.Button)
        {
            _remapedTo = remapedTo;
        }

        /// <summary>
        /// The binding, its activator dictionary and every activator created in it share one
        /// AssociatedControllerButton, so assigning GamepadButton or KeyScanCode later reaches all
        /// of them.
        /// </summary>
        private XBBinding(BaseXBBindingCollection hostCollection, AssociatedControllerButton controllerButton)
        {
            HostCollection = hostCollection;
            ControllerButton = controllerButton;
            ActivatorXBBindingDictionary = new ActivatorXBBindingDictionary(controllerButton);
        }

        /// <summary>
        /// For JSON: the properties are filled in afterwards and the host is set by the caller.
        /// </summary>
        [JsonConstructor]
        private XBBinding()
            : this(null, new AssociatedControllerButton())
        {
        }

        #endregion

        #region Identity

        public BaseXBBindingCollection HostCollection { get; set; }

        [JsonProperty("ControllerButton")]
        public AssociatedControllerButton ControllerButton { get; private set; }

        public GamepadButton GamepadButton
        {
            get => ControllerButton.GamepadButton;
            set => ControllerButton.GamepadButton = value;
        }

        public GamepadButtonDescription GamepadButtonDescription => ControllerButton.GamepadButtonDescription;

        public KeyScanCodeV2 KeyScanCode
        {
            get => ControllerButton.KeyScanCode;
            set => ControllerButton.KeyScanCode = value;
        }

        public bool IsStickDirection => GamepadButton.IsAnyStickDirection();

        public bool IsAnyGyroTiltDirection => GamepadButton.IsAnyGyroTiltDirection();

        public bool IsPhysicalTrackPad1Direction => GamepadButton.IsPhysicalTrackPad1Direction();

        public bool IsPhysicalTrackPad2Direction => GamepadButton.IsPhysicalTrackPad2Direction();

        public bool IsAnyPhysicalTrackPadDigitalDirection => GamepadButton.IsAnyPhysicalTrackPadDigitalDirection();

        #endregion

        #region Hardware remap

        [JsonProperty("RemapedTo")]
        public GamepadButtonDescription RemapedTo
        {
            get => _remapedTo ?? GamepadButtonDescription;
            set => _remapedTo = value;
        }

        public bool IsUnmapped => Equals(RemapedTo, GamepadButtonDescription.Unmapped);

        /// <summary>
        /// Remapped to another control; an unmapped binding does not count.
        /// </summary>
        public bool IsRemaped => !IsUnmapped && RemapedTo != null && RemapedTo.Button != GamepadButton;

        public bool IsRemapedOrUnmapped => IsRemaped || IsUnmapped;

        /// <summary>
        /// For a mouse wheel binding: how many lines one wheel step scrolls, 1 to 10; 2, the
        /// default, is left out of the profile file.
        /// </summary>
        public int MouseScrollDelta { get; set; } = 2;

        /// <summary>
        /// Same hardware result: both unmapped, or both sending the same control.
        /// </summary>
        public bool EqualsByHardwareMappings(XBBinding other)
        {
            return other != null && IsUnmapped == other.IsUnmapped && RemapedTo?.Button == other.RemapedTo?.Button;
        }

        #endregion

        #region Activators

        /// <summary>
        /// Assigning a dictionary makes this binding its host.
        /// </summary>
        [JsonProperty("ActivatorXBBindingDictionary")]
        public ActivatorXBBindingDictionary ActivatorXBBindingDictionary
        {
            get => _activatorXBBindingDictionary;
            set
            {
                _activatorXBBindingDictionary = value;
                if (value != null)
                {
                    value.HostXBBinding = this;
                }
            }
        }

        public ActivatorXBBinding SingleActivator => ActivatorXBBindingDictionary?[ActivatorType.Single];

        public ActivatorXBBinding LongActivator => ActivatorXBBindingDictionary?[ActivatorType.Long];

        public ActivatorXBBinding DoubleActivator => ActivatorXBBindingDictionary?[ActivatorType.Double];

        public ActivatorXBBinding TripleActivator => ActivatorXBBindingDictionary?[ActivatorType.Triple];

        public ActivatorXBBinding StartActivator => ActivatorXBBindingDictionary?[ActivatorType.Start];

        public ActivatorXBBinding ReleaseActivator => ActivatorXBBindingDictionary?[ActivatorType.Release];

        private bool AnyActivator(System.Func<ActivatorXBBinding, bool> predicate)
        {
            return ActivatorXBBindingDictionary != null && ActivatorXBBindingDictionary.AnyValue(a => a != null && predicate(a));
        }

        public bool IsAnyActivatorVirtualMappingPresent => AnyActivator(a => a.IsVirtualMappingPresent);

        public bool IsAnyActivatorVirtualMappingPresentSkipJumpToLayer => AnyActivator(a => a.IsVirtualMappingPresentSkipJumpToLayer);

        /// <summary>
        /// An activator that drives the virtual gamepad: a gamepad key, or a macro with gamepad
        /// buttons or sticks.
        /// </summary>
        public bool IsAnyActivatorVirtualGamepadMappingPresent => AnyActivator(a =>
            (a.IsOneKeyVirtualMappingPresent && (a.MappedKey.IsGamepad || a.MappedKey.IsGamepadStick)) ||
            a.MacroSequence.Any(m => m.IsGamepadBinding || m.IsGamepadStick || m.IsGamepadStickCompensation));

        public bool IsAnyActivatorDescriptionPresent => AnyActivator(a => a.IsDescriptionPresent);

        public bool HasDescription => IsAnyActivatorDescriptionPresent;

        public bool IsAnyActivatorJumpToLayerPresent => AnyActivator(a => a.IsJumpToShiftPresent);

        /// <summary>
        /// An activator jumps to a layer that is a radial menu.
        /// </summary>
        public bool IsAnyActivatorRadialMenuPresent => AnyActivator(a => a.IsJumpToShiftPresent &&
            HostCollection?.SubConfigData?.MainXBBindingCollection?.GetCollectionByLayer(a.JumpToShift)?.IsRadialMenuCollection == true);

        public bool IsAnyCompilerToggleFlagPresent => AnyActivator(a => a.toggleFlagForCompiler);

        public bool IsAnyCompilerTurboFlagPresent => AnyActivator(a => a.turboFlagForCompiler);

        public bool IsAnyTurboPresent => AnyActivator(a => a.IsTurbo);

        /// <summary>
        /// Macros are a licensed feature; a single key, a rumble or a layer jump is not.
        /// </summary>
        public bool IsAnyMacroSequenceNeedLicence => AnyActivator(a => a.IsMacroMapping);

        public bool IsDoNotInheritPresent => AnyActivator(a => a.IsDoNotInheritMapping);

        public bool IsFirstFourActivatorVirtualMappingPresentSkipJumpToLayer =>
            SingleActivator?.IsVirtualMappingPresentSkipJumpToLayer == true ||
            LongActivator?.IsVirtualMappingPresentSkipJumpToLayer == true ||
            DoubleActivator?.IsVirtualMappingPresentSkipJumpToLayer == true ||
            TripleActivator?.IsVirtualMappingPresentSkipJumpToLayer == true;

        public bool IsStartActivatorVirtualMappingPresentSkipJumpToLayer => StartActivator?.IsVirtualMappingPresentSkipJumpToLayer == true;

        public bool IsReleaseActivatorVirtualMappingPresentSkipJumpToLayer => ReleaseActivator?.IsVirtualMappingPresentSkipJumpToLayer == true;

        public bool IsSingleActivatorVirtualMappingPresent => SingleActivator?.IsVirtualMappingPresent == true;

        public bool IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble =>
            SingleActivator != null && (SingleActivator.IsOneKeyVirtualMappingPresent || SingleActivator.IsMacroMapping);

        public bool IsSingleActivatorVirtualMappingPresentWithJumpToShiftSkipRumble =>
            IsSingleActivatorVirtualMappingPresentSkipJumpToShiftSkipRumble || SingleActivator?.IsJumpToShiftPresent == true;

        public bool IsSingleActivatorUserServiceCommandPresent => SingleActivator?.MappedKey?.IsUserServiceCommand == true;

        /// <summary>
        /// Same activators with the same mappings, as XBUtils compares activator dictionaries.
        /// </summary>
        public bool EqualsByVirtualMappings(XBBinding other)
        {
            return other != null && XBUtils.IsActivatorDictionaryMappingsEqual(ActivatorXBBindingDictionary, other.ActivatorXBBindingDictionary);
        }

        #endregion

        #region Layers

        /// <summary>
        /// A shift-layer binding with nothing of its own (no remap, mapping, label or do-not-inherit
        /// key) while the same control in the main layer has a remap or mapping: the shift layer
        /// then uses the main layer's.
        /// </summary>
        public bool IsInheritedBinding
        {
            get
            {
                if (HostCollection is not ShiftXBBindingCollection shiftCollection || shiftCollection.ParentBindingCollection == null)
                {
                    return false;
                }

                if (IsRemapedOrUnmapped || IsAnyActivatorVirtualMappingPresent || IsAnyActivatorDescriptionPresent || IsDoNotInheritPresent)
                {
                    return false;
                }

                var parent = FindBinding(shiftCollection.ParentBindingCollection, ControllerButton, false);
                return parent != null && (parent.IsRemapedOrUnmapped || parent.IsAnyActivatorVirtualMappingPresent);
            }
        }

        /// <summary>
        /// The binding of the same control in another layer. Without createOnDemand nothing is
        /// added to that layer, and null means it has no binding for the control.
        /// </summary>
        internal static XBBinding FindBinding(BaseXBBindingCollection collection, AssociatedControllerButton controllerButton, bool createOnDemand)
        {
            if (collection == null || controllerButton == null)
            {
                return null;
            }

            if (controllerButton.IsGamepad)
            {
                return createOnDemand || collection.Contains(controllerButton.GamepadButton) ? collection[controllerButton.GamepadButton] : null;
            }

            if (controllerButton.IsKeyScanCode && collection.ControllerBindings != null)
            {
                if (!createOnDemand && !collection.ControllerBindings.Contains(controllerButton.KeyScanCode))
                {
                    return null;
                }

                var createOnDemandSaved = collection.ControllerBindings.CreateOnDemand;
                collection.ControllerBindings.CreateOnDemand = true;
                var binding = collection.ControllerBindings[controllerButton.KeyScanCode];
                collection.ControllerBindings.CreateOnDemand = createOnDemandSaved;
                return binding;
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Copy with its own activators (the button is shared with the copies, as in a new
        /// binding); the host collection is kept.
        /// </summary>
        public XBBinding Clone()
        {
            var controllerButton = new AssociatedControllerButton { GamepadButton = GamepadButton, KeyScanCode = KeyScanCode };
            var clone = new XBBinding(HostCollection, controllerButton)
            {
                _remapedTo = _remapedTo,
                FeatureFlags = FeatureFlags
            };

            if (ActivatorXBBindingDictionary != null)
            {
                clone.ActivatorXBBindingDictionary = new ActivatorXBBindingDictionary(ActivatorXBBindingDictionary, controllerButton);
            }

            return clone;
        }
    }
}

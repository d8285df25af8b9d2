/*
 * Holds one set of gamepad button bindings (an XBBinding per GamepadButton) together with the
 * keyboard and mouse controller bindings, the directional groups for sticks, D-pad, mouse, gyro
 * tilt and touchpads, and the mask items that belong to it. Each directional group is handed this
 * collection as its host, and the main-versus-shift subtype decides which virtual stick settings
 * are read from SubConfigData. Most Has and Is properties scan the main list, ControllerBindings
 * or MaskBindingCollection on every read, so their results are never cached. Lookups by
 * GamepadButton create and append a binding when none exists, so reads can grow the list.
 */
using Newtonsoft.Json;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.KeyBindingsModel;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XBBindingDirectionalGroups;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils.Extensions;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    [JsonObject(MemberSerialization.OptIn)]
    public partial class BaseXBBindingCollection : List<XBBinding>, IDisposable
    {
        /// <summary>
        /// With JsonObject on a List subclass, Json.NET writes an object instead of an array, so
        /// the list's own items are not written; only members marked JsonProperty, such as this
        /// one, are.
        /// </summary>
        [JsonProperty("BindingCollection")]
        public List<XBBinding> JsonBindingCollection { get; set; }

        /// <summary>
        /// Get-only and derived from the runtime subtype, so it is written to JSON but has no
        /// setter to receive a value on load.
        /// </summary>
        [JsonProperty("IsShiftCollection")]
        public bool IsShiftCollection => this is ShiftXBBindingCollection;

        [JsonProperty("IsMainCollection")]
        public bool IsMainCollection => this is MainXBBindingCollection;

        [JsonProperty("AppName")]
        public string AppName { get; set; }

        [JsonProperty("ProcessNames")]
        public List<string> ProcessNames { get; set; }

        [JsonProperty("Comment")]
        public string Comment { get; set; }

        [JsonProperty("Author")]
        public string Author { get; set; }

        [JsonProperty("ControllerBindings")]
        public ControllerBindingsCollection ControllerBindings { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        /// <summary>
        /// Starts as true; when the JSON has no IsSameScrollDelta entry, Json.NET leaves this
        /// initial value in place.
        /// </summary>
        [JsonProperty("IsSameScrollDelta")]
        public bool IsSameScrollDelta { get; set; } = true;

        /// <summary>
        /// Both checks read ControllerBindings directly and throw NullReferenceException once
        /// Dispose has set it to null.
        /// </summary>
        public bool IsControllerBindingsEmpty => ControllerBindings.Count == 0;
        public bool IsControllerBindingsPresent => ControllerBindings.Count > 0;



        /// <summary>
        /// Groups the three keyboard scan-code categories; the mouse counterpart below does the
        /// same for the digital and analog mouse categories.
        /// </summary>
        public bool IsControllerBindingsKeyboardPresent => IsControllerBindingsPresent && (IsControllerBindingsKeyboardStandartPresent || IsControllerBindingsKeyboardConsumerPresent || IsControllerBindingsKeyboardSystemPresent);

        public bool IsControllerBindingsKeyboardStandartPresent
        {
            get
            {
                if (IsControllerBindingsPresent)
                {
                    // A controller binding counts when any of its activators has a virtual mapping
                    // or a description, or when the binding is unmapped; a key with no activity
                    // does not count.
                    return ControllerBindings.Any(x => x.XBBinding.KeyScanCode.IsCategoryKeyboardStandart && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped || x.XBBinding.IsAnyActivatorDescriptionPresent));
                }

                return false;
            }
        }

        public bool IsControllerBindingsKeyboardConsumerPresent
        {
            get
            {
                if (IsControllerBindingsPresent)
                {
                    return ControllerBindings.Any(x => x.XBBinding.KeyScanCode.IsCategoryKeyboardConsumer && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped || x.XBBinding.IsAnyActivatorDescriptionPresent));
                }

                return false;
            }
        }

        public bool IsControllerBindingsKeyboardSystemPresent
        {
            get
            {
                if (IsControllerBindingsPresent)
                {
                    return ControllerBindings.Any(x => x.XBBinding.KeyScanCode.IsCategoryKeyboardSystem && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped || x.XBBinding.IsAnyActivatorDescriptionPresent));
                }

                return false;
            }
        }

        public bool IsControllerBindingsMousePresent => IsControllerBindingsPresent && (IsControllerBindingsMouseDigitalPresent || IsControllerBindingsMouseAnalogPresent);


        public bool IsControllerBindingsMouseDigitalPresent
        {
            get
            {
                if (IsControllerBindingsPresent)
                {
                    return ControllerBindings.Any(x => x.XBBinding.KeyScanCode.IsCategoryMouseDigital && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped || x.XBBinding.IsAnyActivatorDescriptionPresent));
                }

                return false;
            }
        }

        public bool IsControllerBindingsMouseAnalogPresent
        {
            get
            {
                if (IsControllerBindingsPresent)
                {
                    return ControllerBindings.Any(x => x.XBBinding.KeyScanCode.IsCategoryMouseAnalog && (x.XBBinding.IsAnyActivatorVirtualMappingPresent || x.XBBinding.IsUnmapped || x.XBBinding.IsAnyActivatorDescriptionPresent));
                }

                return false;
            }
        }

        /// <summary>
        /// None of these counters is marked JsonProperty, so they start at zero and are not saved
        /// with the collection.
        /// </summary>
        public int MouseDirectionalGroupMacroCounter { get; set; }

        public int LeftStickDirectionalGroupMacroCounter { get; set; }

        public int RightStickDirectionalGroupMacroCounter { get; set; }

        public int AdditionalStickDirectionalGroupMacroCounter { get; set; }

        public int GyroTiltDirectionalGroupMacroCounter { get; set; }

        public int LeftTouchpadDirectionalGroupMacroCounter { get; set; }

        public int RightTouchpadDirectionalGroupMacroCounter { get; set; }

        /// <summary>
        /// Every directional group setter stamps this collection as HostCollection, so a group
        /// created by the deserializer is rebound to the collection that owns it. The value must
        /// not be null, because the setter writes to it.
        /// </summary>
        [JsonProperty("DPADDirectionalGroup")]
        public DPADDirectionalGroup DPADDirectionalGroup
        {
            get => _DPADDirectionalGroup;
            set
            {
                _DPADDirectionalGroup = value;
                _DPADDirectionalGroup.HostCollection = this;
            }
        }

        [JsonProperty("GyroTiltDirectionalGroup")]
        public GyroTiltDirectionalGroup GyroTiltDirectionalGroup
        {
            get => _gyroTiltDirectionalGroup;
            set
            {
                _gyroTiltDirectionalGroup = value;
                _gyroTiltDirectionalGroup.HostCollection = this;
            }
        }

        [JsonProperty("LeftStickDirectionalGroup")]
        public LeftStickDirectionalGroup LeftStickDirectionalGroup
        {
            get => _leftStickDirectionalGroup;
            set
            {
                _leftStickDirectionalGroup = value;
                _leftStickDirectionalGroup.HostCollection = this;
            }
        }

        [JsonProperty("RightStickDirectionalGroup")]
        public RightStickDirectionalGroup RightStickDirectionalGroup
        {
            get => _rightStickDirectionalGroup;
            set
            {
                _rightStickDirectionalGroup = value;
                _rightStickDirectionalGroup.HostCollection = this;
            }
        }

        [JsonProperty("AdditionalStickDirectionalGroup")]
        public AdditionalStickDirectionalGroup AdditionalStickDirectionalGroup
        {
            get => _additionalStickDirectionalGroup;
            set
            {
                _additionalStickDirectionalGroup = value;
                _additionalStickDirectionalGroup.HostCollection = this;
            }
        }

        [JsonProperty("MouseDirectionalGroup")]
        public MouseDirectionalGroup MouseDirectionalGroup
        {
            get => _mouseDirectionalGroup;
            set
            {
                _mouseDirectionalGroup = value;
                _mouseDirectionalGroup.HostCollection = this;
            }
        }

        [JsonProperty("Touchpad1DirectionalGroup")]
        public Touchpad1DirectionalGroup Touchpad1DirectionalGroup
        {
            get => _touchpad1DirectionalGroup;
            set
            {
                _touchpad1DirectionalGroup = value;
                _touchpad1DirectionalGroup.HostCollection = this;
            }
        }

        [JsonProperty("Touchpad2DirectionalGroup")]
        public Touchpad2DirectionalGroup Touchpad2DirectionalGroup
        {
            get => _touchpad2DirectionalGroup;
            set
            {
                _touchpad2DirectionalGroup = value;
                _touchpad2DirectionalGroup.HostCollection = this;
            }
        }

        /// <summary>
        /// Stops at the first matching binding; an empty collection gives false. Only the main list
        /// is scanned, not controller bindings or mask items.
        /// </summary>
        public bool AnyValue(Func<XBBinding, bool> predicate)
        {
            foreach (var kvp in this)
            {
                if (predicate(kvp))
                {
                    return true;
                }
            }

            return false;
        }

        public void ForEachValue(Action<XBBinding> action)
        {
            foreach (var kvp in this)
            {
                action(kvp);
            }
        }

        /// <summary>
        /// Combines virtual, virtual gamepad and hardware mappings from the main list, the masks
        /// and the controller bindings; the next property is the same check with the two mask terms
        /// left out.
        /// </summary>
        public virtual bool IsCollectionHasMappings
        {
            get { return HasVirtualMapping || HasVirtualGamepadMapping || HasMaskVirtualMapping || HasMaskVirtualGamepadMapping || HasControllerBindingsVirtualMapping || HasControllerBindingsVirtualGamepadMapping || HasHardwareMapping; }
        }

        public bool IsCollectionHasMappingsButNotMasks
        {
            get { return HasVirtualMapping || HasVirtualGamepadMapping || HasControllerBindingsVirtualMapping || HasControllerBindingsVirtualGamepadMapping || HasHardwareMapping; }
        }

        public virtual bool IsCollectionHasMasks
        {
            get { return HasMaskVirtualMapping || HasMaskVirtualGamepadMapping; }
        }

        public bool AnyPaddleIsMapped
        {
            get
            {
                // A paddle counts as mapped when none of its activators has a MappedKey that is
                // not mapped. For example, a paddle with activators mapped to A and to nothing is
                // skipped, while one with both mapped makes this true. A paddle with no activators
                // at all also counts.
                return this.Where(b => b.GamepadButton.IsAnyPaddle()).Any(kvp => !kvp.ActivatorXBBindingDictionary.Any(kvp1 => kvp1.Value.MappedKey.IsNotMapped));
            }
        }

        public virtual bool HasVirtualMapping
        {
            get { return AnyValue(kvp => kvp.IsAnyActivatorVirtualMappingPresent); }
        }

        public virtual bool HasVirtualGamepadMapping
        {
            get { return AnyValue(kvp => kvp.IsAnyActivatorVirtualGamepadMappingPresent); }
        }

        
        /// <summary>
        /// Reads MaskBindingCollection, which the constructor does not set, so it must be assigned
        /// before any mask-based property is read.
        /// </summary>
        public virtual bool HasMaskVirtualMapping
        {
            get
            {
                return MaskBindingCollection.Any(mi => mi.XBBinding.IsAnyActivatorVirtualMappingPresent);
            }
        }

        public virtual bool HasKeyboardMaskWithVirtualMapping
        {
            get
            {
                return MaskBindingCollection.Any(mi => mi.MaskConditions.IsKeyboardPresent() && mi.XBBinding.IsAnyActivatorVirtualMappingPresent);
            }
        }

        public virtual bool HasMouseDigitalMaskWithVirtualMapping
        {
            get { return MaskBindingCollection.Any(mi => mi.MaskConditions.IsMouseDigitalPresent() && mi.XBBinding.IsAnyActivatorVirtualMappingPresent); }
        }

        /// <summary>
        /// True when the mouse group feeds either the virtual left or the virtual right stick.
        /// </summary>
        public virtual bool HasMouseDirectionalGroupVirtualMapping => MouseDirectionalGroup.IsBoundToVirtualLeftStick || MouseDirectionalGroup.IsBoundToVirtualRightStick;

        public virtual bool HasMaskVirtualGamepadMapping
        {
            get
            {
                return MaskBindingCollection.Any(mi => mi.XBBinding.IsAnyActivatorVirtualGamepadMappingPresent);
            }
        }

        public virtual bool HasControllerBindingsVirtualMapping
        {
            get
            {
                return ControllerBindings.Any(cb => cb.XBBinding.IsAnyActivatorVirtualMappingPresent);
            }
        }

        public virtual bool HasControllerBindingsVirtualGamepadMapping
        {
            get
            {
                return ControllerBindings.Any(cb => cb.XBBinding.IsAnyActivatorVirtualGamepadMappingPresent);
            }
        }

        public virtual bool HasRumble
        {
            get
            {
                // Looks only at bindings in the main list; rumble set on controller bindings or
                // mask items is not seen here.
                return this.Any(kvp => kvp.ActivatorXBBindingDictionary.Any(kvp1 => (kvp1.Value.IsRumble || kvp1.Value.HasMacroRumble)));
            }
        }

        public virtual bool HasMouseToStick
        {
            get
            {
                return this.Any(kvp => kvp.ActivatorXBBindingDictionary.Any(kvp1 => kvp1.Value.IsMouseToStick));
            }
        }

        /// <summary>
        /// Main collections read the main sticks, and shift collections read the sticks for their
        /// ShiftModificatorNum. Any other subtype gets null. SubConfigData and its ConfigData must
        /// already be set.
        /// </summary>
        public VirtualSticks VirtualSticks
        {
            get
            {
                if (this is MainXBBindingCollection)
                {
                    return SubConfigData.ConfigData.MainVirtualSticks;
                }
                else if (this is ShiftXBBindingCollection ShiftXBBindingCollection)
                {
                    return SubConfigData.ConfigData.GetShiftVirtualSticks(ShiftXBBindingCollection.ShiftModificatorNum);
                }

                return null;
            }
        }

        /// <summary>
        /// The same subtype choice as VirtualSticks, narrowed to the left stick settings; a shift
        /// collection looks up its sticks again on each read.
        /// </summary>
        public VirtualStickSettings LeftVirtualStick
        {
            get
            {
                if (this is MainXBBindingCollection)
                {
                    return SubConfigData.ConfigData.MainVirtualSticks.VirtualLeftStick;
                }
                else if (this is ShiftXBBindingCollection ShiftXBBindingCollection)
                {
                    return SubConfigData.ConfigData.GetShiftVirtualSticks(ShiftXBBindingCollection.ShiftModificatorNum).VirtualLeftStick;
                }

                return null;
            }
        }

        public VirtualStickSettings RightVirtualStick
        {
            get
            {
                if (this is MainXBBindingCollection)
                {
                    return SubConfigData.ConfigData.MainVirtualSticks.VirtualRightStick;
                }
                else if (this is ShiftXBBindingCollection ShiftXBBindingCollection)
                {
                    return SubConfigData.ConfigData.GetShiftVirtualSticks(ShiftXBBindingCollection.ShiftModificatorNum).VirtualRightStick;
                }

                return null;
            }
        }

        /// <summary>
        /// Hardware mapping here means a binding in the main list that is remapped or unmapped.
        /// </summary>
        public virtual bool HasHardwareMapping
        {
            get { return AnyValue(kvp => kvp.IsRemapedOrUnmapped); }
        }

        /// <summary>
        /// Not set by the constructor, so both trigger settings stay null until assigned or loaded
        /// from JSON.
        /// </summary>
        [JsonProperty("AdaptiveLeftTriggerSettings")]
        public AdaptiveTriggerSettings AdaptiveLeftTriggerSettings { get; set; }

        [JsonProperty("AdaptiveRightTriggerSettings")]
        public AdaptiveTriggerSettings AdaptiveRightTriggerSettings { get; set; }

        /// <summary>
        /// Only the left and right stick groups are checked; changes in the other directional
        /// groups do not count.
        /// </summary>
        public virtual bool IsHardwareChangesPresent
        {
            get
            {
                return LeftStickDirectionalGroup.IsHardwareChangesPresent || RightStickDirectionalGroup.IsHardwareChangesPresent;
            }
        }

        public List<XBBinding> ButtonMappings
        {
            // Builds a new list on each read, so adding to the result does not change the
            // collection.
            get { return this.Where(kvp => kvp.GamepadButton.IsDigital()).ToList(); }
        }

        public virtual MaskItemCollection MaskBindingCollection { get; set; }

        public virtual SubConfigData SubConfigData { get; set; }

        /// <summary>
        /// Backing fields for the directional groups. They are assigned through the properties so
        /// that HostCollection always points back at this collection.
        /// </summary>
        private LeftStickDirectionalGroup _leftStickDirectionalGroup;
        private RightStickDirectionalGroup _rightStickDirectionalGroup;
        private AdditionalStickDirectionalGroup _additionalStickDirectionalGroup;
        private MouseDirectionalGroup _mouseDirectionalGroup;
        private GyroTiltDirectionalGroup _gyroTiltDirectionalGroup;
        private Touchpad1DirectionalGroup _touchpad1DirectionalGroup;
        private Touchpad2DirectionalGroup _touchpad2DirectionalGroup;
        private DPADDirectionalGroup _DPADDirectionalGroup;

        /// <summary>
        /// The directional groups are given this collection in their constructors and again by the
        /// property setters. ControllerBindings and ProcessNames start empty rather than null.
        /// </summary>
        public BaseXBBindingCollection()
        {
            ControllerBindings = new ControllerBindingsCollection(this, false);
            ProcessNames = new List<string>();

            DPADDirectionalGroup = new DPADDirectionalGroup(this);
            GyroTiltDirectionalGroup = new GyroTiltDirectionalGroup(this);
            LeftStickDirectionalGroup = new LeftStickDirectionalGroup(this);
            RightStickDirectionalGroup = new RightStickDirectionalGroup(this);
            AdditionalStickDirectionalGroup = new AdditionalStickDirectionalGroup(this);
            MouseDirectionalGroup = new MouseDirectionalGroup(this);
            Touchpad1DirectionalGroup = new Touchpad1DirectionalGroup(this);
            Touchpad2DirectionalGroup = new Touchpad2DirectionalGroup(this);
        }

        /// <summary>
        /// Clears ProcessNames, disposes the left stick, right stick and mouse groups, and drops
        /// ControllerBindings and SubConfigData. Any property that reads either of those afterwards
        /// throws NullReferenceException.
        /// </summary>
        public virtual void Dispose()
        {
            ProcessNames.Clear();
            LeftStickDirectionalGroup.Dispose();
            RightStickDirectionalGroup.Dispose();
            MouseDirectionalGroup.Dispose();
            ControllerBindings = null;
            SubConfigData = null;
        }

        public bool IsLeftStickXInverted => IsStickXInverted(Stick.Left);

        public bool IsLeftStickYInverted => IsStickYInverted(Stick.Left);

        public bool IsRightStickXInverted => IsStickXInverted(Stick.Right);

        public bool IsRightStickYInverted => IsStickYInverted(Stick.Right);

        public bool IsAdditionalStickXInverted => IsStickXInverted(Stick.Additional);

        public bool IsAdditionalStickYInverted => IsStickYInverted(Stick.Additional);

        /// <summary>
        /// Maps a Stick value to its group's X-invert flag; a value with no case throws instead of
        /// returning false.
        /// </summary>
        private bool IsStickXInverted(Stick stick)
        {
            switch (stick)
            {
                case Stick.Left:
                    return LeftStickDirectionalGroup.IsXInvert;

                case Stick.Right:
                    return RightStickDirectionalGroup.IsXInvert;

                case Stick.Additional:
                    return AdditionalStickDirectionalGroup.IsXInvert;

                case Stick.Mouse:
                    return MouseDirectionalGroup.IsXInvert;

                case Stick.Gyro:
                    return GyroTiltDirectionalGroup.IsXInvert;

                case Stick.TrackPad1:
                    return Touchpad1DirectionalGroup.IsXInvert;

                case Stick.TrackPad2:
                    return Touchpad2DirectionalGroup.IsXInvert;

                default:
                    throw new Exception("Unspopprted stick enum");
            }
        }

        private bool IsStickYInverted(Stick stick)
        {
            switch (stick)
            {
                case Stick.Left:
                    return LeftStickDirectionalGroup.IsYInvert;

                case Stick.Right:
                    return RightStickDirectionalGroup.IsYInvert;

                case Stick.Additional:
                    return AdditionalStickDirectionalGroup.IsYInvert;

                case Stick.Mouse:
                    return MouseDirectionalGroup.IsYInvert;

                case Stick.Gyro:
                    return GyroTiltDirectionalGroup.IsYInvert;

                case Stick.TrackPad1:
                    return Touchpad1DirectionalGroup.IsYInvert;

                case Stick.TrackPad2:
                    return Touchpad2DirectionalGroup.IsYInvert;

                default:
                    throw new Exception("Unspopprted stick enum");
            }
        }

        public bool IsLeftStickSwapped => IsStickSwapped(Stick.Left);

        public bool IsRightStickSwapped => IsStickSwapped(Stick.Right);

        /// <summary>
        /// A stick counts as swapped only when all four of its directions exist and each one is
        /// remapped to a direction of the opposite stick. If three directions point at the right
        /// stick and one stays on the left, the result is false. Sticks other than left and right
        /// always give false.
        /// </summary>
        private bool IsStickSwapped(Stick stick)
        {
            switch (stick)
            {
                case Stick.Left:
                    {
                        var baseDirectionalGroup = LeftStickDirectionalGroup;
                        if (!baseDirectionalGroup.AllDirectionExists)
                        {
                            return false;
                        }

                        return baseDirectionalGroup.LeftDirectionValue.RemapedTo.Button.IsRightStickDirection() &&
                               baseDirectionalGroup.UpDirectionValue.RemapedTo.Button.IsRightStickDirection() &&
                               baseDirectionalGroup.RightDirectionValue.RemapedTo.Button.IsRightStickDirection() &&
                               baseDirectionalGroup.DownDirectionValue.RemapedTo.Button.IsRightStickDirection();
                    }
                case Stick.Right:
                    {
                        var baseDirectionalGroup = RightStickDirectionalGroup;
                        if (!baseDirectionalGroup.AllDirectionExists)
                        {
                            return false;
                        }

                        return baseDirectionalGroup.LeftDirectionValue.RemapedTo.Button.IsLeftStickDirection() &&
                               baseDirectionalGroup.UpDirectionValue.RemapedTo.Button.IsLeftStickDirection() &&
                               baseDirectionalGroup.RightDirectionValue.RemapedTo.Button.IsLeftStickDirection() &&
                               baseDirectionalGroup.DownDirectionValue.RemapedTo.Button.IsLeftStickDirection();
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// A linear scan for the first binding with this button. Unlike TryGetValue, it never adds
        /// anything, so use this when the list must not grow.
        /// </summary>
        public bool Contains(GamepadButton type)
        {
            XBBinding XBBinding = null;
            foreach (var item in this)
            {
                if (item.GamepadButton == type)
                {
                    XBBinding = item;
                    break;
                }
            }

            return XBBinding != null;
        }

        /// <summary>
        /// Never returns null: a missing button gets a new XBBinding, which is appended before it
        /// is returned. When several bindings share a button, the first is returned. Because the
        /// call can add to the list, do not call it inside a foreach over this collection, since
        /// List throws when it is modified during enumeration.
        /// </summary>
        public XBBinding TryGetValue(GamepadButton type)
        {
            XBBinding XBBinding = null;
            foreach (var item in this)
            {
                if (item.GamepadButton == type)
                {
                    XBBinding = item;
                    break;
                }
            }

            if (XBBinding is null)
            {
                XBBinding = new XBBinding(this, type);
                Add(XBBinding);
            }

            return XBBinding;
        }

        /// <summary>
        /// Reading goes through TryGetValue and can append a binding. Writing replaces the first
        /// binding whose button matches, or appends the value when none does.
        /// </summary>
        public XBBinding this[GamepadButton type]
        {
            get
            {
                return TryGetValue(type);
            }
            set
            {
                var index = FindIndex(item => item.GamepadButton == type);
                if (index == -1)
                {
                    Add(value);
                }
                else
                {
                    this[index] = value;
                }
            }
        }
        public XBBinding GetXBBindingByGamepadButton(GamepadButton annotatedButton)
        {
            return TryGetValue(annotatedButton);
        }

        /// <summary>
        /// Keyboard and mouse keys are resolved through the ControllerBindings indexer, not through
        /// the main list.
        /// </summary>
        public XBBinding GetXBBindingByKeyScanCodeButton(KeyScanCodeV2 ksc)
        {
            return ControllerBindings[ksc];
        }

        /// <summary>
        /// The checks run in order and the first match wins. A button that matches none gives null,
        /// and AdditionalStickDirectionalGroup is never returned here.
        /// </summary>
        public BaseDirectionalGroup GetDirectionalGroupByXBBinding(GamepadButton gb)
        {
            if (gb.IsLeftStick() || gb.IsLeftStickDiagonalDirection())
            {
                return LeftStickDirectionalGroup;
            }
            else if (gb.IsRightStick() || gb.IsRightStickDiagonalDirection())
            {
                return RightStickDirectionalGroup;
            }
            else if (gb.IsDPAD())
            {
                return DPADDirectionalGroup;
            }
            else if (gb.IsMouseStick())
            {
                return MouseDirectionalGroup;
            }
            else if (gb.IsGyroTilt())
            {
                return GyroTiltDirectionalGroup;
            }
            else if (gb.IsPhysicalTrackPad1Direction() || gb.IsPhysicalTrack1DiagonalDirection())
            {
                return Touchpad1DirectionalGroup;
            }
            else if (gb.IsPhysicalTrackPad2Direction() || gb.IsPhysicalTrack2DiagonalDirection())
            {
                return Touchpad2DirectionalGroup;
            }

            return null;
        }

        /// <summary>
        /// A null argument, or one that is neither gamepad nor scan code, gives null. The gamepad
        /// branch is tested first and can append a new binding to the main list.
        /// </summary>
        public XBBinding GetXBBindingByAssociatedControllerButton(AssociatedControllerButton associatedControllerButton)
        {
            if (associatedControllerButton?.IsGamepad == true)
            {
                return GetXBBindingByGamepadButton(associatedControllerButton.GamepadButton);
            }
            else if (associatedControllerButton?.IsKeyScanCode == true)
            {
                return GetXBBindingByKeyScanCodeButton(associatedControllerButton.KeyScanCode);
            }

            return null;
        }

        /// <summary>
        /// A lazy iterator, so nothing runs until it is enumerated. It yields the main list, then
        /// controller bindings, then mask items, with no removal of duplicates.
        /// MaskBindingCollection must be set by the time the third loop is reached, or enumeration
        /// throws at that point.
        /// </summary>
        public IEnumerable<XBBinding> EnumAllBindings()
        {
            foreach (XBBinding xBBinding in this)
            {
                yield return xBBinding;
            }

            foreach (ControllerBinding cBinding in ControllerBindings)
            {
                yield return cBinding.XBBinding;
            }

            foreach (var mItem in MaskBindingCollection)
            {
                yield return mItem.XBBinding;
            }
        }
    }
}

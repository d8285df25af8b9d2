/*
 * Holds one profile: a list of per-device sub-configs, each keyed by controller family and index,
 * plus five layers (main and four shifts) of mask collections, virtual sticks and LED settings.
 * The constructor builds every layer object and then reads the virtual gamepad type from the
 * registry through a setter that adjusts it to the platform. The lookup helpers find sub-configs
 * by family and index, and can append one when asked. The query members walk every sub-config's
 * main and shift binding collections to decide emptiness, virtual gamepad use, shift layers with
 * no way back to main, and which key jumps to a layer. Dispose tears all of this down, and
 * FreeConfigData also drops the caller's reference.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.LED;
using reWASDCommon.JsonConverters;
using reWASDCommon.Utils;
using reWASDEngine.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Version;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.LED;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    /// <summary>
    /// Newtonsoft serializes this type only through ConfigDataConverter, not through its default
    /// list handling, so a new property is persisted only if that converter reads and writes it.
    /// </summary>
    [JsonConverter(typeof(ConfigDataConverter))]
    public class ConfigData : List<SubConfigData>, IDisposable, ILEDSettingsPerCollectionContainer, ISettingsChanger
    {
        #region ISettingsChanger
        /// <summary>
        /// When true, IsEmpty returns false and IsVirtualGamepadMappingPresent returns true,
        /// whatever the bindings hold.
        /// </summary>
        public bool IsBoundToGamepad { get; set; }
        public event EventHandler OnLEDSettingsChanged;
        /// <summary>
        /// The sender is this ConfigData; the null-conditional call makes raising with no
        /// subscribers a no-op.
        /// </summary>
        public void RaiseOnLEDSettingsChanged() => OnLEDSettingsChanged?.Invoke(this, EventArgs.Empty);
        #endregion

        #region ILEDSettingsPerCollectionContainer
        public bool IsExternal { get; set; }
        public bool IsUdpPresent { get; set; }
        #endregion

        #region general
        /// <summary>
        /// Backing field written only by the VirtualGamepadType setter, so it never holds a type
        /// that the setter replaces.
        /// </summary>
        private VirtualGamepadType _virtualGamepadType;
        public bool IsChanged { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Order matters: each shift VirtualSticks receives MainVirtualSticks, so the main sticks
        /// must exist first; mask collections get this instance as their owner.
        /// </summary>
        public ConfigData()
        {
            MainMaskBindingCollection = new MaskItemCollection(this);
            Shift1MaskBindingCollection = new MaskItemCollection(this, ShiftModificatorNum.Shift1);
            Shift2MaskBindingCollection = new MaskItemCollection(this, ShiftModificatorNum.Shift2);
            Shift3MaskBindingCollection = new MaskItemCollection(this, ShiftModificatorNum.Shift3);
            Shift4MaskBindingCollection = new MaskItemCollection(this, ShiftModificatorNum.Shift4);

            MainVirtualSticks = new VirtualSticks();
            Shift1VirtualSticks = new VirtualSticks(ShiftModificatorNum.Shift1, MainVirtualSticks);
            Shift2VirtualSticks = new VirtualSticks(ShiftModificatorNum.Shift2, MainVirtualSticks);
            Shift3VirtualSticks = new VirtualSticks(ShiftModificatorNum.Shift3, MainVirtualSticks);
            Shift4VirtualSticks = new VirtualSticks(ShiftModificatorNum.Shift4, MainVirtualSticks);

            // LED defaults come from the extension on the LED container interface;
            // IsConfigShouldBeApplied reads all five per-layer LED settings without null checks.
            this.SetDefaultLEDSettingsPerCollections(true, LEDSupportedDevice.DeviceIndependant, false);
            // Assigning through the setter makes the registry value go through the same
            // Windows-version and DS3 substitutions as any other assignment.
            VirtualGamepadType = ConfigGamepadType;
        }

        /// <summary>
        /// Reads Config\VirtualGamepadType with 0 as the fallback, so a missing value gives "0" and
        /// parses to the enum member whose value is 0.
        /// </summary>
        public static VirtualGamepadType ConfigGamepadType
        {
            get
            {
                VirtualGamepadType vgType;
                // The TryParse result is ignored; on a failed parse vgType stays
                // default(VirtualGamepadType), the zero value. Numeric strings parse even when no
                // member is defined for that number.
                Enum.TryParse(RegistryHelper.GetValue("Config", "VirtualGamepadType", 0).ToString(), out vgType);

                return vgType;
            }
        }

        public VirtualGamepadType VirtualGamepadType
        {
            get => _virtualGamepadType;
            // The getter can return something other than what was assigned. For example, setting
            // NintendoSwitchPro on a system below Windows 10 stores Xbox360; setting
            // SonyDualshock3 while Constants.HideVirtualDS3 is true also stores Xbox360.
            set
            {
                var newValue = value;
                if (!UtilsNative.IsWindows10OrHigher())
                {
                    if (newValue == VirtualGamepadType.XboxOneBT
                        || newValue == VirtualGamepadType.NintendoSwitchPro)
                        newValue = VirtualGamepadType.Xbox360;
                }

                if (Constants.HideVirtualDS3 && newValue == VirtualGamepadType.SonyDualshock3)
                    newValue = VirtualGamepadType.Xbox360;

                _virtualGamepadType = newValue;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// One mask collection per layer; GetShiftMaskBindingCollection maps Shift1 to Shift4 onto
        /// the four shift properties.
        /// </summary>
        public MaskItemCollection MainMaskBindingCollection { get; set; }
        public MaskItemCollection Shift1MaskBindingCollection { get; set; }
        public MaskItemCollection Shift2MaskBindingCollection { get; set; }
        public MaskItemCollection Shift3MaskBindingCollection { get; set; }
        public MaskItemCollection Shift4MaskBindingCollection { get; set; }

        /// <summary>
        /// Each shift layer's sticks were built with a reference to MainVirtualSticks; replacing
        /// MainVirtualSticks later does not update those shift instances.
        /// </summary>
        public VirtualSticks MainVirtualSticks { get; set; }
        public VirtualSticks Shift1VirtualSticks { get; set; }
        public VirtualSticks Shift2VirtualSticks { get; set; }
        public VirtualSticks Shift3VirtualSticks { get; set; }
        public VirtualSticks Shift4VirtualSticks { get; set; }

        public LEDSettingsPerCollection MainLEDSettings { get; set; }
        public LEDSettingsPerCollection Shift1LEDSettings { get; set; }
        public LEDSettingsPerCollection Shift2LEDSettings { get; set; }
        public LEDSettingsPerCollection Shift3LEDSettings { get; set; }
        public LEDSettingsPerCollection Shift4LEDSettings { get; set; }
        /// <summary>
        /// True when any of the five layers has LED settings that must be applied; a null layer
        /// setting throws here instead of counting as false.
        /// </summary>
        public bool IsConfigShouldBeApplied => MainLEDSettings.IsSettingsShouldBeApplied ||
                                               Shift1LEDSettings.IsSettingsShouldBeApplied ||
                                               Shift2LEDSettings.IsSettingsShouldBeApplied ||
                                               Shift3LEDSettings.IsSettingsShouldBeApplied ||
                                               Shift4LEDSettings.IsSettingsShouldBeApplied;

        /// <summary>
        /// Returns false at the first sign of any customization and true only when every check
        /// passes. An empty list passes every Any check, so a ConfigData with no sub-configs is
        /// empty unless IsBoundToGamepad is set. These lambdas dereference MainXBBindingCollection
        /// without a null check, unlike the list getters.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (IsBoundToGamepad)
                    return false;

                // Main layer: plain bindings and controller (keyboard or mouse key) bindings count
                // if remapped, unmapped, or carrying any activator virtual mapping.
                if (this.Any(bc => bc.MainXBBindingCollection.AnyValue(item => item.IsRemapedOrUnmapped || item.IsAnyActivatorVirtualMappingPresent)
                                   || bc.MainXBBindingCollection.ControllerBindings.Any(cb => cb.XBBinding.IsRemapedOrUnmapped || cb.XBBinding.IsAnyActivatorVirtualMappingPresent)))
                    return false;

                // Hardware changes in any shift layer make the profile non-empty even without a
                // single remap.
                if (this.Any(bc => bc.MainXBBindingCollection.ShiftXBBindingCollections.Any(col => col.IsHardwareChangesPresent)))
                    return false;

                // Mask bindings count only through activator virtual mappings, not through the
                // remap flag.
                if (this.Any(bc => bc.MainXBBindingCollection.MaskBindingCollection.Any(item => item.XBBinding.IsAnyActivatorVirtualMappingPresent)))
                    return false;

                // Shift layers get the same remap and activator test as the main layer, for plain
                // and controller bindings.
                if (this.Any(bc => bc.MainXBBindingCollection.ShiftXBBindingCollections.Any(col =>
                    col.Any(item => item.IsRemapedOrUnmapped || item.IsAnyActivatorVirtualMappingPresent) ||
                    col.ControllerBindings.Any(cb => cb.XBBinding.IsRemapedOrUnmapped || cb.XBBinding.IsAnyActivatorVirtualMappingPresent))))
                    return false;

                if (this.Any(bc => bc.MainXBBindingCollection.ShiftXBBindingCollections.Any(col => col.MaskBindingCollection.Any(item => item.XBBinding.IsAnyActivatorVirtualMappingPresent))))
                    return false;

                if (this.Any(bc => bc.MainXBBindingCollection.IsHardwareChangesPresent))
                    return false;

                if (IsBoundToGamepad)
                    return false;

                // Any non-zero rotation on the two sticks, the additional stick or either touchpad
                // group counts; for example, a left stick rotated by 90 makes the profile
                // non-empty.
                if (this.Any(bc => bc.MainXBBindingCollection.LeftStickDirectionalGroup.Rotation != 0 ||
                                   bc.MainXBBindingCollection.RightStickDirectionalGroup.Rotation != 0 ||
                                   bc.MainXBBindingCollection.AdditionalStickDirectionalGroup.Rotation != 0 ||
                                   bc.MainXBBindingCollection.Touchpad1DirectionalGroup.Rotation != 0 ||
                                   bc.MainXBBindingCollection.Touchpad2DirectionalGroup.Rotation != 0))
                    return false;

                // A vibration setting on any of the four motors that differs from its default also
                // counts as content.
                if (this.Any(bc => !bc.MainXBBindingCollection.GamepadVibrationMainLeft.IsDefault() ||
                                   !bc.MainXBBindingCollection.GamepadVibrationMainRight.IsDefault() ||
                                   !bc.MainXBBindingCollection.GamepadVibrationTriggerLeft.IsDefault() ||
                                   !bc.MainXBBindingCollection.GamepadVibrationTriggerRight.IsDefault()))
                    return false;

                return true;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Releases the virtual sticks, then the mask collections, then each sub-config, and clears
        /// the list, so Count is 0 afterwards. The ten layer properties are set to null, so a
        /// second call throws NullReferenceException, and the GetShift lookups return null after
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            MainVirtualSticks.Dispose();
            MainVirtualSticks = null;

            Shift1VirtualSticks.Dispose();
            Shift1VirtualSticks = null;

            Shift2VirtualSticks.Dispose();
            Shift2VirtualSticks = null;

            Shift3VirtualSticks.Dispose();
            Shift3VirtualSticks = null;

            Shift4VirtualSticks.Dispose();
            Shift4VirtualSticks = null;

            MainMaskBindingCollection.Dispose();
            MainMaskBindingCollection = null;

            Shift1MaskBindingCollection.Dispose();
            Shift1MaskBindingCollection = null;

            Shift2MaskBindingCollection.Dispose();
            Shift2MaskBindingCollection = null;

            Shift3MaskBindingCollection.Dispose();
            Shift3MaskBindingCollection = null;

            Shift4MaskBindingCollection.Dispose();
            Shift4MaskBindingCollection = null;

            // Sub-configs are disposed while still in the list, and Clear runs only after the
            // loop, so the enumeration is not modified mid-iteration.
            foreach (var subConfig in this)
            {
                subConfig.Dispose();
            }

            Clear();
        }

        /// <summary>
        /// Accepts only Shift1 to Shift4; any other value, including the main layer, throws
        /// ArgumentOutOfRangeException. Callers use MainVirtualSticks directly for the main layer.
        /// </summary>
        public VirtualSticks GetShiftVirtualSticks(ShiftModificatorNum shiftModificatorNum)
        {
            switch (shiftModificatorNum)
            {
                case ShiftModificatorNum.Shift1:
                    return Shift1VirtualSticks;
                case ShiftModificatorNum.Shift2:
                    return Shift2VirtualSticks;
                case ShiftModificatorNum.Shift3:
                    return Shift3VirtualSticks;
                case ShiftModificatorNum.Shift4:
                    return Shift4VirtualSticks;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Same mapping as GetShiftVirtualSticks: Shift1 to Shift4 only, and anything else throws.
        /// </summary>
        public MaskItemCollection GetShiftMaskBindingCollection(ShiftModificatorNum shiftModificatorNum)
        {
            switch (shiftModificatorNum)
            {
                case ShiftModificatorNum.Shift1:
                    return Shift1MaskBindingCollection;
                case ShiftModificatorNum.Shift2:
                    return Shift2MaskBindingCollection;
                case ShiftModificatorNum.Shift3:
                    return Shift3MaskBindingCollection;
                case ShiftModificatorNum.Shift4:
                    return Shift4MaskBindingCollection;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the first entry matching both family and index, so if duplicates exist the
        /// earliest added wins. With createOnDemand, a missing entry is appended with a fresh
        /// MainXBBindingCollection. For example, FindSubConfigMouse(1, true) on a list without a
        /// mouse at index 1 adds one at the end and returns it.
        /// </summary>
        private SubConfigData FindControllerCollection(ControllerFamily family, int index, bool createOnDemand)
        {
            var controllerCollection = this.FirstOrDefault(w => w.ControllerFamily == family && w.Index == index);
            if (controllerCollection == null && createOnDemand)
            {
                controllerCollection = new SubConfigData(this, new MainXBBindingCollection(), family, index);
                Add(controllerCollection);
            }

            return controllerCollection;
        }

        /// <summary>
        /// Never creates entries, because the default createOnDemand is false; an entry whose
        /// MainXBBindingCollection is null counts as absent.
        /// </summary>
        public bool IsSubConfigGamepadExist(int index)
        {
            return FindSubConfigGamepad(index) != null && FindSubConfigGamepad(index).MainXBBindingCollection != null;
        }

        public bool IsSubConfigKeyboardExist(int index)
        {
            return FindSubConfigKeyboard(index) != null && FindSubConfigKeyboard(index).MainXBBindingCollection != null;
        }

        public bool IsSubConfigMouseExist(int index)
        {
            return FindSubConfigMouse(index) != null && FindSubConfigMouse(index).MainXBBindingCollection != null;
        }

        /// <summary>
        /// Thin wrappers that fix the family; lookups do not create anything unless createOnDemand
        /// is passed as true.
        /// </summary>
        public SubConfigData FindSubConfigGamepad(int index, bool createOnDemand = false)
        {
            return FindControllerCollection(ControllerFamily.Gamepad, index, createOnDemand);
        }

        public SubConfigData FindSubConfigKeyboard(int index, bool createOnDemand = false)
        {
            return FindControllerCollection(ControllerFamily.Keyboard, index, createOnDemand);
        }

        public SubConfigData FindSubConfigMouse(int index, bool createOnDemand = false)
        {
            return FindControllerCollection(ControllerFamily.Mouse, index, createOnDemand);
        }

        /// <summary>
        /// ToList makes a snapshot, so adding or removing sub-configs later does not change a list
        /// already returned; entries without a main collection are left out.
        /// </summary>
        public IEnumerable<SubConfigData> GetSubConfigGamepadList()
        {
            return this.Where(item => item.IsGamepad && item.MainXBBindingCollection != null).ToList();
        }

        public IEnumerable<SubConfigData> GetSubConfigKeyboardList()
        {
            return this.Where(item => item.IsKeyboard && item.MainXBBindingCollection != null).ToList();
        }

        public IEnumerable<SubConfigData> GetSubConfigMouseList()
        {
            return this.Where(item => item.IsMouse && item.MainXBBindingCollection != null).ToList();
        }

        /// <summary>
        /// Takes the variable by ref so the caller's reference is set to null. A null argument is a
        /// no-op. Otherwise it disposes, suppresses finalization and then forces a full garbage
        /// collection.
        /// </summary>
        public static void FreeConfigData(ref ConfigData collection)
        {
            if (collection == null)
                return;

            collection.Dispose();
            GC.SuppressFinalize(collection);
            collection = null;
            GC.Collect();
        }

        /// <summary>
        /// Recomputed on every read by walking all sub-configs; nothing is cached.
        /// </summary>
        public bool IsVirtualGamepad => IsVirtualGamepadMappingPresent();

        /// <summary>
        /// Returns true if the profile is bound to a gamepad. Otherwise it checks each sub-config:
        /// the main layer counts through direct, mask or controller-binding virtual gamepad
        /// mappings, or through any vibration redirect. Shift layers count only through the three
        /// mapping checks. An empty list yields false.
        /// </summary>
        public bool IsVirtualGamepadMappingPresent()
        {
            if (IsBoundToGamepad)
                return true;

            // Select keeps null collections, and the loop dereferences each one, so every
            // sub-config here must have a main collection.
            var mainBindingCollectionList = this.Select(subConfigData => subConfigData.MainXBBindingCollection).ToList();
            foreach (var collection in mainBindingCollectionList)
            {
                // The twelve InsteadOf flags cover each of the four motors routed to one of the
                // other three (4 × 3); any redirect needs the virtual gamepad to exist.
                if (collection.HasVirtualGamepadMapping || //Any virtual gamepad mapping
                    collection.HasMaskVirtualGamepadMapping ||
                    collection.HasControllerBindingsVirtualGamepadMapping ||

                    collection.GamepadVibrationMainLeft.InsteadOfMainRight ||
                    collection.GamepadVibrationMainLeft.InsteadOfTriggerLeft ||
                    collection.GamepadVibrationMainLeft.InsteadOfTriggerRight ||

                    collection.GamepadVibrationMainRight.InsteadOfMainLeft ||
                    collection.GamepadVibrationMainRight.InsteadOfTriggerLeft ||
                    collection.GamepadVibrationMainRight.InsteadOfTriggerRight ||

                    collection.GamepadVibrationTriggerLeft.InsteadOfMainLeft ||
                    collection.GamepadVibrationTriggerLeft.InsteadOfMainRight ||
                    collection.GamepadVibrationTriggerLeft.InsteadOfTriggerRight ||

                    collection.GamepadVibrationTriggerRight.InsteadOfMainLeft ||
                    collection.GamepadVibrationTriggerRight.InsteadOfMainRight ||
                    collection.GamepadVibrationTriggerRight.InsteadOfTriggerLeft
                )
                {
                    return true;
                }

                if (collection.ShiftXBBindingCollections.Any(shiftItem =>
                    shiftItem.HasVirtualGamepadMapping ||
                    shiftItem.HasMaskVirtualGamepadMapping ||
                    shiftItem.HasControllerBindingsVirtualGamepadMapping))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Adds one directed edge from this layer to the target of every activator whose
        /// JumpToShift is not -1, where -1 means no jump. Layer numbers are 0 for main and n for
        /// shift n, matching the values JumpToShift holds.
        /// </summary>
        private void AddJumpToShiftsFormCollections(ref Graph<int> shiftGraph, int layer, BaseXBBindingCollection collection)
        {
            var xbBindings = collection.EnumAllBindings();
            foreach (var xbBinding in xbBindings)
            {
                foreach (var activatorXBBindingEntry in xbBinding.ActivatorXBBindingDictionary)
                {
                    if (activatorXBBindingEntry.Value.JumpToShift != -1)
                        shiftGraph.AddEdge(layer, activatorXBBindingEntry.Value.JumpToShift);
                }
            }
        }

        /// <summary>
        /// Builds one jump graph over all sub-configs, merging the same layer number from different
        /// devices into one vertex, and reports shifts from which no path leads back to layer 0.
        /// For example, with edges 0→1 and 1→2 only, PathExist from 1 to 0 fails, so 1 is listed;
        /// adding a Shift1 activator with JumpToShift 0 adds edge 1→0 and 1 drops out.
        /// </summary>
        public List<int> GetDeadEndShifts()
        {
            var deadEndShifts = new List<int>();

            //rule: jumpToShift can't lead to generating of a dead end shift
            var shiftGraph = new Graph<int>();
            foreach (var subConfigData in this)
            {
                AddJumpToShiftsFormCollections(ref shiftGraph, 0, subConfigData.MainXBBindingCollection);
                for (var j = 0; j < subConfigData.MainXBBindingCollection.ShiftXBBindingCollections.Count; j++)
                {
                    AddJumpToShiftsFormCollections(ref shiftGraph, j + 1, subConfigData.MainXBBindingCollection.ShiftXBBindingCollections[j]);
                }
            }
            //'main layer includes all available shiftModificator layers although it can't exist for some types of controllers
            var shiftModificatorsCount = Count > 0 ? this[0].MainXBBindingCollection.ShiftXBBindingCollections.Count : 0;
            //If empty configdata, we assume there are 0 shifts
            var mainLayerVertex = shiftGraph.FindVertex(0);
            for (var i = 0; i < shiftModificatorsCount; i++)
            {
                var shiftModificatorIndex = i + 1;
                //attention! a shift w/o any jumpToShift keys does not exist in shiftsGraph as a vertex!
                var currentVertex = shiftGraph.FindVertex(shiftModificatorIndex);
                if (currentVertex != null) //a shift exists! Let's check is it a dead end
                {
                    // If no edge involves layer 0, there is no main vertex, and every shift that
                    // has a vertex is reported as a dead end.
                    if (mainLayerVertex == null || !shiftGraph.PathExist(currentVertex, mainLayerVertex))
                        deadEndShifts.Add(shiftModificatorIndex);
                }
            }

            return deadEndShifts;
        }

        /// <summary>
        /// Only gamepad sub-configs with a main collection are checked; keyboards and mice never
        /// report adaptive trigger settings.
        /// </summary>
        public bool IsAdaptiveLeftTriggerSettingsPresent()
        {
            return this.Any(x => x.IsGamepad && x.MainXBBindingCollection != null && x.MainXBBindingCollection.IsAnyAdaptiveLeftTriggerSettingsPresent());
        }

        /// <summary>
        /// Same gamepad-only filter as the left-trigger check above.
        /// </summary>
        public bool IsAdaptiveRightTriggerSettingsPresent()
        {
            return this.Any(x => x.IsGamepad && x.MainXBBindingCollection != null && x.MainXBBindingCollection.IsAnyAdaptiveRightTriggerSettingsPresent());
        }

        /// <summary>
        /// Looks for a key at index 0 of the mouse sub-config, then of the keyboard sub-config,
        /// whose scan code equals keyScanCode and that has a non-Custom activator jumping to
        /// jumpToShift. A mouse match wins over a keyboard match. binding stays null when false is
        /// returned. Gamepad bindings are not searched, and no sub-config is created.
        /// </summary>
        public bool IsMainJumpToLayerExist(int jumpToShift, XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes.KeyScanCodeV2 keyScanCode, out XBBinding binding)
        {
            binding = null;

            var mouse = FindSubConfigMouse(0);
            var keyboard = FindSubConfigKeyboard(0);

            var mouseXBBindingCollection = mouse?.MainXBBindingCollection;
            var keyboardXBBindingCollection = keyboard?.MainXBBindingCollection;

            if (mouseXBBindingCollection != null && mouseXBBindingCollection.ControllerBindings.Any(
                    x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y =>
                        y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom) &&
                    Equals(x.XBBinding.KeyScanCode, keyScanCode)))
            {
                binding = mouseXBBindingCollection.ControllerBindings.FirstOrDefault(
                    x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => 
                        y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom) &&
                    Equals(x.XBBinding.KeyScanCode, keyScanCode))?.XBBinding;

                return true;
            }

            if (keyboardXBBindingCollection != null && keyboardXBBindingCollection.ControllerBindings.Any(
                    x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y =>
                        y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom) &&
                    Equals(x.XBBinding.KeyScanCode, keyScanCode)))
            {
                binding = keyboardXBBindingCollection.ControllerBindings.FirstOrDefault(
                    x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => 
                        y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom) &&
                    Equals(x.XBBinding.KeyScanCode, keyScanCode))?.XBBinding;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds any key that jumps to jumpToShift through a non-Custom activator, searching the
        /// mouse then keyboard controller bindings at index 0. skipKeyScanCode excludes one key
        /// from that search, and includeNonKeyScanCode extends it to the main gamepad and mouse
        /// items. The first match sets binding and returns true.
        /// </summary>
        public bool IsMainJumpToLayerExist(int jumpToShift, out XBBinding binding, bool includeNonKeyScanCode = false, bool skipKeyScanCodeFlag = false, KeyScanCodeV2 skipKeyScanCode = null)
        {
            binding = null;

            var gp = FindSubConfigGamepad(0);
            var mouse = FindSubConfigMouse(0);
            var keyboard = FindSubConfigKeyboard(0);

            var gamepadXBBindingCollection = gp?.MainXBBindingCollection;
            var mouseXBBindingCollection = mouse?.MainXBBindingCollection;
            var keyboardXBBindingCollection = keyboard?.MainXBBindingCollection;

            // The object cast compares references and bypasses any operator defined on
            // KeyScanCodeV2. When the flag is set but the skip code is null, the else branch runs
            // and searches every key.
            if (skipKeyScanCodeFlag && (object)skipKeyScanCode != null)
            {
                if (mouseXBBindingCollection != null && mouseXBBindingCollection.ControllerBindings.Any(
                    x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y =>
                        y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom) &&
                    !Equals(x.XBBinding.KeyScanCode, skipKeyScanCode)))
                {
                    binding = mouseXBBindingCollection.ControllerBindings.FirstOrDefault(
                        x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => 
                            y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom) &&
                        !Equals(x.XBBinding.KeyScanCode, skipKeyScanCode))?.XBBinding;

                    return true;
                }

                if (keyboardXBBindingCollection != null && keyboardXBBindingCollection.ControllerBindings.Any(
                    x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y =>
                        y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom) &&
                    !Equals(x.XBBinding.KeyScanCode, skipKeyScanCode)))
                {
                    binding = keyboardXBBindingCollection.ControllerBindings.FirstOrDefault(
                        x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => 
                            y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom) &&
                        !Equals(x.XBBinding.KeyScanCode, skipKeyScanCode))?.XBBinding;

                    return true;
                }
            }
            else
            {
                if (mouseXBBindingCollection != null && mouseXBBindingCollection.ControllerBindings.Any(
                    x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => 
                        y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom)))
                {
                    binding = mouseXBBindingCollection.ControllerBindings.FirstOrDefault(
                        x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => 
                            y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom))?.XBBinding;

                    return true;
                }

                if (keyboardXBBindingCollection != null && keyboardXBBindingCollection.ControllerBindings.Any(
                    x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => 
                        y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom)))
                {
                    binding = keyboardXBBindingCollection.ControllerBindings.FirstOrDefault(
                        x => x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => 
                            y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom))?.XBBinding;

                    return true;
                }
            }
            
            // Reached only when no controller binding matched. It scans the collections' own
            // items, gamepad first and then mouse; keyboard items outside ControllerBindings are
            // not searched here.
            if (includeNonKeyScanCode)
            {
                // AnyValue tests the dictionary's values directly, so y here is the activator
                // itself, not a key-value pair.
                if (gamepadXBBindingCollection != null && gamepadXBBindingCollection.Any(x => x.ActivatorXBBindingDictionary.AnyValue(y => 
                    y != null && y.IsJumpToShiftPresent && y.JumpToShift == jumpToShift && y.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom)))
                {
                    binding = gamepadXBBindingCollection.FirstOrDefault(x => x.ActivatorXBBindingDictionary.AnyValue(y => 
                        y != null && y.IsJumpToShiftPresent && y.JumpToShift == jumpToShift && y.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom));

                    return true;
                }

                if (mouseXBBindingCollection != null && mouseXBBindingCollection.Any(x => x.ActivatorXBBindingDictionary.AnyValue(y => 
                    y != null && y.IsJumpToShiftPresent && y.JumpToShift == jumpToShift && y.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom)))
                {
                    binding = mouseXBBindingCollection.FirstOrDefault(x => x.ActivatorXBBindingDictionary.AnyValue(y => 
                        y != null && y.IsJumpToShiftPresent && y.JumpToShift == jumpToShift && y.GetCurrentShiftType() != ActivatorXBBinding.ShiftType.Custom));

                    return true;
                }
            }

            // No match in any searched collection; binding is still null from the start of the
            // method.
            return false;
        }
        #endregion
    }
}

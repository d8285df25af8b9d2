/*
 * Holds one remapping configuration: a list of per-device sub-configs (gamepad, keyboard or mouse,
 * each keyed by family and index) plus one AdditionalDataItem per layer, where item 0 is the main
 * layer and later items are shift layers. Adding a layer updates two things together: AddShift
 * inserts the per-layer item, then tells every sub-config's main binding collection to add a
 * matching shift, so layer numbers line up across devices. Several queries treat the sub-config at
 * position 0 as the reference for shift layout and shift types, so they need at least one
 * sub-config. Jump-to-shift activators are gathered into a graph of layers, which is used to find
 * layers with no route back to the main layer and to check whether the radial menu layer can be
 * reached.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.LED.Settings;
using reWASDCommon.JsonConverters;
using reWASDCommon.Network.HTTP.DataTransferObjects;
using reWASDCommon.Utils;
using reWASDEngine.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ActivatorXB;
using XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using XBEliteWPF.Infrastructure.KeyBindingsModel.Mask;
using XBEliteWPF.Infrastructure.KeyBindingsModel.OverlayMenu;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace XBEliteWPF.Infrastructure.KeyBindingsModel
{
    [JsonConverter(typeof(ConfigDataConverter))]
    public partial class ConfigData : List<SubConfigData>, IDisposable
    {
        /// <summary>
        /// Per-layer data kept in AdditionalData at the layer's position, holding the layer's mask
        /// bindings, virtual device settings and LED settings.
        /// </summary>
        public struct AdditionalDataItem
        {
            public MaskItemCollection MaskBindingCollection { get; set; }
            public VirtualDeviceSettings VirtualDeviceSettings { get; set; }
            public LEDSettingsPerCollection LEDSettings { get; set; }
        }

        public OverlayMenuVM OverlayMenu { get; set; }
        public bool IsBoundToGamepad { get; set; } = false;
        public bool IsApplyToPhysicalPriority { get; set; } = false;
        public bool DoNotSaveApplyToPhysicalPriority { get; set; } = false;
        public bool IsExternal { get; set; } = false;
        public bool IsUdpPresent { get; set; } = false;
        public bool IsVirtualUsbHubPresent { get; set; } = false;
        /// <summary>
        /// Set to true by the change handler that AddAdditionalDataItem attaches to each layer's
        /// VirtualDeviceSettings.
        /// </summary>
        public bool IsChanged { get; set; } = false;

        /// <summary>
        /// Raised through RaiseOnLEDSettingsChanged whenever the LED settings of any layer fire
        /// OnSettingsChanged, because AddAdditionalDataItem subscribes each layer's LED settings to
        /// it.
        /// </summary>
        public event EventHandler OnLEDSettingsChanged;

        public void RaiseOnLEDSettingsChanged()
        {
            OnLEDSettingsChanged?.Invoke(this, EventArgs.Empty);
        }


        private VirtualGamepadType _virtualGamepadType;
        public VirtualGamepadType VirtualGamepadType
        {
            get
            {
                return _virtualGamepadType;
            }
            set
            {
                // Because the setter may replace the value, reading the property back can give
                // Xbox360 even when XboxOneBT or NintendoSwitchPro was assigned.
                var newValue = value;
                if (!UtilsNative.IsWindows10OrHigher())
                {
                    // disable Xbox1 BT and NintendoSwitch on windows 7 and 8
                    if (newValue == VirtualGamepadType.XboxOneBT ||
                        newValue == VirtualGamepadType.NintendoSwitchPro)
                    {
                        newValue = VirtualGamepadType.Xbox360;
                    }
                }

                _virtualGamepadType = newValue;
            }
        }

        public reWASDCommon.Infrastructure.Enums.Performance VirtualDevicePerformance { get; set; }
        public List<AdditionalDataItem> AdditionalData { get; set; }

        /// <summary>
        /// Builds a new container and list on every call, with one LED settings entry per layer in
        /// layer order, so entry i belongs to layer i.
        /// </summary>
        public ILEDSettingsPerCollectionContainer GetLedSettingsContainer()
        {
            var ledSettings = new LEDSettingsPerCollectionContainer();
            ledSettings.LEDSettings = new List<LEDSettingsPerCollection>();

            AdditionalData.ForEach(item =>
            {
                ledSettings.LEDSettings.Add(item.LEDSettings);
            });

            return ledSettings;
        }

        /// <summary>
        /// True when the LED settings of at least one layer report that they should be applied;
        /// false when AdditionalData is empty.
        /// </summary>
        public bool IsConfigShouldBeApplied
        {
            get
            {
                return AdditionalData.Any(item => item.LEDSettings.IsSettingsShouldBeApplied);
            }
        }

        /// <summary>
        /// Returns true only when no sub-config holds anything beyond defaults. Each check returns
        /// false as soon as any sub-config matches, so an empty list gives true unless
        /// IsBoundToGamepad is set.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (IsBoundToGamepad)
                {
                    return false;
                }

                // check for hide
                if (this.Any(bc => bc.MainXBBindingCollection.HidePhysicalGamepad))
                {
                    return false;
                }

                // check for remaps
                if (this.Any(bc => bc.MainXBBindingCollection.AnyValue(item =>
                    item.IsRemapedOrUnmapped ||
                    item.IsAnyActivatorVirtualMappingPresent) ||
                    bc.MainXBBindingCollection.ControllerBindings.Any(cb => cb.XBBinding.IsRemapedOrUnmapped || cb.XBBinding.IsAnyActivatorVirtualMappingPresent)))
                {
                    return false;
                }

                // check for changed HW
                if (this.Any(bc => bc.MainXBBindingCollection.ShiftXBBindingCollections.Any(col => col.IsHardwareChangesPresent)))
                {
                    return false;
                }

                // check for masks
                if (this.Any(bc => bc.MainXBBindingCollection.MaskBindingCollection.Any(item => item.XBBinding.IsAnyActivatorVirtualMappingPresent)))
                {
                    return false;
                }

                // check for shift remaps
                if (this.Any(bc => bc.MainXBBindingCollection.ShiftXBBindingCollections.Any(col => col.Any(item => item.IsRemapedOrUnmapped || item.IsAnyActivatorVirtualMappingPresent) ||
                                                                                                   col.ControllerBindings.Any(cb => cb.XBBinding.IsRemapedOrUnmapped || cb.XBBinding.IsAnyActivatorVirtualMappingPresent))))
                {
                    return false;
                }

                // Shift Mask Item
                if (this.Any(bc => bc.MainXBBindingCollection.ShiftXBBindingCollections.Any(col => col.MaskBindingCollection.Any(item => item.XBBinding.IsAnyActivatorVirtualMappingPresent))))
                {
                    return false;
                }

                // check for hardware changes
                if (this.Any(bc => bc.MainXBBindingCollection.IsHardwareChangesPresent))
                {
                    return false;
                }

                // check for adaptive trigger settings
                if (this.Any(bc => bc.MainXBBindingCollection.IsAnyAdaptiveTriggerSettingsPresent()))
                {
                    return false;
                }

                if (IsBoundToGamepad)
                {
                    return false;
                }

                if (this.Any(bc => bc.MainXBBindingCollection.HidePhysicalGamepad))
                {
                    return false;
                }


                // check for stick settings in range
                if (this.Any(bc => bc.MainXBBindingCollection.LeftStickDirectionalGroup.Rotation != 0 ||
                                   bc.MainXBBindingCollection.RightStickDirectionalGroup.Rotation != 0 ||
                                   bc.MainXBBindingCollection.AdditionalStickDirectionalGroup.Rotation != 0 ||
                                   bc.MainXBBindingCollection.Touchpad1DirectionalGroup.Rotation != 0 ||
                                   bc.MainXBBindingCollection.Touchpad2DirectionalGroup.Rotation != 0))
                {
                    return false;
                }


                // check for vibration in range
                if (this.Any(bc => !bc.MainXBBindingCollection.GamepadVibrationMainLeft.IsDefault()
                                   || !bc.MainXBBindingCollection.GamepadVibrationMainRight.IsDefault()
                                   || !bc.MainXBBindingCollection.GamepadVibrationTriggerLeft.IsDefault()
                                   || !bc.MainXBBindingCollection.GamepadVibrationTriggerRight.IsDefault()))
                {
                    return false;
                }

                return true;
            }
        }

        public ConfigData()
        {
            // Default overlay menu: a centered circle with no sectors, scale 60, a tinted
            // background at 40, 50/50 offsets, 300 for control delay, and a 500 opening delay that
            // stays off because IsDelayBeforeOpening is false.
            OverlayMenu = new OverlayMenuVM()
            {
                Menu = new OverlayMenuCircle()
                {
                    Sectors = new List<SectorItem>(),
                    IsTintedBackground = true,
                    Scale = 60,
                    Monitor = "",
                    TintBackground = 40,
                    IsDelayBeforeOpening = false,
                    DelayBeforeOpening = 500,
                    DelayControls = 300,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalOffset = 50,
                    VerticalOffset = 50,
                    IsAnimationAllowed = true
                },
            };

            // Adds the main layer's item at index 0, so a new config starts with LayersCount of 1.
            AdditionalData = new List<AdditionalDataItem>();
            AddAdditionalDataItem();

            // Assigned through the property, so the Windows version check in the setter runs here
            // too.
            VirtualGamepadType = VirtualGamepadType.Xbox360;
        }

        /// <summary>
        /// Counts the main layer as well as the shift layers, so a config with two shifts reports
        /// 3.
        /// </summary>
        public int LayersCount
        {
            get
            {
                return AdditionalData.Count;
            }
        }

        /// <summary>
        /// Only grows the number of layers, never shrinks it. The requested count is capped at 6 or
        /// 5 when dynamic shifts are off, depending on the radial menu flag, and at 12 in any case.
        /// For example, with dynamic shifts off, the radial flag on and a request for 8, the target
        /// becomes 6 and AddShift runs until AdditionalData.Count reaches 6.
        /// </summary>
        public void SetLayersCount(int layersCount)
        {
            if (!Constants.DynamicShifts)
            {
                int maxAllowedShifts = Constants.CreateRadialMenuShift ? 6 : 5;

                if (layersCount > maxAllowedShifts)
                {
                    layersCount = maxAllowedShifts;
                }
            }

            if (layersCount > 12)
            {
                layersCount = 12;
            }

            while (AdditionalData.Count < layersCount)
            {
                AddShift();
            }
        }

        /// <summary>
        /// With index -1 the item is appended; otherwise it is inserted at index. The mask
        /// collection, device settings and LED settings are numbered by the final position, and
        /// the masks and LED settings of the layers after an insert move up by one.
        /// </summary>
        private void AddAdditionalDataItem(int index = -1)
        {
            // An index of -1 maps to the current count, so an appended item receives the next free
            // layer number.
            var idx = (index == -1 ? AdditionalData.Count : index);
            var additionalData = new AdditionalDataItem()
            {
                MaskBindingCollection = new MaskItemCollection(this, idx),
                VirtualDeviceSettings = AdditionalData.Count == 0 ? new VirtualDeviceSettings(0, null) : new VirtualDeviceSettings(idx, AdditionalData.FirstOrDefault().VirtualDeviceSettings)
            };

           
            additionalData.VirtualDeviceSettings.OnSettingsChanged += (s, e) => {
                IsChanged = true;
            };
        
            // The default LED color depends on the layer number, so each layer starts with its own
            // color.
            var ledSettings = new LEDSettingsPerCollection(idx, ILEDSettingsPerCollectionContainerExtensions.GetDefaultColor(idx, LEDSupportedDevice.DeviceIndependant), LEDSupportedDevice.DeviceIndependant, false);
            
            ledSettings.OnSettingsChanged += (object sender, EventArgs args) =>
            {
                RaiseOnLEDSettingsChanged();
            };

            additionalData.LEDSettings = ledSettings;

            if (index == -1)
            {
                AdditionalData.Add(additionalData);
            }
            else
            {
                AdditionalData.Insert(index, additionalData);

                // Shift up all indexes after insert
                for (var i = index; i < AdditionalData.Count; i++)
                {
                    var additionalDataValue = AdditionalData[i];
                    additionalDataValue.LEDSettings.ShiftIndex = i;
                    additionalDataValue.MaskBindingCollection.ShiftModificatorNum = i;
                }
            }
        }

        /// <summary>
        /// Returns without change when the layer cap is reached (6 or 5 when dynamic shifts are
        /// off, 12 in any case). The new layer goes before the first non-Common shift of the
        /// reference sub-config, so such shifts stay at the end. When there is no such shift it is
        /// appended. Every sub-config's main collection then receives a shift with the same number.
        /// </summary>
        public void AddShift(ShiftType shiftType = ShiftType.Common)
        {
            if (!Constants.DynamicShifts)
            {
                int maxAllowedShifts = Constants.CreateRadialMenuShift ? 6 : 5;

                if (LayersCount == maxAllowedShifts)
                {
                    return;
                }
            }

            if (LayersCount == 12)
            {
                return;
            }

            // Yields -1 when every shift is Common, and AddAdditionalDataItem treats -1 as
            // "append".
            int shiftModificatorNum = GetLastCommonShiftIndex();

            AddAdditionalDataItem(shiftModificatorNum);

            foreach (var controllerCollection in this)
            {
                controllerCollection.MainXBBindingCollection.AddShift(shiftType, shiftModificatorNum);
            }
        }

        /// <summary>
        /// Scans the shift collections of the sub-config at position 0 and returns the
        /// ShiftModificatorNum of the first one whose type is not Common, or -1 if there is none.
        /// Throws when the list holds no sub-config.
        /// </summary>
        public int GetLastCommonShiftIndex()
        {
            int shiftModificatorNum = -1;
            foreach (var shiftXBBindingCollection in this[0].MainXBBindingCollection.ShiftXBBindingCollections)
            {
                if (shiftXBBindingCollection.ShiftType != ShiftType.Common)
                {
                    shiftModificatorNum = shiftXBBindingCollection.ShiftModificatorNum;
                    break;
                }
            }

            return shiftModificatorNum;
        }

        /// <summary>
        /// Disposes each layer's virtual device settings and mask collection, then every
        /// sub-config, and finally empties the list.
        /// </summary>
        public void Dispose()
        {
            AdditionalData.ForEach(item =>
            {
                item.VirtualDeviceSettings.Dispose();
                item.VirtualDeviceSettings = null;

                item.MaskBindingCollection.Dispose();
                item.MaskBindingCollection = null;
            });

            foreach (var collection in this)
            {
                collection.Dispose();
            }

            Clear();
        }

        /// <summary>
        /// Only the upper bound is checked here; a negative number reaches the list indexer, which
        /// also throws ArgumentOutOfRangeException. With 3 layers, numbers 0 to 2 are valid and 3
        /// throws.
        /// </summary>
        public VirtualDeviceSettings GetShiftVirtualSticks(int shiftModificatorNum)
        {
            if (shiftModificatorNum < AdditionalData.Count)
            {
                return AdditionalData[shiftModificatorNum].VirtualDeviceSettings;
            }
            else
            {
                throw new ArgumentOutOfRangeException($"GetShiftVirtualSticks: Invalid ShiftModificatorNum: {shiftModificatorNum}");
            }
        }

        /// <summary>
        /// Same bounds rule as GetShiftVirtualSticks, but returns the layer's mask collection.
        /// </summary>
        public MaskItemCollection GetShiftMaskBindingCollection(int shiftModificatorNum)
        {
            if (shiftModificatorNum < AdditionalData.Count)
            {
                return AdditionalData[shiftModificatorNum].MaskBindingCollection;
            }
            else
            {
                throw new ArgumentOutOfRangeException($"GetShiftMaskBindingCollection: Invalid ShiftModificatorNum: {shiftModificatorNum}");
            }
        }

        /// <summary>
        /// Returns the sub-config matching both family and index, or null. With createOnDemand set,
        /// a missing one is created and added to this list.
        /// </summary>
        private SubConfigData FindControllerCollection(
            ControllerFamily family,
            int index,
            bool createOnDemand)
        {
            var result = this.FirstOrDefault(
                w => w.ControllerFamily == family && w.Index == index);

            if (result == null && createOnDemand)
            {
                result = new SubConfigData(
                    this,
                    new MainXBBindingCollection(),
                    family,
                    index);

                // A sub-config with a nonzero index is aligned with the one at position 0: its
                // shift count is synced, and each of its AdditionalData.Count - 1 shift
                // collections copies the ShiftType of the matching shift at position 0. This needs
                // position 0 to be filled.
                if (index > 0)
                {
                    result.MainXBBindingCollection.SyncShiftCount();

                    var idx = 0;
                    for (var max = AdditionalData.Count - 1; idx < max; idx++)
                    {
                        result.MainXBBindingCollection.
                            ShiftXBBindingCollections[idx].ShiftType =
                            this[0].MainXBBindingCollection.ShiftXBBindingCollections[idx].ShiftType;
                    }
                }

                Add(result);
            }

            return result;
        }

        /// <summary>
        /// Calls FindSubConfigGamepad twice with createOnDemand false, so checking never creates a
        /// sub-config.
        /// </summary>
        public bool IsSubConfigGamepadExist(int index)
        {
            return FindSubConfigGamepad(index,false) != null && FindSubConfigGamepad(index, false).MainXBBindingCollection != null;
        }

        public bool IsSubConfigKeyboardExist(int index)
        {
            return FindSubConfigKeyboard(index,false) != null && FindSubConfigKeyboard(index, false).MainXBBindingCollection != null;
        }
        public bool IsSubConfigMouseExist(int index = 0)
        {
            return FindSubConfigMouse(index,false) != null && FindSubConfigMouse(index, false).MainXBBindingCollection != null;
        }

        public SubConfigData FindSubConfigGamepad(int index, bool createOnDemand = false)
        {
            return FindControllerCollection(ControllerFamily.Gamepad, index, createOnDemand);
        }

        public SubConfigData FindSubConfigKeyboard(int index, bool createOnDemand = false)
        {
            return FindControllerCollection(ControllerFamily.Keyboard, index, createOnDemand);
        }

        public SubConfigData FindSubConfigMouse(int index = 0, bool createOnDemand = false)
        {
            return FindControllerCollection(ControllerFamily.Mouse, index, createOnDemand);
        }

        /// <summary>
        /// The results are copied with ToList, so adding or removing sub-configs later does not
        /// change a list already returned.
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
        /// Disposes the config, suppresses its finalizer, sets the caller's variable to null
        /// through the ref parameter, and forces a garbage collection. A null argument is ignored.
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
        /// Returns true as soon as any source of virtual gamepad output is found, checked in this
        /// order: the gamepad binding flag, each sub-config's main layer, its shift layers, and
        /// finally the overlay menu sectors.
        /// </summary>
        public bool IsVirtualGamepadMappingPresent()
        {
            if (IsBoundToGamepad)
            {
                return true;
            }

            foreach (var xbBindingCollection in this.Select(subConfigData => subConfigData.MainXBBindingCollection))
            {
                if (xbBindingCollection.HasVirtualGamepadMapping ||
                    xbBindingCollection.HasHardwareRemap ||
                    xbBindingCollection.HasMaskVirtualGamepadMapping ||
                    xbBindingCollection.HasControllerBindingsVirtualGamepadMapping ||
                    xbBindingCollection.IsVibrationSettingsSet ||
                    xbBindingCollection.IsStickSettingsSet ||
                    xbBindingCollection.IsHardwareDeadzoneLeftTrigger ||
                    xbBindingCollection.IsHardwareDeadzoneRightTrigger)
                {
                    return true;
                }

                if (xbBindingCollection.ShiftXBBindingCollections.Any(shiftItem =>
                        shiftItem.HasHardwareRemap ||
                        shiftItem.HasVirtualGamepadMapping ||
                        shiftItem.HasMaskVirtualGamepadMapping ||
                        shiftItem.HasControllerBindingsVirtualGamepadMapping ||
                        shiftItem.IsStickSettingsSet))
                {
                    return true;
                }
            }

            // For a sector that has a submenu, only the submenu's sectors are checked, not the
            // sector's own binding. Any null along the chain counts as no mapping.
            if (OverlayMenu?.Menu?.Sectors?.Any(sc =>
                sc.IsSubmenuPresent()
                    ? (sc.Submenu?.Sectors?.Any(ssc => ssc.XBBinding?.IsAnyActivatorVirtualGamepadMappingPresent ?? false) ?? false)
                    : sc.XBBinding?.IsAnyActivatorVirtualGamepadMappingPresent ?? false) ?? false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds an edge from the given layer to the jump target of every activator, across all
        /// bindings returned by EnumAllBindings; a JumpToShift of -1 means no jump.
        /// </summary>
        private void AddJumpToShiftsFormCollections(ref Graph<int> shiftGraph, int layer, BaseXBBindingCollection collection)
        {
            foreach (var binding in collection.EnumAllBindings(true, true, true))
            {
                foreach (var activatorXbBinding in binding.ActivatorXBBindingDictionary)
                {
                    if (activatorXbBinding.Value.JumpToShift != -1) 
                    {
                        shiftGraph.AddEdge(layer, activatorXbBinding.Value.JumpToShift);
                    }
                }
            }
        }

        /// <summary>
        /// Vertices are layer numbers: 0 is the main layer and shift collection i is layer i + 1,
        /// with edges taken from every sub-config. A shift layer is reported when it has a vertex
        /// but no path back to 0. Example: if layer 2 only jumps to 3 and layer 3 only jumps to 2,
        /// both are returned. A layer for which FindVertex returns null is not reported, and if the
        /// main layer has no vertex, every shift layer that has one is reported.
        /// </summary>
        public List<int> GetDeadEndShifts()
        {
            var deadEndShifts = new List<int>();
            var shiftGraph = new Graph<int>();

            foreach (var controllerCollection in this)
            {
                AddJumpToShiftsFormCollections(ref shiftGraph, 0, controllerCollection.MainXBBindingCollection);

                for (var i = 0; i < controllerCollection.MainXBBindingCollection.ShiftXBBindingCollections.Count; i++)
                {
                    AddJumpToShiftsFormCollections(ref shiftGraph, i + 1, controllerCollection.MainXBBindingCollection.ShiftXBBindingCollections[i]);
                }
            }

            // The number of shift layers is taken from the sub-config at position 0, so the list
            // must not be empty.
            var shiftsCount = this[0].MainXBBindingCollection.ShiftXBBindingCollections.Count;
            var mainVertex = shiftGraph.FindVertex(0);

            for (var shift = 0; shift < shiftsCount; shift++)
            {
                var shiftIdx = shift + 1;
                var baseShiftVertex = shiftGraph.FindVertex(shiftIdx);

                if (baseShiftVertex != null)
                {
                    bool pathExist = (mainVertex != null) && shiftGraph.PathExist(baseShiftVertex, mainVertex);

                    if (!pathExist)
                    {
                        deadEndShifts.Add(shiftIdx);
                    }
                }
            }

            return deadEndShifts;
        }

        /// <summary>
        /// Builds the same jump graph as GetDeadEndShifts, then returns true if any layer other
        /// than the radial menu layer has a path to it. The radial layer is looked up by its
        /// ShiftModificatorNum, and layers 0 to LayersCount - 1 are tried in turn.
        /// </summary>
        public bool IsJumpToRadialMenuExist()
        {
            if (!IsRadialMenuBaseXbBindingCollectionPresent())
            {
                return false;
            }

            var shiftGraph = new Graph<int>();

            foreach (var controllerCollection in this)
            {
                AddJumpToShiftsFormCollections(ref shiftGraph, 0, controllerCollection.MainXBBindingCollection);

                for (var i = 0; i < controllerCollection.MainXBBindingCollection.ShiftXBBindingCollections.Count; i++)
                {
                    AddJumpToShiftsFormCollections(ref shiftGraph, i + 1, controllerCollection.MainXBBindingCollection.ShiftXBBindingCollections[i]);
                }
            }

            var mainRadialMenuShiftIndex = GetRadialMenuBaseXbBindingCollection().ShiftModificatorNum;
            var mainRadialMenuShiftVertex = shiftGraph.FindVertex(mainRadialMenuShiftIndex);

            for (var shift = 0; shift < LayersCount; shift++)
            {
                if (shift == mainRadialMenuShiftIndex)
                    continue;

                var baseShiftVertex = shiftGraph.FindVertex(shift);

                if (baseShiftVertex != null && mainRadialMenuShiftVertex != null)
                {
                    bool pathExist = shiftGraph.PathExist(baseShiftVertex, mainRadialMenuShiftVertex);
                    if (pathExist)
                        return true;
                }
            }

            return false;
        }

        public bool IsRadialMenuBaseXbBindingCollectionPresent()
        {
            // Looks only at the sub-config at position 0.
            return this[0].MainXBBindingCollection.ShiftXBBindingCollections.Any(x => x.IsRadialMenuShift);
        }

        public ShiftXBBindingCollection GetRadialMenuBaseXbBindingCollection()
        {
            return this[0].MainXBBindingCollection.ShiftXBBindingCollections.FirstOrDefault(x => x.IsRadialMenuShift);
        }

        /// <summary>
        /// shift.Shift is a layer number, so layer n maps to shift collection n - 1. Example: Shift
        /// 3 checks collection 2. Layer 0 (main) and numbers past the last collection give false.
        /// </summary>
        public bool IsRadialMenuShift(ShiftInfo shift)
        {
            bool result = false;

            if (shift.Shift > 0 && shift.Shift - 1 < this[0].MainXBBindingCollection.ShiftXBBindingCollections.Count)
            {
                result = this[0].MainXBBindingCollection.ShiftXBBindingCollections[shift.Shift - 1].IsRadialMenuShift;
            }

            return result;
        }

        /// <summary>
        /// Only gamepad sub-configs that have a main collection are checked, across all gamepad
        /// indexes.
        /// </summary>
        public bool IsAdaptiveLeftTriggerSettingsPresent()
        {
            return this.Any(x => x.IsGamepad && x.MainXBBindingCollection != null && x.MainXBBindingCollection.IsAnyAdaptiveLeftTriggerSettingsPresent());
        }

        public bool IsAdaptiveRightTriggerSettingsPresent()
        {
            return this.Any(x => x.IsGamepad && x.MainXBBindingCollection != null && x.MainXBBindingCollection.IsAnyAdaptiveRightTriggerSettingsPresent());
        }


        /// <summary>
        /// Looks for a main-layer controller binding on the sub-config of index 0, first the mouse
        /// and then the keyboard. The binding must match keyScanCode and have an activator that
        /// jumps to jumpToShift with a shift type other than Custom. The first match is returned
        /// through binding. Nothing is created when a sub-config is missing.
        /// </summary>
        public bool IsMainJumpToLayerExist(int jumpToShift, KeyScanCodeV2 keyScanCode, out XBBinding binding)
        {
            binding = null;

            var mouse = FindSubConfigMouse(0)?.MainXBBindingCollection;
            if (mouse != null && mouse.ControllerBindings.Any(x =>
                    x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom) &&
                    object.Equals(x.XBBinding.KeyScanCode, keyScanCode)))
            {
                binding = mouse.ControllerBindings.FirstOrDefault(x =>
                        x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom) &&
                        object.Equals(x.XBBinding.KeyScanCode, keyScanCode))
                    ?.XBBinding;

                return true;
            }

            var keyboard = FindSubConfigKeyboard(0)?.MainXBBindingCollection;
            if (keyboard != null && keyboard.ControllerBindings.Any(x =>
                    x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom) &&
                    object.Equals(x.XBBinding.KeyScanCode, keyScanCode)))
            {
                binding = keyboard.ControllerBindings.FirstOrDefault(x =>
                        x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom) &&
                        object.Equals(x.XBBinding.KeyScanCode, keyScanCode))
                    ?.XBBinding;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Without a usable skip code, this finds the first mouse or keyboard controller binding
        /// that jumps to jumpToShift, whatever its key. With skipKeyScanCodeFlag set and
        /// skipKeyScanCode given, bindings on that key are left out. If skipKeyScanCodeFlag is set
        /// but skipKeyScanCode is null, the unfiltered search runs. Custom shift types never match.
        /// </summary>
        public bool IsMainJumpToLayerExist(int jumpToShift, out XBBinding binding, bool includeNonKeyScanCode = false, bool skipKeyScanCodeFlag = false, KeyScanCodeV2 skipKeyScanCode = null)
        {
            binding = null;
            var gamepad = FindSubConfigGamepad(0)?.MainXBBindingCollection;
            var mouse = FindSubConfigMouse(0)?.MainXBBindingCollection;
            var keyboard = FindSubConfigKeyboard(0)?.MainXBBindingCollection;

            if (skipKeyScanCodeFlag && skipKeyScanCode is not null)
            {
                if (mouse != null && mouse.ControllerBindings.Any(x =>
                    x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom) &&
                    !object.Equals(x.XBBinding.KeyScanCode, skipKeyScanCode)))
                {
                    binding = mouse.ControllerBindings.FirstOrDefault(x =>
                        x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom) &&
                        !object.Equals(x.XBBinding.KeyScanCode, skipKeyScanCode))
                    ?.XBBinding;

                    return true;
                }

                if (keyboard != null && keyboard.ControllerBindings.Any(x =>
                    x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom) &&
                    !object.Equals(x.XBBinding.KeyScanCode, skipKeyScanCode)))
                {
                    binding = keyboard.ControllerBindings.FirstOrDefault(x =>
                        x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom) &&
                        !object.Equals(x.XBBinding.KeyScanCode, skipKeyScanCode))
                    ?.XBBinding;

                    return true;
                }
            }
            else
            {
                if (mouse != null && mouse.ControllerBindings.Any(x =>
                    x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom)))
                {
                    binding = mouse.ControllerBindings.FirstOrDefault(x =>
                        x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom))
                    ?.XBBinding;

                    return true;
                }

                if (keyboard != null && keyboard.ControllerBindings.Any(x =>
                    x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom)))
                {
                    binding = keyboard.ControllerBindings.FirstOrDefault(x =>
                        x.XBBinding != null && x.XBBinding.ActivatorXBBindingDictionary.Any(y => y.Value != null && y.Value.IsJumpToShiftPresent && y.Value.JumpToShift == jumpToShift && y.Value.GetCurrentShiftType() != ActivatorShiftType.Custom))
                    ?.XBBinding;

                    return true;
                }
            }

            // Only here are the gamepad's own bindings searched, followed by the mouse's
            // non-controller bindings, rather than the controller bindings used above; a gamepad
            // match wins over a mouse match.
            if (includeNonKeyScanCode)
            {
                if (gamepad != null && gamepad.Any(x => x.ActivatorXBBindingDictionary.AnyValue(y => y != null && y.IsJumpToShiftPresent && y.JumpToShift == jumpToShift && y.GetCurrentShiftType() != ActivatorShiftType.Custom)))
                {
                    binding = gamepad.FirstOrDefault(x => x.ActivatorXBBindingDictionary.AnyValue(y => y != null && y.IsJumpToShiftPresent && y.JumpToShift == jumpToShift && y.GetCurrentShiftType() != ActivatorShiftType.Custom));
                    return true;
                }
                else if (mouse != null && mouse.Any(x => x.ActivatorXBBindingDictionary.AnyValue(y => y != null && y.IsJumpToShiftPresent && y.JumpToShift == jumpToShift && y.GetCurrentShiftType() != ActivatorShiftType.Custom)))
                {
                    binding = mouse.FirstOrDefault(x => x.ActivatorXBBindingDictionary.AnyValue(y => y != null && y.IsJumpToShiftPresent && y.JumpToShift == jumpToShift && y.GetCurrentShiftType() != ActivatorShiftType.Custom));
                    return true;
                }
            }

            return false;
        }
    }
}

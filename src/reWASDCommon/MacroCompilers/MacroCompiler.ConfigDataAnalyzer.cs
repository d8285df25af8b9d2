/*
 * Compiles per-controller data for the macro compiler. CompilePeripheralsVirtualGlobalButtons
 * walks a profile's keyboard, mouse, consumer and system entries. For each one it prepares the
 * hardware map and compiles that entry's virtual global buttons. CreatePeriperalBindingsOnFly adds
 * missing key-scan-code bindings for hotkeys, and GetOutputVirtualGamepadBitmask picks an output
 * bitmask per macro command. ConfigDataDigitalButtonInfo holds per-layer arrays for one button of
 * one controller, filled by ProcessBinding and read back by GetMappingUnLockLayers. Layer 0 must
 * be processed before the other layers, because processing it overwrites every other layer.
 * ControllerInfo supplies the layer count those arrays are sized from.
 */
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.KeyBindingsModel;
using XBEliteWPF.Infrastructure.KeyBindingsModel.XB;
using XBEliteWPF.Infrastructure.reWASDMapping;
using XBEliteWPF.Utils.Extensions;
using static reWASDCommon.MacroCompilers.MacroCompiler;
using ControllerBindings = XBEliteWPF.Infrastructure.KeyBindingsModel.ControllerBindings;
using KeyScanCodes = XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;

namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        public partial class ConfigDataAnalyzer
        {
            #region Compile periph virt global buttons 

            /// <summary>
            /// Returns false as soon as either button manager fails, and true once every peripheral
            /// entry has been handled. Work already written through the ref parameters for earlier
            /// entries is kept when it returns false.
            /// </summary>
            private bool CompilePeripheralsVirtualGlobalButtons(byte controllerGroupIndex, ControllerProfileInfoCollection controllerInfo, ref JALRALIA_KERNEL_REMAP[,] remap, ref REWASD_CONTROLLER_PROFILE controllerProfile, MainXBBindingCollection bindingCollection, ref uint currentVirtualGlobalButtonIndex, ref VirtualGlobalButtons virtualGlobalButtons, ref RadialMenuVirtualGlobalButtons radialMenuVirtualGlobalButtons, ref uint macroCounter, ref uint totalMacroSizeError, ref List<byte[]> slotMacroList, ref uint currentMacroIndex, LicenseData licenseData, ref bool skippedAdvancedMapping, ref bool unmappingPresent, string traceWriteTag)
            {
                // The group index starts at the caller's value and moves up by one for every
                // profile entry, including skipped ones. It therefore stays tied to the entry's
                // position in ControllerProfileInfos. With a start of 2, the third entry always
                // gets index 4.
                Byte currentControllerGroupIndex = controllerGroupIndex;

                foreach (ControllerProfileInfo controllerProfileInfo in controllerInfo.ControllerProfileInfos)
                {
                    // Only keyboard, mouse, consumer and system types are compiled here. Every
                    // other type just advances the group index and moves on to the next entry.
                    switch (controllerProfileInfo.ControllerType)
                    {
                        case ControllerTypeEnum.EngineController_Keyboard:
                        case ControllerTypeEnum.Keyboard:
                        case ControllerTypeEnum.EmulatedController_Keyboard:
                        case ControllerTypeEnum.EmulatedController_Mouse:
                        case ControllerTypeEnum.Mouse:
                        case ControllerTypeEnum.Consumer:
                        case ControllerTypeEnum.System:
                            break;
                        default:
                            currentControllerGroupIndex++;
                            continue;
                    }

                    // One bit per group index, matching the ControllerIndexBitmask stored on
                    // virtual global buttons. For example, group index 3 gives 0x0008.
                    var controllerIndexBitmask = (UInt16)(1 << currentControllerGroupIndex);
                    // May be null. In that case no per-button info is passed to the digital
                    // manager below.
                    ControllerInfo periphInfo = FindControllerInfo(currentControllerGroupIndex, controllerProfileInfo.Id, controllerProfileInfo.ControllerType);

                    // The hardware profile map for this peripheral is built before its virtual
                    // global buttons are compiled. It can also set the unmappingPresent and
                    // skippedAdvancedMapping flags.
                    PreparePeripheralHardwareProfileMap(LayerTotal, bindingCollection,
                        ref remap, ref controllerProfile, controllerProfileInfo, licenseData,
                        currentControllerGroupIndex, ref unmappingPresent, ref skippedAdvancedMapping,
                        traceWriteTag);

                    // Only valid buttons in mouse-or-keyboard mode that belong to this exact
                    // controller bit are selected. The matches are copied to a list first, so the
                    // loop does not enumerate the dictionary itself while the manager, which gets
                    // virtualGlobalButtons by ref, runs.
                    foreach (var baseVirtualGlobalDigitalButton in virtualGlobalButtons.VirtualGlobalDigitalButtonsDictionary
                        .Where(x => x.Value != null && x.Value.IsValid() &&
                            x.Value.ControllerIndexBitmask == controllerIndexBitmask &&
                            x.Value.Mode == (Byte)VirtualGlobalButtonModeEnum.MouseOrKeyboard).ToList())
                    {
                        ConfigDataDigitalButtonInfo createdConfigDataDigitalButtonInfo = null;

                        // The existing per-button info is looked up by key scan code, so only
                        // key-scan-code buttons can receive one.
                        if (periphInfo != null && baseVirtualGlobalDigitalButton.Value.ControllerButton.IsKeyScanCode)
                        {
                            createdConfigDataDigitalButtonInfo = periphInfo.DigitalButtonInfoList.Find(x => x.ControllerButton.KeyScanCode == baseVirtualGlobalDigitalButton.Value.ControllerButton.KeyScanCode);
                        }
                        if (!CompileVirtualGlobalDigitalButtonManager(LayerTotal, ref currentVirtualGlobalButtonIndex, bindingCollection, baseVirtualGlobalDigitalButton.Value, ref virtualGlobalButtons, ref radialMenuVirtualGlobalButtons, controllerProfileInfo.ControllerType, currentControllerGroupIndex, ref controllerProfile, licenseData,
                            ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex,
                            _virtualGlobalButtonProcessOffset, _virtualGlobalButtonReleaseOffse, createdConfigDataDigitalButtonInfo))
                        {

                            Tracer.TraceWrite("CompilePeripheralsVirtualGlobalButtons: CompileVirtualGlobalDigitalButtonManager failed");
                            return false;
                        };
                    }

                    // Because the && short-circuits, the mouse manager runs only for mouse types.
                    // For those types, a false result aborts the whole compile.
                    if (controllerProfileInfo.ControllerType.IsMouse() && !CompileMouseVirtualGlobalButtonManager(LayerTotal, bindingCollection, ref currentVirtualGlobalButtonIndex, ref virtualGlobalButtons, controllerProfileInfo.ControllerType, currentControllerGroupIndex, ref controllerProfile, ref macroCounter, ref totalMacroSizeError, ref slotMacroList, ref currentMacroIndex))
                    {
                        Tracer.TraceWrite("CompilePeripheralsVirtualGlobalButtons: CompileMouseStickVirtualGlobalButtonManager failed");
                        return false;
                    }

                    currentControllerGroupIndex++;
                }

                return true;
            }
            #endregion

            /// <summary>
            /// Adds one ControllerBinding for each key-scan-code hotkey that the category does not
            /// yet have. Non-key-scan-code buttons are ignored. It does nothing when the hotkey
            /// list is empty or either collection is null.
            /// </summary>
            private void CreatePeriperalBindingsOnFly(List<ControllerBindings.ControllerBinding> categoryBindings, List<AssociatedControllerButton> hotkeyCollection, MainXBBindingCollection bindingCollection, ControllerTypeEnum controllerType)
            {
                if (hotkeyCollection.Count == 0 || bindingCollection == null || categoryBindings == null)
                    return;

                foreach (AssociatedControllerButton associatedControllerButton in hotkeyCollection)
                {
                    if (associatedControllerButton.IsKeyScanCode)
                    {
                        //not duplicate manually down state bindings
                        if (controllerType.IsAnyKeyboardTypes() && !associatedControllerButton.KeyScanCode.IsKeyboard)
                            continue;

                        // The existence check also sees bindings added earlier in this loop, so a
                        // key scan code that repeats in the hotkey list is added only once.
                        if (!categoryBindings.Exists(x => x.XBBinding is { ControllerButton.IsKeyScanCode: true } && x.XBBinding.KeyScanCode == associatedControllerButton.KeyScanCode))
                        {
                            // The new binding is built from the scan code alone and added to the
                            // category list that the caller passed in. That list is changed in
                            // place.
                            XBBinding assocXBBinding = new XBBinding(bindingCollection, associatedControllerButton.KeyScanCode);
                            categoryBindings.Add(new ControllerBindings.ControllerBinding(associatedControllerButton.KeyScanCode, assocXBBinding, bindingCollection.ControllerBindings));
                        }
                    }
                }
            }

            /// <summary>
            /// Same as the list overload, but it walks every list in the dictionary. Duplicates are
            /// checked against all bindings added so far, so a scan code shared by two hotkeys
            /// yields a single binding.
            /// </summary>
            private void CreatePeriperalBindingsOnFly(List<ControllerBindings.ControllerBinding> categoryBindings, Dictionary<string, List<AssociatedControllerButton>> hotkeyCollection, MainXBBindingCollection bindingCollection, ControllerTypeEnum controllerType)
            {
                if (hotkeyCollection.Count == 0 || hotkeyCollection.Values.Count == 0 || bindingCollection == null || categoryBindings == null)
                    return;

                foreach (List<AssociatedControllerButton> associatedControllerButtons in hotkeyCollection.Values)
                {
                    foreach (AssociatedControllerButton associatedControllerButton in associatedControllerButtons)
                    {
                        if (associatedControllerButton.IsKeyScanCode)
                        {
                            //not duplicate manually down state bindings
                            if (controllerType.IsAnyKeyboardTypes() && !associatedControllerButton.KeyScanCode.IsKeyboard)
                                continue;

                            // Key scan codes already bound in the category, from any earlier list
                            // in the dictionary, are not added again.
                            if (!categoryBindings.Exists(x => x.XBBinding is { ControllerButton.IsKeyScanCode: true } && x.XBBinding.KeyScanCode == associatedControllerButton.KeyScanCode))
                            {
                                XBBinding assocXBBinding = new XBBinding(bindingCollection, associatedControllerButton.KeyScanCode);
                                categoryBindings.Add(new ControllerBindings.ControllerBinding(associatedControllerButton.KeyScanCode, assocXBBinding, bindingCollection.ControllerBindings));
                            }
                        }
                    }
                }

            }

            /// <summary>
            /// Commands 104–127 and 134–140 always return 0x8000. Any other command returns
            /// _applyToPhysicalBitmask, unless one of ApplyToPhysicalBitmask, ApplyToPhysicalId or
            /// ApplyToPhysicalType is zero, in which case it returns 0x8000. For example, command
            /// 110 gives 0x8000, and command 50 with all three values set gives
            /// _applyToPhysicalBitmask.
            /// </summary>
            public UInt32 GetOutputVirtualGamepadBitmask(byte macroCommand)
            {
                switch (macroCommand)
                {
                    case >= 104 and <= 127:
                    case >= 134 and <= 140:
                        return 0x8000;

                    default:
                        if (ApplyToPhysicalBitmask == 0 || ApplyToPhysicalId == 0 || ApplyToPhysicalType == 0)
                            return 0x8000;
                        return _applyToPhysicalBitmask;
                }
            }
        }

        #region ConfigDataDigitalButtonInfo
        /// <summary>
        /// Per-layer state for one button on one controller. Each public array has one slot per
        /// layer, with index 0 as the base layer. Map arrays hold group ids where 0 means none, and
        /// layers with equal non-zero ids share identical mappings.
        /// </summary>
        public class ConfigDataDigitalButtonInfo
        {
            #region private fields
            /// <summary>
            /// Copied from the controller in the constructor, and sets the length of every
            /// per-layer array.
            /// </summary>
            private int _layerTotal;
            /// <summary>
            /// Highest valid layer index, one less than _layerTotal. With 4 layers it is 3.
            /// </summary>
            private int _layerMax;

            private ControllerInfo _controller;
            private AssociatedControllerButtonCompiler _controllerButton;

            /// <summary>
            /// Stays -1 when no index could be found, which makes IsServiceButtonValid false.
            /// </summary>
            private Int32 _serviceButtonIndex;
            #endregion

            //bool[]
            public bool[] VirtualMappingPresent;
            /// <summary>
            /// A group id per layer for the virtual mapping. Layer 0 gets 1 when it has a mapping,
            /// and later layers reuse an earlier id or take the largest id seen plus one.
            /// </summary>
            public byte[] VirtualMappingsMap;
            public bool[] DoNotInherit;
            public bool[] MaskVirtualMappingPresent;

            public bool[] HwUnmapped;
            public bool[] HwRemapped;
            public bool[] HwRemappedOrUnmapped;
            /// <summary>
            /// Group ids for hardware remaps, assigned with the same rule as VirtualMappingsMap but
            /// compared with EqualsByHardwareMappings.
            /// </summary>
            public byte[] HwRemapsMap;

            public bool[] JumpToLayerPresent;
            public bool[] MaskJumpToLayerPresent;

            /// <summary>
            /// Overwritten by every ProcessBinding call, so it reflects the argument of the latest
            /// call.
            /// </summary>
            public bool CompileSlotManager;

            //bool
            public int LayerTotal => _layerTotal;
            public int LayerMax => _layerMax;

            //skip jump to layer bindings
            public bool IsVirtualMappingPresent =>
                VirtualMappingPresent.Any(x => x);

            //skip jump to layer bindings
            public bool IsMaskVirtualMappingPresent =>
                MaskVirtualMappingPresent.Any(x => x);

            //skip jump to layer bindings
            public bool IsAnyVirtualMappingPresent => IsVirtualMappingPresent || IsMaskVirtualMappingPresent;

            /// <summary>
            /// True if any layer unmaps the button in hardware.
            /// </summary>
            public bool IsHwUnmapped =>
                HwUnmapped.Any(x => x);

            /// <summary>
            /// Hardware remaps count only for gamepad buttons. A key-scan-code button reports false
            /// even if some HwRemapped slot is set.
            /// </summary>
            public bool IsHwRemapped =>
                ControllerButton.IsGamepad ? HwRemapped.Any(x => x) : false;

            public bool IsHwRemappedOrUnmapped => IsHwUnmapped || IsHwRemapped;

            public bool IsJumpToLayerPresent =>
                JumpToLayerPresent.Any(x => x);

            public bool IsMaskJumpToLayerPresent =>
                MaskJumpToLayerPresent.Any(x => x);

            public bool IsAnyJumpToLayerPresent => IsJumpToLayerPresent || IsMaskJumpToLayerPresent;

            public AssociatedControllerButtonCompiler ControllerButton => _controllerButton;

            public ControllerInfo Controller => _controller;

            /// <summary>
            /// Valid only when the constructor resolved a service index.
            /// </summary>
            public bool IsServiceButtonValid => !(_serviceButtonIndex == -1);
            public Int32 ServiceButtonIndex => _serviceButtonIndex;

            #region BaseVginIndex

            private uint _baseVirtualGlobalButtonIndex;
            private bool _baseVirtualGlobalButtonIndexPresent;
            /// <summary>
            /// The constructor sets this to a blank VirtualGlobalButton, which is not global analog
            /// or digital. IsBaseVirtualGlobalButtonPresent stays false until
            /// SetBaseGlobalVirtualButton supplies one that is.
            /// </summary>
            private VirtualGlobalButton _baseVirtualGlobalButton;

            public uint BaseVirtualGlobalButtonIndex => _baseVirtualGlobalButtonIndex;
            public bool IsBaseVirtualGlobalButtonIndexPresent => _baseVirtualGlobalButtonIndexPresent;

            private VirtualGlobalButton BaseVirtualGlobalButton => _baseVirtualGlobalButton;

            public bool IsBaseVirtualGlobalButtonPresent => _baseVirtualGlobalButton != null &&
                (_baseVirtualGlobalButton.IsGlobalAnalog || _baseVirtualGlobalButton.IsGlobalDigital);

            /// <summary>
            /// Returns early when the controller is null or the button is null or unset. The arrays
            /// then stay null, the layer count stays 0 and the service index stays -1.
            /// </summary>
            public ConfigDataDigitalButtonInfo(ControllerInfo controller, AssociatedControllerButtonCompiler controllerButton)
            {
                _serviceButtonIndex = -1;

                if (controller == null)
                {
                    Tracer.TraceWrite("ConfigDataDigitalButtonInfo:Init: Error! Controller is NULL");
                    return;
                }

                if (controllerButton == null || !controllerButton.IsSet)
                {
                    Tracer.TraceWrite("ConfigDataDigitalButtonInfo:Init: Error! ControllerButton is Invalid");
                    return;
                }

                _baseVirtualGlobalButton = new VirtualGlobalButton();
                _controller = controller;

                // A clone is stored so later changes to the caller's button object do not alter
                // this info.
                _controllerButton = controllerButton.Clone();

                _layerTotal = _controller.LayerTotal;
                _layerMax = _layerTotal - 1;
                // Arrays are allocated only after the layer count is known, so each one has
                // LayerTotal slots.
                CreateBlankInstance();

                // For gamepad types, the service index comes from the gamepad button table.
                // Physical trackpad taps that have no index are left at -1 without a trace
                // message.
                if (_controller.ControllerType.IsGamepad())
                {
                    if (IsGamepadButtonIndexValid(_controllerButton.GamepadButton, controller.ControllerType, false, true))
                        _serviceButtonIndex = GetGamepadButtonIndex(_controllerButton.GamepadButton, controller.ControllerType, false, true);
                    else if (!_controllerButton.GamepadButton.IsAnyPhysicalTrackPadTap())
                        Tracer.TraceWrite("ConfigDataDigitalButtonInfo:Init: Error! IsGamepadButtonIndexValid return FALSE. " +
                            $"GamepadButton {_controllerButton.GamepadButton}");
                }

                // Runs after the gamepad branch, so for a type that passes both checks this
                // assignment wins. Mouse scan codes use the mouse service table, and all other
                // scan codes use the general scan-code index.
                if (_controller.ControllerType.IsAnyKeyboardTypesOrMouse())
                {
                    _serviceButtonIndex = _controllerButton.KeyScanCode.IsMouse ? (int)KeyScanCodes.KeyScanCodeV2.FindMouseServiceButtonIndexByKeyScanCode(_controllerButton.KeyScanCode) : KeyScanCodes.KeyScanCodeV2.GetIndex(_controllerButton.KeyScanCode);
                }
            }
            /// <summary>
            /// Allocates every per-layer array with _layerTotal slots, discarding any previous
            /// values. Calling it resets all layer state.
            /// </summary>
            public void CreateBlankInstance()
            {
                JumpToLayerPresent = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(_layerTotal);
                VirtualMappingPresent = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(_layerTotal);
                VirtualMappingsMap = BelsaZo.GeneratorUtils.CreateInitializedArray<byte>(_layerTotal);

                DoNotInherit = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(_layerTotal);

                HwUnmapped = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(_layerTotal);
                HwRemapped = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(_layerTotal);
                HwRemappedOrUnmapped = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(_layerTotal);
                HwRemapsMap = BelsaZo.GeneratorUtils.CreateInitializedArray<byte>(_layerTotal);

                MaskVirtualMappingPresent = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(_layerTotal);
                MaskJumpToLayerPresent = BelsaZo.GeneratorUtils.CreateInitializedArray<bool>(_layerTotal);
            }

            /// <summary>
            /// Once set, the presence flag is never cleared by this class.
            /// </summary>
            public void SetBaseGlobalVirtualButtonIndex(uint baseVirtualGlobalButtonIndex)
            {
                _baseVirtualGlobalButtonIndex = baseVirtualGlobalButtonIndex;
                _baseVirtualGlobalButtonIndexPresent = true;
            }
            public void SetBaseGlobalVirtualButton(VirtualGlobalButton baseVirtualGlobalButton)
            {
                _baseVirtualGlobalButton = baseVirtualGlobalButton;
            }

            #endregion
            
            /// <summary>
            /// Records one layer's binding into the per-layer arrays. It returns false only for a
            /// null binding or an out-of-range layer. Processing layer 0 overwrites every other
            /// layer, so later layers must be processed after it.
            /// </summary>
            public bool ProcessBinding(ControllerTypeEnum controllerType, MainXBBindingCollection bindingCollection, LicenseData licenseData, byte modeIndex, XBBinding binding, bool compileSlotManager = false)
            {
                if (binding == null)
                {
                    Tracer.TraceWrite("ConfigDataDigitalButtonInfo:ProcessBinding: Error! Binding is NULL");
                    return false;
                }
                if (modeIndex >= _layerTotal)
                {
                    Tracer.TraceWrite($"ConfigDataDigitalButtonInfo:ProcessBinding: Error! Invalid ModeIndex: {modeIndex}");
                    return false;
                }

                CompileSlotManager = compileSlotManager;
                bool rewriteHw = false;

                // Hardware remapping is considered only for gamepad buttons on gamepad controllers
                // outside the families excluded here.
                bool isHardwareButton = binding.ControllerButton.IsGamepad;
                bool isGamepadHardwareMapping =
                    Controller.ControllerType.IsGamepad() && !Controller.ControllerType.IsAnySteam() && !Controller.ControllerType.IsFlydigi() &&
                   isHardwareButton;

                // Despite its name, this flag is true when the controller is not in the
                // IsAnyAzeron family. Every hardware remap and unmap step below depends on it.
                bool isAzeronSupported = !Controller.ControllerType.IsAnyAzeron();
                if (isAzeronSupported)
                {
                    if (isGamepadHardwareMapping)
                    {
                        // When neither the type allowance nor the advanced license holds, the slot
                        // is not written. It then keeps its earlier value, such as the copy made
                        // when layer 0 was processed.
                        if (controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() ||
                            licenseData.IsAdvancedMappingFeatureUnlocked)
                        {
                            HwRemapped[modeIndex] = binding.IsRemaped;
                        }

                        if (HwRemapped[modeIndex])
                            rewriteHw = true;
                    }

                    // Unmapping is recorded with the advanced license or a type allowance, for
                    // engine keyboards, and for digital mouse buttons on engine mice. Otherwise
                    // the slot keeps its earlier value.
                    if (licenseData.IsAdvancedMappingFeatureUnlocked ||
                        controllerType.IsAllowedHardwareMappingWithoutAdvancedFeature() ||
                        controllerType.IsEngineKeyboard() ||
                        (controllerType.IsAnyEngineMouse() && binding.ControllerButton.IsKeyScanCode && binding.ControllerButton.KeyScanCode.IsMouseDigital))
                    {
                        HwUnmapped[modeIndex] = binding.IsUnmapped;
                    }

                    if (HwUnmapped[modeIndex])
                        rewriteHw = true;

                    // True when this layer's remap or unmap slot is set, either freshly or through
                    // an inherited value.
                    HwRemappedOrUnmapped[modeIndex] = rewriteHw;
                }

                // Jump-to-layer activators are excluded here and tracked separately in
                // JumpToLayerPresent.
                VirtualMappingPresent[modeIndex] = binding.IsAnyActivatorVirtualMappingPresentSkipJumpToLayer;

                // Jump-to-layer is not recorded for physical trackpad-direction buttons on the
                // controller family checked here. It is never copied between layers.
                if (!(binding.GamepadButton.IsAnyPhysicalTrackPadDirection() &&
                    Controller.ControllerType.IsAnySteam()))
                    JumpToLayerPresent[modeIndex] = binding.IsAnyActivatorJumpToLayerPresent;

                // Layer 0 seeds every other layer with its own virtual and hardware state. Each
                // non-zero layer is then refined when it is processed.
                if (modeIndex == 0)
                {
                    if (VirtualMappingPresent[0])
                        VirtualMappingsMap[0] = 1;

                    if (isAzeronSupported)
                    {
                        if (HwRemapped[0] && isGamepadHardwareMapping)
                            HwRemapsMap[0] = 1;
                    }

                    // For example, with 3 layers and a mapping on layer 0, layers 1 and 2 both get
                    // VirtualMappingPresent true and map id 1 until they are processed themselves.
                    for (int i = 1; i <= _layerMax; i++)
                    {
                        VirtualMappingPresent[i] = VirtualMappingPresent[0];
                        VirtualMappingsMap[i] = VirtualMappingsMap[0];

                        if (isAzeronSupported)
                        {
                            HwUnmapped[i] = HwUnmapped[0];

                            if (isGamepadHardwareMapping)
                            {
                                HwRemapped[i] = HwRemapped[0];
                                HwRemapsMap[i] = HwRemapsMap[0];
                            }

                            HwRemappedOrUnmapped[i] = HwRemappedOrUnmapped[0];
                        }
                    }
                }
                else
                {
                    DoNotInherit[modeIndex] = binding.IsDoNotInheritPresent;

                    // A layer with no virtual mapping and no hardware remap or unmap inherits
                    // layer 0's state. Its HwRemapsMap and HwRemappedOrUnmapped slots are left
                    // unchanged.
                    if (!VirtualMappingPresent[modeIndex] && !HwRemapped[modeIndex] && !HwUnmapped[modeIndex])
                    {
                        VirtualMappingPresent[modeIndex] = VirtualMappingPresent[0];
                        VirtualMappingsMap[modeIndex] = VirtualMappingsMap[0];

                        if (isAzeronSupported)
                        {
                            HwUnmapped[modeIndex] = HwUnmapped[0];

                            if (isGamepadHardwareMapping)
                                HwRemapped[modeIndex] = HwRemapped[0];
                        }
                    }
                    else
                    {
                        if (VirtualMappingPresent[modeIndex])
                        {
                            // Earlier layers with a non-zero id are scanned. The binding for layer
                            // 0 comes from bindingCollection, and the binding for layer i from
                            // ShiftXBBindingCollections[i-1]. The first layer with equal virtual
                            // mappings gives its id. If none matches, the id becomes the largest
                            // id seen plus one.
                            bool mapAdded = false;
                            byte mapMaxValue = VirtualMappingsMap[0];
                            for (int i = 0; i < modeIndex; i++)
                            {
                                if (VirtualMappingsMap[i] != 0)
                                {
                                    //find max index
                                    if (VirtualMappingsMap[i] > mapMaxValue)
                                        mapMaxValue = VirtualMappingsMap[i];

                                    //add mapping
                                    XBBinding tempBinding;
                                    if (i == 0)
                                    {
                                        tempBinding = binding.ControllerButton.IsGamepad ?
                                            bindingCollection.TryGetValue(binding.GamepadButton) : bindingCollection.GetXBBindingByKeyScanCodeButton(binding.KeyScanCode);
                                        if (tempBinding != null && tempBinding.EqualsByVirtualMappings(binding))
                                        {
                                            // For example, with ids [1, 2, ?] and layer 2 matching
                                            // layer 0, layer 2 gets 1. If it matched neither
                                            // layer, it would get 3.
                                            VirtualMappingsMap[modeIndex] = VirtualMappingsMap[0];
                                            mapAdded = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        tempBinding = binding.ControllerButton.IsGamepad ?
                                            bindingCollection.ShiftXBBindingCollections[i - 1].TryGetValue(binding.GamepadButton) :
                                            bindingCollection.ShiftXBBindingCollections[i - 1].GetXBBindingByKeyScanCodeButton(binding.KeyScanCode);

                                        if (tempBinding != null && tempBinding.EqualsByVirtualMappings(binding))
                                        {
                                            VirtualMappingsMap[modeIndex] = VirtualMappingsMap[i];
                                            mapAdded = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (!mapAdded)
                            {
                                //add new index
                                VirtualMappingsMap[modeIndex] = (Byte)(mapMaxValue + 1);
                            }

                            if (isAzeronSupported)
                            {
                                // A virtual mapping without any hardware remap or unmap clears
                                // this layer's hardware state, including values inherited from
                                // layer 0.
                                if (!rewriteHw)
                                {
                                    HwUnmapped[modeIndex] = false;
                                    HwRemapped[modeIndex] = false;
                                    HwRemappedOrUnmapped[modeIndex] = false;

                                    HwRemapsMap[modeIndex] = 0;
                                }
                            }
                        }
                        else if (isAzeronSupported)
                        {
                            // A hardware remap or unmap without a virtual mapping clears this
                            // layer's virtual mapping id.
                            if (rewriteHw)
                            {
                                VirtualMappingPresent[modeIndex] = false;
                                VirtualMappingsMap[modeIndex] = 0;
                            }
                        }

                        if (isAzeronSupported)
                        {

                            if (HwRemapped[modeIndex] && isGamepadHardwareMapping)
                            {
                                // Hardware remap ids follow the same scan-and-reuse rule as the
                                // virtual mapping ids above, using EqualsByHardwareMappings for
                                // the comparison.
                                bool mapAdded = false;
                                byte mapMaxValue = HwRemapsMap[0];
                                for (int i = 0; i < modeIndex; i++)
                                {
                                    if (HwRemapsMap[i] != 0)
                                    {
                                        //find max index
                                        if (HwRemapsMap[i] > mapMaxValue)
                                            mapMaxValue = HwRemapsMap[i];

                                        //add mapping
                                        XBBinding tempBinding;
                                        if (i == 0)
                                        {
                                            tempBinding = binding.ControllerButton.IsGamepad ?
                                                bindingCollection.TryGetValue(binding.GamepadButton) : bindingCollection.GetXBBindingByKeyScanCodeButton(binding.KeyScanCode);

                                            if (tempBinding != null && tempBinding.EqualsByHardwareMappings(binding))
                                            {
                                                HwRemapsMap[modeIndex] = HwRemapsMap[0];
                                                mapAdded = true;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            tempBinding = binding.ControllerButton.IsGamepad ?
                                                bindingCollection.ShiftXBBindingCollections[i - 1].TryGetValue(binding.GamepadButton) :
                                                bindingCollection.ShiftXBBindingCollections[i - 1].GetXBBindingByKeyScanCodeButton(binding.KeyScanCode);

                                            if (tempBinding != null && tempBinding.EqualsByHardwareMappings(binding))
                                            {
                                                HwRemapsMap[modeIndex] = HwRemapsMap[i];
                                                mapAdded = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (!mapAdded)
                                {
                                    //add new index
                                    HwRemapsMap[modeIndex] = (Byte)(mapMaxValue + 1);
                                }
                            }
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Lists every other layer whose virtual mapping id differs from the current layer's,
            /// or that has a mask virtual mapping or mask jump-to-layer. It returns an empty list
            /// when the layer is out of range, has no mapping (id 0), or repressButtonForShift is
            /// false.
            /// </summary>
            public List<byte> GetMappingUnLockLayers(byte currentLayer, bool repressButtonForShift)
            {
                List<byte> mapUnlockLayerList = new List<Byte>();

                if(currentLayer >= _layerTotal || VirtualMappingsMap[currentLayer] == 0 || !repressButtonForShift)
                    return mapUnlockLayerList;

                // For example, with ids [1, 1, 2, 0] and current layer 0, the result is layers 2
                // and 3. Layer 1 is left out because it shares id 1.
                for (int i = 0; i <= _layerMax; i++)
                {
                    if (i != currentLayer)
                    {
                        if (VirtualMappingsMap[i] != VirtualMappingsMap[currentLayer] ||
                            MaskVirtualMappingPresent[i] || MaskJumpToLayerPresent[i])
                        {
                            if (mapUnlockLayerList.All(x => x != i))
                                mapUnlockLayerList.Add((Byte)i);
                        }
                    }
                }
                return mapUnlockLayerList;
            }
        }
        #endregion

        #region ControllerInfo
        public partial class ControllerInfo
        {
            /// <summary>
            /// Read through LayerTotal by ConfigDataDigitalButtonInfo to size its per-layer arrays.
            /// </summary>
            private int _layerTotal;

            private Byte _controllerIndex;
            private UInt16 _controllerIndexBitmask;

            private UInt64 _id;
            private ControllerTypeEnum _controllerType;

            private Byte _gamepadIndex;
            private Byte _keyboardIndex;
            private Byte _mouseIndex;

            /// <summary>
            /// Per-button info for this controller. CompilePeripheralsVirtualGlobalButtons searches
            /// it by key scan code through DigitalButtonInfoList.
            /// </summary>
            private List<ConfigDataDigitalButtonInfo> _digitalButtonInfoList;

            public JALRALIA_KERNEL_REMAP[] Remap;
            public Dictionary<int, byte[]> RemapBytesList;

            private UInt64 _gamepadBitmask;
            private UInt64 _mouseBitmask;
            private UInt64[] _keyboardBitmask;

            private UInt32 _baseVirtualGlobalButtons;
            private UInt32 _totalBaseVirtualGlobalButtons;

            public int LayerTotal => _layerTotal;
        }
        #endregion
    }
}
